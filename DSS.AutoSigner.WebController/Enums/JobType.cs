namespace DSS.AutoSigner.WebController.Enums
{
    /// <summary>
    /// Тип задачи
    /// </summary>
    public enum JobType
    {
        Signature,
        Encryption,
        Decryption,
        Verification
    }
}
