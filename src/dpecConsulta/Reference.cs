namespace dpecConsulta {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="SCEConsultaRFBSoap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")]
    public class SCEConsultaRFB : SoapHttpClientProtocol, ConsoleApplication1.ISCEConsultaRFB {

        public sceCabecMsg sceCabecMsgValue { get; set; }

        public SCEConsultaRFB() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("sceCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB/sceConsultaDPEC", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")]
        public XmlNode sceConsultaDPEC([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("sceConsultaDPEC", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB", IsNullable=false)]
    public class sceCabecMsg : SoapHeader {
        public string versaoDados { get; set; }
    }
}
