/*
 * Turns a User into an AsmAdministrator, replacing missing groups or roles with empty lists and
 * converting each role with ToString.
 */
using DSS.AutoSigner.PowerShell.Resources;
using DSS.AutoSigner.WebController.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class UserExtensions
    {
        public static AsmAdministrator ToAsmAdministrator(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            return new AsmAdministrator
            {
                Login = user.Login,
                Groups = user.UserGroups ?? new List<string>(0),
                Roles = user.UserRoles?.Select(ur => ur.ToString()).ToList() ?? new List<string>(0)
            };
        }
    }
}
