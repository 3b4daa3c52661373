using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de recepção de eventos (carta de correção, EPEC, manifestação)
    /// </summary>
    public interface ICceRecepcao
    {
        XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg);
    }
}
