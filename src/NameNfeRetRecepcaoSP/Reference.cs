#pragma warning disable 1591

namespace NameNfeRetRecepcaoSP {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void nfeRetRecepcao2CompletedEventHandler(object sender, nfeRetRecepcao2CompletedEventArgs e);

}

#pragma warning restore 1591
