/*
 * Contract for looking up a certificate by its id, implemented by CertificateManager.
 */
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    public interface ICertificateManager
    {
        Task<Certificate> GetCertificateAsync(string id);
    }
}
