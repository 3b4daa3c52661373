/*
 * Declares an empty subclass that inherits everything from NfeStatusServico4.
 */
namespace NameNfeStatusServico4BA {
    public class NFeStatusServico4BA : NameNfeStatusServico.NfeStatusServico4 { }
}
