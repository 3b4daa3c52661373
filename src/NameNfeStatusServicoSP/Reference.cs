/*
 * Two empty subclasses that inherit everything from NfeStatusServico4 and NfeStatusServico2.
 */
namespace NameNfeStatusServicoSP {
    public class NFeStatusServico4SP : NameNfeStatusServico.NfeStatusServico4 { }
    public class NfeStatusServico2SP : NameNfeStatusServico.NfeStatusServico2 { }
}
