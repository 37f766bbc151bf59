namespace DSS.AutoSigner.WebController.Helpers
{
    public static class OutputFileExtensionHelper
    {
        /// <summary>
        /// Имя выходного файла: исходное имя с добавленным расширением (точка в начале расширения необязательна)
        /// </summary>
        public static string GetNewFileNameWithExtensionFormat(string fileName, string extension)
        {
            if (string.IsNullOrWhiteSpace(extension))
            {
                return fileName;
            }

            return fileName + "." + extension.Trim().TrimStart('.');
        }
    }
}
