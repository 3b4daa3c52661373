/*
 * Adds no members to the NFeInutilizacao4 SOAP client.
 */
namespace NameNfeInutilizacaoPE {
    public class NFeInutilizacao4PE : NameNfeInutilizacao.NFeInutilizacao4 { }
}
