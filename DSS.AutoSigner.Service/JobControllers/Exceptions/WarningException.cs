/*
 * Marks a non-fatal failure. SignatureController logs it as a warning rather than an error, but
 * still treats the file as failed.
 */
using System;

namespace DSS.AutoSigner.Service.JobControllers.Exceptions
{
    internal class WarningException : Exception
    {
        public WarningException(string message) : base(message) { }
        public WarningException(string message, Exception innerException) : base(message, innerException) { }
        public WarningException() { }
    }
}
