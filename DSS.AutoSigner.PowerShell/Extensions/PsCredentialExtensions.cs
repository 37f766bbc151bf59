/*
 * Returns a PSCredential's password as an ordinary managed string. It copies the SecureString into
 * unmanaged memory, reads it, and zeroes and frees that buffer in a finally block. A null
 * credential throws ArgumentNullException.
 */
using System;
using System.Management.Automation;
using System.Runtime.InteropServices;
using System.Security;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class PsCredentialExtensions
    {
        public static string DangerousGetPassword(this PSCredential credential)
        {
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            return SecureStringToString(credential.Password);
        }

        private static string SecureStringToString(SecureString value)
        {
            // Starting at zero lets the finally block run even if the copy itself throws.
            var valuePtr = IntPtr.Zero;

            try
            {
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);

                // The returned string is an ordinary managed string and stays in memory until
                // collected; only the unmanaged buffer is wiped.
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    }
}
