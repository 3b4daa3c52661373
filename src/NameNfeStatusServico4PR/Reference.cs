/*
 * Declares an empty subclass taking all its behavior from NfeStatusServico4.
 */
namespace NameNfeStatusServico4PR {
    public class NFeStatusServico4PR : NameNfeStatusServico.NfeStatusServico4 { }
}
