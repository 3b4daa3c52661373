/*
 * Sends a DPEC receipt request to a SOAP service and returns the reply as XML text. The
 * `pProtocoloSeguranca` value chooses the TLS versions before the call. On failure, the call
 * retries itself while stepping through those protocol choices.
 */
using dpecRecepcao;
using System;
using System.Xml;
using System.Net;

namespace ConsoleApplication1
{
    class DPECRecepcao: AbstractServicoNFe
    {
        public DPECRecepcao()
        {  }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, Boolean pTest, ref int pProtocoloSeguranca)
        {
            ISCERecepcaoRFB lRecepcao = new SCERecepcaoRFB();
            prepara(strUrl, (System.Web.Services.Protocols.HttpWebClientProtocol)lRecepcao);

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sNFeDadosMsg);

            // The header only sets the data version; the caller's header string is only passed on
            // to retries.
            sceCabecMsg sceCabecMsg = new sceCabecMsg();
            sceCabecMsg.versaoDados = "1.01";

            ((SCERecepcaoRFB)lRecepcao).sceCabecMsgValue = sceCabecMsg;

            // This setting is process-wide, so other connections see it too; values outside 0 to 4
            // leave it unchanged.
            if (pProtocoloSeguranca == 0) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12; }
            else if (pProtocoloSeguranca == 1) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12; }
            else if (pProtocoloSeguranca == 2) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls; }
            else if (pProtocoloSeguranca == 3) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11; }
            else if (pProtocoloSeguranca == 4) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; }

            try { return lRecepcao.sceRecepcaoDPEC(xmlDoc).OuterXml; }
            catch (Exception ex)
            {
                // Example: a non-test call fails, resets to 0 and retries; each further failure
                // tries 1, 2, 3, then 4.
                if (!pTest) { pProtocoloSeguranca = 0; }
                else { pProtocoloSeguranca = pProtocoloSeguranca + 1; }
                // A failure at 4 makes 5 and ends the retries. Through `ref`, the caller sees the
                // value that succeeded.
                if (pProtocoloSeguranca > 4) { throw new System.Exception(ex.Message, ex); }
                else { return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca); }
            }
        }
    }
}
