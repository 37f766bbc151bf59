/*
 * Front-end settings taken from key/value pairs by ToAsmFrontendProperties; the port stays an
 * unvalidated string.
 */
namespace DSS.AutoSigner.PowerShell.Resources
{
    public class AsmFrontendProperties
    {
        public string PublicUrl { get; set; }
        public string ApiScheme { get; set; }
        public string ApiHost { get; set; }
        public string ApiPort { get; set; }
        public string ApiPath { get; set; }
    }
}
