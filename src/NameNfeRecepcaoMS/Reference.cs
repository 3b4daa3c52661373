/*
 * Empty subclass that takes every call from NFeAutorizacao4.
 */
namespace NameNfeRecepcaoMS {
    public class NFeAutorizacao4MS : NameNfeRecepcao.NFeAutorizacao4 { }
}
