/*
 * Empty subclass that reuses NfeCancelamento2 for every call.
 */
namespace NameNfeCancelamentoScan {
    public class NfeCancelamentoScan : NameNfeCancelamento.NfeCancelamento2 { }
}
