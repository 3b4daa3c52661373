/*
 * Both classes inherit their clients unchanged and declare nothing new.
 */
namespace NameNfeInutilizacaoSP {
    public class NFeInutilizacao4SP : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacao2SP : NameNfeInutilizacao.NfeInutilizacao2 { }
}
