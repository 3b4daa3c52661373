/*
 * Finds and opens smart-card token keys through CryptoAPI providers, and checks token PINs.
 * Provider search, token login and PIN validation each pass the PIN to the provider as a
 * SecureString, and provider search and login also turn prompting off. Provider search and login
 * then read the public key with ToXmlString(false), while PIN validation signs a small document,
 * so a bad PIN or an absent token shows up as a CryptographicException. Login state lives in one
 * static flag shared by all callers: once LogarToken succeeds, later calls return without touching
 * the token. inicializaToken links certificate loading, the A3 subject check and the
 * remember-password setting to that login.
 */
using ConsoleApplication1.model;
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;


namespace ConsoleApplication1.util
{
    public static class TokenUtil
    {
        /// <summary>
        /// Set after a successful LogarToken and cleared only when LogarToken throws.
        /// </summary>
        private static bool logado;

        /// <summary>
        /// Returns the first listed provider of type 1 whose key opens with the PIN, or null when
        /// none does or the list is empty. A CryptographicException that is not a wrong-PIN message
        /// moves on to the next provider, while other exception types propagate.
        /// </summary>
        public static ProviderNameType getCspValido(String PIN)
        {
            ProviderNameType providerNameType = null;

            Console.WriteLine("Obtem Lista CSP");
            List<ProviderNameType> lstProviderNameType = Assinatura.instance().obterListaCSPs();
            Console.WriteLine("Roda Lista CSP em busca de CSP Valido");
            foreach (ProviderNameType item in lstProviderNameType)
            {
                try
                {
                    // Providers of any other type are skipped without being tried.
                    if (item.Type == 1)
                    {
                        Console.WriteLine("Carrega Parametros do CSP: " + item.Name);
                        CspParameters cspParameters = new CspParameters(item.Type, item.Name)
                        {
                            Flags = CspProviderFlags.NoPrompt
                        };

                        Console.WriteLine("Converte senha");
                        SecureString secureString = new SecureString();
                        char[] chars = PIN.ToCharArray();
                        for (int i = 0; i < chars.Length; i++)
                        {
                            secureString.AppendChar(chars[i]);
                        }
                        Console.WriteLine("Passa senha para o CSP");
                        cspParameters.KeyPassword = secureString;

                        Console.WriteLine("Executa validacao do CSP");
                        RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(cspParameters);

                        Console.WriteLine("Verificando arquivo RSA");
                        // Reading the public key makes the provider open its key with the PIN, and
                        // that is where a wrong PIN or a missing token throws. PersistKeyInCsp
                        // false asks the provider not to keep the key in its container.
                        rSACryptoServiceProvider.PersistKeyInCsp = false;
                        rSACryptoServiceProvider.ToXmlString(false);

                        Console.WriteLine("CSP Valido encontrado");
                        providerNameType = item;
                        break;
                    }
                }
                catch (CryptographicException ex)
                {
                    Console.WriteLine("Falha na validacao: " + ex.Message.ToString());
                    // A wrong PIN stops the search at once, so no further providers are tried
                    // with it.
                    if (ex.Message.ToUpper().IndexOf("O PIN APRESENTADO ESTÁ INCORRETO") >= 0)
                    {
                        throw new Exception("A senha informada está incorreta. Após 3 tentativas incorretas o token será bloqueado.");
                    }
                }
            }
            return providerNameType;
        }

        /// <summary>
        /// Throws when no certificate is available. Every failure is logged and then rethrown, so
        /// the missing-certificate message is written to the log twice.
        /// </summary>
        public static void inicializaToken()
        {
            try
            {
                X509Certificate2 c = Assinatura.instance().getCertificado();
                if (c == null)
                {
                    Logs.gerarLogs.escrever("Não foi possível carregar o certificado.");
                    throw new Exception("Não foi possível carregar o certificado.");
                }
                // Only A3 certificates with the remember-password setting turned on log in here;
                // in every other case the method returns without touching the token.
                if (IsA3(c.Subject) && Configuracao.instance().getLembrarSenha())
                {
                    string PIN = Assinatura.instance().getSenhaCertificado();
                    string provider = Assinatura.instance().getProvedorCSP();
                    TokenUtil.LogarToken(PIN, Assinatura.instance().getTipoProcedorCSP(), provider);
                }
            }
            catch (Exception e)
            {
                Logs.gerarLogs.escrever(e.Message);
                throw;
            }
        }

        /// <summary>
        /// True when "A3" occurs after the first character of the subject; a match at index 0 gives
        /// false.
        /// </summary>
        public static bool IsA3(string subject)
        {
            return subject.IndexOf("A3") > 0;
        }

