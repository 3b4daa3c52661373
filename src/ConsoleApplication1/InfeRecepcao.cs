using System.Xml;

namespace ConsoleApplication1
{
    /// <summary>
    /// Serviço de autorização (envio de lote) de NF-e
    /// </summary>
    public interface InfeRecepcao
    {
        NameNfeRecepcao.nfeCabecMsg nfeCabecMsgValue { get; set; }

        XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg);
    }
}
