/*
 * Two empty subclasses, one for each version of the client.
 */
namespace NameNfeInutilizacaoMT {
    public class NfeInutilizacao2MT : NameNfeInutilizacao.NfeInutilizacao2 { }
    public class NfeInutilizacao4MT : NameNfeInutilizacao.NFeInutilizacao4 { }
}
