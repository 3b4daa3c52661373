namespace ConsoleApplication1
{
    /// <summary>
    /// Nomes dos arquivos do envio completo, na pasta atual
    /// </summary>
    class NomeArquivoNFEUtil
    {
        private static NomeArquivoNFEUtil util;

        private NomeArquivoNFEUtil()
        {
        }

        public static NomeArquivoNFEUtil instance()
        {
            if (util == null)
                util = new NomeArquivoNFEUtil();
            return util;
        }

        public string getNFE(string numeroNF, string numeroLote) { return "NFe" + numeroNF + ".xml"; }

        public string getNFEAssinada(string numeroNF, string numeroLote) { return "NFe" + numeroNF + ".assinada.xml"; }

        public string getConsultaSituacaoServico(string numeroNF, string numeroLote) { return "NFe" + numeroNF + ".status.xml"; }

        public string getRetornoSituacaoServico(string numeroNF, string numeroLote) { return "NFe" + numeroNF + ".status.retorno.xml"; }

        public string getNFELote(string numeroNF, string numeroLote) { return "Lote" + numeroLote + ".xml"; }

        public string getRetornoNFELote(string numeroNF, string numeroLote) { return "Lote" + numeroLote + ".retorno.xml"; }

        public string getConsultaNFELote(string numeroNF, string numeroLote) { return "Lote" + numeroLote + ".consulta.xml"; }

        public string getRetornoConsultaNFELote(string numeroNF, string numeroLote) { return "Lote" + numeroLote + ".consulta.retorno.xml"; }

        /// <summary>
        /// Arquivo com a etapa em que o envio completo terminou ("0: OK" quando não houve erro) e a mensagem
        /// </summary>
        public string getStatusExecucaoPrograma() { return "StatusExecucao.txt"; }
    }
}
