using System;
using System.IO;
using System.Text;

namespace ConsoleApplication1
{
    /// <summary>
    /// Fachada dos serviços da NF-e: lê o arquivo de dados, chama o serviço e grava a resposta
    /// </summary>
    class FachadaServicoNFe
    {
        private static FachadaServicoNFe fachada;

        private FachadaServicoNFe()
        {
        }

        public static FachadaServicoNFe instance()
        {
            if (fachada == null)
                fachada = new FachadaServicoNFe();
            return fachada;
        }

        /// <summary>
        /// Envia o conteúdo do arquivo de dados ao serviço e grava a resposta no arquivo de saída
        /// </summary>
        private void executa(AbstractServicoNFe servico, string link, string cabecalho, string dados, string saida)
        {
            Logs.gerarLogs.escrever("FachadaServicoNFe: " + servico.GetType().Name + " em " + link + " com " + dados);
            int protocolo = 0;
            string retorno = servico.chamaServico(link, cabecalho, File.ReadAllText(dados), false, ref protocolo);
            File.WriteAllText(saida, AbstractServicoNFe.MUTF8 + retorno);
            Logs.gerarLogs.escrever("FachadaServicoNFe: Resposta gravada em " + saida);
        }

        /// <summary>
        /// Cabeçalho "UF-versão" usado pelos serviços
        /// </summary>
        private string cabecalho(int ufIBGE, string versao)
        {
            return ufIBGE.ToString("00") + "-" + versao;
        }

        public void enviaLote(string link, string cabecalho, string dados, string saida)
        {
            executa(new EnvioLote(), link, cabecalho, dados, saida);
        }

        public void enviaLote(int ufIBGE, int ambiente, string dados, string saida)
        {
            enviaLote(Configuracao.instance().getURLEnvioLote(), cabecalho(ufIBGE, Configuracao.instance().getEnvioLoteVersao()), dados, saida);
        }

        public void consultaEnvioLote(string link, string cabecalho, string dados, string saida)
        {
            executa(new NFeRetAutorizacao(), link, cabecalho, dados, saida);
        }

        public void consultaEnvioLote(int ufIBGE, int ambiente, string dados, string saida)
        {
            consultaEnvioLote(Configuracao.instance().getURLRetornoLote(), cabecalho(ufIBGE, Configuracao.instance().getEnvioLoteVersao()), dados, saida);
        }

        public void cancelaNota(string link, string cabecalho, string dados, string saida)
        {
            executa(new CancelamentoNota(), link, cabecalho, dados, saida);
        }

        public void inutilizaNumeros(string link, string cabecalho, string dados, string saida)
        {
            executa(new InutilizacaoNumeros(), link, cabecalho, dados, saida);
        }

        public void consultaProtocolo(string link, string cabecalho, string dados, string saida)
        {
            executa(new NFeConsultaProtocolo(), link, cabecalho, dados, saida);
        }

        public void statusServico(string link, string cabecalho, string dados, string saida)
        {
            executa(new StatusServico(), link, cabecalho, dados, saida);
        }

        public void statusServico(int ufIBGE, int ambiente, string dados, string saida)
        {
            statusServico(Configuracao.instance().getURLStatusServico(), cabecalho(ufIBGE, Configuracao.instance().getStatusServicoVersao()), dados, saida);
        }

        public void dpecRecepcao(string link, string cabecalho, string dados, string saida)
        {
            executa(new DPECRecepcao(), link, cabecalho, dados, saida);
        }

        public void dpecConsulta(string link, string cabecalho, string dados, string saida)
        {
            executa(new DPECConsulta(), link, cabecalho, dados, saida);
        }

        public void ManifestoDestinatario(string link, string cabecalho, string dados, string saida)
        {
            executa(new ManifestoDestinatario(), link, cabecalho, dados, saida);
        }

        public void epecRecepcao(string link, string cabecalho, string dados, string saida)
        {
            executa(new EpecRecepcao(), link, cabecalho, dados, saida);
        }

        public void EnvioCce(string link, string cabecalho, string dados, string saida)
        {
            executa(new CceRecepcao(), link, cabecalho, dados, saida);
        }

        public void downloadnfe(string link, string cabecalho, string dados, string saida)
        {
            executa(new nfeDownloadNfConsulta(), link, cabecalho, dados, saida);
        }

        /// <summary>
        /// Valida o arquivo contra os XSD's do tipo; lança exceção quando há erros
        /// </summary>
        public void validaXSD(string tipo, string arquivo)
        {
            if (!new ValidaXSD().processa(tipo, arquivo))
                throw new Exception("O arquivo " + arquivo + " não é válido pelos XSD's do tipo " + tipo + ".");
        }

        public void envioCompleto(string ufIBGE, string numeroNF)
        {
            new EnvioCompleto().envia(int.Parse(ufIBGE), numeroNF);
        }

        public void geraDadosStatusServico(int ufIBGE, int ambiente, string arquivo)
        {
            new StatusServico().geraDadosMensagem(ufIBGE, ambiente, arquivo);
        }

        public void montaEnvioLote(string numeroLote, string arquivoNF, string arquivoLote)
        {
            new EnvioLote().montaEnvioLote(numeroLote, arquivoNF, arquivoLote);
        }

        /// <summary>
        /// Grava a consulta do recibo do lote (consReciNFe)
        /// </summary>
        public void montaConsultaRetornoLote(string numeroRecibo, string arquivo)
        {
            StringBuilder X = new StringBuilder();
            X.Append(AbstractServicoNFe.MUTF8);
            X.Append("<consReciNFe xmlns=\"").Append(Configuracao.instance().getNamespacePortal())
                .Append("\" versao=\"").Append(Configuracao.instance().getEnvioLoteVersao()).Append("\">");
            X.Append("<tpAmb>").Append(Configuracao.instance().getTipoAmbiente()).Append("</tpAmb>");
            X.Append("<nRec>").Append(numeroRecibo).Append("</nRec>");
            X.Append("</consReciNFe>");
            File.WriteAllText(arquivo, X.ToString());
        }
    }
}
