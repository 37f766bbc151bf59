/*
 * Builds the text of a configuration-change log entry: a header naming the configuration type,
 * then one block per changed parameter with its old and new value. The generic form takes the
 * header name from typeof(T).Name, e.g. AsmConfiguration.
 */
using System.Text;

namespace DSS.AutoSigner.PowerShell.Logging
{
    internal class LoggingHelper
    {
        private StringBuilder sb;

        public LoggingHelper(string configType)
        {
            Init();
            sb.Append("Изменение кофигурации типа [" + configType + "]:\n");
        }

        public void AddParamToLog(string paramName, string oldValue, string newValue)
        {
            // E.g. ("UserAdGroups", "A", "A, B") appends "UserAdGroups:\n A -> A, B" and a blank
            // line; a null value adds no text in its place.
            sb.Append(paramName + ":\n " + oldValue + " -> " + newValue + "\n\n");
        }

        public string GetMessage()
        {
            return sb.ToString();
        }

        private void Init()
        {
            sb = new StringBuilder();
        }
    }

    internal class LoggingHelper<T> : LoggingHelper
    {
        public LoggingHelper() : base(typeof(T).Name)
        {
        }
    }
}
