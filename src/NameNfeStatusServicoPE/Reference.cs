/*
 * Declares an empty subclass that inherits everything from NfeStatusServico4.
 */
namespace NameNfeStatusServicoPE {
    public class NFeStatusServico4PE : NameNfeStatusServico.NfeStatusServico4 { }
}
