// Stands in for a Xamarin.Forms platform's services (as on Android): main-thread dispatch, timers, named sizes, text size estimates, no drawing.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace XamarinFormsHost
{
    class PlatformServices : IPlatformServices
    {
        readonly MainThread m_main_thread;
        readonly string m_data_directory;

        public PlatformServices(MainThread main_thread, string data_directory)
        {
            m_main_thread = main_thread;
            m_data_directory = data_directory;
        }

        public bool IsInvokeRequired { get { return !m_main_thread.IsCurrent; } }
        /// <summary>
        /// Always Light here, unlike Android, which reports the system's light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }
        public string RuntimePlatform { get { return Device.Android; } }

        public void BeginInvokeOnMainThread(Action action)
        {
            m_main_thread.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new HostTicker(m_main_thread);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 18;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        /// <summary>
        /// A text view's size from its text and font size (TextMeter's estimate); other views ask
        /// for nothing.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double font_size = 14;
            if (view is Label label) { text = label.Text; font_size = label.FontSize; }
            else if (view is Button button) { text = button.Text; font_size = button.FontSize; }
            else if (view is Entry entry) { text = entry.Text ?? entry.Placeholder; font_size = entry.FontSize; }
            // Other views get a zero size here and text is estimated from its length alone, where
            // Android's renderers measure each native view with its real font.
            if (text == null)
                return new SizeRequest(new Size(0, 0));
            Size size = TextMeter.Measure(text, widthConstraint, font_size);
            return new SizeRequest(size, size);
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Only file addresses are read here, unlike Xamarin.Forms on Android, which downloads
            // http and https addresses.
            if (!uri.IsFile)
                throw new NotSupportedException("No network here: " + uri);
            return Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorageFile(Path.Combine(m_data_directory, "isolated"));
        }

        public void OpenUriAction(Uri uri)
        {
            FormsHost.OnOpenUri(uri);
        }

        public void QuitApplication()
        {
            FormsHost.OnQuit();
        }

        /// <summary>
        /// Calls callback on the main thread every interval while it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => m_main_thread.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        class HostTicker : Ticker
        {
            readonly MainThread m_main_thread;
            Timer m_timer;

            public HostTicker(MainThread main_thread)
            {
                m_main_thread = main_thread;
            }

            protected override void EnableTimer()
            {
                // A plain 16 ms timer drives animations here, where Android ticks with the
                // display's frame updates.
                m_timer = new Timer(_ => m_main_thread.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                m_timer?.Dispose();
                m_timer = null;
            }
        }

        class IsolatedStorageFile : IIsolatedStorageFile
        {
            readonly string m_root;

            public IsolatedStorageFile(string root)
            {
                m_root = root;
                Directory.CreateDirectory(root);
            }

            string Full(string path) { return Path.Combine(m_root, path); }

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.FromResult(0); }
            public Task<bool> GetDirectoryExistsAsync(string path) { return Task.FromResult(Directory.Exists(Full(path))); }
            public Task<bool> GetFileExistsAsync(string path) { return Task.FromResult(File.Exists(Full(path))); }
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)))); }
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { return Task.FromResult<Stream>(File.Open(Full(path), mode, access)); }
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) { return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share)); }
        }
    }
}
