/*
 * Two empty subclasses, both using the NfeCancelamento2 SOAP client unchanged.
 */
namespace NameNfeCancelamentoSP {
    public class NfeCancelamento2GO : NameNfeCancelamento.NfeCancelamento2 { }
    public class NfeCancelamento2SP : NameNfeCancelamento.NfeCancelamento2 { }
}
