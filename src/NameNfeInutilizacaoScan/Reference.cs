/*
 * Empty subclass that uses the NfeInutilizacao2 client as it is.
 */
namespace NameNfeInutilizacaoScan {
    public class NfeInutilizacaoScan : NameNfeInutilizacao.NfeInutilizacao2 { }
}
