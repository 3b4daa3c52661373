/*
 * Two empty subclasses that inherit everything from NfeStatusServico4 and NfeStatusServico2.
 */
namespace NameNfeStatusServicoGO {
    public class NFeStatusServico4GO : NameNfeStatusServico.NfeStatusServico4 { }
    public class NfeStatusServico2GO : NameNfeStatusServico.NfeStatusServico2 { }
}
