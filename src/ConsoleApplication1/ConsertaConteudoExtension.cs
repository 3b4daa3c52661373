using System;
using System.Web.Services.Protocols;

namespace ConsoleApplication1
{
    /// <summary>
    /// SOAP client extension that relabels text/plain replies as text/xml before the proxy
    /// deserializes them, so that body is still parsed as SOAP.
    /// </summary>
    class ConsertaConteudoExtension : SoapExtension
    {
        public override object GetInitializer(Type serviceType)
        {
            //Não usa
            return null;
        }

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            //Não usa
            return null;
        }

        public override void Initialize(object initializer)
        {
            // Não usa
        }

        public override void ProcessMessage(SoapMessage message)
        {

            // Ignora o resto dos estágios
            if (message.Stage != SoapMessageStage.BeforeDeserialize)
            {
                return;
            }

            // StartsWith also matches values with parameters, such as "text/plain; charset=utf-8",
            // and the replacement drops those parameters.
            if (message.ContentType.StartsWith("text/plain"))
            {
                Console.WriteLine("ALERTA: A resposta retornou " + message.ContentType);
                message.ContentType = "text/xml";
            }

        }
    }

    /// <summary>
    /// Classe que vai registrar o uso da extensão do SOAP
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConsertaConteudoExtensionAttribute : SoapExtensionAttribute
    {
        private int priority;

        /// <summary>
        /// Tipo da extensão do SOAP que será usada neste atributo, neste caso apenas DEPOIS de tratar a entrada de dados
        /// </summary>
        public override Type ExtensionType
        {
            get
            {
                // The name is not assembly-qualified, so this resolves only while the class keeps
                // this namespace and name in this assembly.
                return Type.GetType("ConsoleApplication1.ConsertaConteudoExtension");
            }
        }

        public override int Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
            }
        }

    }
}
