/*
 * Links a signer certificate thumbprint to a validity period from NotBefore to NotAfter. A job's
 * list of allowed signers is made of these.
 */
using System;

namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Доверенность подписанта
    /// </summary>
    public class CertiicatePowerOfAttorney
    {
        public string CertificateThumbprint { get; set; }
        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }
    }
}
