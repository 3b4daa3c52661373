/*
 * Empty subclass that uses NfeCancelamento2's SOAP client unchanged.
 */
namespace NameNFeCancelamentoBA {
    public class NfeCancelamento2BA : NameNfeCancelamento.NfeCancelamento2 { }
}
