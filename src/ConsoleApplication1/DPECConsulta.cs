using System;
using System.Xml;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Web.Services.Protocols;

namespace ConsoleApplication1 {
    /// <summary>
    /// DPEC contingency query. One service is used for every state, and the header version is
    /// fixed.
    /// </summary>
    class DPECConsulta : AbstractServicoNFe {


        /// <summary>
        /// Construtor padrão da classe. Não faz nada.
        /// </summary>
        public DPECConsulta() {

        }

        /// <summary>
        /// Chama a execução do serviço específico de cada estado para realizar a consulta do DPEC
        /// </summary>
        /// <param name="strUrl">URL de acesso ao serviço</param>
        /// <param name="sNFeCabecMsg">Informações de cabeçalho do xml a ser submetido</param>
        /// <param name="sNFeDadosMsg">Dados do xml para consultar do DPEC</param>
        /// <param name="pTest">Parametro que indica se está testando os protocolos de segurança</param>
        /// <param name="pProtocoloSeguranca">Protocolo de segurança a ser utilizado na transmissão dos dados</param>
        /// <returns>String com a resposta do webservice</returns>
        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca)
        {
            // sNFeCabecMsg is never read here. It is only passed on when retrying.
            ISCEConsultaRFB datas = new dpecConsulta.SCEConsultaRFB();
            prepara(strUrl, (HttpWebClientProtocol)datas);

            XmlDocument dados = new XmlDocument();
            // Malformed XML throws here, outside the try, and is not retried.
            dados.LoadXml(sNFeDadosMsg);

            dpecConsulta.sceCabecMsg cabecalho = new dpecConsulta.sceCabecMsg();
            // This version is fixed and does not depend on the caller's header.
            cabecalho.versaoDados = "1.01";

            ((dpecConsulta.SCEConsultaRFB)datas).sceCabecMsgValue = cabecalho;

            // This is the same process-wide TLS choice as the other services: 0 or 1 allow TLS 1.0
            // to 1.2, 2 to 4 force one version, and other values leave the setting unchanged.
            if (pProtocoloSeguranca == 0) {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            } else {
                switch (pProtocoloSeguranca) {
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
                }
            }

            try {
                return datas.sceConsultaDPEC(dados).OuterXml;
            } catch (Exception e) {

                // A first failure outside test mode retries from 0. Each later failure steps up
                // one value until 4, and the next failure throws, for at most six attempts.
                if (!pTest) {
                    pProtocoloSeguranca = 0;
                } else {
                    pProtocoloSeguranca = pProtocoloSeguranca + 1;
                }

                if (pProtocoloSeguranca > 4) {
                    throw new Exception(e.Message, e);
                } else {
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
                }
            }

        }
    }
}
