/*
 * Declares an empty subclass that inherits everything from NfeStatusServico4.
 */
namespace NameNfeStatusServicoMS {
    public class NFeStatusServico4MS : NameNfeStatusServico.NfeStatusServico4 { }
}
