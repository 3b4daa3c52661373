/*
 * Empty subclass that uses the NFeInutilizacao4 client with no changes.
 */
namespace NameNfeInutilizacaoAM {
    public class NfeInutilizacao4Soap : NameNfeInutilizacao.NFeInutilizacao4 { }
}
