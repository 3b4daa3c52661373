/*
 * Two empty subclasses that inherit all behaviour from the two clients.
 */
namespace NameNfeInutilizacaoDF {
    public class NFeInutilizacao4DF : NameNfeInutilizacao.NFeInutilizacao4 { }
    public class NfeInutilizacao2DF : NameNfeInutilizacao.NfeInutilizacao2 { }
}
