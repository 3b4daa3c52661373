/*
 * Wraps the NFeInutilizacao4 and NfeInutilizacao2 clients without changing either one.
 */
namespace NameNfeInutilizacaoCE {
    public class NFeInutilizacao4CE : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacao2CE : NameNfeInutilizacao.NfeInutilizacao2 { }
}
