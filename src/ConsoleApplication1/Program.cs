/*
 * Command-line entry point that dispatches on the first argument to configuration, XML signing,
 * XSD validation or one of the NF-e web-service operations, all reached through the Assinatura and
 * FachadaServicoNFe singletons. Each branch logs its start and end, checks a minimum argument
 * count and, for most web-service operations, calls ValidaConfigA3 before the request. Missing or
 * wrong arguments raise the parameter exception, which prints its message and the usage text. Any
 * other exception prints the usage text and the full exception, then saves the log. Both failure
 * paths set the exit code to 1.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;

namespace ConsoleApplication1
{
    class Program
    {
		// funcao para exibir as instrucoes de uso do programa
        private static void exibeInstrucoes()
        {
            Console.WriteLine("LandeRel-e v3.0 (c)2010 GALVEFEN Informática");
            Console.WriteLine("Modo de usar:");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e config");
            Console.WriteLine("          Configura o programa");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e assina <tag> <origem.xml> <destino.xml>");
            Console.WriteLine("          Assina uma NF-e");
            Console.WriteLine("          tag: infNFe se for envio de notas, infCanc se for cancelamento, infInut se for inutilização");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e envia <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Envia o arquivo de lote da NF-e");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e resultado <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Consulta o resultado do processamento do lote da NF-e");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e cancela <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Cancela uma NF-e");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e inutiliza <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Inutiliza uma faixa de números de nota");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e consultanota <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Consulta protocolo da nota");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e status <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Consulta status do serviço");
            Console.WriteLine();
            // The two DPEC commands take no header argument, and Main passes null in that position
            // to the facade.
            Console.WriteLine("     LandeRel-e recepcaodpec <link> <dados.xml> <saida.xml>");
            Console.WriteLine("          Recepção contingência DPEC (depreciado, não utilizar; prefira a rotina EPEC)");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e cartacorrecao <link> <cabecalho> <dados.xml> <saida.xml>");
            Console.WriteLine("          Recepção carta correção (exceto EPEC)");
            Console.WriteLine();
            // For epecrecepcao, the third argument is a version rather than a header, although
            // Main forwards it in the same position.
            Console.WriteLine("     LandeRel-e epecrecepcao <link> <versão> <dados.xml> <saida.xml>");
            Console.WriteLine("          Recepção contingência EPEC");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e consultadpec <link> <dados.xml> <saida.xml>");
            Console.WriteLine("          Consulta contingência DPEC");
            Console.WriteLine();
            Console.WriteLine("     LandeRel-e validaXSD <tipo> <dados.xml>");
            Console.WriteLine("          Valida o XML contra os XSD's da receita");
            Console.WriteLine();
            // enviocompleto takes a UF code and a note number instead of files.
            Console.WriteLine("     LandeRel-e enviocompleto <ufIBGE> <numeroNF>");
            Console.WriteLine("          Assina, valida, verifica status do serviço, envia e consulta retorno.");
        }

		// Funcao principal do programa
        // Verifica o parametro informado e chama a rotina correspondente
        static void Main(string[] args)
        {
			// toda a execução envolvida em try-catch, pois qualquer erro deve abortar
			// a execução com o logging adequado
			try {
	            // se nao passou parametros, retorna as instrucoes de uso do programa
	            if (args.Length < 1) {
                    // This is thrown before anything is logged, so with no arguments the only
                    // output is this message followed by the usage text.
                    throw new GalvefenParamException("Operação não especificada");
                }
	            // chama a rotina adequada
	            if ("config".Equals(args[0])) { // configura
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de configuração.");
	                // ShowDialog blocks until the configuration window closes, so the closing log
	                // line is written only after that.
	                new DialogoConfiguracao().ShowDialog();
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de configuração.");
	            } else if ("assina".Equals(args[0])) { // assina
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de assinatura.");
	                // assina needs a tag, a source file and a target file in args[1] to args[3],
	                // so the minimum length is 4.
	                if (args.Length < 4) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes para realizar a assinatura.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
                    // Signing is the one operation here that uses Assinatura without calling
                    // ValidaConfigA3 first.
                    Assinatura.instance().assinaXML(args[1], args[2], args[3]);
		            Logs.gerarLogs.escrever("Program: Finalizado o procedimento de assinatura.");
	            } else if ("envia".Equals(args[0])) { // envia
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de envio.");
	                // args[1] to args[4] are the link, header, data file and output file.
	                // resultado, cancela, inutiliza, consultanota, status, manifesto,
	                // epecrecepcao, cartacorrecao and downloadnfe check the same length of 5.
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes para realizar o envio.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            // ValidaConfigA3 runs before the facade call. If it throws, the general catch
		            // handles it and no request is made.
		            Assinatura.instance().ValidaConfigA3();
                    FachadaServicoNFe.instance().enviaLote(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Finalizado o procedimento de envio.");
	            } else if ("resultado".Equals(args[0])) { // resultado
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de resultado.");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    // Takes the same four arguments as envia, but is routed to the facade's
                    // batch-result query.
                    FachadaServicoNFe.instance().consultaEnvioLote(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de resultado.");
	            } else if ("cancela".Equals(args[0])) { // cancela
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de cancelamento.");
                    if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
	                    throw new GalvefenParamException("Argumentos insuficientes");
	                }
		            Assinatura.instance().ValidaConfigA3();
                    // The header argument in args[2] is passed unchanged, and in CancelamentoNota
                    // its first two characters select the web service by UF.
                    FachadaServicoNFe.instance().cancelaNota(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de cancelamento.");
	            } else if ("inutiliza".Equals(args[0])) { // inutiliza
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de inutilização.");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    // For inutiliza, the header's UF code and version pick both the client and the
                    // method called in InutilizacaoNumeros.
                    FachadaServicoNFe.instance().inutilizaNumeros(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de inutilização.");
	            } else if ("consultanota".Equals(args[0])) { // consultanota
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de consulta nota.");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    FachadaServicoNFe.instance().consultaProtocolo(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de consulta nota.");
	            } else if ("status".Equals(args[0])) { // status
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de status.");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    // status follows the same shape, so a status check still needs data and output
                    // files on the command line.
                    FachadaServicoNFe.instance().statusServico(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de status.");
	            } else if ("recepcaodpec".Equals(args[0])) { // recepcaodpec
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de recepção dpec.");
                    // DPEC reception needs only a link, a data file and an output file, so the
                    // minimum length is 4.
                    if (args.Length < 4)
                    {
                        Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
                    // Neither DPEC branch calls ValidaConfigA3. args[2] and args[3] move to the
                    // data and output positions, and the header position is filled with null.
                    FachadaServicoNFe.instance().dpecRecepcao(args[1], null, args[2], args[3]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de recepção dpec.");
	            } else if ("consultadpec".Equals(args[0])) { // consultadpec
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de consulta dpec.");
                    if (args.Length < 4)
                    {
                        Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
                    // The consultation follows the same argument shift, and DPECConsulta sets its
                    // own header version instead of reading one from the command line.
                    FachadaServicoNFe.instance().dpecConsulta(args[1], null, args[2], args[3]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de consulta dpec.");
	            } else if ("validaXSD".Equals(args[0])) { // validaXSD
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de validaXSD.");
	                // validaXSD needs a type and a data file and makes no web-service call, so
	                // ValidaConfigA3 is not called.
	                if (args.Length < 3) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
                    FachadaServicoNFe.instance().validaXSD(args[1], args[2]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de validaXSD.");
	            } else if ("enviocompleto".Equals(args[0])) { // enviocompleto
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de envio completo.");
	                // enviocompleto needs only args[1] and args[2], so the minimum length is 3.
	                if (args.Length < 3) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    FachadaServicoNFe.instance().envioCompleto(args[1], args[2]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de envio completo.");
		        } else if ("manifesto".Equals(args[0])) { // manifesto
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de envio completo.");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    // manifesto checks for five arguments and passes args[1] to args[4] through in
                    // order.
                    FachadaServicoNFe.instance().ManifestoDestinatario(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de envio completo.");
	            } else if ("epecrecepcao".Equals(args[0])) { // epecrecepcao
		            Logs.gerarLogs.escrever("Program: Iniciando o procedimento de " + args[0] + ".");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
		            Assinatura.instance().ValidaConfigA3();
                    // args[2] is the version described in the usage text and goes in the position
                    // the other operations use for the header.
                    FachadaServicoNFe.instance().epecRecepcao(args[1], args[2], args[3], args[4]);
		            Logs.gerarLogs.escrever("Program: Concluído o procedimento de " + args[0] + ".");
	            } else if ("cartacorrecao".Equals(args[0])) { // carta de correcao
                    Logs.gerarLogs.escrever("Program: Iniciando o procedimento de " + args[0] + ".");
	                  if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
                      Assinatura.instance().ValidaConfigA3();
                      // The carta de correção branch validates the A3 configuration and forwards
                      // the usual four arguments.
                      FachadaServicoNFe.instance().EnvioCce(args[1], args[2], args[3], args[4]);
                    Logs.gerarLogs.escrever("Program: Concluído o procedimento de " + args[0] + ".");
	            } else if ("downloadnfe".Equals(args[0])) { // downloads
	                Logs.gerarLogs.escrever("Program: Iniciando o procedimento de " + args[0] + ".");
	                if (args.Length < 5) {
		                Logs.gerarLogs.escrever("Program: Parâmetros insuficientes.");
                        throw new GalvefenParamException("Argumentos insuficientes");
                    }
                      Assinatura.instance().ValidaConfigA3();
                      // downloadnfe uses the same minimum of five arguments and the same
                      // ValidaConfigA3 step.
                      FachadaServicoNFe.instance().downloadnfe(args[1], args[2], args[3], args[4]);
                    Logs.gerarLogs.escrever("Program: Concluído o procedimento de " + args[0] + ".");
	            } else {
		            // The log entry is written before the exception. The parameter-exception catch
		            // does not call salvar, so Main does not save it.
		            Logs.gerarLogs.escrever("Program: Operação " + args[0] + "desconhecida.");
                    throw new GalvefenParamException("Operação desconhecida: " + args[0]);
	            }
		        // salvar runs here only when the chosen branch finished without throwing.
		        Logs.gerarLogs.salvar();
            // sistemas de catch adaptados para gerar os logs de erro
			} catch (GalvefenParamException e) {
                Console.WriteLine(e.Message);
                Console.WriteLine();
                exibeInstrucoes();
                // A non-zero exit code lets calling scripts tell a usage error from success
                // without parsing the console output.
                Environment.ExitCode = 1;
			} catch (Exception e) {
				// The usage text comes first, then the log entry and save, then the full exception
				// with its stack trace through Console.WriteLine.
				exibeInstrucoes();
				Console.WriteLine();
				Logs.gerarLogs.escrever("Program: Não foi possível executar a aplicação: " + e.Message);
				// This save happens inside the catch block, so an exception thrown by salvar here
				// leaves Main unhandled.
				Logs.gerarLogs.salvar();
				Console.WriteLine("Erro Fatal:");
				Console.WriteLine(e);
				Environment.ExitCode = 1;
			}
        }
    }
}
