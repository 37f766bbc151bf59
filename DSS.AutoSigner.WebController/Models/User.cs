using System.Collections.Generic;

namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Пользователь МАП
    /// </summary>
    public class User
    {
        public string Id { get; set; }
        // Логин пользователя в DSS
        public string Login { get; set; }
        public List<string> UserGroups { get; set; }
        public List<string> UserRoles { get; set; }
    }
}
