/*
 * Checks the rules the commands depend on and how they fail. The cases are: TipoRetorno reading
 * reply files, the argument count behind every usage line, a missing certificate, a note changed
 * after signing, schema errors, the stage enviocompleto records when it stops, the synchronous and
 * ModoScan settings, the proxy, a text/plain reply, and the token password length. Most tests run
 * the program through the shared Ambiente fixture, each in its own folder, with settings passed to
 * Pasta as name/value pairs. TipoRetorno and TokenUtil are called directly, inside the test
 * process.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ConsoleApplication1;
using ConsoleApplication1.util;
using Xunit;

namespace LandeRelE.Tests
{
    /// <summary>
    /// The rules and error paths that the commands rest on.
    /// </summary>
    [Collection("sefaz")]
    public class RegrasTests
    {
        private readonly Ambiente amb;
        private const string NS = Ambiente.NS;

        public RegrasTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Fact]
        public void TipoRetornoLeCodigoMensagemERecibo()
        {
            string pasta = amb.Pasta();
            // With infRec/nRec present, ToString gives "cStat: xMotivo", here "103: Lote
            // recebido", and numeroRecibo takes the nRec text.
            Ambiente.Grava(pasta, "ret.xml", "<retEnviNFe xmlns=\"" + NS + "\"><cStat>103</cStat><xMotivo>Lote recebido</xMotivo><infRec><nRec>351000000000001</nRec></infRec></retEnviNFe>");
            TipoRetorno retorno = TipoRetorno.fromXML(Path.Combine(pasta, "ret.xml"));
            Assert.Equal("103: Lote recebido", retorno.ToString());
            Assert.Equal("351000000000001", retorno.numeroRecibo);
            Ambiente.Grava(pasta, "ret.xml", "<retConsStatServ xmlns=\"" + NS + "\"><cStat>107</cStat><xMotivo>Em operacao</xMotivo></retConsStatServ>");
            // A reply without infRec gives an empty string for numeroRecibo, not null.
            Assert.Equal("", TipoRetorno.fromXML(Path.Combine(pasta, "ret.xml")).numeroRecibo);
            string falta = Path.Combine(pasta, "falta.xml");
            // A missing file must raise FileNotFoundException, with a message that quotes the full
            // path.
            Assert.Equal("O arquivo de retorno \"" + falta + "\" não foi encontrado.", Assert.Throws<FileNotFoundException>(() => TipoRetorno.fromXML(falta)).Message);
        }

        [Fact]
        public void CadaLinhaDasInstrucoesTemOsArgumentosQueOComandoExige()
        {
            string pasta = amb.Pasta();
            // Group 1 captures the command and group 2 the run of <...> placeholders after it. The
            // usage text must contain exactly 13 such lines.
            var linhas = Regex.Matches(amb.Executa(pasta), @"LandeRel-e (\w+)((?: <[^>]+>)+)").Cast<Match>().ToList();
            Assert.Equal(13, linhas.Count);
            foreach (Match linha in linhas)
            {
                // Every placeholder becomes the same nonexistent file name, since only the count
                // of arguments is being tested.
                string[] args = Regex.Matches(linha.Groups[2].Value, "<[^>]+>").Cast<Match>().Select(m => "nao-existe.xml").ToArray();
                var comando = new[] { linha.Groups[1].Value };
                // One argument short must produce the message, and the full count must not. For
                // example, a line with four placeholders runs once with three nao-existe.xml
                // arguments and once with four.
                Assert.Contains("Argumentos insuficientes", amb.Executa(pasta, comando.Concat(args.Skip(1)).ToArray()));
                Assert.DoesNotContain("Argumentos insuficientes", amb.Executa(pasta, comando.Concat(args).ToArray()));
            }
        }

        [Fact]
        public void SemCertificadoOComandoParaNoCertificado()
        {
            // An empty Certificado setting makes a service command fail before it reaches the
            // service.
            string pasta = amb.Pasta("Certificado", "");
            string saida = amb.Executa(pasta, "status", amb.Url, "35-4.00", "cons.xml", "res.xml");
            // The failure must reach both the console and LandeRel-e.log with exit code 1, and no
            // res.xml may be written.
            Assert.Contains("Não foi possível carregar o certificado.", saida);
            Assert.Equal(1, amb.Codigo);
            Assert.Contains("Não foi possível carregar o certificado.", File.ReadAllText(Path.Combine(pasta, "LandeRel-e.log")));
            Assert.False(File.Exists(Path.Combine(pasta, "res.xml")));
        }

        [Fact]
        public void SefazRecusaANotaAlteradaDepoisDeAssinada()
        {
            string pasta = amb.Pasta();
            // Lote with "1" writes a signed lote. Changing vNF from 10.00 to 1.00 afterwards must
            // make the service answer 297. The send below uses the literal name lote.xml, so it
            // relies on Lote having written that file.
            string lote = Path.Combine(pasta, amb.Lote(pasta, amb.Numero(), "1"));
            File.WriteAllText(lote, File.ReadAllText(lote).Replace("<vNF>10.00</vNF>", "<vNF>1.00</vNF>"));
            amb.Executa(pasta, "envia", amb.Url, "35-4.00", "lote.xml", "ret.xml");
            Assert.Equal(new[] { "297" }, Ambiente.Valores(pasta, "ret.xml", "cStat"));
        }

        [Fact]
        public void ValidaXSDApontaOsErrosEOTipoSemXSD()
        {
            string pasta = amb.Pasta();
            amb.Executa(pasta, "assina", "infNFe", Ambiente.NFe(pasta, 1), "assinada.xml");
            string nfe = File.ReadAllText(Path.Combine(pasta, "assinada.xml"));
            // Dropping one digit from the Id ("NFe35" becomes "NFe3") must fail the schema
            // pattern.
            Ambiente.Grava(pasta, "id.xml", nfe.Replace("Id=\"NFe35", "Id=\"NFe3"));
            Assert.Contains("The Pattern constraint failed", amb.Executa(pasta, "validaXSD", "NFe", "id.xml"));
            // Removing the whole transp group, matched across lines because of Singleline, must
            // produce exactly one error.
            Ambiente.Grava(pasta, "grupo.xml", Regex.Replace(nfe, "<transp>.*?</transp>", "", RegexOptions.Singleline));
            Assert.Contains("Validacao de XSD: 1 Erro(s):", amb.Executa(pasta, "validaXSD", "NFe", "grupo.xml"));
            // An unknown type name must report the missing schema configuration instead of
            // validating.
            Assert.Contains("Não foi encontrada a configuração dos XSD's do tipo \"Foo\"", amb.Executa(pasta, "validaXSD", "Foo", "assinada.xml"));
        }

        [Fact]
        public void EnvioCompletoGravaAEtapaQueFalhou()
        {
            string pasta = amb.Pasta();
            // In a fresh folder with no note 5, the run must stop at signing and record "1:
            // ASSINATURA".
            Assert.Contains("Falha na etapa de ASSINATURA", amb.Executa(pasta, "enviocompleto", "35", "5"));
            Assert.StartsWith("1: ASSINATURA", File.ReadAllText(Path.Combine(pasta, "StatusExecucao.txt")));
            // Renaming pag to pago keeps the XML well-formed, so signing passes but the schema
            // check fails, moving the recorded stage to "2: VALIDACAO".
            Ambiente.Grava(pasta, "NFe5.xml", File.ReadAllText(Path.Combine(pasta, Ambiente.NFe(pasta, 5))).Replace("<pag>", "<pago>").Replace("</pag>", "</pago>"));
            amb.Executa(pasta, "enviocompleto", "35", "5");
            Assert.StartsWith("2: VALIDACAO", File.ReadAllText(Path.Combine(pasta, "StatusExecucao.txt")));
            // Writing the valid note again lets signing and validation pass. With no service URL
            // configured, the run stops at stage 3, and the status file carries the reason.
            Ambiente.NFe(pasta, 5);
            amb.Executa(pasta, "enviocompleto", "35", "5");
            string status = File.ReadAllText(Path.Combine(pasta, "StatusExecucao.txt"));
            Assert.StartsWith("3: STATUS_SERVICO", status);
            Assert.Contains("URL não informada.", status);
        }

        [Fact]
        public void EnvioCompletoSincronoNaoConsultaOLote()
        {
            // With EnvioSincrono "S", the send reply already holds 104 and 100 in
            // Lote8.retorno.xml, and the processing line must not appear.
            string pasta = amb.Pasta("URLStatusServico", amb.Url, "URLEnvioLote", amb.Url, "EnvioSincrono", "S", "NumeroLote", "8");
            int nNF = amb.Numero();
            Ambiente.NFe(pasta, nNF);
            string saida = amb.Executa(pasta, "enviocompleto", "35", nNF.ToString());
            Assert.StartsWith("0: OK", File.ReadAllText(Path.Combine(pasta, "StatusExecucao.txt")));
            Assert.DoesNotContain("RETORNO PROCESSAMENTO", saida);
            Assert.Equal(new[] { "104", "100" }, Ambiente.Valores(pasta, "Lote8.retorno.xml", "cStat"));
        }

        [Fact]
        public void ModoScanUsaOServicoDoSCAN()
        {
            // ModoScan "N" must call the NFeAutorizacao4 action and "S" the NfeAutorizacao action,
            // and both must still get 104 and 100.
            foreach (var caso in new[] { new[] { "N", "NFeAutorizacao4" }, new[] { "S", "NfeAutorizacao" } })
            {
                string pasta = amb.Pasta("ModoScan", caso[0]);
                amb.Executa(pasta, "envia", amb.Url, "35-4.00", amb.Lote(pasta, amb.Numero(), "1"), "ret.xml");
                Assert.StartsWith("http://www.portalfiscal.inf.br/nfe/wsdl/" + caso[1] + "/nfeAutorizacaoLote", amb.UltimoPedido());
                Assert.Equal(new[] { "104", "100" }, Ambiente.Valores(pasta, "ret.xml", "cStat"));
            }
        }

        [Fact]
        public void ProxyConfiguradoLevaAoServico()
        {
            // The proxy points at the root of amb.Url, while the service URL uses the .invalid
            // domain, which does not resolve. A 107 reply therefore shows the request went through
            // the proxy.
            string pasta = amb.Pasta("ProxyURL", amb.Url.Replace("ws/servico.asmx", ""), "ProxyUsuario", "usuario", "ProxySenha", "senha");
            Ambiente.Grava(pasta, "cons.xml", Ambiente.ConsStatServ);
            amb.Executa(pasta, "status", "http://sefaz.invalid/ws/NFeStatusServico4.asmx", "35-4.00", "cons.xml", "res.xml");
            Assert.Equal(new[] { "107" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void RespostaTextPlainEhConsertada()
        {
            string pasta = amb.Pasta();
            Ambiente.Grava(pasta, "cons.xml", Ambiente.ConsStatServ);
            // The URL returned by IniciaSefaz("--text-plain") plus "ws" answers with text/plain.
            // The command must print the ALERTA and still write a readable reply with 107.
            string saida = amb.Executa(pasta, "status", amb.IniciaSefaz("--text-plain") + "ws", "35-4.00", "cons.xml", "res.xml");
            Assert.Contains("ALERTA: A resposta retornou text/plain", saida);
            Assert.Equal(new[] { "107" }, Ambiente.Valores(pasta, "res.xml", "cStat"));
        }

        [Fact]
        public void SenhaDoTokenTemDe4A15Digitos()
        {
            // Spaces are not counted: "  123  " has three digits and fails, while " 1234 " passes.
            // Fifteen digits pass and sixteen fail, and an empty result means the password is
            // accepted.
            Assert.Equal("A senha deve ter no mínimo 4 dígitos.", TokenUtil.ValidaSenhaDoToken("  123  "));
            Assert.Equal("", TokenUtil.ValidaSenhaDoToken(" 1234 "));
            Assert.Equal("", TokenUtil.ValidaSenhaDoToken("123456789012345"));
            Assert.Equal("A senha deve ter no máximo 15 dígitos.", TokenUtil.ValidaSenhaDoToken("1234567890123456"));
        }
    }
}
