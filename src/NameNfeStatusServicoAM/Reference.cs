/*
 * Declares one empty subclass that inherits everything from NfeStatusServico4.
 */
namespace NameNfeStatusServicoAM {
    public class NfeStatusServico4Soap : NameNfeStatusServico.NfeStatusServico4 { }
}
