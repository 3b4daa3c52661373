/*
 * Inherits both authorization clients and changes no header or body handling.
 */
namespace NameNfeRecepcaoCE {
    public class NFeAutorizacao4CE : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoCE : NameNfeRecepcao.NfeAutorizacao { }
}
