/*
 * Declares empty subclasses inheriting everything from NfeStatusServico2 and NfeStatusServico4.
 */
namespace NameNfeStatusServicoMT {
    public class NfeStatusServico2MT : NameNfeStatusServico.NfeStatusServico2 { }
    public class NfeStatusServico4MT : NameNfeStatusServico.NfeStatusServico4 { }
}
