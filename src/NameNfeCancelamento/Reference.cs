namespace NameNfeCancelamento {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NfeCancelamento2Soap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento2")]
    public class NfeCancelamento2 : SoapHttpClientProtocol, ConsoleApplication1.InfeCancelamento {

        public nfeCabecMsg nfeCabecMsgValue { get; set; }

        public NfeCancelamento2() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento2/nfeCancelamentoNF2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento2")]
        public XmlNode nfeCancelamentoNF2([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento2")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeCancelamentoNF2", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento2")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento2", IsNullable=false)]
    public class nfeCabecMsg : SoapHeader {
        public string cUF { get; set; }
        public string versaoDados { get; set; }
    }
}
