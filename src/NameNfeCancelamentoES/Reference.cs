/*
 * Adds nothing to NfeCancelamento2, so calls behave exactly as the base.
 */
namespace NameNfeCancelamentoES {
    public class NfeCancelamento2ES : NameNfeCancelamento.NfeCancelamento2 { }
}
