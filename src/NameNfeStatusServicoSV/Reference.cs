/*
 * Declares an empty subclass that inherits everything from NfeStatusServico4.
 */
namespace NameNfeStatusServicoSV {
    public class NFeStatusServico4SV : NameNfeStatusServico.NfeStatusServico4 { }
}
