/*
 * Adds nothing, so each call behaves like its base client.
 */
namespace NameNfeRecepcaoES {
    public class NFeAutorizacao4ES : NameNfeRecepcao.NFeAutorizacao4 { }
    public class NfeAutorizacaoES : NameNfeRecepcao.NfeAutorizacao { }
}
