/*
 * Runs each LandeRel-e command end to end as a separate process and checks its exit code, its
 * console output and the XML files it writes. Each test works in its own folder from the shared
 * Ambiente fixture and builds its input XML by concatenating strings. Where the service requires a
 * signature, the test signs the input with the assina command first, then sends it to amb.Url and
 * reads the cStat values from the reply. Tests that cancel, query, send events for or download a
 * note first call amb.Autoriza, so they refer to an authorized key. Evento is the shared helper
 * that writes and signs an envEvento. The config test drives the GUI dialog through xdotool, so it
 * needs an X display.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using Xunit;

namespace LandeRelE.Tests
{
    /// <summary>
    /// One test per command of Program.cs, run as its users run it, against the SEFAZ stand-in.
    /// </summary>
    [Collection("sefaz")]
    public class ComandosTests
    {
        /// <summary>
        /// Supplied by xUnit for the "sefaz" collection, so every test in the class shares this
        /// instance and keeps its files apart by working in the folder that Pasta returns.
        /// </summary>
        private readonly Ambiente amb;
        private const string NS = Ambiente.NS;

        public ComandosTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Fact]
        public void SemComandoOuComandoDesconhecidoMostraAsInstrucoes()
        {
            string pasta = amb.Pasta();
            // With no arguments the program must print the usage text. Run again with an unknown
            // command, its output must first name that command and then show the same usage text.
            string saida = amb.Executa(pasta);
            Assert.StartsWith("Operação não especificada", saida);
            Assert.Contains("LandeRel-e enviocompleto <ufIBGE> <numeroNF>", saida);
            saida = amb.Executa(pasta, "imprime");
            Assert.StartsWith("Operação desconhecida: imprime", saida);
            // Codigo is read only after the second run, so only the exit code of the
            // unknown-command run is checked.
            Assert.Equal(1, amb.Codigo);
            Assert.Contains("Modo de usar:", saida);
        }

        [Fact]
        public void ConfigGravaOsCamposNoOKENadaNoCancelar()
        {
            string pasta = amb.Pasta();
            // The program's own config file is read back after each dialog to see what the dialog
            // saved.
            string config = Path.Combine(pasta, "LandeRel-e.exe.config");
            Dialogo(pasta, "42", "Return");
            // After Return (OK), the typed lote must be saved and the Certificado key must hold
            // amb.Subject.
            Assert.Contains("<add key=\"NumeroLote\" value=\"42\" />", File.ReadAllText(config));
            Assert.Contains("<add key=\"Certificado\" value=\"" + amb.Subject + "\" />", File.ReadAllText(config));
            // Typing 77 and pressing Escape must leave the earlier 42 in place, which shows that
            // cancelling writes nothing.
            Dialogo(pasta, "77", "Escape");
            Assert.Contains("<add key=\"NumeroLote\" value=\"42\" />", File.ReadAllText(config));
        }

        /// <summary>Opens the dialog, types the text into the lote field (10th in tab order), presses the key.</summary>
        private void Dialogo(string pasta, string lote, string tecla)
        {
            // Started without waiting, because the dialog stays open until it is closed; the
            // xdotool calls below drive it while it runs.
            Process config = Process.Start(amb.Info("mono", "LandeRel-e.exe config", pasta));
            // With --sync, xdotool waits until a visible window whose name matches Configura
            // exists, so no keys are sent before the dialog is up.
            amb.Roda("xdotool", "search --sync --onlyvisible --name Configura", pasta);
            // Nine Tab presses move focus from the field that has it on opening to the tenth
            // field. The one-second sleep and the 100 ms delays give the window time to take each
            // key.
            amb.Roda("xdotool", "sleep 1 key --delay 100 Tab Tab Tab Tab Tab Tab Tab Tab Tab type --delay 100 " + lote, pasta);
            amb.Roda("xdotool", "key " + tecla, pasta);
            // The dialog must exit within 30 seconds of the key; false here means OK or Escape did
            // not end the process.
            Assert.True(config.WaitForExit(30000));
        }

        [Fact]
        public void AssinaColocaAAssinaturaDepoisDaTag()
        {
            string pasta = amb.Pasta();
            // Ambiente.NFe writes note number 1 into the folder and returns its file name, which
            // assina signs at the infNFe element.
            amb.Executa(pasta, "assina", "infNFe", Ambiente.NFe(pasta, 1), "assinada.xml");
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(pasta, "assinada.xml"));
            // The Signature must be the root's last child, placed right after infNFe. Its
            // Reference must point at "#NFe" plus the key that Ambiente.Chave builds for number 1.
            XmlNode assinatura = doc.DocumentElement.LastChild;
            Assert.Equal("Signature", assinatura.LocalName);
            Assert.Equal("#NFe" + Ambiente.Chave(1), assinatura["SignedInfo"]["Reference"].GetAttribute("URI"));
            Assert.Equal("infNFe", assinatura.PreviousSibling.LocalName);
        }

        [Fact]
        public void EnviaSincronoAutorizaANota()
        {
            // All the sending and checking for this case happens in Ambiente.Autoriza; this test
            // only runs it in a new folder.
            amb.Autoriza(amb.Pasta());
        }

        [Fact]
        public void ResultadoDevolveOProtocoloDoLoteAssincrono()
        {
            string pasta = amb.Pasta();
            // The lote is built with "0" as the last argument to Lote, and the reply must be a
            // single 103. Tests that pass "1" get 104 and 100 directly from envia instead.
            amb.Executa(pasta, "envia", amb.Url, "35-4.00", amb.Lote(pasta, amb.Numero(), "0"), "ret.xml");
            Assert.Equal(new[] { "103" }, Ambiente.Valores(pasta, "ret.xml", "cStat"));
            string nRec = Ambiente.Valores(pasta, "ret.xml", "nRec")[0];
            // The nRec from the send reply is what ties this consReciNFe query to the lote just
            // sent.
            Ambiente.Grava(pasta, "cons.xml", "<consReciNFe xmlns=\"" + NS + "\" versao=\"4.00\"><tpAmb>2</tpAmb><nRec>" + nRec + "</nRec></consReciNFe>");
            amb.Executa(pasta, "resultado", amb.Url, "35-4.00", "cons.xml", "res.xml");
            // The same receipt is queried twice: the first run must return 105 and the second 104
            // with a nested 100. The test therefore depends on the reply changing between calls,
            // and the two resultado runs must stay separate.
            Assert.Equal(new[] { "105" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
            amb.Executa(pasta, "resultado", amb.Url, "35-4.00", "cons.xml", "res.xml");
            Assert.Equal(new[] { "104", "100" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void CancelaANotaAutorizada()
        {
            string pasta = amb.Pasta();
            // Autoriza leaves the authorization reply in ret.xml, and the nProt read from it goes
            // into the cancellation.
            string chave = amb.Autoriza(pasta);
            Ambiente.Grava(pasta, "canc.xml", "<cancNFe xmlns=\"" + NS + "\" versao=\"2.00\"><infCanc Id=\"ID" + chave + "\"><tpAmb>2</tpAmb><xServ>CANCELAR</xServ>"
                + "<chNFe>" + chave + "</chNFe><nProt>" + Ambiente.Valores(pasta, "ret.xml", "nProt")[0] + "</nProt><xJust>Cancelamento de teste</xJust></infCanc></cancNFe>");
            // infCanc carries the Id "ID" plus the key, and that is the element assina signs.
            amb.Executa(pasta, "assina", "infCanc", "canc.xml", "canc.assinada.xml");
            // The version part of "35-2.00" matches versao="2.00" on cancNFe, unlike the "4.00"
            // requests elsewhere.
            amb.Executa(pasta, "cancela", amb.Url, "35-2.00", "canc.assinada.xml", "res.xml");
            Assert.Equal(new[] { "101" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void InutilizaAFaixaUmaVezSo()
        {
            string pasta = amb.Pasta();
            // The range 900 to 910 is fixed, so every run of this test asks the shared service for
            // the same range.
            Ambiente.Grava(pasta, "inut.xml", "<inutNFe xmlns=\"" + NS + "\" versao=\"4.00\"><infInut Id=\"ID35261234567800019555001000000900000000910\">"
                + "<tpAmb>2</tpAmb><xServ>INUTILIZAR</xServ><cUF>35</cUF><ano>26</ano><CNPJ>12345678000195</CNPJ><mod>55</mod><serie>1</serie>"
                + "<nNFIni>900</nNFIni><nNFFin>910</nNFFin><xJust>Inutilizacao de teste</xJust></infInut></inutNFe>");
            amb.Executa(pasta, "assina", "infInut", "inut.xml", "inut.assinada.xml");
            amb.Executa(pasta, "inutiliza", amb.Url, "35-4.00", "inut.assinada.xml", "res.xml");
            // The first inutiliza must return 102, and repeating the same signed request must
            // return 256. The service therefore remembers the range between calls.
            Assert.Equal(new[] { "102" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
            amb.Executa(pasta, "inutiliza", amb.Url, "35-4.00", "inut.assinada.xml", "res.xml");
            Assert.Equal(new[] { "256" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void ConsultaNotaAutorizadaEDesconhecida()
        {
            string pasta = amb.Pasta();
            string chave = amb.Autoriza(pasta);
            // Each case pairs a key with the expected cStat: the key just authorized gives 100,
            // and the key built for 999999, which is never sent here, gives 217.
            foreach (var caso in new[] { new[] { chave, "100" }, new[] { Ambiente.Chave(999999), "217" } })
            {
                Ambiente.Grava(pasta, "cons.xml", "<consSitNFe xmlns=\"" + NS + "\" versao=\"4.00\"><tpAmb>2</tpAmb><xServ>CONSULTAR</xServ><chNFe>" + caso[0] + "</chNFe></consSitNFe>");
                amb.Executa(pasta, "consultanota", amb.Url, "35-4.00", "cons.xml", "res.xml");
                Assert.Equal(caso[1], Ambiente.Valores(pasta, "res.xml", "cStat")[0]);
            }
        }

        [Fact]
        public void StatusDoServico()
        {
            string pasta = amb.Pasta();
            // ConsStatServ is the fixture's ready-made status request body.
            Ambiente.Grava(pasta, "cons.xml", Ambiente.ConsStatServ);
            amb.Executa(pasta, "status", amb.Url, "35-4.00", "cons.xml", "res.xml");
            // Besides the 107 reply, the exit code must be 0. The last request the service saw
            // must begin with the NFeStatusServico4 action and the consStatServ root, which shows
            // the command picked that operation for "35-4.00".
            Assert.Equal(0, amb.Codigo);
            Assert.Equal(new[] { "107" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
            Assert.StartsWith("http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4/nfeStatusServicoNF consStatServ", amb.UltimoPedido());
        }

        [Fact]
        public void RecepcaoEConsultaDPEC()
        {
            string pasta = amb.Pasta();
            // The key is built from amb.Numero(), so this DPEC refers to a note this test never
            // authorized.
            string chave = Ambiente.Chave(amb.Numero());
            Ambiente.Grava(pasta, "dpec.xml", "<envDPEC xmlns=\"" + NS + "\" versao=\"1.01\"><infDPEC Id=\"DPEC12345678000195\"><ideDec><cUF>35</cUF><tpAmb>2</tpAmb>"
                + "<verProc>1</verProc><CNPJ>12345678000195</CNPJ><IE>111111111111</IE></ideDec><resNFe><chNFe>" + chave + "</chNFe><CNPJ>99999999000191</CNPJ>"
                + "<UF>SP</UF><vNF>10.00</vNF><vICMS>0.00</vICMS><vST>0.00</vST></resNFe></infDPEC></envDPEC>");
            amb.Executa(pasta, "assina", "infDPEC", "dpec.xml", "dpec.assinada.xml");
            // recepcaodpec and consultadpec take no uf-version argument, unlike the other service
            // commands.
            amb.Executa(pasta, "recepcaodpec", amb.Url, "dpec.assinada.xml", "res.xml");
            // Reception must return 124, and the query for the same key right after must return
            // 125.
            Assert.Equal(new[] { "124" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
            Ambiente.Grava(pasta, "cons.xml", "<consDPEC xmlns=\"" + NS + "\" versao=\"1.01\"><tpAmb>2</tpAmb><verAplic>1</verAplic><chNFe>" + chave + "</chNFe></consDPEC>");
            amb.Executa(pasta, "consultadpec", amb.Url, "cons.xml", "res.xml");
            Assert.Equal(new[] { "125" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        /// <summary>An envEvento of one signed evento of that type on the key.</summary>
        public static string Evento(Ambiente amb, string pasta, string chave, string tpEvento)
        {
            // The Id is "ID" plus tpEvento plus the key plus "01". The file is rewritten on every
            // call, so a second call in the same folder replaces the first event.
            Ambiente.Grava(pasta, "evento.xml", "<envEvento xmlns=\"" + NS + "\" versao=\"1.00\"><idLote>1</idLote><evento versao=\"1.00\"><infEvento Id=\"ID" + tpEvento + chave + "01\">"
                + "<cOrgao>35</cOrgao><tpAmb>2</tpAmb><CNPJ>12345678000195</CNPJ><chNFe>" + chave + "</chNFe><dhEvento>2026-12-13T10:00:00-03:00</dhEvento>"
                + "<tpEvento>" + tpEvento + "</tpEvento><nSeqEvento>1</nSeqEvento><verEvento>1.00</verEvento><detEvento versao=\"1.00\"><descEvento>Evento de teste</descEvento></detEvento>"
                + "</infEvento></evento></envEvento>");
            amb.Executa(pasta, "assina", "infEvento", "evento.xml", "evento.assinada.xml");
            // Returns the file name rather than a path, because Executa runs in pasta.
            return "evento.assinada.xml";
        }

        [Fact]
        public void CartaCorrecaoEManifestoNaNotaAutorizada()
        {
            string pasta = amb.Pasta();
            string chave = amb.Autoriza(pasta);
            // The same key gets two signed events. 110110 is sent as cartacorrecao on "35-4.00"
            // and 210200 as manifesto on "91-4.00", and each reply must list 128 then 135.
            amb.Executa(pasta, "cartacorrecao", amb.Url, "35-4.00", Evento(amb, pasta, chave, "110110"), "res.xml");
            Assert.Equal(new[] { "128", "135" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
            amb.Executa(pasta, "manifesto", amb.Url, "91-4.00", Evento(amb, pasta, chave, "210200"), "res.xml");
            Assert.Equal(new[] { "128", "135" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void EpecDeNotaDesconhecida()
        {
            string pasta = amb.Pasta();
            // The event is built on a key from amb.Numero() that was never authorized, and the
            // reply must list 128 then 136, where events on an authorized note give 135.
            amb.Executa(pasta, "epecrecepcao", amb.Url, "35-4.00", Evento(amb, pasta, Ambiente.Chave(amb.Numero()), "110140"), "res.xml");
            Assert.Equal(new[] { "128", "136" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void DownloadTrazANotaAutorizada()
        {
            string pasta = amb.Pasta();
            string chave = amb.Autoriza(pasta);
            Ambiente.Grava(pasta, "dist.xml", "<distDFeInt xmlns=\"" + NS + "\" versao=\"1.01\"><tpAmb>2</tpAmb><cUFAutor>35</cUFAutor><CNPJ>12345678000195</CNPJ>"
                + "<consChNFe><chNFe>" + chave + "</chNFe></consChNFe></distDFeInt>");
            // The version part of "91-1.01" matches versao="1.01" on distDFeInt.
            amb.Executa(pasta, "downloadnfe", amb.Url, "91-1.01", "dist.xml", "res.xml");
            Assert.Equal(new[] { "138" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
            // docZip holds gzip data in base64. It is decoded and inflated here, and the text must
            // contain Id "NFe" plus the key, which shows the download returned that very note.
            using (var zip = new GZipStream(new MemoryStream(System.Convert.FromBase64String(Ambiente.Valores(pasta, "res.xml", "docZip")[0])), CompressionMode.Decompress))
            using (var texto = new StreamReader(zip, Encoding.UTF8))
                Assert.Contains("Id=\"NFe" + chave + "\"", texto.ReadToEnd());
        }

        [Fact]
        public void ValidaXSDAceitaANotaAssinada()
        {
            string pasta = amb.Pasta();
            // The note is signed first, and the signed file is what validaXSD checks against the
            // schemas configured for the type "NFe".
            amb.Executa(pasta, "assina", "infNFe", Ambiente.NFe(pasta, 1), "assinada.xml");
            Assert.Contains("Validacao de XSD: OK.", amb.Executa(pasta, "validaXSD", "NFe", "assinada.xml"));
        }

        [Fact]
        public void EnvioCompletoAssinaValidaEnviaEConsulta()
        {
            // Pasta takes setting name/value pairs. All three service URLs point at amb.Url, and
            // NumeroLote 7 names the output files Lote7.*.
            string pasta = amb.Pasta("URLStatusServico", amb.Url, "URLEnvioLote", amb.Url, "URLRetornoLote", amb.Url, "NumeroLote", "7");
            int nNF = amb.Numero();
            // enviocompleto finds the note in the folder by its number, so NFe must write that
            // number first.
            Ambiente.NFe(pasta, nNF);
            string saida = amb.Executa(pasta, "enviocompleto", "35", nNF.ToString());
            // The asynchronous path must print the first lote query's 105 and then the processing
            // OK line. StatusExecucao.txt must start with "0: OK", and the saved query reply must
            // hold 104 and 100.
            Assert.Contains("Retorno da consulta de envio do lote: 105", saida);
            Assert.Contains("RETORNO PROCESSAMENTO: OK.", saida);
            Assert.StartsWith("0: OK", File.ReadAllText(Path.Combine(pasta, "StatusExecucao.txt")));
            Assert.Equal(new[] { "104", "100" }, Ambiente.Valores(pasta, "Lote7.consulta.retorno.xml", "cStat"));
        }
    }
}
