/*
 * Empty NFeAutorizacao4 and NfeAutorizacao subclasses that only inherit.
 */
namespace NameNfeRecepcaoSP {
    public class NFeAutorizacao4SP : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoSP : NameNfeRecepcao.NfeAutorizacao { }
}
