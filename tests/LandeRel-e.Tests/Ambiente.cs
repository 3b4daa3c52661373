using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using Xunit;

namespace LandeRelE.Tests
{
    /// <summary>
    /// What the tests share: a certificate store of their own (XDG_CONFIG_HOME) holding the test
    /// certificate, the SEFAZ stand-in on a free port, and a folder per run of the program.
    /// </summary>
    public class Ambiente : IDisposable
    {
        public const string NS = "http://www.portalfiscal.inf.br/nfe";
        public const string ConsStatServ = "<consStatServ xmlns=\"" + NS + "\" versao=\"4.00\"><tpAmb>2</tpAmb><cUF>35</cUF><xServ>STATUS</xServ></consStatServ>";
        public readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A unique folder per fixture instance, so parallel fixtures never share files or
        /// certificate stores; Dispose deletes it recursively.
        /// </summary>
        public readonly string Raiz = Path.Combine(Path.GetTempPath(), "landerel-" + Guid.NewGuid().ToString("N"));
        public readonly string Subject;
        public readonly string Url;
        private readonly List<Process> sefaz = new List<Process>();
        private readonly List<string> pedidos = new List<string>();
        /// <summary>
        /// One counter serves both folder names (Pasta) and note numbers (Numero), so every value
        /// it hands out is distinct: the first Pasta is p101, and a following Numero gives 102.
        /// </summary>
        private int numero = 100;
        /// <summary>Exit code of the last program run.</summary>
        public int Codigo;

        public Ambiente()
        {
            Directory.CreateDirectory(Path.Combine(Raiz, "xdg"));
            string pfx = Path.Combine(Base, "data", "teste.pfx");
            // Run through Roda, so Info points XDG_CONFIG_HOME at Raiz and the key and certificate
            // land in the private store, not the user's.
            Roda("certmgr", "-importKey -c -p 1234 My \"" + pfx + "\"", Raiz);
            Roda("certmgr", "-add -c -p 1234 My \"" + pfx + "\"", Raiz);
            // Later written as the Certificado value of every config that Pasta builds.
            Subject = new X509Certificate2(pfx, "1234").Subject;
            Url = IniciaSefaz("") + "ws/servico.asmx";
        }

        /// <summary>Starts a stand-in and gives its base URL once it listens.</summary>
        public string IniciaSefaz(string opcao)
        {
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            Process p = Process.Start(Info("mono", "\"" + Path.Combine(Base, "SefazStandIn.exe") + "\" " + porta + " " + opcao, Raiz));
            sefaz.Add(p);
            string linha;
            while ((linha = p.StandardOutput.ReadLine()) != null && !linha.Contains("ouvindo")) { }
            // From here on, each output line (one per request, printed by Atender) is collected
            // under the lock that UltimoPedido also takes.
            new Thread(() => { while ((linha = p.StandardOutput.ReadLine()) != null) lock (pedidos) pedidos.Add(linha); }).Start();
            // Draining stderr keeps the child from blocking on a full pipe.
            p.StandardError.ReadToEndAsync();
            return "http://127.0.0.1:" + porta + "/";
        }

        public ProcessStartInfo Info(string programa, string argumentos, string pasta)
        {
            ProcessStartInfo info = new ProcessStartInfo(programa, argumentos)
            {
                WorkingDirectory = pasta,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Raiz, "xdg");
            // Together with StandardOutputEncoding UTF8 above, this keeps non-ASCII output
            // readable when decoded.
            info.EnvironmentVariables["LANG"] = "C.UTF-8";
            return info;
        }

        public string Roda(string programa, string argumentos, string pasta)
        {
            using (Process p = Process.Start(Info(programa, argumentos, pasta)))
            {
                // stderr is read asynchronously while stdout is read to its end, so neither pipe
                // can fill and deadlock the child.
                var erro = p.StandardError.ReadToEndAsync();
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Overwritten on every run, including the certmgr runs in the constructor, so read
                // it right after the Executa or Roda call it belongs to.
                Codigo = p.ExitCode;
                return saida + erro.Result;
            }
        }

        /// <summary>Runs LandeRel-e.exe in the folder, as a user does, and gives what it printed.</summary>
        public string Executa(string pasta, params string[] args)
        {
            // Each argument is wrapped in double quotes so paths with spaces stay a single
            // argument.
            return Roda("mono", "LandeRel-e.exe " + string.Join(" ", args.Select(a => "\"" + a + "\"")), pasta);
        }

