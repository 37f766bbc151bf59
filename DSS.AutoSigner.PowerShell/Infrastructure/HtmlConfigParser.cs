/*
 * Edits a built front-end HTML page. Load parses the bytes and reads each window.KEY = "value"
 * assignment in the first script of the head into Parameters. Callers change that dictionary, and
 * SaveChanges regenerates that script from it and returns the serialized page. SetAttribute
 * separately repoints the main CSS and JS bundle URLs to a new prefix. Load must be called first,
 * since every other member works on the document it sets.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DSS.AutoSigner.PowerShell.Infrastructure
{
    internal class HtmlConfigParser
    {
        /// <summary>
        /// Set by Load and used by every other method; null until Load runs.
        /// </summary>
        private HtmlDocument document;

        public void Load(byte[] content)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            document = new HtmlDocument();

            using (var stream = new MemoryStream(content))
            {
                // The flag lets HtmlAgilityPack detect the encoding from a byte order mark.
                document.Load(stream, true);
            }

            Parameters = new Dictionary<string, string>();

            GetParameters();
        }

        public IDictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Regenerates the script from Parameters before serializing, so dictionary edits reach the
        /// output.
        /// </summary>
        public byte[] SaveChanges()
        {
            SetParameters();

            using (var stream = new MemoryStream())
            {
                document.Save(stream);

                return stream.ToArray();
            }
        }

        private void GetParameters()
        {
            // First throws InvalidOperationException if the page has no head or the head has no
            // script.
            var headNode = document.DocumentNode.Descendants("head").First();
            var scriptNode = headNode.Descendants("script").First();

            var scriptContent = scriptNode.InnerText;
            // точка с запятой внутри кавычек — часть значения, а не конец присваивания
            var scriptStrings = Regex.Split(scriptContent, ";(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").ToList();

            Parameters = new Dictionary<string, string>();

            // E.g. "window.PUBLIC_URL = \"/asm\"; window.REACT_APP_API_PORT = \"443\";" yields two
            // assignments plus a trailing blank piece, which has no "=" and is skipped.
            foreach (var scriptString in scriptStrings)
            {
                // Splitting at the first "=" only keeps any "=" inside the value, such as in a
                // query string.
                var parameters = scriptString.Split(new[] { '=' }, 2);

                if (parameters.Length != 2)
                {
                    continue;
                }

                // Removes every "window." in the key, leaving e.g. "PUBLIC_URL".
                var key = parameters[0].Trim().Replace("window.", string.Empty);
                // Whitespace, then a stray ";", then the surrounding quotes are stripped, in that
                // order.
                var value = parameters[1].Trim().Trim(';').Trim('"');

                // Add throws ArgumentException if the same key appears twice.
                Parameters.Add(key, value);
            }
        }

        private void SetParameters()
        {
            var headNode = document.DocumentNode.Descendants("head").First();
            var scriptNode = headNode.Descendants("script").First();

            var stringBuilder = new StringBuilder();

            foreach (var parameter in Parameters)
            {
                // Each entry becomes one line such as window.PUBLIC_URL = "/asm"; with the value
                // written as is.
                stringBuilder.AppendFormat("window.{0} = \"{1}\";{2}", parameter.Key, parameter.Value, Environment.NewLine);
            }

            stringBuilder.Insert(0, "<script>" + Environment.NewLine);
            stringBuilder.AppendLine("</script>");

            var newNode = HtmlNode.CreateNode(stringBuilder.ToString());

            // The new node carries no attributes, so any attributes of the replaced script are
            // dropped.
            headNode.ReplaceChild(newNode, scriptNode);
        }

        /// <summary>
        /// Keeps everything from /static/css/main. or /static/js/main. onward and prepends
        /// publicUrl directly. E.g. "/asm" and "/old/static/js/main.1.js" give
        /// "/asm/static/js/main.1.js", while "/asm/" would give a double slash.
        /// </summary>
        public void SetAttribute(string publicUrl)
        {
            var headNode = document.DocumentNode.Descendants("head").First();

            // The stylesheet link is looked for only in the head.
            var linkNode = headNode.Descendants("link").FirstOrDefault(n => n.Attributes.Contains("href") && n.Attributes["href"].Value.Contains("/static/css/main."));

            // Returning here also leaves the script src unchanged.
            if (linkNode == null)
            {
                return;
            }

            var link = linkNode.Attributes["href"].Value;

            var endLink = link.Substring(link.IndexOf("/static/css/main.", StringComparison.Ordinal));

            linkNode.SetAttributeValue("href", publicUrl + endLink);

            // Unlike the link, the script is looked for in the whole document.
            var scriptNode = document.DocumentNode.Descendants("script").FirstOrDefault(n => n.Attributes.Contains("src") && n.Attributes["src"].Value.Contains("/static/js/main."));

            if (scriptNode == null)
            {
                return;
            }

            link = scriptNode.Attributes["src"].Value;
            endLink = link.Substring(link.IndexOf("/static/js/main.", StringComparison.Ordinal));

            scriptNode.SetAttributeValue("src", publicUrl + endLink);
        }
    }
}
