/*
 * Reads one user row by id from the Users table. The JSON arrays in the UserGroups and UserRoles
 * columns become string lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;
using Newtonsoft.Json;

namespace DSS.AutoSigner.WebController.Managers
{
    public class UserManager : DbManager, IUserManager
    {
        public UserManager(AutoSignerFileConfigurationManager fileConfigurationManager)
            : base(fileConfigurationManager)
        {
        }

        public async Task<User> GetUserAsync(string id, bool loadKeys = true)
        {
            using (var connection = await OpenConnectionAsync())
            using (var command = CreateCommand(connection, "SELECT Id, Login, UserGroups, UserRoles FROM Users WHERE Id = @id", ("@id", id)))
            using (var reader = await command.ExecuteReaderAsync())
            {
                // No matching row gives null.
                if (!await reader.ReadAsync())
                {
                    return null;
                }
                // A NULL groups or roles column leaves that list null rather than empty, so
                // callers must check it before iterating. Id and Login are read with GetString and
                // have no NULL check.
                return new User
                {
                    Id = reader.GetString(0),
                    Login = reader.GetString(1),
                    UserGroups = reader.IsDBNull(2) ? null : JsonConvert.DeserializeObject<List<string>>(reader.GetString(2)),
                    UserRoles = reader.IsDBNull(3) ? null : JsonConvert.DeserializeObject<List<string>>(reader.GetString(3))
                };
            }
        }
    }
}
