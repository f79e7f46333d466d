/*
 * Backs the app's file, directory, timer, assembly and localization interfaces with System.IO,
 * System.Timers, reflection and CultureInfo. Register binds each nested class to its interface in
 * DependencyService, and Host calls it before starting the app so those lookups find an
 * implementation. Files and the app base directory both sit under FormsHost.DataDirectory.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Xamarin.Forms;
using XamarinFormsHost;

namespace MobileHost
{
    /// <summary>
    /// The file, directory, timer, assembly and localization services of the app, done with
    /// System.IO and System.Timers.
    /// </summary>
    public static class Services
    {
        public static void Register()
        {
            DependencyService.Register<IFileStream, FileStream>();
            DependencyService.Register<ITimer, Timer>();
            DependencyService.Register<IDirectory, Directory>();
            DependencyService.Register<IAssembly, AppAssembly>();
            DependencyService.Register<ILocalization, Localization>();
        }

        class FileStream : IFileStream
        {
            public System.IO.Stream Stream { get; private set; }

            /// <summary>
            /// Append and Open keep their System.IO meaning, and any other mode opens or creates
            /// the file; Write stays write-only and any other access asks for read and write.
            /// System.IO accepts Append only with write access.
            /// </summary>
            public void Initialize(string path, FileMode mode, FileAccess access)
            {
                Stream = new System.IO.FileStream(path,
                    mode == FileMode.Append ? System.IO.FileMode.Append : mode == FileMode.Open ? System.IO.FileMode.Open : System.IO.FileMode.OpenOrCreate,
                    access == FileAccess.Write ? System.IO.FileAccess.Write : System.IO.FileAccess.ReadWrite);
            }

            /// <summary>
            /// Stream is set only by Initialize, so Initialize must come first.
            /// </summary>
            public void Close()
            {
                Stream.Dispose();
            }
        }

        class Directory : IDirectory
        {
            public bool DirectoryExists(string path) { return System.IO.Directory.Exists(path); }
            public void DirectoryCreate(string path) { System.IO.Directory.CreateDirectory(path); }
            public bool FileExists(string path) { return System.IO.File.Exists(path); }
            public void FileDelete(string path) { System.IO.File.Delete(path); }
            /// <summary>
            /// Only builds the path; the folder itself is created by DirectoryCreate.
            /// </summary>
            public string AppBaseDirectory(string sub_directory) { return System.IO.Path.Combine(FormsHost.DataDirectory, sub_directory); }
        }

        /// <summary> Ticks on a pool thread, as the app's handlers expect (they post to the main thread) </summary>
        class Timer : ITimer
        {
            readonly System.Timers.Timer m_timer = new System.Timers.Timer();

            public Timer()
            {
                // Re-raises Elapsed as Tick with this wrapper as sender, so subscribers see the
                // ITimer and not the System.Timers.Timer.
                m_timer.Elapsed += (sender, e) => Tick?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// System.Timers.Timer repeats by default, so once enabled Tick fires every Interval ms
            /// (100 unless set) until Enabled goes false.
            /// </summary>
            public bool Enabled { get { return m_timer.Enabled; } set { m_timer.Enabled = value; } }
            public double Interval { get { return m_timer.Interval; } set { m_timer.Interval = value; } }
            public event EventHandler Tick;
        }

        class AppAssembly : IAssembly
        {
            Assembly m_assembly;

            public void Initialize(Type type) { m_assembly = type.Assembly; }
            public string Product { get { return m_assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product; } }
            public string Copyright { get { return m_assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright; } }
            public int VersionMajor { get { return m_assembly.GetName().Version.Major; } }
            public int VersionMinor { get { return m_assembly.GetName().Version.Minor; } }
        }

        class Localization : ILocalization
        {
            public CultureInfo GetLocale()
            {
                return CultureInfo.CurrentUICulture;
            }

            /// <summary>
            /// An unknown culture name throws. Setting the default for new threads as well as the
            /// current one makes pool threads, such as timer ticks, use the language too.
            /// </summary>
            public CultureInfo SetLocale(string lang)
            {
                CultureInfo culture = new CultureInfo(lang);
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                return culture;
            }
        }
    }
}
