namespace NameNfeInutilizacao {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NfeInutilizacao2Soap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
    public class NfeInutilizacao2 : SoapHttpClientProtocol, ConsoleApplication1.InfeInutilizacao {

        public nfeCabecMsg nfeCabecMsgValue { get; set; }

        public NfeInutilizacao2() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2/nfeInutilizacaoNF", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
        public XmlNode nfeInutilizacaoNF([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeInutilizacaoNF", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2/nfeInutilizacaoNF2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
        public XmlNode nfeInutilizacaoNF2([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeInutilizacaoNF2", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2", IsNullable=false)]
    public class nfeCabecMsg : SoapHeader {
        public string cUF { get; set; }
        public string versaoDados { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NFeInutilizacao4Soap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")]
    public class NFeInutilizacao4 : SoapHttpClientProtocol, ConsoleApplication1.InfeInutilizacao {

        public nfeCabecMsg nfeCabecMsgValue { get; set; }

        public NFeInutilizacao4() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4/nfeInutilizacaoNF", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")]
        public XmlNode nfeInutilizacaoNF([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeInutilizacaoNF", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4/nfeInutilizacaoNF2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")]
        public XmlNode nfeInutilizacaoNF2([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeInutilizacaoNF2", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }
}
