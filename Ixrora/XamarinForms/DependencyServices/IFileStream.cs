using System.IO;

namespace Ixrora.SupportLib.XamarinForms.DependencyServices
{
    /// <summary>
    /// How a file is opened (the platform's file modes that the app uses).
    /// </summary>
    public enum FileMode
    {
        Append,
        Open,
        OpenOrCreate
    }

    /// <summary>
    /// How a file is accessed.
    /// </summary>
    public enum FileAccess
    {
        Write,
        ReadWrite
    }

    /// <summary>
    /// A file opened by the platform; fetched with DependencyFetchTarget.NewInstance, one per file.
    /// </summary>
    public interface IFileStream
    {
        void Initialize(string path, FileMode mode, FileAccess access);
        Stream Stream { get; }
        void Close();
    }
}
