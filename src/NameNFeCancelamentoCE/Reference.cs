/*
 * Inherits all NfeCancelamento2 client behaviour and adds no members.
 */
namespace NameNFeCancelamentoCE {
    public class NfeCancelamento2CE : NameNfeCancelamento.NfeCancelamento2 { }
}
