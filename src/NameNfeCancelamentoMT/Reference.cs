/*
 * Empty subclass whose behaviour comes wholly from NfeCancelamento2.
 */
namespace NameNfeCancelamentoMT {
    public class NfeCancelamento2MT : NameNfeCancelamento.NfeCancelamento2 { }
}
