/*
 * Empty subclass that uses the NFeAutorizacao4 client unchanged.
 */
namespace NameNfeRecepcaoAM {
    public class NfeAutorizacao4Soap : NameNfeRecepcao.NFeAutorizacao4 { }
}
