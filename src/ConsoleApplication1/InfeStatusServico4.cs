using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de status da versão 4.00
    /// </summary>
    public interface InfeStatusServico4
    {
        XmlNode nfeStatusServicoNF(XmlNode nfeDadosMsg);
    }
}
