using System;
using System.Xml;
using System.IO;

namespace ConsoleApplication1 {
	/// <summary>
	/// Holds a parsed web-service response: status code, reason, and receipt number when present.
	/// Values are fixed at construction.
	/// </summary>
	class TipoRetorno {

		/// <summary>
		/// O número do retorno
		/// </summary>
		private int _numero;
		/// <summary>
		/// A mensagem do retorno
		/// </summary>
		private string _mensagem;
		/// <summary>
		/// O número do recibo (se disponível)
		/// </summary>
		private string _numeroRecibo;

        /// <summary>
        /// A mensagem do retorno
        /// </summary>
        public string mensagem {
			get {
				return _mensagem;
			}
		}
		/// <summary>
		/// O número do retorno
		/// </summary>
        public int numero {
			get {
				return _numero;
			}
		}
		/// <summary>
		/// O número do recibo
		/// </summary>
        public string numeroRecibo {
			get {
				return _numeroRecibo;
			}
		}

        /// <summary>
        /// O construtor da classe
        /// </summary>
        /// <param name="numero">O número do retorno</param>
        /// <param name="mensagem">A mensagem do retorno</param>
        /// <param name="numeroRecibo">O número do recibo</param>
        public TipoRetorno(int numero, string mensagem, String numeroRecibo) {
			_numero = numero;
			_mensagem = mensagem;
			_numeroRecibo = numeroRecibo;
		}

        /// <summary>
        /// Cria um objeto TipoRetorno a partir de um XML (serve tanto para envio de lotes, quanto consultas)
        /// </summary>
        /// <param name="nomeArquivo">o nome do arquivo XML</param>
        /// <returns>O objeto TipoRetorno correspondente</returns>
		public static TipoRetorno fromXML(String nomeArquivo) {
			// The existence check runs first so that a missing file gets this message. An
			// unreadable or malformed file still throws from Load.
			FileInfo arquivo = new FileInfo(nomeArquivo);
			if (!arquivo.Exists) {
				throw new FileNotFoundException(string.Format("O arquivo de retorno \"{0}\" não foi encontrado.", nomeArquivo));
			}
			XmlDocument xmlRetorno = new XmlDocument();
			xmlRetorno.Load(nomeArquivo);
			return fromXML(xmlRetorno);
		}

        /// <summary>
        /// Cria um objeto TipoRetorno a partir de um XmlDocument
        /// </summary>
        /// <param name="doc">o XML Document contendo a estrutura XML correspondente</param>
        /// <returns>O objeto TipoRetorno correspondente</returns>
		public static TipoRetorno fromXML(XmlDocument doc) {
			// The first cStat and the first xMotivo in document order are used, matched by
			// qualified name. If either element is absent, Item(0) returns null and this line
			// throws NullReferenceException.
			string numero = doc.GetElementsByTagName("cStat").Item(0).InnerText;
			string mensagem = doc.GetElementsByTagName("xMotivo").Item(0).InnerText;
			XmlNodeList nRec = doc.GetElementsByTagName("nRec");
			string numeroRecibo;
			// A response without nRec gets an empty string, never null.
			if (nRec.Count == 0) {
				numeroRecibo = "";
			} else {
				numeroRecibo = nRec.Item(0).InnerText;
			}
			// cStat must be an integer, or int.Parse throws FormatException.
			return new TipoRetorno(int.Parse(numero), mensagem, numeroRecibo);
		}

        /// <summary>
        /// Sobrechaga padrão do método ToString()
        /// </summary>
        /// <returns>A forma em String da classe</returns>
		public override string ToString() {
			// For example, a cStat of "103" gives "103: " followed by the xMotivo text.
			return _numero + ": " + mensagem;
		}
	}
}
