/*
 * Adds no members to the NFeAutorizacao4 SOAP client.
 */
namespace NameNfeRecepcaoPE {
    public class NFeAutorizacao4PE : NameNfeRecepcao.NFeAutorizacao4 { }
}
