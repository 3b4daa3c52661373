// Stand-in (substituto) dos web services NF-e da SEFAZ, que nao podem ser alcancados daqui:
// serve para experimentar o programa e para os seus testes. Tudo fica em memoria; nada e real.
// Uso: SefazStandIn.exe <porta> [--text-plain]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

static class SefazStandIn
{
    const string NS = "http://www.portalfiscal.inf.br/nfe", Ds = "http://www.w3.org/2000/09/xmldsig#";
    const string Soap12 = "http://www.w3.org/2003/05/soap-envelope", Soap11 = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace N = NS;

    // pedido -> resposta, elemento assinado, elemento interno da resposta ("-" = nenhum)
    static readonly Dictionary<string, string[]> Tabela = ("consStatServ retConsStatServ - -;enviNFe retEnviNFe infNFe -;"
        + "consReciNFe retConsReciNFe - -;consSitNFe retConsSitNFe - -;cancNFe retCancNFe infCanc infCanc;"
        + "inutNFe retInutNFe infInut infInut;envEvento retEnvEvento infEvento -;distDFeInt retDistDFeInt - -;"
        + "envDPEC retDPEC infDPEC infDPECReg;consDPEC retConsDPEC - -").Split(';').Select(l => l.Split(' ')).ToDictionary(a => a[0]);
    static readonly Dictionary<string, string> Motivos = ("100 Autorizado o uso da NF-e|101 Cancelamento de NF-e homologado|"
        + "102 Inutilizacao de numero homologado|103 Lote recebido com sucesso|104 Lote processado|105 Lote em processamento|"
        + "106 Lote nao localizado|"
        + "107 Servico em Operacao|124 DPEC recebido pelo Sistema de Contingencia Eletronica|125 DPEC localizado|"
        + "126 Rejeicao: Nao existe DPEC para o numero de registro informado|127 Rejeicao: Nao existe DPEC para a chave de acesso informada|"
        + "128 Lote de Evento Processado|135 Evento registrado e vinculado a NF-e|136 Evento registrado, mas nao vinculado a NF-e|"
        + "137 Nenhum documento localizado|138 Documento localizado|217 Rejeicao: NF-e nao consta na base de dados da SEFAZ|"
        + "218 Rejeicao: NF-e ja esta cancelada na base de dados da SEFAZ|225 Rejeicao: Falha no Schema XML|"
        + "256 Rejeicao: Uma NF-e da faixa ja esta inutilizada na Base de dados da SEFAZ|297 Rejeicao: Assinatura difere do calculado")
        .Split('|').ToDictionary(s => s.Substring(0, 3), s => s.Substring(4));

    class Nota { public string NFeXml; public XElement Prot; public bool Cancelada; public long Nsu; }
    static readonly Dictionary<string, Nota> Notas = new Dictionary<string, Nota>();
    static readonly Dictionary<string, List<XElement>> Lotes = new Dictionary<string, List<XElement>>();
    static readonly HashSet<string> Consultados = new HashSet<string>(); // recibos ja consultados uma vez (105 na primeira)
    static readonly List<Tuple<string, long, long>> Faixas = new List<Tuple<string, long, long>>();
    static readonly Dictionary<string, string> Dpec = new Dictionary<string, string>(); // chNFe -> nRegDPEC e nRegDPEC -> chNFe
    static long contador = 100000000000000 + DateTime.UtcNow.Ticks / 10000000 % 100000000 * 10000, ultimoNsu;
    static string versao, tpAmb; // do pedido em curso (um pedido de cada vez)

