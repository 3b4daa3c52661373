using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de status das versões anteriores à 4.00 (com cabeçalho SOAP)
    /// </summary>
    public interface InfeStatusServico
    {
        NameNfeStatusServico.nfeCabecMsg nfeCabecMsgValue { get; set; }

        XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg);
    }
}
