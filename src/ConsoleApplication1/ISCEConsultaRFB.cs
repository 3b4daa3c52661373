using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de consulta de DPEC
    /// </summary>
    public interface ISCEConsultaRFB
    {
        XmlNode sceConsultaDPEC(XmlNode nfeDadosMsg);
    }
}