        /// <summary>
        /// A new folder holding the program, its schemas and its config file: the shipped
        /// defaults, the test certificate, then the given key/value pairs.
        /// </summary>
        public string Pasta(params string[] chaveValor)
        {
            string pasta = Path.Combine(Raiz, "p" + (++numero));
            Directory.CreateDirectory(Path.Combine(pasta, "Schemas"));
            File.Copy(Path.Combine(Base, "LandeRel-e.exe"), Path.Combine(pasta, "LandeRel-e.exe"));
            foreach (string xsd in Directory.GetFiles(Path.Combine(Base, "Schemas")))
                File.Copy(xsd, Path.Combine(pasta, "Schemas", Path.GetFileName(xsd)));
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Base, "LandeRel-e.exe.config"));
            // Pairs are taken two at a time, key then value: Pasta("K", "v") sets Certificado to
            // Subject and K to v. A key missing from the shipped config makes the cast yield null
            // and SetAttribute throw, and an odd count throws on pares[i + 1].
            List<string> pares = new List<string> { "Certificado", Subject };
            pares.AddRange(chaveValor);
            for (int i = 0; i < pares.Count; i += 2)
                ((XmlElement)config.SelectSingleNode("//add[@key='" + pares[i] + "']")).SetAttribute("value", pares[i + 1]);
            config.Save(Path.Combine(pasta, "LandeRel-e.exe.config"));
            return pasta;
        }

        /// <summary>The line the stand-ins printed for the last request: SOAP action, payload, cStat.</summary>
        public string UltimoPedido()
        {
            // Waits so the reader thread has time to store the line for the request just sent;
            // Last throws if nothing has been printed yet.
            Thread.Sleep(500);
            lock (pedidos)
                return pedidos.Last();
        }

        public int Numero()
        {
            return ++numero;
        }

        public static string Chave(int nNF)
        {
            // Gives a 44-character key: 25 fixed characters, nNF as 9 digits, "1", nNF as 8
            // digits, then "0". For example, nNF 102 gives …55001 000000102 1 00000102 0.
            return "3526121234567800019555001" + nNF.ToString("D9") + "1" + nNF.ToString("D8") + "0";
        }

        /// <summary>An unsigned NF-e numbered nNF, as NFe{nNF}.xml in the folder.</summary>
        public static string NFe(string pasta, int nNF)
        {
            string arquivo = "NFe" + nNF + ".xml";
            Grava(pasta, arquivo, "<NFe xmlns=\"" + NS + "\"><infNFe versao=\"4.00\" Id=\"NFe" + Chave(nNF) + "\">"
                + "<ide><cUF>35</cUF><nNF>" + nNF + "</nNF><tpAmb>2</tpAmb></ide>"
                + "<emit><CNPJ>12345678000195</CNPJ><xNome>EMPRESA TESTE LTDA</xNome></emit>"
                + "<det nItem=\"1\"><prod><xProd>PRODUTO</xProd><vProd>10.00</vProd></prod></det>"
                + "<total><ICMSTot><vNF>10.00</vNF></ICMSTot></total><transp><modFrete>9</modFrete></transp>"
                + "<pag><detPag><tPag>01</tPag><vPag>10.00</vPag></detPag></pag></infNFe></NFe>");
            return arquivo;
        }

        /// <summary>Signs the NF-e with the program and gives the enviNFe that carries it.</summary>
        public string Lote(string pasta, int nNF, string indSinc)
        {
            // The program signs infNFe into assinada.xml, and the NFe element is then cut out of
            // it for the lote.
            Executa(pasta, "assina", "infNFe", NFe(pasta, nNF), "assinada.xml");
            string nfe = File.ReadAllText(Path.Combine(pasta, "assinada.xml"));
            // Taking the text from "<NFe" onward drops any XML declaration, so the lote stays a
            // single well-formed document.
            return Grava(pasta, "lote.xml", "<enviNFe xmlns=\"" + NS + "\" versao=\"4.00\"><idLote>1</idLote><indSinc>" + indSinc + "</indSinc>"
                + nfe.Substring(nfe.IndexOf("<NFe")) + "</enviNFe>");
        }

        /// <summary>Sends an NF-e synchronously; gives its key once authorised.</summary>
        public string Autoriza(string pasta)
        {
            int nNF = Numero();
            Executa(pasta, "envia", Url, "35-4.00", Lote(pasta, nNF, "1"), "ret.xml");
            // The synchronous reply holds the lote's cStat (104) first, then the note's own cStat
            // (100) inside protNFe, in document order.
            Assert.Equal(new[] { "104", "100" }, Valores(pasta, "ret.xml", "cStat"));
            return Chave(nNF);
        }

        public static string Grava(string pasta, string arquivo, string xml)
        {
            File.WriteAllText(Path.Combine(pasta, arquivo), xml);
            return arquivo;
        }

        /// <summary>The texts of every element of that name in the answer, in order.</summary>
        public static string[] Valores(string pasta, string arquivo, string nome)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(pasta, arquivo));
            // GetElementsByTagName(nome) matches the qualified name, so unprefixed elements in the
            // NF-e default namespace match by local name.
            return doc.GetElementsByTagName(nome).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        public void Dispose()
        {
            foreach (Process p in sefaz)
                p.Kill();
            Directory.Delete(Raiz, true);
        }
    }

    [CollectionDefinition("sefaz")]
    public class ColecaoSefaz : ICollectionFixture<Ambiente>
    {
    }
}
