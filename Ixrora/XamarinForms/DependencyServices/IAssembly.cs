using System;

namespace Ixrora.SupportLib.XamarinForms.DependencyServices
{
    /// <summary>
    /// Product, copyright and version of the assembly that holds a type.
    /// </summary>
    public interface IAssembly
    {
        void Initialize(Type type);
        string Product { get; }
        string Copyright { get; }
        int VersionMajor { get; }
        int VersionMinor { get; }
    }
}
