/*
 * Empty subclasses of NFeInutilizacao4 and NfeInutilizacao2 that add no members.
 */
namespace NameNfeInutilizacaoBA {
    public class NFeInutilizacao4BA : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacao2BA : NameNfeInutilizacao.NfeInutilizacao2 { }
}
