/*
 * Empty NFeInutilizacao4 and NfeInutilizacao2 subclasses whose calls go unchanged.
 */
namespace NameNfeInutilizacaoPR {
    public class NFeInutilizacao4PR : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacaoPR : NameNfeInutilizacao.NfeInutilizacao2 { }
}
