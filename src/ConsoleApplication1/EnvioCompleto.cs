/*
 * Runs one invoice through a fixed series of steps: sign the XML, validate it against the schema,
 * check the service status, send the batch and, only when configuration says sending is
 * asynchronous, poll for the batch result. envia derives every file path from the invoice and
 * batch numbers, then calls the private step methods in that order. Each step catches its own
 * failure and rethrows it through trataExcecao with a step label. envia tracks the current step in
 * an Etapa value so that, on failure, salvaArquivoRetorno writes that step and the message to the
 * status file before the exception is rethrown; on success it writes OK.
 */
namespace ConsoleApplication1
{
    using System;

    internal class EnvioCompleto
    {
        /// <summary>
        /// Step identifiers whose integer values (OK = 0 through RETORNO_LOTE = 5) are written to
        /// the status file by salvaArquivoRetorno, so reordering or inserting members changes the
        /// numbers a reader of that file sees.
        /// </summary>
        private enum Etapa
        {
            OK,
            ASSINATURA,
            VALIDACAO,
            STATUS_SERVICO,
            ENVIO_LOTE,
            RETORNO_LOTE
        }

        public EnvioCompleto()
        {
        }

        /// <summary>
        /// Signs the infNFe element of the unsigned file into the signed file; a failure is logged
        /// and rethrown by trataExcecao labelled ASSINATURA, so envia never goes on to validation
        /// after a failed signature.
        /// </summary>
        private void assina(string arquivoNaoAssinado, string arquivoAssinado)
        {
            try
            {
                Logs.gerarLogs.escrever("EnvioCompleto: Entrando em assina(" + arquivoNaoAssinado + ", " + arquivoAssinado + ")");
                Assinatura.instance().assinaXML("infNFe", arquivoNaoAssinado, arquivoAssinado);
                Logs.gerarLogs.escrever("EnvioCompleto: Saindo de assina(" + arquivoNaoAssinado + ", " + arquivoAssinado + ")");
            }
            catch (System.Exception exc)
            {
                Logs.gerarLogs.escrever("EnvioCompleto: Falha ao tentar realizar a assinatura.");
                trataExcecao("ASSINATURA", exc);
            }
        }

