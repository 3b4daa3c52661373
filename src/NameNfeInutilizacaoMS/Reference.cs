/*
 * Empty subclass that takes all behaviour from NFeInutilizacao4.
 */
namespace NameNfeInutilizacaoMS {
    public class NFeInutilizacao4MS : NameNfeInutilizacao.NFeInutilizacao4 { }
}
