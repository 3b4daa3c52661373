/*
 * Empty NfeCancelamento2 subclass that changes no request or header handling.
 */
namespace NameNfeCancelamentoDF {
    public class NfeCancelamento2DF : NameNfeCancelamento.NfeCancelamento2 { }
}
