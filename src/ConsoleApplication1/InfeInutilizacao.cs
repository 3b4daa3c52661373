using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de inutilização de numeração
    /// </summary>
    public interface InfeInutilizacao
    {
        NameNfeInutilizacao.nfeCabecMsg nfeCabecMsgValue { get; set; }

        XmlNode nfeInutilizacaoNF(XmlNode nfeDadosMsg);

        XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg);
    }
}
