/*
 * Two empty subclasses that inherit everything from NfeStatusServico2 and NfeStatusServico4.
 */
namespace NameNfeStatusServicoDF {
    public class NfeStatusServico2DF : NameNfeStatusServico.NfeStatusServico2 { }
    public class NfeStatusServico4DF : NameNfeStatusServico.NfeStatusServico4 { }
}