    static string Novo() => (++contador).ToString("D15");
    static XElement Agora(string nome = "dhRecbto") => E(nome, DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz"));
    static XElement E(string nome, params object[] c) => c.Length == 1 && c[0] == null ? null : new XElement(N + nome, c);
    static IEnumerable<XmlElement> Filhos(XmlNode e) => e.ChildNodes.OfType<XmlElement>();
    static IEnumerable<XmlElement> Todos(XmlElement e, string nome) => e.GetElementsByTagName(nome, NS).OfType<XmlElement>();
    static string V(XmlElement e, string nome) => Todos(e, nome).FirstOrDefault()?.InnerText;
    static XElement Eco(XmlElement e, string nome) => E(nome, V(e, nome));
    static XElement Base(string nome, string cStat, params object[] mais) =>
        new XElement(N + nome, E("tpAmb", tpAmb), E("verAplic", "SefazStandIn"), E("cStat", cStat), E("xMotivo", Motivos[cStat]), mais);
    static XElement AposVerAplic(XElement r, XElement x) { r.Element(N + "verAplic").AddAfterSelf(x); return r; }

    static void Main(string[] args)
    {
        // This stub listens on plain HTTP and asks for no client certificate, unlike the SEFAZ
        // services, which are reached over HTTPS with mutual TLS using the issuer's certificate.
        var ouvinte = new HttpListener();
        // "*" e nao "127.0.0.1": o HttpListener do Mono busca o prefixo pelo host do pedido, e o pedido em forma
        // de proxy (POST http://sefaz.invalid/...) traz outro host (daria 400). Quem nao for local leva 403.
        ouvinte.Prefixes.Add("http://*:" + int.Parse(args[0]) + "/");
        ouvinte.Start();
        Console.WriteLine("SefazStandIn ouvindo em http://127.0.0.1:" + args[0] + "/");
        while (true)
        {
            var ctx = ouvinte.GetContext();
            try { Atender(ctx, args.Contains("--text-plain")); }
            catch (Exception ex) { Console.WriteLine("erro: " + ex.Message); ctx.Response.Abort(); }
        }
    }

    static void Atender(HttpListenerContext ctx, bool textPlain)
    {
        var req = ctx.Request;
        string soap = Soap12, texto;
        if (!IPAddress.IsLoopback(req.RemoteEndPoint.Address)) { ctx.Response.StatusCode = 403; ctx.Response.Close(); return; }
        try
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(req.InputStream);
            soap = doc.DocumentElement.NamespaceURI == Soap11 ? Soap11 : Soap12;
            if (doc.DocumentElement.LocalName != "Envelope" || doc.DocumentElement.NamespaceURI != soap) throw new Exception("nao e Envelope SOAP");
            var invol = Filhos(Filhos(doc.DocumentElement).First(e => e.LocalName == "Body" && e.NamespaceURI == soap)).First();
            var m = Regex.Match(req.ContentType ?? "", "action\\s*=\\s*\"?([^\";]*)", RegexOptions.IgnoreCase);
            string acao = m.Success ? m.Groups[1].Value : (req.Headers["SOAPAction"] ?? "").Trim('"', ' ');
            string op = acao.Substring(acao.LastIndexOf('/') + 1);
            if (op == "") throw new Exception("SOAP action ausente");
            var payload = Filhos(invol).First();
            var resp = Responder(payload);
            Console.WriteLine(acao + " " + payload.LocalName + " -> " + resp.Descendants(N + "cStat").First().Value);
            texto = Envelope(soap, new XElement(XName.Get(op + "Result", invol.NamespaceURI), new XAttribute("xmlns", invol.NamespaceURI), resp));
        }
        catch (Exception ex)
        {
            Console.WriteLine("Fault: " + ex.Message);
            ctx.Response.StatusCode = 500;
            XNamespace s = soap;
            texto = Envelope(soap, soap == Soap11
                ? new XElement(s + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message))
                : new XElement(s + "Fault", new XElement(s + "Code", new XElement(s + "Value", "soap:Sender")),
                    new XElement(s + "Reason", new XElement(s + "Text", new XAttribute(XNamespace.Xml + "lang", "pt"), ex.Message))));
        }
        // SOAP 1.1 responde text/xml, que e o que um cliente 1.1 aceita
        ctx.Response.ContentType = (textPlain ? "text/plain" : soap == Soap11 ? "text/xml" : "application/soap+xml") + "; charset=utf-8";
        ctx.Response.Close(Encoding.UTF8.GetBytes(texto), true);
    }

    static string Envelope(XNamespace s, XElement conteudo) => "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement(s + "Envelope",
        new XAttribute(XNamespace.Xmlns + "soap", s.NamespaceName), new XElement(s + "Body", conteudo)).ToString(SaveOptions.DisableFormatting);

    static XElement Responder(XmlElement p)
    {
        string raiz = p.LocalName;
        versao = p.GetAttribute("versao");
        tpAmb = V(p, "tpAmb") ?? "2";
        string[] t = null;
        bool conhecida = p.NamespaceURI == NS && Tabela.TryGetValue(raiz, out t);
        if (!conhecida) t = new[] { raiz, "ret" + char.ToUpper(raiz[0]) + raiz.Substring(1), "-", "-" };
        // Here 225 comes only from an unknown root element or from an exception while the reply is
        // being built. The payload is never validated against the XSD schemas as SEFAZ does, so
        // malformed content that still parses can get a normal answer.
        string erro = !conhecida ? "225" : t[2] != "-" && !Assinado(p, t[2]) ? "297" : null;
        XElement r = null;
        try { if (erro == null) r = Despachar(raiz, p, t[1]); }
        catch (Exception ex) { Console.WriteLine("225: " + ex.Message); erro = "225"; }
        if (erro != null) r = t[3] == "-" ? Base(t[1], erro, Agora()) : new XElement(N + t[1], Base(t[3], erro, Agora()));
        r.SetAttributeValue("versao", versao == "" ? null : versao);
        r.SetAttributeValue("xmlns", NS);
        return r;
    }

    static bool Assinado(XmlElement p, string nome) => Todos(p, nome).Any() && Todos(p, nome).All(el => Confere(p, el));

    // Confere com o pai isolado (como o emissor assina) e, se falhar, com a mensagem isolada. Nunca dentro do
    // envelope: a C14N inclusiva levaria junto os xmlns do envelope e a assinatura nao bateria.
    static bool Confere(XmlElement payload, XmlElement assinado)
    {
        string id = assinado.GetAttribute("Id");
        foreach (var xml in new[] { assinado.ParentNode.OuterXml, payload.OuterXml })
            try
            {
                var d = new XmlDocument { PreserveWhitespace = true };
                d.LoadXml(xml);
                var el = d.GetElementsByTagName("*").OfType<XmlElement>().First(e => e.GetAttribute("Id") == id);
                var sx = new SignedXml(d);
                sx.LoadXml(Filhos(el.ParentNode).First(e => e.LocalName == "Signature" && e.NamespaceURI == Ds));
                var refs = sx.SignedInfo.References;
                if (id != "" && refs.Count == 1 && ((Reference)refs[0]).Uri == "#" + id && sx.CheckSignature()) return true;
            }
            catch (Exception ex) { Console.WriteLine("assinatura: " + ex.Message); }
        return false;
    }

    static XElement Despachar(string raiz, XmlElement p, string ret)
    {
        string ch = V(p, "chNFe");
        bool conhecida = Notas.TryGetValue(ch ?? "", out var n);
        switch (raiz)
        {
            case "consStatServ":
                return Base(ret, "107", Eco(p, "cUF"), Agora());
            case "enviNFe":
                var prots = Filhos(p).Where(e => e.LocalName == "NFe").Select(Autorizar).ToList();
                if (V(p, "indSinc") == "1") return Base(ret, "104", Eco(p, "cUF"), Agora(), prots);
                string nRec = Novo();
                Lotes[nRec] = prots;
                return Base(ret, "103", Eco(p, "cUF"), Agora(), E("infRec", E("nRec", nRec), E("tMed", "1")));
            case "consReciNFe":
                nRec = V(p, "nRec");
                string cRec = !Lotes.TryGetValue(nRec ?? "", out prots) ? "106" : Consultados.Add(nRec) ? "105" : "104";
                return AposVerAplic(Base(ret, cRec, Agora(), cRec == "104" ? prots : null), E("nRec", nRec));
            case "consSitNFe":
                return Base(ret, !conhecida ? "217" : n.Cancelada ? "101" : "100", Agora(), E("chNFe", ch), n?.Prot);
            case "cancNFe":
                string c = !conhecida ? "217" : n.Cancelada ? "218" : "101";
                if (c == "101") n.Cancelada = true;
                return new XElement(N + ret, Base("infCanc", c, E("chNFe", ch), Agora(), c == "101" ? E("nProt", Novo()) : null));
            case "inutNFe":
                long ini = long.Parse(V(p, "nNFIni")), fin = long.Parse(V(p, "nNFFin"));
                string faixa = string.Join("|", V(p, "CNPJ") ?? V(p, "CPF"), V(p, "mod"), long.Parse(V(p, "serie")), V(p, "ano"));
                c = Faixas.Any(f => f.Item1 == faixa && ini <= f.Item3 && f.Item2 <= fin) ? "256" : "102";
                if (c == "102") Faixas.Add(Tuple.Create(faixa, ini, fin));
                return new XElement(N + ret, Base("infInut", c, "cUF ano CNPJ CPF mod serie nNFIni nNFFin".Split(' ').Select(x => Eco(p, x)),
                    Agora(), c == "102" ? E("nProt", Novo()) : null));
            case "envEvento":
                var eventos = Filhos(p).Where(e => e.LocalName == "evento").Select(ev =>
                {
                    string chEv = V(ev, "chNFe"), tp = V(ev, "tpEvento"), v = ev.GetAttribute("versao");
                    bool vinculado = Notas.TryGetValue(chEv ?? "", out n);
                    if (vinculado && tp == "110111") n.Cancelada = true;
                    return E("retEvento", new XAttribute("versao", v == "" ? versao : v), AposVerAplic(Base("infEvento", vinculado ? "135" : "136",
                        E("chNFe", chEv), E("tpEvento", tp), Eco(ev, "nSeqEvento"), Agora("dhRegEvento"), E("nProt", Novo())),
                        Eco(ev, "cOrgao")));
                }).ToList();
                var r = AposVerAplic(Base(ret, "128", eventos), Eco(p, "cOrgao"));
                r.AddFirst(Eco(p, "idLote"));
                return r;
            case "distDFeInt":
                // This ignores the requester's CNPJ and any ultNSU or NSU in the request, and
                // returns every stored note, or only the one matching chNFe. The real distribution
                // service pages by NSU and returns only documents that belong to the requester.
                var achadas = Notas.Where(kv => ch == null || kv.Key == ch).Select(kv => kv.Value).OrderBy(x => x.Nsu).ToList();
                string max = ultimoNsu.ToString("D15");
                return Base(ret, achadas.Count == 0 ? "137" : "138", Agora("dhResp"), E("ultNSU", achadas.Count == 0 ? max : achadas.Last().Nsu.ToString("D15")),
                    E("maxNSU", max), achadas.Count == 0 ? null : E("loteDistDFeInt", achadas.Select(x => E("docZip",
                        new XAttribute("NSU", x.Nsu.ToString("D15")), new XAttribute("schema", "procNFe_v4.00.xsd"), DocZip(x)))));
            case "envDPEC":
                string nReg = Novo();
                Dpec[ch] = nReg;
                Dpec[nReg] = ch;
                return new XElement(N + ret, Base("infDPECReg", "124", Agora("dhRegDPEC"), E("nRegDPEC", nReg), E("chNFe", ch)));
            default: // consDPEC
                nReg = V(p, "nRegDPEC");
                bool achou = Dpec.TryGetValue(nReg ?? ch ?? "", out var outro);
                if (achou && nReg != null) ch = outro; else if (achou) nReg = outro;
                return Base(ret, achou ? "125" : nReg != null ? "126" : "127", Agora(), E("chNFe", ch), E("nRegDPEC", nReg));
        }
    }

    /// <summary>
    /// Every NF-e is authorised with cStat 100 without its content being checked. A key that is
    /// sent again replaces the stored note and gets a new NSU, whereas SEFAZ applies its validation
    /// rules and rejects a key that has already been authorised.
    /// </summary>
    static XElement Autorizar(XmlElement nfe)
    {
        string ch = Todos(nfe, "infNFe").First().GetAttribute("Id");
        if (ch.StartsWith("NFe")) ch = ch.Substring(3);
        var dig = nfe.GetElementsByTagName("DigestValue", Ds).OfType<XmlElement>().FirstOrDefault()?.InnerText;
        var prot = E("protNFe", new XAttribute("versao", versao), E("infProt", E("tpAmb", tpAmb), E("verAplic", "SefazStandIn"), E("chNFe", ch),
            Agora(), E("nProt", Novo()), E("digVal", dig), E("cStat", "100"), E("xMotivo", Motivos["100"])));
        Notas[ch] = new Nota { NFeXml = nfe.OuterXml, Prot = prot, Nsu = ++ultimoNsu };
        return prot;
    }

    // nfeProc montado como texto, para o NFe sair byte a byte como foi assinado; depois gzip e base64
    static string DocZip(Nota n)
    {
        var b = Encoding.UTF8.GetBytes("<nfeProc xmlns=\"" + NS + "\" versao=\"" + n.Prot.Attribute("versao").Value + "\">"
            + n.NFeXml + n.Prot.ToString(SaveOptions.DisableFormatting) + "</nfeProc>");
        var ms = new MemoryStream();
        using (var gz = new GZipStream(ms, CompressionMode.Compress)) gz.Write(b, 0, b.Length);
        return Convert.ToBase64String(ms.ToArray());
    }
}
