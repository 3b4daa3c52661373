using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using ConsoleApplication1.model;
using ConsoleApplication1.util;
using Microsoft.Win32;

namespace ConsoleApplication1
{
    /// <summary>
    /// Assinatura digital dos XML's com o certificado do usuário
    /// </summary>
    class Assinatura
    {
        private static Assinatura assinatura;

        private Assinatura()
        {
        }

        public static Assinatura instance()
        {
            if (assinatura == null)
                assinatura = new Assinatura();
            return assinatura;
        }

        /// <summary>
        /// O certificado configurado, do repositório pessoal do usuário (null quando não encontrado)
        /// </summary>
        public X509Certificate2 getCertificado()
        {
            return buscaCertificado(Configuracao.instance().getCertificado());
        }

        private X509Certificate2 buscaCertificado(string subject)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 cert in store.Certificates)
                {
                    if (cert.Subject == subject)
                        return cert;
                }
                return null;
            }
            finally
            {
                store.Close();
            }
        }

        public string getSenhaCertificado()
        {
            return Configuracao.instance().getSenhaCertificado();
        }

        public string getProvedorCSP()
        {
            return Configuracao.instance().getProvedorCSP();
        }

        public int getTipoProcedorCSP()
        {
            return Configuracao.instance().getTipoProvedorCSP();
        }

        /// <summary>
        /// Os CSP's instalados (HKLM\SOFTWARE\Microsoft\Cryptography\Defaults\Provider)
        /// </summary>
        public List<ProviderNameType> obterListaCSPs()
        {
            List<ProviderNameType> lista = new List<ProviderNameType>();
            using (RegistryKey chave = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography\Defaults\Provider"))
            {
                if (chave == null)
                    return lista;
                foreach (string nome in chave.GetSubKeyNames())
                {
                    using (RegistryKey provedor = chave.OpenSubKey(nome))
                    {
                        lista.Add(new ProviderNameType(Convert.ToInt32(provedor.GetValue("Type")), nome));
                    }
                }
            }
            return lista;
        }

        public void ValidaConfigA3()
        {
            TokenUtil.inicializaToken();
        }

        /// <summary>
        /// Assina as tags do arquivo de origem com o certificado configurado e grava o destino
        /// </summary>
        public void assinaXML(string tag, string origem, string destino)
        {
            Logs.gerarLogs.escrever("Assinatura: Assinando " + tag + " de " + origem);
            XmlDocument doc = new XmlDocument();
            doc.Load(origem);
            assinaXML(doc, tag, Configuracao.instance().getCertificado(), getSenhaCertificado(), getTipoProcedorCSP(), getProvedorCSP());
            doc.Save(destino);
            Logs.gerarLogs.escrever("Assinatura: Gravado " + destino);
        }

        /// <summary>
        /// Assinatura envelopada (RSA-SHA1, C14N) de cada elemento com a tag, colocada após ele
        /// </summary>
        public XmlDocument assinaXML(XmlDocument doc, string tag, string nomeCertificado, string senha, int tipoProvedor, string nomeProvedor)
        {
            X509Certificate2 cert = buscaCertificado(nomeCertificado);
            if (cert == null)
                throw new Exception("Não foi possível carregar o certificado.");
            AsymmetricAlgorithm chave = cert.PrivateKey;
            if (TokenUtil.IsA3(cert.Subject) && senha != "")
            {
                CspParameters csp = new CspParameters(tipoProvedor, nomeProvedor, ((RSACryptoServiceProvider)chave).CspKeyContainerInfo.KeyContainerName);
                csp.Flags = CspProviderFlags.NoPrompt;
                csp.KeyPassword = new SecureString();
                foreach (char c in senha)
                    csp.KeyPassword.AppendChar(c);
                chave = new RSACryptoServiceProvider(csp);
            }
            foreach (XmlElement elemento in doc.GetElementsByTagName(tag).Cast<XmlElement>().ToList())
            {
                SignedXml signedXml = new SignedXml(doc);
                signedXml.SigningKey = chave;
                signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
                signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
                string id = elemento.GetAttribute("Id");
                Reference reference = new Reference("#" + (id != "" ? id : elemento.GetAttribute("id")));
                reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(cert));
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                elemento.ParentNode.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
            }
            return doc;
        }
    }
}
