using System;
using System.Collections.Generic;
using System.IO;

namespace ConsoleApplication1
{
    /// <summary>
    /// Guarda as linhas de log da execução e as grava no arquivo de log ao lado do programa
    /// </summary>
    class Logs
    {
        public static readonly Logs gerarLogs = new Logs();

        private readonly List<string> linhas = new List<string>();

        /// <summary>
        /// Guarda uma linha com data e hora
        /// </summary>
        public void escrever(string mensagem)
        {
            linhas.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + mensagem);
        }

        /// <summary>
        /// Acrescenta as linhas guardadas ao arquivo LandeRel-e.log, na pasta do programa
        /// </summary>
        public void salvar()
        {
            File.AppendAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LandeRel-e.log"), linhas);
            linhas.Clear();
        }
    }
}
