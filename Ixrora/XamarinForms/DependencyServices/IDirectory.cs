namespace Ixrora.SupportLib.XamarinForms.DependencyServices
{
    /// <summary>
    /// The platform's directories and files.
    /// </summary>
    public interface IDirectory
    {
        bool DirectoryExists(string path);
        void DirectoryCreate(string path);
        bool FileExists(string path);
        void FileDelete(string path);
        /// <summary>
        /// The app's own data directory joined with sub_directory.
        /// </summary>
        string AppBaseDirectory(string sub_directory);
    }
}
