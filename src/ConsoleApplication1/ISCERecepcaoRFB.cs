using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de recepção de DPEC
    /// </summary>
    public interface ISCERecepcaoRFB
    {
        XmlNode sceRecepcaoDPEC(XmlNode nfeDadosMsg);
    }
}
