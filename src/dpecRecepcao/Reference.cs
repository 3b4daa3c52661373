namespace dpecRecepcao {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="SCERecepcaoRFBSoap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")]
    public class SCERecepcaoRFB : SoapHttpClientProtocol, ConsoleApplication1.ISCERecepcaoRFB {

        public sceCabecMsg sceCabecMsgValue { get; set; }

        public SCERecepcaoRFB() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("sceCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB/sceRecepcaoDPEC", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")]
        public XmlNode sceRecepcaoDPEC([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("sceRecepcaoDPEC", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB", IsNullable=false)]
    public class sceCabecMsg : SoapHeader {
        public string versaoDados { get; set; }
    }
}
