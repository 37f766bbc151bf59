// Замена CryptoPro.DSS.Common (библиотека производителя DSS): только члены, которые вызывает проект.
using LightInject;

namespace CryptoPro.DSS.Common.Utils.Host
{
    /// <summary>
    /// Построитель узла службы: контейнер, в котором регистрируются её части
    /// </summary>
    public interface IServiceHostBuilder
    {
        ServiceContainer AvaibleServices { get; }
    }
}
