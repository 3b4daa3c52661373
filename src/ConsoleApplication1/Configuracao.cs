using System;
using System.Configuration;
using System.IO;

namespace ConsoleApplication1
{
    /// <summary>
    /// Lê as configurações do programa (appSettings do LandeRel-e.exe.config)
    /// </summary>
    class Configuracao
    {
        private static Configuracao configuracao;

        private Configuracao()
        {
        }

        public static Configuracao instance()
        {
            if (configuracao == null)
                configuracao = new Configuracao();
            return configuracao;
        }

        /// <summary>
        /// Valor da chave, ou vazio quando ela não existe
        /// </summary>
        public string ler(string chave)
        {
            return ConfigurationSettings.AppSettings[chave] ?? "";
        }

        public string getProxyURL() { return ler("ProxyURL"); }

        public string getProxyUsuario() { return ler("ProxyUsuario"); }

        public string getProxySenha() { return ler("ProxySenha"); }

        /// <summary>
        /// "S" quando o envio é feito em contingência SCAN, "N" quando não
        /// </summary>
        public string getModoScan() { return ler("ModoScan"); }

        public string getStatusServicoVersao() { return ler("StatusServicoVersao"); }

        public string getEnvioLoteVersao() { return ler("EnvioLoteVersao"); }

        public string getNamespacePortal() { return ler("NamespacePortal"); }

        public bool getEnvioSincrono() { return "S".Equals(ler("EnvioSincrono")); }

        /// <summary>
        /// "1" produção, "2" homologação
        /// </summary>
        public string getTipoAmbiente() { return ler("TipoAmbiente"); }

        public string getNumeroLote() { return ler("NumeroLote"); }

        /// <summary>
        /// Pasta dos XSD's; uma pasta relativa é tomada a partir da pasta do programa
        /// </summary>
        public string getPastaXSD()
        {
            string pasta = ler("PastaXSD");
            return pasta == "" ? "" : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pasta);
        }

        /// <summary>
        /// Máscaras dos XSD's do tipo, separadas por ';' (null quando o tipo não está configurado)
        /// </summary>
        public string getArquivosXSD(string tipo) { return ConfigurationSettings.AppSettings["ArquivosXSD." + tipo]; }

        public bool getLembrarSenha() { return "S".Equals(ler("LembrarSenha")); }

        /// <summary>
        /// Subject do certificado, no repositório pessoal do usuário
        /// </summary>
        public string getCertificado() { return ler("Certificado"); }

        public string getSenhaCertificado() { return ler("SenhaCertificado"); }

        public string getProvedorCSP() { return ler("ProvedorCSP"); }

        public int getTipoProvedorCSP() { return int.Parse(ler("TipoProvedorCSP")); }

        public string getURLStatusServico() { return ler("URLStatusServico"); }

        public string getURLEnvioLote() { return ler("URLEnvioLote"); }

        public string getURLRetornoLote() { return ler("URLRetornoLote"); }
    }
}
