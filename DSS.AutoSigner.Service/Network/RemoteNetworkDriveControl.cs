/*
 * Defines enums whose values match the Win32 RESOURCE_*, RESOURCETYPE_* and RESOURCEDISPLAYTYPE_*
 * constants used with NETRESOURCE.
 */
namespace DSS.AutoSigner.Service.Network
{
    public enum ResourceScope
    {
        Connected = 1,
        /// <summary>
        /// Later members count up from Connected = 1, so GlobalNetwork is 2 and Context is 5.
        /// </summary>
        GlobalNetwork,
        Remembered,
        Recent,
        Context
    };

    public enum ResourceType
    {
        Any = 0,
        Disk = 1,
        Print = 2,
        Reserved = 8,
    }

    public enum ResourceDisplaytype
    {
        Generic = 0x0,
        Domain = 0x01,
        Server = 0x02,
        Share = 0x03,
        File = 0x04,
        Group = 0x05,
        Network = 0x06,
        Root = 0x07,
        Shareadmin = 0x08,
        Directory = 0x09,
        Tree = 0x0a,
        Ndscontainer = 0x0b
    }
}
