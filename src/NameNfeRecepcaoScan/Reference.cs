/*
 * Empty subclass that reuses the NfeAutorizacao client without changes.
 */
namespace NameNfeRecepcaoScan {
    public class NfeAutorizacaoScan : NameNfeRecepcao.NfeAutorizacao { }
}
