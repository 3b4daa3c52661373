/*
 * Validates an XML file against the XSD set configured for a type. Each validation rebuilds and
 * compiles the schema set from the files in the XSD folder that match the type's
 * semicolon-separated masks, clears the collected errors and reads the whole file through a
 * validating reader. The reader's handler appends every reported message. processa prints the
 * outcome to the console and returns whether no error was collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml;
using System.IO;

namespace ConsoleApplication1
{
    class ValidaXSD
    {

        private XmlSchemaSet schemas = null;
        private ValidationEventHandler validationEventHandler;
        /// <summary>
        /// Holds the messages gathered by validationHandler; the list is cleared at the start of
        /// each validation, so it reflects only the last call.
        /// </summary>
        private List<String> erros = new List<String>();

        public ValidaXSD()
        {
        }

        /// <summary>
        /// Schema errors, such as an invalid XSD or an unresolved type, throw from Add or Compile
        /// rather than reaching the handler.
        /// </summary>
        private void carregaXSD(String tipo)
        {

            XmlSchemaSet pXmlSchemaSet = new XmlSchemaSet();

            this.validationEventHandler = new ValidationEventHandler(this.validationHandler);

            // Pegar a lista de todos os arquivos que validam o arquivo XML
            FileInfo[] arquivos = this.obtemXSDTipo(tipo);

            // Percorrer a lista adicionando os arquivos
            foreach (FileInfo arquivo in arquivos)
            {

                Console.WriteLine("Carregando XSD: " + arquivo.FullName);

                using (XmlTextReader schemaTextReader = new XmlTextReader(arquivo.FullName))
                    pXmlSchemaSet.Add(null, schemaTextReader);

            }

            // Compilar 
            pXmlSchemaSet.Compile();

            this.schemas = pXmlSchemaSet;
        }


        private FileInfo[] obtemListaXSD(String mascara)
        {
            String pasta = Configuracao.instance().getPastaXSD();

            if (pasta == String.Empty)
            {
                throw new FileNotFoundException("Pasta de XSD's não configurada.");
            }

            DirectoryInfo dir = new DirectoryInfo(pasta);
            List<FileInfo> retorno = new List<FileInfo>();

            // Each mask, such as "a.xsd;b*.xsd", is searched separately and must match at least
            // one file, or the lookup fails naming the full mask list. A file matched by two masks
            // is listed twice.
            String[] mascaras = mascara.Split(new char[] { ';' });
            for (int i = 0; i < mascaras.Length; i++)
            {
                FileInfo[] achados = dir.GetFiles(mascaras[i]);
                if (achados.Length == 0)
                {
                    throw new FileNotFoundException("Nenhum arquivo encontrado que corresponda à máscara " + mascara);
                }
                foreach (FileInfo arq in achados)
                {
                    retorno.Add(arq);
                }
            }

            return retorno.ToArray();
        }


        private FileInfo[] obtemXSDTipo(String tipo)
        {

            String arquivosXSD = Configuracao.instance().getArquivosXSD(tipo);
            // A null, empty or blank entry is rejected before the folder is searched.
            if (arquivosXSD == null || arquivosXSD.Trim() == String.Empty)
            {
                throw new Exception("Não foi encontrada a configuração dos XSD's do tipo \"" + tipo + "\"");
            }

            return this.obtemListaXSD(arquivosXSD);

        }

        /**
         * @param tipo tipo do arquivo XSD a ser usado para validação
         * @param nomeArquivo nome do arquivo a ser validado
         * @return true se o arquivo não apresentou erros de validação
         */
        public bool processa(String tipo, String nomeArquivo)
        {

            // A null or empty array both count as valid.
            String[] pErr = this.validaArquivo(tipo, nomeArquivo);
            if (pErr == null || pErr.Length == 0)
            {
                Console.WriteLine("Validacao de XSD: OK.");
                return true;
            }
            else
            {
                Console.WriteLine("Validacao de XSD: " + pErr.Length + " Erro(s):");
                foreach (string erro in pErr)
                {
                    Console.WriteLine("\t\t" + erro);
                }
                return false;
            }

        }

        public String[] validaArquivo(String tipo, String nomeArquivo)
        {

            // Carregar os XSD's a serem utilizados na validação 
            this.carregaXSD(tipo);
            erros.Clear();

            XmlReaderSettings settings = new XmlReaderSettings();

            settings.Schemas.Add(schemas);
            settings.ValidationType = ValidationType.Schema;
            // With a handler attached, schema violations go to validationHandler instead of
            // throwing, so the read continues and every violation is gathered. Malformed XML still
            // throws, and the finally closes the reader either way.
            settings.ValidationEventHandler += new ValidationEventHandler(this.validationHandler);

            XmlReader pXmlReader = XmlReader.Create(nomeArquivo, settings);

            try
            {
                while (pXmlReader.Read()) ;
            }
            finally
            {
                pXmlReader.Close();
            }

            return erros.ToArray();

        }

        private void validationHandler(Object sender, ValidationEventArgs args)
        {
            // Keeps only the message text, without position or severity.
            erros.Add(args.Message);
        }
    }
}
