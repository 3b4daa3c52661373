/*
 * Declares empty subclasses inheriting everything from NfeStatusServico4 and NfeStatusServico2.
 */
namespace NameNfeStatusServicoCE {
    public class NFeStatusServico4CE : NameNfeStatusServico.NfeStatusServico4 { }
    public class NfeStatusServico2CE : NameNfeStatusServico.NfeStatusServico2 { }
}
