namespace DSS.AutoSigner.Diagnostics
{
    /// <summary>
    /// Логгер AutoSigner для типа <typeparamref name="T"/>
    /// </summary>
    public interface IAutoSignerLogger<T> : IAutoSignerLogger
    {
    }
}
