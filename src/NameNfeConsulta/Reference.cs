namespace NameNfeConsulta {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NfeConsulta2Soap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeConsulta2")]
    public class NfeConsulta2 : SoapHttpClientProtocol {

        public nfeCabecMsg nfeCabecMsgValue { get; set; }

        public NfeConsulta2() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NfeConsulta2/nfeConsultaNF2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeConsulta2")]
        public XmlNode nfeConsultaNF2([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeConsulta2")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeConsultaNF2", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeConsulta2")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeConsulta2", IsNullable=false)]
    public class nfeCabecMsg : SoapHeader {
        public string cUF { get; set; }
        public string versaoDados { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NFeConsultaProtocolo4Soap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4")]
    public class NFeConsultaProtocolo4 : SoapHttpClientProtocol {

        public NFeConsultaProtocolo4() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4/nfeConsultaNF", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4")]
        public XmlNode nfeConsultaNF([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeConsultaNF", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }
}
