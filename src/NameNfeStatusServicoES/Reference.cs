/*
 * Declares empty subclasses inheriting everything from NfeStatusServico4 and NfeStatusServico2.
 */
namespace NameNfeStatusServicoES {
    public class NFeStatusServico4ES : NameNfeStatusServico.NfeStatusServico4 { }
    public class NfeStatusServico2ES : NameNfeStatusServico.NfeStatusServico2 { }
}
