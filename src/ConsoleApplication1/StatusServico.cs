/*
 * Calls a state's service-status web service and writes the matching request document.
 * chamaServico splits the header string into a state code and a layout version, then sets the
 * process-wide TLS protocol. For version "4.00" it picks a client through BuscaServico4. On older
 * layouts, codes 29 and 41 go to StatusServicoBA or StatusServicoPR, and other codes go through
 * BuscaServico; the chosen client goes through prepara, the request XML is parsed and sent, and
 * the response's outer XML is returned. On failure the call retries itself with the next protocol
 * setting. geraDadosMensagem builds the consStatServ request and saves it to a file.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Windows.Forms;

using ConsoleApplication1;


namespace ConsoleApplication1
{
    class StatusServico : AbstractServicoNFe
    {
        public StatusServico()
        {
        }


        /// <summary>
        /// Maps a state code to a client for the older layout. When the configured SCAN mode is
        /// "S", the SCAN client is returned whatever the code. Codes 21, 15 and 22 share one
        /// client, and any code not listed falls to the last client.
        /// </summary>
        protected InfeStatusServico BuscaServico(string StrUF)
        {
            if (Configuracao.instance().getModoScan() == "S")
            {
                return new NameNfeStatusServicoScan.NfeStatusServicoScan();
            }
            if (StrUF == "31")
			{
				return new NameNfeStatusServico.NfeStatusServico2();
 			}
            else if (StrUF == "35")
			{
				return new NameNfeStatusServicoSP.NfeStatusServico2SP();
            }
            else if (StrUF == "52")
            {
                return new NameNfeStatusServicoGO.NfeStatusServico2GO();
            }
            else if (StrUF == "51")
            {
                return new NameNfeStatusServicoMT.NfeStatusServico2MT();
            }
            else if (StrUF == "23")
            {
                return new NameNfeStatusServicoCE.NfeStatusServico2CE();
            }
            else if ((StrUF == "21") || (StrUF == "15") || (StrUF == "22"))
            {
                return new NameNfeStatusServicoES.NfeStatusServico2ES();
            }
             else
			{
				return new NameNfeStatusServicoDF.NfeStatusServico2DF();
 			}
 		}
 
         /// <summary>
         /// Version-4 counterpart of BuscaServico. It ignores the SCAN setting, gives 22 its own
         /// client, and groups only 21 and 15; every unlisted code gets the default client.
         /// </summary>
         protected InfeStatusServico4 BuscaServico4(string StrUF)
         {
            if (StrUF == "13")
            {
                return new NameNfeStatusServicoAM.NfeStatusServico4Soap();
            }
            else if (StrUF == "31")
            {
                return new NameNfeStatusServico.NfeStatusServico4();
            }
            else if (StrUF == "35")
            {
                return new NameNfeStatusServicoSP.NFeStatusServico4SP();
            }
            else if (StrUF == "41")
            {
                return new NameNfeStatusServico4PR.NFeStatusServico4PR();
            }
            else if (StrUF == "52")
            {
                return new NameNfeStatusServicoGO.NFeStatusServico4GO();
            }
            else if (StrUF == "50")
            {
                return new NameNfeStatusServicoMS.NFeStatusServico4MS();
            }
            else if (StrUF == "51")
            {
                return new NameNfeStatusServicoMT.NfeStatusServico4MT();
            }
            else if (StrUF == "23")
            {
                 return new NameNfeStatusServicoCE.NFeStatusServico4CE();
            }
            else if (StrUF == "26")
            {
                return new NameNfeStatusServicoPE.NFeStatusServico4PE();
            }
            else if (StrUF == "29")
            {
                return new NameNfeStatusServico4BA.NFeStatusServico4BA();
            }
            else if (StrUF == "22")
            {
                return new NameNfeStatusServicoSV.NFeStatusServico4SV();
            }
            else if ((StrUF == "21") || (StrUF == "15"))
            {
                return new NameNfeStatusServicoES.NFeStatusServico4ES();
            }
            else
            {
                return new NameNfeStatusServicoDF.NfeStatusServico4DF();
            }
         }

         /// <summary>
         /// pProtocoloSeguranca selects TLS versions: 0 or 1 means all three, 2 means only 1.0, 3
         /// means only 1.1, and 4 means only 1.2. It is passed by reference, so the caller sees the
         /// value last used. pTest marks a retry pass.
         /// </summary>
         public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca)
         {
             if (strUrl == string.Empty)
                 throw new Exception("URL não informada.");
             // The state code is the first two characters and the version is everything from index
             // 3, with index 2 skipped. A header shorter than three characters throws here, before
             // the try, so it is never retried.
             var strUF = sNFeCabecMsg.Substring(0, 2);
             var strVersao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);
            if (pProtocoloSeguranca == 0)
            {
                // ServicePointManager.SecurityProtocol is static, so this changes the protocol for
                // every later HTTPS connection in the process, not only this call.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            else
            {
                // A value outside 0 to 4 matches no case and leaves the current process-wide
                // setting unchanged.
                switch (pProtocoloSeguranca)
                {
                    case 1: ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        break;
                    case 2: ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        break;
                    case 3: ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                        break;
                    case 4: ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                }

            }
         	string sRetorno;
            try
            {
                if (strVersao.Equals("4.00"))
                {
                    #region versao 4 layout
                    InfeStatusServico4 cons = BuscaServico4(strUF);
                    // If the client is not an HttpWebClientProtocol, this cast throws inside the
                    // try and so triggers the retry path below.
                    this.prepara(strUrl, (HttpWebClientProtocol)cons);

                    XmlDocument xmlDadosMsg = new XmlDocument();
                    xmlDadosMsg.LoadXml(sNFeDadosMsg);
                    sRetorno = cons.nfeStatusServicoNF(xmlDadosMsg).OuterXml;
                    
                    #endregion
                }
                else
                {
                    // Passing the local q keeps the delegated callers from changing this call's
                    // pProtocoloSeguranca; they receive 0 and the caller's pTest.
                    int q = 0;
                    if (strUF == "29")
                    {
                        StatusServicoBA sbas = new StatusServicoBA();
                        sRetorno = sbas.chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, pTest, ref q);
                    }
                    else
                        if (strUF == "41")
                        {
                            StatusServicoPR sparaul1 = new StatusServicoPR();
                            sRetorno = sparaul1.chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, pTest, ref q);
                        }
                        else
                        {
                            InfeStatusServico cons = BuscaServico(strUF);
                            this.prepara(strUrl, (HttpWebClientProtocol)cons);

                            // Every older-layout client takes the header type from the
                            // NameNfeStatusServico namespace, and the version sent is the same
                            // text from index 3 taken above.
                            NameNfeStatusServico.nfeCabecMsg cabecMsg = new NameNfeStatusServico.nfeCabecMsg();
                            cabecMsg.cUF = strUF;
                            cabecMsg.versaoDados = sNFeCabecMsg.Substring(3);
                            cons.nfeCabecMsgValue = cabecMsg;

                            XmlDocument xmlDadosMsg = new XmlDocument();
                            xmlDadosMsg.LoadXml(sNFeDadosMsg);
                            sRetorno = cons.nfeStatusServicoNF2(xmlDadosMsg).OuterXml;
                        }
                }
                
            }
            catch(Exception ex)
            {
                // A first failure (pTest false) resets the counter to 0, and each later failure
                // adds 1. Starting from 0, the settings tried are all three, all three again, then
                // 1.0, 1.1 and 1.2 alone. When the counter reaches 5 the last error is rethrown
                // wrapped, and because each retry runs inside the previous catch, it escapes every
                // level.
                if (!pTest)
                    pProtocoloSeguranca = 0; // repassa primeiro modo de conexao novamente
                else
                {
                    pProtocoloSeguranca++; //incrementa para nova consulta
                }
                if (pProtocoloSeguranca > 4)
                    throw new Exception(ex.Message, ex);
                // The retry passes pTest true, so later failures step the counter forward instead
                // of resetting it again.
                sRetorno = chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
            }
            return sRetorno;
        }

        /// <summary>
        /// Reads the layout version from configuration and refuses an empty one before anything is
        /// written.
        /// </summary>
        public void geraDadosMensagem( int ufIBGE, int ambiente, string nomeArquivo)
        {
            string versao = Configuracao.instance().getStatusServicoVersao();
            if (versao == string.Empty)
                throw new Exception("Versão do status de serviço não consta das configurações.");

            string qq = geraStringDadosMensagem( ufIBGE,  versao, ambiente);
            FileInfo qqq = new FileInfo(nomeArquivo);
            // CreateText creates the file or overwrites an existing one, and it writes UTF-8,
            // which matches the declaration in MUTF8.
            StreamWriter sw = qqq.CreateText();
            sw.Write(qq);
            sw.Flush();
            sw.Close();
        }

        protected string geraStringDadosMensagem(int ufIBGE,string versao, int ambiente)
        {
            // For example, ambiente 2, ufIBGE 35 and versao "4.00" produce a consStatServ element
            // with versao="4.00" that contains <tpAmb>2</tpAmb><cUF>35</cUF><xServ>STATUS</xServ>.
            StringBuilder X = new StringBuilder();
            X.Append(AbstractServicoNFe.MUTF8);
            // The separate Append calls leave two spaces before xmlns and before versao, which XML
            // parsers accept between attributes.
            X.Append("<consStatServ ")
                .Append(" xmlns=\"")
                .Append(Configuracao.instance().getNamespacePortal())
                .Append("\" ")
                .Append(" versao=\"")
                .Append(versao)
                .Append("\">");
            X.Append("<tpAmb>")
                .Append(ambiente)
                .Append("</tpAmb>");
            X.Append("<cUF>").Append(ufIBGE).Append("</cUF>");
            X.Append("<xServ>STATUS</xServ>");
            X.Append("</consStatServ>");
            return X.ToString();
        }

    }
}
