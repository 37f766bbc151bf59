/*
 * Reads one certificate row by id from the Certificates table and returns null when no row
 * matches. The AdditionalInfo column holds JSON, which is deserialized into
 * CertificateAdditionalInfo, or left null when the column is NULL.
 */
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;
using Newtonsoft.Json;

namespace DSS.AutoSigner.WebController.Managers
{
    public class CertificateManager : DbManager, ICertificateManager
    {
        public CertificateManager(AutoSignerFileConfigurationManager fileConfigurationManager)
            : base(fileConfigurationManager)
        {
        }

        public async Task<Certificate> GetCertificateAsync(string id)
        {
            using (var connection = await OpenConnectionAsync())
            using (var command = CreateCommand(connection, "SELECT Id, UserId, RawCertificate, AdditionalInfo FROM Certificates WHERE Id = @id", ("@id", id)))
            using (var reader = await command.ExecuteReaderAsync())
            {
                if (!await reader.ReadAsync())
                {
                    return null;
                }
                // Id goes through GetValue and ToString, so it works with any column type. UserId
                // and RawCertificate are read with GetString and have no NULL check.
                return new Certificate
                {
                    Id = reader.GetValue(0).ToString(),
                    UserId = reader.GetString(1),
                    RawCertificate = reader.GetString(2),
                    AdditionalInfo = reader.IsDBNull(3) ? null : JsonConvert.DeserializeObject<CertificateAdditionalInfo>(reader.GetString(3))
                };
            }
        }
    }
}
