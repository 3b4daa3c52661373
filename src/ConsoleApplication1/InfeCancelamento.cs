using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de cancelamento de NF-e
    /// </summary>
    public interface InfeCancelamento
    {
        NameNfeCancelamento.nfeCabecMsg nfeCabecMsgValue { get; set; }

        XmlNode nfeCancelamentoNF2(XmlNode nfeDadosMsg);
    }
}
