using System;

namespace ConsoleApplication1 {
    /// <summary>
    /// Exceção para parâmetros de linha de comando inválidos
    /// </summary>
    class GalvefenParamException : Exception {

        /// <summary>
        /// Construtor da classe
        /// </summary>
        /// <param name="erro">A mensagem de erro</param>
        public GalvefenParamException(string erro) : base(erro) {
        }
    }
}
