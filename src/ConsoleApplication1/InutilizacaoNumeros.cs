/*
 * Sends a number-range invalidation request to a web service chosen by UF code and schema version,
 * and returns the reply XML as a string. chamaServico splits the header string into UF and
 * version. BuscaServico maps them to a generated client, or to the contingency client when the
 * configured mode is "S". The inherited prepara then sets the client up, and the SOAP header and
 * TLS setting are applied before the call. The UF and version also decide which of the two
 * interface methods is invoked, and failures are retried recursively through the TLS choices,
 * updating pProtocoloSeguranca by reference.
 */
using System;
using System.Xml;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Web.Services.Protocols;

namespace ConsoleApplication1 {
	class InutilizacaoNumeros : AbstractServicoNFe {

        /// <summary>
        /// construtor padrão da classe. Não faz nada
        /// </summary>
        public InutilizacaoNumeros() {

        }


        /// <summary>
        /// Busca o obj com o webservice correto
        /// </summary>
        /// <param name="StrUF">UF do envio</param>
        ///<param name="StrVersao">Versão do schema desta operação</param>
        ///<returns>Objeto com as configurações do webservice selecionado</returns>
        protected InfeInutilizacao BuscaServico(string StrUF, string StrVersao)
        {
            // This check runs before the UF switch, so mode "S" returns the same client for every
            // UF and version.
            switch(Configuracao.instance().getModoScan())
            {
                case "S":
                        return new NameNfeInutilizacaoScan.NfeInutilizacaoScan();
                }

            switch (StrUF)
            {
                case "13": //AM
                    {
                        // AM has only a "4.00" client here. Any other version breaks out of the
                        // switch and reaches the final return at the end of the method.
                        if ((StrVersao.Equals("4.00")))
                        {
                            return new NameNfeInutilizacaoAM.NfeInutilizacao4Soap();
                        }
                        break;
                    }

                case "31":  //MG
                    {
                        // Equals is exact and case-sensitive, so "4.0", or "4.00" followed by a
                        // space, takes the else branch and gets the older client.
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacao.NFeInutilizacao4();
                        }
                        else
                        {
                            return new NameNfeInutilizacao.NfeInutilizacao2();
                        }
                    }
                case "35": //SP
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoSP.NFeInutilizacao4SP();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoSP.NfeInutilizacao2SP();
                        }
                    }
                case "52": //GO
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoGO.NFeInutilizacao4GO();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoGO.NfeInutilizacao2GO();
                        }
                    }
                // MS, like AM and PE, has no client for versions other than "4.00" and breaks out
                // to the final return.
                case "50": //MS
                    {
                        if ((StrVersao.Equals("4.00")))
                        {
                            return new NameNfeInutilizacaoMS.NFeInutilizacao4MS();
                        }
                        break;
                    }

                case "51": //MT
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoMT.NfeInutilizacao4MT();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoMT.NfeInutilizacao2MT();
                        }
                    }

                case "23": //CE
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoCE.NFeInutilizacao4CE();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoCE.NfeInutilizacao2CE();
                        }
                    }
                case "26": //PE
                    {
                        if ((StrVersao.Equals("4.00")))
                        {
                            return new NameNfeInutilizacaoPE.NFeInutilizacao4PE();
                        }
                        break;
                    }

                // BA, like PR, is sent through nfeInutilizacaoNF in chamaServico even when its
                // pre-4.00 client is chosen.
                case "29": //BA
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoBA.NFeInutilizacao4BA();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoBA.NfeInutilizacao2BA();
                        }
                    }

                // PR's pre-4.00 client is NfeInutilizacaoPR, whose name has no 2 suffix.
                // chamaServico calls nfeInutilizacaoNF on it, not nfeInutilizacaoNF2.
                case "41":  //PR
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoPR.NFeInutilizacao4PR();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoPR.NfeInutilizacaoPR();
                        }
                    }

                // MA, PA and PI share one client pair, selected only by version.
                case "21": //MA
                case "15": //PA
                case "22": //PI
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoES.NFeInutilizacao4ES();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoES.NfeInutilizacao2ES();
                        }
                    }
                // Any UF code not listed above, including an unrecognised one, uses the DF
                // clients.
                default:
                    {
                        if (StrVersao.Equals("4.00"))
                        {
                            return new NameNfeInutilizacaoDF.NFeInutilizacao4DF();
                        }
                        else
                        {
                            return new NameNfeInutilizacaoDF.NfeInutilizacao2DF();
                        }
                    }
            }
            // Reached only through the break in the AM, MS and PE cases. For example, UF "26" with
            // version "3.10" gets the DF version-2 client here.
            return new NameNfeInutilizacaoDF.NfeInutilizacao2DF();

        }

        /// <summary>
        /// Chama a execução do serviço específico de cada estado para a inutilização dos números de nota
        /// </summary>
        /// <param name="strUrl">URL de acesso ao serviço</param>
        /// <param name="sNFeCabecMsg">Informações de cabeçalho do xml a ser submetido</param>
        /// <param name="sNFeDadosMsg">Dados do xml de inutilizacao dos números de nota</param>
        /// <param name="pTest">Parametro que indica se está testando os protocolos de segurança</param>
        /// <param name="pProtocoloSeguranca">Protocolo de segurança a ser utilizado na transmissão dos dados</param>
        /// <returns>String com a resposta do webservice</returns>
        public override string chamaServico(string strUrl, string sNFeCabecMsg, string sNFeDadosMsg, bool pTest, ref int pProtocoloSeguranca)
        {
            string StrUF = sNFeCabecMsg.Substring(0, 2);
            // This is the same as Substring(3). For example, "35|4.00" gives StrUF "35" and
            // StrVersao "4.00", and the same text is written to versaoDados below.
            string StrVersao = sNFeCabecMsg.Substring(3, sNFeCabecMsg.Length - 3);

            InfeInutilizacao datas = BuscaServico(StrUF, StrVersao);

            // The cast requires every client from BuscaServico to also be an
            // HttpWebClientProtocol; if one is not, InvalidCastException is thrown before any
            // request.
            prepara(strUrl, (HttpWebClientProtocol)datas);

            XmlDocument dados = new XmlDocument();
            dados.LoadXml(sNFeDadosMsg);

            // The header is always of the NameNfeInutilizacao type, whichever client was chosen,
            // and it is set through the InfeInutilizacao interface.
            NameNfeInutilizacao.nfeCabecMsg cabecalho = new NameNfeInutilizacao.nfeCabecMsg();
            // os primeiros 2 dígitos da string NFeCabecMsg indicam o estado
            // os digitos da terceira casa (a partir do terceiro) indicam a versão
            cabecalho.cUF = StrUF;
            cabecalho.versaoDados = sNFeCabecMsg.Substring(3);

            datas.nfeCabecMsgValue = cabecalho;

            // The process-wide TLS setting follows the same table as the other services: 0 and 1
            // allow TLS 1.0 to 1.2, 2 to 4 force one version, and other values change nothing.
            if (pProtocoloSeguranca == 0) {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            } else {
                switch (pProtocoloSeguranca) {
                    case 1:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        break;
                    case 2:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        break;
                    case 3:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                        break;
                    case 4:
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                }
            }

            try {
                // Any UF with "4.00", and BA or PR at any version, uses nfeInutilizacaoNF; the
                // rest use nfeInutilizacaoNF2. For example, "31" with "3.10" calls
                // nfeInutilizacaoNF2 on NfeInutilizacao2, while "29" with "3.10" calls
                // nfeInutilizacaoNF on NfeInutilizacao2BA.
                if (StrVersao.Equals("4.00") ||   //se for as versões do padrão 4.0
                    StrUF == "29" ||   // BA 
                    StrUF == "41") {    // PR
                    return datas.nfeInutilizacaoNF(dados).OuterXml;
                } else {
                    return datas.nfeInutilizacaoNF2(dados).OuterXml;
                }
            } catch (Exception e) {
                // The first failure without pTest resets to 0, and later failures advance by one.
                // This gives at most five retries (0 through 4) after the first attempt.
                if (!pTest) {
                    pProtocoloSeguranca = 0;
                } else {
                    pProtocoloSeguranca = pProtocoloSeguranca + 1;
                }

                // The rethrown exception keeps the original message and carries the last failure
                // as its inner exception.
                if (pProtocoloSeguranca > 4) {
                    throw new Exception(e.Message, e);
                } else {
                    return chamaServico(strUrl, sNFeCabecMsg, sNFeDadosMsg, true, ref pProtocoloSeguranca);
                }
            }
        }
    }
}
