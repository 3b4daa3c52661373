using System;
namespace ManifestoDestinatario {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NFeRecepcaoEvento4Soap", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")]
    public class NFeManifesto4 : System.Web.Services.Protocols.SoapHttpClientProtocol, ConsoleApplication1.ICceRecepcao {
        
        private System.Threading.SendOrPostCallback nfeRecepcaoEventoNFOperationCompleted;

        public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) {
            return null;
        }
        
        public NFeManifesto4() {
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            this.Url = "https://nfe-homologacao.sefazrs.rs.gov.br/ws/recepcaoevento/recepcaoevento4" +
                ".asmx";
        }
        
        public event nfeRecepcaoEventoNFCompletedEventHandler nfeRecepcaoEventoNFCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4/nfeRecepcaoEventoNF" +
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")]
        public System.Xml.XmlNode nfeRecepcaoEventoNF([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")] System.Xml.XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeRecepcaoEventoNF", new object[] {
                        nfeDadosMsg});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginnfeRecepcaoEventoNF(System.Xml.XmlNode nfeDadosMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("nfeRecepcaoEventoNF", new object[] {
                        nfeDadosMsg}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndnfeRecepcaoEventoNF(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public void nfeRecepcaoEventoNFAsync(System.Xml.XmlNode nfeDadosMsg) {
            this.nfeRecepcaoEventoNFAsync(nfeDadosMsg, null);
        }
        
        public void nfeRecepcaoEventoNFAsync(System.Xml.XmlNode nfeDadosMsg, object userState) {
            if ((this.nfeRecepcaoEventoNFOperationCompleted == null)) {
                this.nfeRecepcaoEventoNFOperationCompleted = new System.Threading.SendOrPostCallback(this.OnnfeRecepcaoEventoNFOperationCompleted);
            }
            this.InvokeAsync("nfeRecepcaoEventoNF", new object[] {
                        nfeDadosMsg}, this.nfeRecepcaoEventoNFOperationCompleted, userState);
        }
        
        private void OnnfeRecepcaoEventoNFOperationCompleted(object arg) {
            if ((this.nfeRecepcaoEventoNFCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.nfeRecepcaoEventoNFCompleted(this, new nfeRecepcaoEventoNFCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void nfeRecepcaoEventoNFCompletedEventHandler(object sender, nfeRecepcaoEventoNFCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class nfeRecepcaoEventoNFCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal nfeRecepcaoEventoNFCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.XmlNode Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class nfeRecepcaoEventoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal nfeRecepcaoEventoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.XmlNode Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }
}

namespace ConsoleApplication1 {

    class ManifestoDestinatario : AbstractServicoNFe
    {

        public ManifestoDestinatario()
        {
        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, Boolean pTest, ref int pProtocoloSeguranca)
        {

            string versao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);
            string cuf = sNFeCabecMsg.Substring(0, 2);
            global::ManifestoDestinatario.NFeManifesto4 recepcao4 = null;

            if (pProtocoloSeguranca == 0)
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        break;
                }
            }
            try
            {
                recepcao4 = new global::ManifestoDestinatario.NFeManifesto4();
                prepara(strUrl, recepcao4);

                System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
                dadosMsg.LoadXml(sNFeDadosMsg);

                return recepcao4.nfeRecepcaoEventoNF(dadosMsg).OuterXml;


            }
            catch (System.Exception e)
            {
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca += 1;

                if (pProtocoloSeguranca > 4)
                    throw new System.Exception(e.Message, e);
                else
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }

        }

    }

    class EpecRecepcao : AbstractServicoNFe
    {

        public EpecRecepcao()
        {
        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, Boolean pTest, ref int pProtocoloSeguranca)
        {
            string nfeCab = sNFeCabecMsg;
            string versao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);
            string cuf = sNFeCabecMsg.Substring(0, 2);
            ICceRecepcao recepcao4 = null;

            if (pProtocoloSeguranca == 0)
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;// segurança protocolo TLS
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        break;
                }
            }

            try
            {
                if (versao.Equals("4.00"))
                {
                    //COMUNICACAO EPEC.
                    if (cuf.Equals("99"))
                        recepcao4 = new global::CceRecepcao.NFeRecepcaoEvento4ANEpec();
                    else
                        recepcao4 = new global::CceRecepcao.NFeRecepcaoEvento4Epec();

                    prepara(strUrl, (System.Web.Services.Protocols.HttpWebClientProtocol)recepcao4);
                    System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
                    dadosMsg.LoadXml(sNFeDadosMsg);

                    return recepcao4.nfeRecepcaoEvento(dadosMsg).OuterXml;
                }
                else
                {
                    recepcao4 = new global::CceRecepcao.RecepcaoEvento();
                    prepara(strUrl, (System.Web.Services.Protocols.HttpWebClientProtocol)recepcao4);

                    global::CceRecepcao.nfeCabecMsg nfeCabecMsg = new global::CceRecepcao.nfeCabecMsg();
                    nfeCabecMsg.cUF = nfeCab.Substring(0, 2);
                    nfeCabecMsg.versaoDados = nfeCab.Substring(3);
                    ((global::CceRecepcao.RecepcaoEvento)recepcao4).nfeCabecMsgValue = nfeCabecMsg;
                    System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
                    dadosMsg.LoadXml(sNFeDadosMsg);

                    return recepcao4.nfeRecepcaoEvento(dadosMsg).OuterXml;
                }
            }
            catch (System.Exception e)
            {
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca += 1;

                if (pProtocoloSeguranca > 4)
                    throw new System.Exception(e.Message, e);
                else
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }
        }
        
    }


    class StatusServicoBA : AbstractServicoNFe
    {

        public StatusServicoBA()
        {

        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, Boolean pTest, ref int pProtocoloSeguranca)
        {
            if (strUrl == String.Empty)
                throw new System.Exception("URL não informada.");

            NameNfeStatusServicoBA.NfeStatusServico2BA statusb = new NameNfeStatusServicoBA.NfeStatusServico2BA();

            prepara(strUrl, statusb);

            NameNfeStatusServicoBA.nfeCabecMsg nfeCabecMsg = new NameNfeStatusServicoBA.nfeCabecMsg();
            nfeCabecMsg.cUF = sNFeCabecMsg.Substring(0, 2);
            nfeCabecMsg.versaoDados = sNFeCabecMsg.Substring(3);
            statusb.nfeCabecMsgValue = nfeCabecMsg;

            System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
            dadosMsg.LoadXml(sNFeDadosMsg);

            if (pProtocoloSeguranca == 0)
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;// segurança protocolo TLS
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        break;
                }
            }

            try
            {
                string s = statusb.nfeStatusServicoNF(dadosMsg).OuterXml;
                return s;
            }
            catch (System.Exception e)
            {
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca += 1;

                if (pProtocoloSeguranca > 4)
                    throw new System.Exception(e.Message, e);
                else
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }

        }
    }

    class StatusServicoPR : AbstractServicoNFe
    {

        public StatusServicoPR()
        {

        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, Boolean pTest, ref int pProtocoloSeguranca)
        {
            if (strUrl == String.Empty)
                throw new System.Exception("URL não informada.");

            NameNfeStatusServicoPR.NfeStatusServicoPR status = new NameNfeStatusServicoPR.NfeStatusServicoPR();

            prepara(strUrl, status);

            NameNfeStatusServicoPR.nfeCabecMsg nfeCabecMsg = new NameNfeStatusServicoPR.nfeCabecMsg();
            nfeCabecMsg.cUF = sNFeCabecMsg.Substring(0, 2);
            nfeCabecMsg.versaoDados = sNFeCabecMsg.Substring(3);
            status.nfeCabecMsgValue = nfeCabecMsg;

            System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
            dadosMsg.LoadXml(sNFeDadosMsg);

            if (pProtocoloSeguranca == 0)
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;// segurança protocolo TLS
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        break;
                }
            }

            try
            {
                string s = status.nfeStatusServicoNF(dadosMsg).OuterXml;
                return s;
            }
            catch (System.Exception e)
            {
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca += 1;

                if (pProtocoloSeguranca > 4)
                    throw new System.Exception(e.Message, e);
                else
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }

        }
    }

    class CceRecepcao : AbstractServicoNFe
    {

        public CceRecepcao()
        {
        }

        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, Boolean pTest, ref int pProtocoloSeguranca)
        {
            string nfeCab = sNFeCabecMsg;
            string versao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);
            string cuf = sNFeCabecMsg.Substring(0, 2);
            ICceRecepcao recepcao4 = null;

            if (pProtocoloSeguranca == 0)
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;// segurança protocolo TLS
            else
            {
                switch (pProtocoloSeguranca)
                {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        break;
                }
            }

            try
            {
                if (versao.Equals("4.00"))
                {

                    if (cuf.Equals("99"))
                        recepcao4 = new global::CceRecepcao.NFeRecepcaoEvento4AN();
                    else
                        recepcao4 = new global::CceRecepcao.NFeRecepcaoEvento4();

                    prepara(strUrl, (System.Web.Services.Protocols.HttpWebClientProtocol)recepcao4);

                    System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
                    dadosMsg.LoadXml(sNFeDadosMsg);

                    return recepcao4.nfeRecepcaoEvento(dadosMsg).OuterXml;
                }

                else
                {
                    recepcao4 = new global::CceRecepcao.RecepcaoEvento();
                    prepara(strUrl, (System.Web.Services.Protocols.HttpWebClientProtocol)recepcao4);

                    global::CceRecepcao.nfeCabecMsg nfeCabecMsg = new global::CceRecepcao.nfeCabecMsg();
                    nfeCabecMsg.cUF = nfeCab.Substring(0, 2);
                    nfeCabecMsg.versaoDados = nfeCab.Substring(3);
                    ((global::CceRecepcao.RecepcaoEvento)recepcao4).nfeCabecMsgValue = nfeCabecMsg;

                    System.Xml.XmlDocument dadosMsg = new System.Xml.XmlDocument();
                    dadosMsg.LoadXml(sNFeDadosMsg);

                    return recepcao4.nfeRecepcaoEvento(dadosMsg).OuterXml;
                }
            }
            catch (System.Exception e)
            {
                if (pTest == false)
                    pProtocoloSeguranca = 0;
                else
                    pProtocoloSeguranca += 1;

                if (pProtocoloSeguranca > 4)
                    throw new System.Exception(e.Message, e);
                else
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }
        }
    }
}
