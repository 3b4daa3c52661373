/*
 * Empty subclasses of both client versions, each behaving like its base.
 */
namespace NameNfeInutilizacaoES {
    public class NFeInutilizacao4ES : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacao2ES : NameNfeInutilizacao.NfeInutilizacao2 { }
}
