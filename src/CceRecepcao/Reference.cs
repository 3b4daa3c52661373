namespace CceRecepcao {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="RecepcaoEventoSoap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
    public class RecepcaoEvento : SoapHttpClientProtocol, ConsoleApplication1.ICceRecepcao {

        public nfeCabecMsg nfeCabecMsgValue { get; set; }

        public RecepcaoEvento() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento/nfeRecepcaoEvento", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
        public XmlNode nfeRecepcaoEvento([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeRecepcaoEvento", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento", IsNullable=false)]
    public class nfeCabecMsg : SoapHeader {
        public string cUF { get; set; }
        public string versaoDados { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NFeRecepcaoEvento4Soap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")]
    public class NFeRecepcaoEvento4 : SoapHttpClientProtocol, ConsoleApplication1.ICceRecepcao {

        public NFeRecepcaoEvento4() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4/nfeRecepcaoEvento", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")]
        public XmlNode nfeRecepcaoEvento([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeRecepcaoEvento", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    public class NFeRecepcaoEvento4AN : CceRecepcao.NFeRecepcaoEvento4 { }
    public class NFeRecepcaoEvento4ANEpec : CceRecepcao.NFeRecepcaoEvento4 { }
    public class NFeRecepcaoEvento4Epec : CceRecepcao.NFeRecepcaoEvento4 { }
}
