/*
 * Empty subclasses of NFeAutorizacao4 and NfeAutorizacao that add no members.
 */
namespace NameNfeRecepcaoBA {
    public class NFeAutorizacao4BA : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoBA : NameNfeRecepcao.NfeAutorizacao { }
}
