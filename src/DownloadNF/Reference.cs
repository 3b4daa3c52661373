namespace DownloadNF {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="NFeDistribuicaoDFeSoap12", Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")]
    public class NFeDistribuicaoDFe : SoapHttpClientProtocol, ConsoleApplication1.nfeDownloadNfInterface {

        public nfeCabecMsg nfeCabecMsgValue { get; set; }

        public NFeDistribuicaoDFe() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }

        [SoapHeaderAttribute("nfeCabecMsgValue")]
        [ConsoleApplication1.ConsertaConteudoExtension]
        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe/nfeDistDFeInteresse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")]
        public XmlNode nfeDistDFeInteresse([XmlElementAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")] XmlNode nfeDadosMsg) {
            object[] results = this.Invoke("nfeDistDFeInteresse", new object[] {
                        nfeDadosMsg});
            return ((XmlNode)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")]
    [XmlRootAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", IsNullable=false)]
    public class nfeCabecMsg : SoapHeader {
        public string cUF { get; set; }
        public string versaoDados { get; set; }
    }
}
