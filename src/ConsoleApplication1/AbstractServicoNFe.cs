/*
 * Provides shared setup for SOAP service callers. Subclasses implement chamaServico and pass their
 * generated client to prepara before invoking it. prepara attaches the certificate from the
 * Assinatura singleton, adds a proxy with credentials when one is configured, and points the
 * client at the given URL with no timeout. The other getters only forward to the Assinatura and
 * Configuracao singletons.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;

namespace ConsoleApplication1
{
    abstract class AbstractServicoNFe
    {
        /// <summary>
        /// XML declaration placed at the start of generated request documents, as
        /// StatusServico.geraStringDadosMensagem does.
        /// </summary>
        public const string MUTF8 = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

        public abstract string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca);

        protected AbstractServicoNFe()
        {
        }

        protected X509Certificate2 getCertificado()
        {
            return Assinatura.instance().getCertificado();
        }

        protected string getNomeCsp()
        {
            return Assinatura.instance().getProvedorCSP();
        }

        protected string getPIN()
        {
            return Assinatura.instance().getSenhaCertificado();
        }

        protected string getProxySenha()
        {
            return Configuracao.instance().getProxySenha();
        }

        protected string getProxyURL()
        {
            return Configuracao.instance().getProxyURL();
        }

        protected string getProxyUsuario()
        {
            return Configuracao.instance().getProxyUsuario();
        }

        protected int getTipoCsp()
        {
            return Assinatura.instance().getTipoProcedorCSP();
        }

        protected void prepara(string strUrl, HttpWebClientProtocol soap)
        {

            X509Certificate2 cert = this.getCertificado();
            soap.ClientCertificates.Add(cert);

            if (usaProxy())
            {
                string proxy = this.getProxyURL();
                string proxyUser = this.getProxyUsuario();
                string proxyPass = this.getProxySenha();
                System.Net.ICredentials credentials = new System.Net.NetworkCredential(proxyUser, proxyPass);

                // The true argument bypasses the proxy for local addresses, and no bypass list is
                // given.
                soap.Proxy = new System.Net.WebProxy(proxy, true, null, credentials);
            }

            soap.Timeout = -1; // Define que o timeout do webservice fique undefined, evitando erros de Connection Timed out
            soap.UseDefaultCredentials = true;
            soap.Url = strUrl;
        }

        /// <summary>
        /// A proxy is used whenever the configured proxy URL is anything other than the empty
        /// string.
        /// </summary>
        protected bool usaProxy()
        {
            return (! "".Equals(this.getProxyURL()));
        }
    }
}
