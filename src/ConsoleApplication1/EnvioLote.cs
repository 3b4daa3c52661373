/*
 * Sends an NF-e lot to a state web service and builds the lot file beforehand. montaEnvioLote
 * wraps the first NFe element of an input file in an enviNFe envelope and saves it. chamaServico
 * splits the header string into state code and version and hands state 41 to EnvioLotePR. For any
 * other state it picks a client through BuscaServico, lets the inherited prepara set it up and
 * posts the XML. The process-wide TLS setting comes from the ref protocol number, and a failed
 * call is retried recursively over the other settings before the error is rethrown.
 */
using System;
using System.Net;
using System.Xml;
using NameNfeRecepcao;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using NameNfeRecepcaoPE;
using NameNfeRecepcaoBA;
using System.Net.Sockets;
using System.Web.Services.Protocols;

namespace ConsoleApplication1
{
    class EnvioLote : AbstractServicoNFe
    {
        public EnvioLote()
        {
        }

        /// <summary>
        /// Maps a two-digit state code and a version string to a web-service client. The checks run
        /// top to bottom and the first match wins, and SCAN mode in the configuration overrides
        /// every state. States 13, 26 and 50 only have a branch for version 4.00, so their other
        /// versions fall through to the DF client at the end. For example, ("35", "4.00") returns
        /// NFeAutorizacao4SP and ("35", "3.10") returns NfeAutorizacaoSP.
        /// </summary>
        protected InfeRecepcao BuscaServico(String StrUF, string StrVersao) //Retorna instancia em decorrência de ufs diferentes
        {
            Logs.gerarLogs.escrever("EnvioLote: Entrando em BuscaServico(" + StrUF + ")");
            if (Configuracao.instance().getModoScan() == "S")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                return (new NameNfeRecepcaoScan.NfeAutorizacaoScan());
            }
            if (StrUF == "13" && StrVersao.Equals("4.00"))
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                return (new NameNfeRecepcaoAM.NfeAutorizacao4Soap());
            }
            if (StrUF == "31")
            {

                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcao.NFeAutorizacao4());
                else
                    return (new NameNfeRecepcao.NfeAutorizacao());
            }
            if (StrUF == "26" && StrVersao.Equals("4.00"))
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                return (new NameNfeRecepcaoPE.NFeAutorizacao4PE());
            }
            if (StrUF == "29")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcaoBA.NFeAutorizacao4BA());
                else
                    return (new NameNfeRecepcaoBA.NfeAutorizacaoBA());
            }
            if (StrUF == "35")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcaoSP.NFeAutorizacao4SP());
                else
                    return (new NameNfeRecepcaoSP.NfeAutorizacaoSP());
            }
            if (StrUF == "50" && StrVersao.Equals("4.00"))
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                return (new NameNfeRecepcaoMS.NFeAutorizacao4MS());
            }
            if (StrUF == "52")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcaoGO.NFeAutorizacao4GO());
                else
                    return (new NameNfeRecepcaoGO.NfeAutorizacaoGO());
            }
            if (StrUF == "51")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcaoMT.NfeAutorizacao4MT());
                else
                    return (new NameNfeRecepcaoMT.NfeAutorizacaoMT());
            }
            if (StrUF == "23")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcaoCE.NFeAutorizacao4CE());
                else
                    return (new NameNfeRecepcaoCE.NfeAutorizacaoCE());
            }
            // Code 22 with version 4.00 is caught here first, so the branch below serves 22 only
            // for other versions, while 21 and 15 reach it for any version.
            if (StrUF == "22" && StrVersao.Equals("4.00"))
            {
                return (new NameNfeRecepcaoSV.NFeAutorizacao4SV());
            }
            if (StrUF == "21" || StrUF == "15" || StrUF == "22")
            {
                Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
                if (StrVersao.Equals("4.00"))
                    return (new NameNfeRecepcaoES.NFeAutorizacao4ES());
                else
                    return (new NameNfeRecepcaoES.NfeAutorizacaoES());

            }
            // Any code not matched above gets the DF client, and so does a matched code whose
            // branch only takes 4.00 when the version differs.
            Logs.gerarLogs.escrever("EnvioLote: Saindo de BuscaServico(" + StrUF + ")");
            if (StrVersao.Equals("4.00"))
                return (new NameNfeRecepcaoDF.NFeAutorizacao4DF());
            else
                return (new NameNfeRecepcaoDF.NfeAutorizacaoDF());             //padrão

        }

        /// <summary>
        /// Returns the OuterXml of the service's reply. On entry, pProtocoloSeguranca selects the
        /// TLS setting; after a success it holds the setting that worked. pTest is false on an
        /// outside call and true on internal retries.
        /// </summary>
        public override String chamaServico(String strUrl, String sNFeCabecMsg, String sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca)
        {
            Logs.gerarLogs.escrever("EnvioLote: Entrando em chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", sNFeDadosMsg)");

            // The header is read by position: two characters of state code, one skipped character,
            // then the version. So "35", any separator and "4.00" give UF "35" and version "4.00".
            // A header shorter than three characters makes Substring throw.
            String pUF = sNFeCabecMsg.Substring(0, 2);
            String pVersao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);
            if (pUF == "41")
            {
                // State 41 is handled entirely by EnvioLotePR, which always starts with pTest
                // false, and its result is returned as is.
                EnvioLotePR pEnvioLotePR = new EnvioLotePR();
                return pEnvioLotePR.chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, false, ref pProtocoloSeguranca);
            }


            // Instanciando o serviço - conexão SSL e autenticação mútua
            InfeRecepcao pNfeAutorizacao = this.BuscaServico(pUF, pVersao);
            Logs.gerarLogs.escrever("EnvioLote: Acionando método prepara.");
            // The client must derive from HttpWebClientProtocol or this cast throws. Failures here
            // and in LoadXml happen outside the try block, so they are not retried.
            this.prepara(strUrl, (HttpWebClientProtocol)pNfeAutorizacao);
            Logs.gerarLogs.escrever("EnvioLote: Método prepara executado com sucesso.");
            // Passando os dados da mensagem
            NameNfeRecepcao.nfeCabecMsg pNFeCabecMsg = new NameNfeRecepcao.nfeCabecMsg();
            pNFeCabecMsg.cUF = pUF;
            pNFeCabecMsg.versaoDados = sNFeCabecMsg.Substring(3);
            pNfeAutorizacao.nfeCabecMsgValue = pNFeCabecMsg;

            XmlDocument pNFeDadosMsg = new XmlDocument();
            Logs.gerarLogs.escrever("EnvioLote: Iniciando carregamento do XML.");
            pNFeDadosMsg.LoadXml(sNFeDadosMsg);
            Logs.gerarLogs.escrever("EnvioLote: Carregamento do XML concluído com sucesso.");
            Logs.gerarLogs.escrever("EnvioLote: Saindo de chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", sNFeDadosMsg)");
            // SecurityProtocol applies to the whole process, not only to this call. Values 0 and 1
            // both allow TLS 1.0 to 1.2, values 2 to 4 each force one version, and any other value
            // keeps the current setting.
            if (pProtocoloSeguranca == 0)
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                    default:
                        break;
                }
            }
            try
            {
                XmlNode pRetorno = pNfeAutorizacao.nfeAutorizacaoLote(pNFeDadosMsg);

                return pRetorno.OuterXml;
            }
            catch (System.Exception pErro)
            {
                // A first failure resets the counter to 0 and retries with pTest true, and each
                // later failure adds one. A failure at 4 turns it into 5 and rethrows the last
                // error wrapped. For example, an outside call with 2 that keeps failing runs with
                // 2, 0, 1, 2, 3 and 4, six attempts in all, and each one rebuilds the client.
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca = pProtocoloSeguranca + 1;
                if (pProtocoloSeguranca > 4)
                    throw new System.Exception(pErro.Message, pErro);
                return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }


        }

        /// <summary>
        /// Builds the enviNFe lot file. The configuration supplies the namespace, the lot version
        /// and the sync flag; the first NFe of arquivoNF is copied in and the result is written to
        /// arquivoLote.
        /// </summary>
        public void montaEnvioLote(String numeroLote, String arquivoNF, String arquivoLote)
        {

            Logs.gerarLogs.escrever("EnvioLote: Entrando em montaEnvioLote(" + numeroLote + ", " + arquivoNF + ", " + arquivoLote + ")");

            // Pegar Configurações de namespace do WS
            String pNamespaceEnvio = Configuracao.instance().getNamespacePortal();
            // An empty namespace or version stops the method with an exception before any file is
            // read.
            if (pNamespaceEnvio == String.Empty)
            {
                Logs.gerarLogs.escrever("EnvioLote: Namespace do portal não configurada.");
                throw new Exception("Namespace do portal não configurada.");
            }

            // Pegar a configuração da versão do arquivo de envio de lote
            Logs.gerarLogs.escrever("EnvioLote: Carregando versão do arquivo de lote.");
            String pVersaoEnvioLote = Configuracao.instance().getEnvioLoteVersao();
            if (pVersaoEnvioLote == String.Empty)
            {
                Logs.gerarLogs.escrever("EnvioLote: Versão do arquivo de lote não configurada.");
                throw new Exception("Versão do arquivo de lote não configurada.");
            }
            Logs.gerarLogs.escrever("EnvioLote: Versão do arquivo de lote carregada com sucesso.");
            // Criando o arquivo de envio de lote
            String pEnvioLoteModelo = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><enviNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"\"><idLote></idLote>";
            // indSinc is 1 when synchronous sending is configured and 0 otherwise. It follows
            // idLote, and the NFe is appended after it.
            if (Configuracao.instance().getEnvioSincrono() == true)
                pEnvioLoteModelo += "<indSinc>1</indSinc></enviNFe>";
            else
                pEnvioLoteModelo += "<indSinc>0</indSinc></enviNFe>";

            // Carregando NFe
            XmlDocument pNFe = new XmlDocument();
            XmlDocument pEnvioLote = new XmlDocument();

            Logs.gerarLogs.escrever("EnvioLote: Carregando XML " + arquivoNF);
            pNFe.Load(arquivoNF);

            Logs.gerarLogs.escrever("EnvioLote: Carregando XML " + pEnvioLoteModelo);
            pEnvioLote.LoadXml(pEnvioLoteModelo);
            Logs.gerarLogs.escrever("EnvioLote: XMLs carregados com sucesso.");

            // The template's xmlns and versao attributes are replaced by the configured values.
            // The lot number is then left-padded with zeros to 15 characters, so "123" becomes
            // "000000000000123", and a longer number is kept whole.
            XmlNode pEnviNFe = pEnvioLote.GetElementsByTagName("enviNFe")[0];
            pEnviNFe.Attributes.GetNamedItem("xmlns").Value = pNamespaceEnvio;
            pEnviNFe.Attributes.GetNamedItem("versao").Value = pVersaoEnvioLote;

            // Pegar o elemento idLote e ajustar o valor para o numero do lote.
            pEnvioLote.GetElementsByTagName("idLote")[0].InnerText = numeroLote.PadLeft(15, '0');

            // Adicionar a NFe ao arquivo de envio de lote
            XmlNode pXMLNFe = pNFe.GetElementsByTagName("NFe")[0];
            // ImportNode with deep=true copies the NFe and all its descendants into the lot
            // document, which AppendChild needs because a node cannot join another document. Only
            // the first NFe of the input is used.
            pEnviNFe.AppendChild(pEnvioLote.ImportNode(pXMLNFe, true));

            // Gravar arquivo de envio do lote
            Logs.gerarLogs.escrever("EnvioLote: Salvando arquivo de lote.");
            pEnvioLote.Save(arquivoLote);
            Logs.gerarLogs.escrever("EnvioLote: Arquivo de lote salvo com sucesso.");
            Logs.gerarLogs.escrever("EnvioLote: Saindo de montaEnvioLote(" + numeroLote + ", " + arquivoNF + ", " + arquivoLote + ")");

        }
    }
}
