// Замена CryptoPro.DSS.Common (библиотека производителя DSS): только члены, которые вызывает проект.
namespace CryptoPro.DSS.Common.UserManagementService
{
    /// <summary>
    /// Способ входа пользователя DSS
    /// </summary>
    public enum UserLoginType
    {
        Password,
        Certificate
    }
}