        /// <summary>
        /// Configuration must hold a numeric environment type and a batch number; every file name
        /// the steps use is derived here from numeroNF and numeroLote, so all steps share one set
        /// of paths.
        /// </summary>
        public void envia(int ufIBGE, string numeroNF)
        {
            Logs.gerarLogs.escrever("EnvioCompleto: Entrando em envia(" + ufIBGE + ", " + numeroNF + ")");
            Logs.gerarLogs.escrever("EnvioCompleto: Carregando tipo de ambiente.");
            // This and the path lookups run before the try, so a non-numeric environment type
            // makes Int32.Parse throw without any status file being written.
            int ambiente = System.Int32.Parse(Configuracao.instance().getTipoAmbiente());
            Logs.gerarLogs.escrever("EnvioCompleto: Carregando número de lote.");
            string numeroLote = Configuracao.instance().getNumeroLote();
            Logs.gerarLogs.escrever("EnvioCompleto: Carregando NFE.");
            string arquivoNFE = NomeArquivoNFEUtil.instance().getNFE(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Carregando NFE Assinada.");
            string arquivoNFEAssinado = NomeArquivoNFEUtil.instance().getNFEAssinada(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Carregando NFE Lote.");
            string arquivoNFELote = NomeArquivoNFEUtil.instance().getNFELote(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Carregando retorno da NFE Lote.");
            string arquivoRetornoNFELote = NomeArquivoNFEUtil.instance().getRetornoNFELote(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Consultando a situação do serviço.");

            string arquivoConsultaSituacaoServico = NomeArquivoNFEUtil.instance().getConsultaSituacaoServico(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Verificando o retorno da situação do serviço.");
            string arquivoRetornoSituacaoServico = NomeArquivoNFEUtil.instance().getRetornoSituacaoServico(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Consultando NFE Lote.");
            string arquivoConsultaNFELote = NomeArquivoNFEUtil.instance().getConsultaNFELote(numeroNF, numeroLote);
            Logs.gerarLogs.escrever("EnvioCompleto: Verificando retorno da NFE Lote.");
            string arquivoRetornoConsultaNFELote = NomeArquivoNFEUtil.instance().getRetornoConsultaNFELote(numeroNF, numeroLote);
            // Initialised before the try so the catch always has a step to report; each later
            // assignment precedes its step, so a failure is recorded against the step that threw.
            Etapa etapa = Etapa.ASSINATURA;

            try
            {
                Logs.gerarLogs.escrever("EnvioCompleto: Iniciando assinatura.");
                etapa = Etapa.ASSINATURA;
                assina(arquivoNFE, arquivoNFEAssinado);
                Logs.gerarLogs.escrever("EnvioCompleto: Iniciando validação.");
                etapa = Etapa.VALIDACAO;
                valida(arquivoNFEAssinado);
                etapa = Etapa.STATUS_SERVICO;
                Logs.gerarLogs.escrever("EnvioCompleto: Verificando status do serviço.");
                verificaServico(ufIBGE, ambiente, arquivoConsultaSituacaoServico, arquivoRetornoSituacaoServico);
                etapa = Etapa.ENVIO_LOTE;
                Logs.gerarLogs.escrever("EnvioCompleto: Enviando Lote.");
                string numeroRecibo = enviaLote(ufIBGE, ambiente, numeroLote,
                                   arquivoNFEAssinado, arquivoNFELote,
                                   arquivoRetornoNFELote);
                // Only in asynchronous mode is the receipt from enviaLote used to poll for the
                // result; in synchronous mode enviaLote has already required code 104.
                if (!Configuracao.instance().getEnvioSincrono())
                {
                    etapa = Etapa.RETORNO_LOTE;
                    Logs.gerarLogs.escrever("EnvioCompleto: Consultando Lote enviado.");
                    retornoLote(ufIBGE, ambiente, arquivoConsultaNFELote,
                        arquivoRetornoConsultaNFELote, numeroRecibo);
                }
                Logs.gerarLogs.escrever("EnvioCompleto: Salvando arquivo de retorno.");
                // Overwrites the status file with step 0 (OK) and a fixed success message.
                salvaArquivoRetorno(Etapa.OK, "Nenhum erro encontrado.");
                Logs.gerarLogs.escrever("EnvioCompleto: Saindo de envia(" + ufIBGE + ", " + numeroNF + ")");
            }
            catch (System.Exception e)
            {
                // Records the step current when the exception arrived, e.g. a schema error leaves
                // etapa at VALIDACAO so the file begins with "2: VALIDACAO"; the exception thrown
                // next carries only the message text, not the original as inner exception.
                salvaArquivoRetorno(etapa, e.Message);
                Logs.gerarLogs.escrever("EnvioCompleto: " + e.Message);
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Builds the batch file from the signed invoice, sends it and parses the reply file. The
        /// accepted reply code depends on the mode: 104 when sending is synchronous, 103 otherwise;
        /// any other code throws with the reply's message. Returns the receipt number read from the
        /// reply.
        /// </summary>
        private string enviaLote(int ufIBGE,
                              int ambiente,
                              string numeroLote,
                              string arquivoAssinado,
                              string arquivoLote,
                              string arquivoRetornoLote)
        {
            string numeroRecibo = "";
            try
            {
                FachadaServicoNFe.instance().montaEnvioLote(numeroLote,
                                                            arquivoAssinado,
                                                            arquivoLote);

                FachadaServicoNFe.instance().enviaLote(ufIBGE,
                                                       ambiente,
                                                       arquivoLote,
                                                       arquivoRetornoLote);

                TipoRetorno retornoEnvioLote = TipoRetorno.fromXML(arquivoRetornoLote);
                System.Console.WriteLine("Retorno do envio do lote: " + retornoEnvioLote);
                System.Console.WriteLine("Número do recibo: " + retornoEnvioLote.numeroRecibo);
                if (Configuracao.instance().getEnvioSincrono() == true && retornoEnvioLote.numero != 104)
                {
                    throw new System.Exception(retornoEnvioLote.mensagem);
                }
                // Parsed as (!getEnvioSincrono()) == true, that is, the asynchronous case.
                if (!Configuracao.instance().getEnvioSincrono() == true && retornoEnvioLote.numero != 103)
                {
                    throw new System.Exception(retornoEnvioLote.mensagem);
                }
                numeroRecibo = retornoEnvioLote.numeroRecibo;
                System.Console.WriteLine("ENVIO LOTE: OK.");
                Logs.gerarLogs.escrever("EnvioCompleto: Envio de Lote OK.");
            }
            catch (System.Exception e)
            {
                Logs.gerarLogs.escrever("EnvioCompleto: " + e.Message);
                // trataExcecao always throws, so the empty initial numeroRecibo is never returned
                // from a failed send.
                trataExcecao("ENVIO LOTE", e);
            }
            return numeroRecibo;
        }

        /// <summary>
        /// Inserts infixo before the final extension, matched as a dot plus word characters at the
        /// end of the name: "nota.xml" with "assinado" gives "nota.assinado.xml"; a name without
        /// such an ending is returned unchanged.
        /// </summary>
        private string insereInfixo(string nomeArquivo, string infixo)
        {
            System.Text.RegularExpressions.Regex regex =
            new System.Text.RegularExpressions.Regex(@"(?<sufixo>\.\w+$)");

            return regex.Replace(nomeArquivo,
                 System.String.Concat(".", infixo, @"${sufixo}"));
        }

        /// <summary>
        /// Writes the query request for the receipt once, then polls: sleep 3 s, query, parse the
        /// reply. Code 104 ends the loop successfully; code 105 clears the reply and retries while
        /// attempts remain; any other code keeps the reply set, so the next pass breaks out and the
        /// check below throws.
        /// </summary>
        private void retornoLote(int ufIBGE,
                                 int ambiente,
                                 string arquivoConsultaLote,
                                 string arquivoRetornoConsultaLote,
                                 string numeroRecibo)
        {
            try
            {
                FachadaServicoNFe.instance().montaConsultaRetornoLote(numeroRecibo,
                                                                      arquivoConsultaLote);

                TipoRetorno retornoConsultaLote = null;
                // At most 10 queries, so a reply that stays at 105 costs about 30 s of sleeping
                // before failing.
                int tentativas = 10;
                do
                {
                    // Needed because the while condition alone would repeat on any kept non-104
                    // reply; this exits once a reply is kept or the attempts are spent.
                    if (retornoConsultaLote != null || tentativas <= 0)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(3000);
                    FachadaServicoNFe.instance().consultaEnvioLote(ufIBGE,
                                                                   ambiente,
                                                                   arquivoConsultaLote,
                                                                   arquivoRetornoConsultaLote);
                    retornoConsultaLote = TipoRetorno.fromXML(arquivoRetornoConsultaLote);
                    Logs.gerarLogs.escrever("EnvioCompleto: Retorno da consulta de envio do lote: " + retornoConsultaLote.mensagem);
                    System.Console.WriteLine("Retorno da consulta de envio do lote: " + retornoConsultaLote);
                    tentativas -= 1;
                    // On the last attempt tentativas is already 0, so a 105 is kept, the loop
                    // exits through the break, and the 104 check fails with that reply's message.
                    if (retornoConsultaLote.numero == 105 && tentativas > 0)
                    {
                        retornoConsultaLote = null;
                    }

                }
                while (retornoConsultaLote == null || retornoConsultaLote.numero != 104);


                if (retornoConsultaLote.numero != 104)
                {
                    throw new System.Exception(retornoConsultaLote.mensagem);
                }
                Logs.gerarLogs.escrever("EnvioCompleto: Retorno do processamento: " + "OK");
                System.Console.WriteLine("RETORNO PROCESSAMENTO: OK.");
            }
            catch (System.Exception e)
            {
                Logs.gerarLogs.escrever("EnvioCompleto: Retorno do processamento: " + e.Message);
                trataExcecao("RETORNO PROCESSAMENTO" + e.Message, e);
            }
        }

        /// <summary>
        /// Overwrites the status file with two lines: the step as "number: name", then the message.
        /// </summary>
        private void salvaArquivoRetorno(Etapa etapa, string msg)
        {
            System.IO.StreamWriter arquivo =
            new System.IO.StreamWriter(NomeArquivoNFEUtil.instance().getStatusExecucaoPrograma());
            arquivo.WriteLine("{0}: {1}", (int)etapa, etapa);
            arquivo.WriteLine(msg);
            arquivo.Flush();
            arquivo.Close();
        }

        /// <summary>
        /// Always throws, keeping the original as inner exception and prefixing the step label,
        /// e.g. "Falha na etapa de STATUS SERVICO: " followed by the original message.
        /// </summary>
        private void trataExcecao(string etapa, System.Exception e)
        {
            throw new System.Exception("Falha na etapa de " + etapa + ": " + e.Message, e);
        }

        /// <summary>
        /// Validates the signed file against the NFe schema; any error is rethrown labelled
        /// VALIDACAO XSD.
        /// </summary>
        private void valida(string arquivoAssinado)
        {
            try
            {
                FachadaServicoNFe.instance().validaXSD("NFe",
                                                       arquivoAssinado);
            }
            catch (System.Exception e)
            {
                trataExcecao("VALIDACAO XSD", e);
            }
        }
        /// <summary>
        /// Generates the status request file, calls the status service and accepts only reply codes
        /// 107 or 113; any other code throws with the reply's message, labelled STATUS SERVICO.
        /// </summary>
        private void verificaServico(int ufIBGE,
                                     int ambiente,
                                     string arquivoConsultaStatusServico,
                                     string arquivoRetornoStatusServico)
        {
            try
            {
                FachadaServicoNFe.instance().geraDadosStatusServico(ufIBGE,
                                                                    ambiente,
                                                                    arquivoConsultaStatusServico);

                FachadaServicoNFe.instance().statusServico(ufIBGE,
                                                           ambiente,
                                                           arquivoConsultaStatusServico,
                                                           arquivoRetornoStatusServico);
                TipoRetorno retornoConsultaSituacaoServico = TipoRetorno.fromXML(arquivoRetornoStatusServico);
                System.Console.WriteLine("Retorno do status do serviço: " + retornoConsultaSituacaoServico);
                if (retornoConsultaSituacaoServico.numero != 107)
                {
                    if (retornoConsultaSituacaoServico.numero != 113)
                    {
                        throw new System.Exception(retornoConsultaSituacaoServico.mensagem);
                    }
                }
                Logs.gerarLogs.escrever("EnvioCompleto: Status do serviço: " + "OK");
                System.Console.WriteLine("STATUS SERVICO: OK.");
            }
            catch (System.Exception e)
            {
                Logs.gerarLogs.escrever("EnvioCompleto: Status do serviço: " + e.Message);
                trataExcecao("STATUS SERVICO", e);
            }
        }
    }
}
