using System;
using System.Xml;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Web.Services.Protocols;


namespace ConsoleApplication1
{
	/// <summary>
	/// Cancels a note. The web service is chosen by scan mode or state code, the cancellation XML
	/// is sent, and a failed call is retried with each TLS setting in turn.
	/// </summary>
	class CancelamentoNota : AbstractServicoNFe {
        /// <summary>
        /// Construtor padrão da classe. Não faz nada.
        /// </summary>
        public CancelamentoNota() {
            
        }

        /// <summary>
        /// Busca o obj com o webservice correto
        /// </summary>
        /// <param name="StrUF">UF da classe de envio</param>
        ///<returns>Objeto com as configurações do webservice selecionado</returns>
        protected InfeCancelamento BuscaServico(string StrUF)
        {
	        Logs.gerarLogs.escrever("CancelamentoNota: Entrando em BuscaServico(" + StrUF + ")");

            // Scan mode "S" is checked before the state code, so it overrides every state. Any
            // other value falls through to the switch on StrUF.
            switch(Configuracao.instance().getModoScan())
            {
                case "S":
	                    Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                        return new NameNfeCancelamentoScan.NfeCancelamentoScan();
            }

            switch (StrUF)
            {
                case "31":  //MG
			        Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNfeCancelamento.NfeCancelamento2();

                case "29": //BA 
			        Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNFeCancelamentoBA.NfeCancelamento2BA();

                case "35": //SP
			        Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNfeCancelamentoSP.NfeCancelamento2SP();

                case "52": //GO
                    Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNfeCancelamentoSP.NfeCancelamento2GO();

                case "51": //MT
                    Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNfeCancelamentoMT.NfeCancelamento2MT();

                case "23": //CE
			        Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNFeCancelamentoCE.NfeCancelamento2CE();
                // These three state codes share one service class.
                case "21":      // MA
                case "15":      // PA
                case "22":      // PI
			        Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNfeCancelamentoES.NfeCancelamento2ES();

                // Any code not listed, including an unknown or malformed one, gets the single
                // shared service.
                default:        // URL unica
			        Logs.gerarLogs.escrever("CancelamentoNota: Saindo de BuscaServico(" + StrUF + ")");
                    return new NameNfeCancelamentoDF.NfeCancelamento2DF();
            }
        }

        /// <summary>
        /// Chama a execução do serviço específico de cada estado para realizar o cancelamento da nota
        /// </summary>
        /// <param name="strUrl">URL de acesso ao serviço</param>
        /// <param name="sNFeCabecMsg">Informações de cabeçalho do xml a ser submetido</param>
        /// <param name="sNFeDadosMsg">Dados do xml para cancelamento de nota</param>
        /// <param name="pTest">Parametro que indica se está testando os protocolos de segurança</param>
        /// <param name="pProtocoloSeguranca">Protocolo de segurança a ser utilizado na transmissão dos dados</param>
        /// <returns>String com a resposta do webservice</returns>
        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca)
		{
            Logs.gerarLogs.escrever("CancelamentoNota: Entrando em chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", sNFeDadosMsg)");

			// The first two characters of the header select the service. A header shorter than two
			// characters throws here, before the retry block.
			InfeCancelamento datas = BuscaServico(sNFeCabecMsg.Substring(0, 2));
            Logs.gerarLogs.escrever("CancelamentoNota: Executando método prepara.");
			// The object from BuscaServico must derive from HttpWebClientProtocol, or this cast
			// throws outside the retry block.
			prepara(strUrl, (HttpWebClientProtocol)datas);
            Logs.gerarLogs.escrever("CancelamentoNota: Método prepara executado com sucesso.");

            Logs.gerarLogs.escrever("CancelamentoNota: Iniciando carregamento do XML.");
            XmlDocument dados = new XmlDocument();
            // Malformed XML throws here, outside the try, so it is never retried.
            dados.LoadXml(sNFeDadosMsg);
            Logs.gerarLogs.escrever("CancelamentoNota: XML carregado com sucesso.");

			NameNfeCancelamento.nfeCabecMsg cabecalho = new NameNfeCancelamento.nfeCabecMsg();
			// os primeiros 2 dígitos da string NFeCabecMsg indicam o estado
			// os digitos da terceira casa (a partir do terceiro) indicam a versão
			cabecalho.cUF = sNFeCabecMsg.Substring(0, 2);
			// The version is everything after the third character, and the third character itself
			// is dropped. For example, "35;4.00" gives cUF "35" and versaoDados "4.00".
			cabecalho.versaoDados = sNFeCabecMsg.Substring(3);
			
			datas.nfeCabecMsgValue = cabecalho;
            Logs.gerarLogs.escrever("CancelamentoNota: Saindo de chamaServico(" + strUrl + ", " + sNFeCabecMsg + ", sNFeDadosMsg)");

            // SecurityProtocol is process-wide, so the value set here also applies to every later
            // request in the process. Values 0 and 1 allow TLS 1.0 to 1.2, and 2, 3 and 4 force a
            // single version. Any other value leaves the previous setting in place.
            if (pProtocoloSeguranca == 0) {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            } else {
                switch (pProtocoloSeguranca) {
                     case 1 :
                         System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                         break;
                     case 2 :
                         System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls ;
                         break;
                     case 3 :
                         System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                         break;
                    case 4 :
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                }
            }

            try {
                return datas.nfeCancelamentoNF2(dados).OuterXml;
            } catch (Exception e) {

                // On a first failure outside test mode, the value is reset to 0 and the call is
                // retried. Each later failure moves to the next value (0, 1, 2, 3, 4), and a
                // failure at 4 throws. That gives at most six attempts, each with a fresh service
                // object and a freshly loaded XML. On success, the ref value tells the caller
                // which setting worked.
                if (!pTest) {
                    pProtocoloSeguranca = 0;
                } else {
                    pProtocoloSeguranca = pProtocoloSeguranca + 1;
                }

                if (pProtocoloSeguranca > 4) {
                    // Only the last failure is wrapped, so the earlier ones are not reported.
                    throw new Exception(e.Message, e);
                } else {
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
                }
            }
        }
    }
}
