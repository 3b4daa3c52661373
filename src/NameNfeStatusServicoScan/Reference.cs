/*
 * Declares an empty subclass that inherits everything from NfeStatusServico2.
 */
namespace NameNfeStatusServicoScan {
    public class NfeStatusServicoScan : NameNfeStatusServico.NfeStatusServico2 { }
}
