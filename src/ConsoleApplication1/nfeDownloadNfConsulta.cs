/*
 * Calls the distribution web service with a header built from a compact string and an XML body,
 * retrying with different TLS settings when the call throws. chamaServico gets the service object,
 * configures it through prepara, sets the process-wide ServicePointManager protocol from
 * pProtocoloSeguranca, and on failure recurses with the next setting until the values run out. The
 * ref parameter leaves the caller with the setting used by the last attempt.
 */
using DownloadNF;
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml;

namespace ConsoleApplication1 {
    class nfeDownloadNfConsulta : AbstractServicoNFe {

        /// <summary>
        /// Ignores StrUF and returns a new NFeDistribuicaoDFe for every state.
        /// </summary>
        protected nfeDownloadNfInterface buscaServico( string StrUF ) {
           return new NFeDistribuicaoDFe();
        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca) {
            nfeDownloadNfInterface servico = buscaServico( sNFeCabecMsg.Substring( 0, 2 ) );
            // The cast requires the returned service to derive from HttpWebClientProtocol.
            prepara( strUrl, (HttpWebClientProtocol)servico );
            XmlDocument xmlDoc = new XmlDocument();
            // Parsed before the try, so a malformed body throws at once without any retry.
            xmlDoc.LoadXml( sNFeDadosMsg );
            nfeCabecMsg cabec = new nfeCabecMsg();
            // The first two characters become cUF and everything from index 3 becomes versaoDados,
            // so index 2 is skipped: "AB-1.00" gives cUF "AB" and version "1.00"; a string shorter
            // than three characters throws.
            cabec.cUF = sNFeCabecMsg.Substring( 0, 2 );
            cabec.versaoDados = sNFeCabecMsg.Substring( 3 );
            servico.nfeCabecMsgValue = cabec;

            // Values 0 and 1 both enable TLS 1.0, 1.1 and 1.2; 2, 3 and 4 select a single version;
            // any other value leaves the current setting.
            if ( pProtocoloSeguranca == 0 ) {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            } else {
                switch ( pProtocoloSeguranca ) {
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

            try {
                return servico.nfeDistDFeInteresse( xmlDoc ).OuterXml;
            } catch ( Exception e ) {
                // A failure outside test mode resets to 0 and retries in test mode; later failures
                // step 0, 1, 2, 3, 4, so from a non-test start there are up to six attempts before
                // the value 5 makes it throw.
                if ( pTest == false ) {
                    pProtocoloSeguranca = 0;
                } else {
                    pProtocoloSeguranca = pProtocoloSeguranca + 1;
                }
                if ( pProtocoloSeguranca > 4 )
                    throw new Exception( e.Message, e );
                else
                    return chamaServico( strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca );
            }
        }
    }
}
