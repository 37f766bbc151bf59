/*
 * Builds AsmFrontendProperties from string key/value pairs by matching five fixed keys exactly and
 * case-sensitively. Any other key is ignored, a key that is absent leaves its property null, and a
 * null dictionary throws ArgumentNullException.
 */
using DSS.AutoSigner.PowerShell.Resources;
using System;
using System.Collections.Generic;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class DictionaryExtensions
    {
        public static AsmFrontendProperties ToAsmFrontendProperties(this IDictionary<string, string> dict)
        {
            if (dict == null)
            {
                throw new ArgumentNullException(nameof(dict));
            }

            var result = new AsmFrontendProperties();

            foreach (var item in dict)
            {
                // Keys must match exactly, so "window.PUBLIC_URL" or "public_url" sets nothing.
                if (item.Key == "PUBLIC_URL")
                {
                    result.PublicUrl = item.Value;
                }

                if (item.Key == "REACT_APP_API_SCHEME")
                {
                    result.ApiScheme = item.Value;
                }

                if (item.Key == "REACT_APP_API_HOST")
                {
                    result.ApiHost = item.Value;
                }

                if (item.Key == "REACT_APP_API_PORT")
                {
                    result.ApiPort = item.Value;
                }

                if (item.Key == "REACT_APP_API_PATH")
                {
                    result.ApiPath = item.Value;
                }
            }

            return result;
        }
    }
}
