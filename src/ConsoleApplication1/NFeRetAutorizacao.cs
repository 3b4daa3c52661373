/*
 * Fetches the result of a lot's processing over SOAP, choosing the client by schema version and
 * retrying under other TLS settings when a call fails. The header string supplies state code and
 * version, the data string is parsed into the XML body, and the reply's OuterXml is returned. Each
 * failure recurses through chamaServico with pProtocoloSeguranca stepped upward and reported back
 * through ref, until a call succeeds or the settings run out.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Consulta o resultado do processamento do lote (consReciNFe)
    /// </summary>
    class NFeRetAutorizacao : AbstractServicoNFe
    {
        public NFeRetAutorizacao()
        {
        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca)
        {
            Logs.gerarLogs.escrever("NFeRetAutorizacao: Entrando em chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", sNFeDadosMsg)");

            // The header is read by position: "35|4.00" gives pUF "35" and pVersao "4.00",
            // skipping the character at index 2; a string shorter than 3 characters throws.
            string pUF = sNFeCabecMsg.Substring(0, 2);
            string pVersao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);

            XmlDocument pDadosMsg = new XmlDocument();
            pDadosMsg.LoadXml(sNFeDadosMsg);

            // This changes the process-wide ServicePointManager setting: 0 and 1 allow all three
            // TLS versions, 2 to 4 allow one each, and any other value leaves the current setting
            // as it is.
            if (pProtocoloSeguranca == 0)
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        break;
                    case 3:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                }
            }
            try
            {
                // The "4.00" client is sent no header, while any other version gets a cUF and
                // versaoDados header.
                if (pVersao.Equals("4.00"))
                {
                    NameNfeRetAutorizacao.NFeRetAutorizacao4 pServico4 = new NameNfeRetAutorizacao.NFeRetAutorizacao4();
                    this.prepara(strUrl, pServico4);
                    return pServico4.nfeRetAutorizacaoLote(pDadosMsg).OuterXml;
                }
                else
                {
                    NameNfeRetAutorizacao.NfeRetAutorizacao pServico = new NameNfeRetAutorizacao.NfeRetAutorizacao();
                    this.prepara(strUrl, pServico);
                    NameNfeRetAutorizacao.nfeCabecMsg pCabecMsg = new NameNfeRetAutorizacao.nfeCabecMsg();
                    pCabecMsg.cUF = pUF;
                    pCabecMsg.versaoDados = pVersao;
                    pServico.nfeCabecMsgValue = pCabecMsg;
                    return pServico.nfeRetAutorizacaoLote(pDadosMsg).OuterXml;
                }
            }
            catch (Exception pErro)
            {
                // Trace with pTest false: the first failure resets the value to 0, then retries
                // run with 0, 1, 2, 3 and 4, and a failure at 4 gives 5, which rethrows the last
                // error wrapped. The caller's variable ends with the value that worked.
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca = pProtocoloSeguranca + 1;
                if (pProtocoloSeguranca > 4)
                    throw new Exception(pErro.Message, pErro);
                return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }
        }
    }
}
