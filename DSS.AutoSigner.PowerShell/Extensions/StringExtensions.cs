/*
 * Returns true only for strings that parse as absolute URIs; null, empty or relative strings give
 * false.
 */
using System;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class StringExtensions
    {
        public static bool IsValidUri(this string uri)
        {
            return Uri.TryCreate(uri, UriKind.Absolute, out _);
        }
    }
}
