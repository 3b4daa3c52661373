/*
 * Empty subclass that uses the NFeAutorizacao4 client as it is.
 */
namespace NameNfeRecepcaoSV {
    public class NFeAutorizacao4SV : NameNfeRecepcao.NFeAutorizacao4 { }
}
