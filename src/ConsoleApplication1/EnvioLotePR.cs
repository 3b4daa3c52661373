/*
 * Sends a signed NF-e batch to the Paraná authorization web service and returns the reply XML as a
 * string. chamaServico builds a new NfeAutorizacaoPR client, passes it to the inherited prepara,
 * fills its SOAP header from the header string, loads the batch XML, sets the TLS versions and
 * calls nfeAutorizacaoLote. On failure it calls itself again while stepping through the TLS
 * choices. Because pProtocoloSeguranca is passed by reference, the caller sees the choice in
 * effect when the call returned.
 */
using System;
using System.Xml;
using System.Net.NetworkInformation;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace ConsoleApplication1 {
	class EnvioLotePR : AbstractServicoNFe {

        /// <summary>
        /// Constutor padrão da classe. Não faz nada
        /// </summary>
        public EnvioLotePR() {

        }

		// chama o servico de envio dos lotes no paraná
        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca) {
	        Logs.gerarLogs.escrever("EnvioLotePR: Entrando em chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", " + sNFeDadosMsg + ")");
            NameNfeRecepcaoPR.NfeAutorizacaoPR mapas = new NameNfeRecepcaoPR.NfeAutorizacaoPR();
	        Logs.gerarLogs.escrever("EnvioLotePR: Acionando método prepara(" + strUrl + ", nfeAutorizacaoPR");
            // prepara receives the client before the header is attached and before any request.
            // Each retry builds a new client, so this runs again on every attempt.
            prepara(strUrl, mapas);
	        Logs.gerarLogs.escrever("EnvioLotePR: método nfeAutorizacaoPR acionado com sucesso.");
            NameNfeRecepcaoPR.nfeCabecMsg cabecalho = new NameNfeRecepcaoPR.nfeCabecMsg();
            // os primeiros 2 dígitos da string NFeCabecMsg indicam o estado
            // os digitos da terceira casa (a partir do terceiro) indicam a versão
            cabecalho.cUF = sNFeCabecMsg.Substring(0, 2);
            // The header string holds a two-digit UF code, one skipped character, then the
            // version. For example, "41|4.00" gives cUF "41" and versaoDados "4.00". A string
            // shorter than three characters makes Substring throw before anything is sent.
            cabecalho.versaoDados = sNFeCabecMsg.Substring(3);

            mapas.nfeCabecMsgValue = cabecalho;

            XmlDocument dados = new XmlDocument();
	        Logs.gerarLogs.escrever("EnvioLotePR: Iniciando carregamento do XML.");
            dados.LoadXml(sNFeDadosMsg);
	        Logs.gerarLogs.escrever("EnvioLotePR: Concluido carregamento do XML " + sNFeDadosMsg + ".");

	        Logs.gerarLogs.escrever("EnvioLotePR: Saindo de chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", " + sNFeDadosMsg + ")");

            // ServicePointManager.SecurityProtocol is process-wide, so this choice also applies to
            // later connections. Values 0 and 1 both allow TLS 1.0, 1.1 and 1.2, while 2, 3 and 4
            // force a single version. Any other value leaves the current setting.
            if (pProtocoloSeguranca == 0) {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            } else {
                switch (pProtocoloSeguranca) {
                     case 1 :
                         System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                         break;
                     case 2 :
                         System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls ;
                         break;
                     case 3 :
                         System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                         break;
                    case 4 :
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                }
            }

            try {
                return mapas.nfeAutorizacaoLote(dados).OuterXml;
            } catch (Exception e) {
                // A first failure with pTest false resets the value to 0 and retries with pTest
                // true. Each later failure adds one, so the retries use 0, 1, 2, 3 and 4. A
                // failure at 4 reaches 5 and rethrows with the last exception as inner.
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
