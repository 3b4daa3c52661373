/*
 * Two empty subclasses whose behaviour comes from the two base clients.
 */
namespace NameNfeRecepcaoDF {
    public class NFeAutorizacao4DF : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoDF : NameNfeRecepcao.NfeAutorizacao { }
}
