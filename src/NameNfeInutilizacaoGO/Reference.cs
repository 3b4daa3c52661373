/*
 * Adds nothing to NFeInutilizacao4 or NfeInutilizacao2, and only inherits.
 */
namespace NameNfeInutilizacaoGO {
    public class NFeInutilizacao4GO : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacao2GO : NameNfeInutilizacao.NfeInutilizacao2 { }
}
