/*
 * Two empty subclasses, one for each version of the authorization client.
 */
namespace NameNfeRecepcaoMT {
    public class NfeAutorizacao4MT : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoMT : NameNfeRecepcao.NfeAutorizacao { }
}
