using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de distribuição de documentos fiscais (download de NF-e)
    /// </summary>
    public interface nfeDownloadNfInterface
    {
        DownloadNF.nfeCabecMsg nfeCabecMsgValue { get; set; }

        XmlNode nfeDistDFeInteresse(XmlNode nfeDadosMsg);
    }
}
