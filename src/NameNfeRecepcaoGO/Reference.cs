/*
 * Empty subclasses of both client versions that add no overrides.
 */
namespace NameNfeRecepcaoGO {
    public class NFeAutorizacao4GO : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoGO : NameNfeRecepcao.NfeAutorizacao { }
}