        /// <summary>
        /// Opens the key container named CSP on the given provider with the PIN. An empty PIN marks
        /// the token as logged in without opening any key. Any exception clears the flag and is
        /// rethrown, so the next call tries again.
        /// </summary>
        public static void LogarToken(string PIN, int providerType, string provider)
        {
            try
            {
                if (!logado)
                {
                    CspParameters p = new CspParameters(providerType, provider);
                    if (p != null)
                    {
                        p.KeyContainerName = "CSP";
                        if (!PIN.Equals(string.Empty))
                        {
                            p.Flags = CspProviderFlags.NoPrompt;
                            SecureString s = new SecureString();
                            char[] arr = PIN.ToCharArray();
                            for (int i = 0; i < arr.Length; i++)
                            {
                                char c = arr[i];
                                s.AppendChar(c);
                            }
                            p.KeyPassword = s;
                            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(p);
                            rsa.PersistKeyInCsp = false;
                            rsa.ToXmlString(false);
                        }
                        TokenUtil.logado = true;
                    }
                }
            }
            catch (Exception)
            {
                TokenUtil.logado = false;
                throw;
            }
        }

        /// <summary>
        /// Shows a modal information box with only an OK button, explaining how to store the A3
        /// password.
        /// </summary>
        public static DialogResult MensagemSenhaA3()
        {
            return MessageBox.Show("A partir de agora é possível armazenar a senha do Certificado A3.\nDesta forma, a mesma não será mais solicitada a cada emissão de\nNota Fiscal. Para isto, na próxima tela, informe a senha do\ncertificado e marque a caixa: \"Lembrar Senha\".\n\nCaso não queira memorizar a senha, a mesma continuará sendo\nsolicitada a cada emissão de NF.", "Informação", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Tests a PIN by signing a small throwaway XML document with the given certificate and
        /// provider. Returns true on success and false when the provider reports a wrong PIN. Any
        /// other CryptographicException is rethrown as a plain Exception with token and provider
        /// hints appended, and exceptions of other types propagate unchanged.
        /// </summary>
        public static bool ValidaSenhaDoToken(string nomeCertificado, string senha, int tipoDeProvedor, string nomeDoProvedor)
        {
            bool result;
            try
            {
                XmlDocument xml = null;
                XmlDeclaration dec = null;
                XmlElement nfe = null;
                XmlElement conteudo = null;
                XmlElement assinatura = null;
                XmlAttribute idConteudo = null;
                try
                {
                    xml = new XmlDocument();
                    dec = xml.CreateXmlDeclaration("1.0", "UTF-8", null);
                    xml.InsertBefore(dec, xml.DocumentElement);
                    nfe = xml.CreateElement("nfe");
                    xml.AppendChild(nfe);

                    conteudo = xml.CreateElement("conteudo");
                    xml.CreateTextNode("NFE 102034");
                    nfe.AppendChild(conteudo);

                    assinatura = xml.CreateElement("assinatura");
                    idConteudo = xml.CreateAttribute("id");
                    idConteudo.AppendChild(xml.CreateTextNode("nfe101010"));
                    assinatura.Attributes.Append(idConteudo);
                    nfe.AppendChild(assinatura);

                    // The signing call is where PIN and provider errors arise; it receives the
                    // element name together with the certificate, PIN and provider details.
                    xml = Assinatura.instance().assinaXML(xml, "assinatura", nomeCertificado, senha, tipoDeProvedor, nomeDoProvedor);
                }
                finally
                {
                    xml = null;
                    dec = null;
                    nfe = null;
                    conteudo = null;
                    assinatura = null;
                    idConteudo = null;
                }
                // Reached only if signing did not throw.
                result = true;
            }
            catch (CryptographicException ex)
            {
                if (ex.Message.ToUpper().IndexOf("O PIN APRESENTADO ESTÁ INCORRETO") < 0)
                {
                    throw new Exception(ex.Message + "\n1 - Verifique se o token está conectado ao computador (A3).\n2 - Verifique o provedor CSP selecionado é compatível com o certificado(A3).");
                }
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks only the trimmed length. Fewer than 4 or more than 15 characters gives an error
        /// message, and anything else gives an empty string. For example, " 12345 " trims to 5
        /// characters and passes, while " 123 " trims to 3 and fails the minimum.
        /// </summary>
        public static string ValidaSenhaDoToken(string senha)
        {
            string str = senha.Trim();
            string result;
            if (str.Length < 4)
            {
                result = "A senha deve ter no mínimo 4 dígitos.";
            }
            else if (str.Length > 15)
            {
                result = "A senha deve ter no máximo 15 dígitos.";
            }
            else
            {
                result = "";
            }
            return result;
        }
    }
}
