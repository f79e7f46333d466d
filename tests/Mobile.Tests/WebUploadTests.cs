/*
 * Shares a ride with the two web uploaders through a local UploadServer, whose folder keeps
 * whatever the server accepted. The constructor restarts the app, loads its configuration, points
 * the web services' base address at the server and replaces sign-in with a stub that returns a
 * fixed account. Dispose undoes these settings and disposes the server. The tests compare the
 * stored bytes with FitFile and check each upload result and the history's uploaded mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UserSoftware;
using WebUploadServer;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using XamarinFormsHost;
using Xunit;

namespace Mobile.Tests
{
    /// <summary> Sharing a ride with the two web services, through the local server that stands in for them </summary>
    public class WebUploadTests : IDisposable
    {
        // A FIT file's 14-byte header (".FIT", 4 data bytes), its data and CRC
        static readonly byte[] FitFile = { 14, 0x10, 0x52, 0x08, 4, 0, 0, 0, (byte)'.', (byte)'F', (byte)'I', (byte)'T', 0x3C, 0x91, 0x40, 0, 1, 0, 0x5E, 0x21 };

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own server and a
        /// uniquely named temp folder.
        /// </summary>
        readonly UploadServer m_server = new UploadServer(Path.Combine(Path.GetTempPath(), "WebUploadTests-" + Guid.NewGuid().ToString("N")));

        public WebUploadTests()
        {
            MobileHost.Start();
            MobileHost.Restart();
            FormsHost.MainThread.Invoke(() => CfgDataMgr.Instance.Load());
            CGlobal.WEB_SERVICES_BASE_ADDRESS = m_server.BaseAddress;
            // The replacement sign-in returns an account with fixed tokens at once, so signing in
            // needs no login page.
            OAuthLoginPresenter.SignIn = authenticator => new Account("rider", new Dictionary<string, string>
                { { "access_token", "a1" }, { "refresh_token", "r1" }, { "expires_in", "21600" } });
        }

        public void Dispose()
        {
            CGlobal.WEB_SERVICES_BASE_ADDRESS = null;
            OAuthLoginPresenter.SignIn = null;
            m_server.Dispose();
        }

        static IWebUpload WebUpload(WEB_NAME web_name)
        {
            // Single() fails the test if no uploader, or more than one, has this web name.
            return ListWebUploaders.Instance.GetListWebUploaders().Single(x => x.WebName == web_name);
        }

        byte[][] StoredFiles()
        {
            // Before any upload the folder may not exist yet, so that case yields no files;
            // otherwise every file in any subfolder is read whole.
            if (!Directory.Exists(m_server.Folder))
                return new byte[0][];
            return Directory.GetFiles(m_server.Folder, "*", SearchOption.AllDirectories).Select(File.ReadAllBytes).ToArray();
        }

        [Fact]
        public async Task A_ride_shared_from_the_history_signs_in_uploads_its_fit_file_and_is_marked_uploaded()
        {
            Phone.Start();
            // The FIT file is written where the app keeps its data, and the history entry below
            // points to it by full path.
            string file_name = Path.Combine(CGlobal.AppBaseDir(), "20240501_100000_RIDE.fit");
            Directory.CreateDirectory(CGlobal.AppBaseDir());
            File.WriteAllBytes(file_name, FitFile);
            FormsHost.MainThread.Invoke(() =>
            {
                var history = CfgDataMgr.Instance.CfgHistory;
                var entry = new CfgDataMgr.Cfg_History_File_Item() { recording_mode = RECORDING_MODE.RIDE };
                entry.files.Add(new CfgDataMgr.Cfg_History_File_Item.Cfg_History_File_Data() { file_name = file_name, file_type = RECORDING_FILE_TYPE.FIT });
                entry.param_values_si.Add(new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE) { Value1 = new DateTime(2024, 5, 1, 10, 0, 0) });
                history.HistoryFiles.list_files.Add(entry);
                CfgDataMgr.Instance.CfgHistory = history;
            });
            IWebUpload strava = WebUpload(WEB_NAME.STRAVA);

            // History -> the ride -> Sharing data -> Strava: not signed in yet, so the app signs in first.
            Phone.Tap(MsgLocale.TITLE_HISTORY);
            Phone.WaitFor<frm_history>();
            Phone.Tap(MsgLocale.recording_mode_ride);
            Phone.Tap(MsgLocale.TITLE_SHARING_DATA);
            Phone.Tap(strava.WebNameString);
            Phone.Wait(() => Phone.Texts().Contains(string.Format(MsgLocale.frm_history_WebUpload_datafile_uploaded, strava.WebNameString)), "the upload");
            Phone.Tap(MsgLocale.btn_OK);

            Assert.Equal(FitFile, StoredFiles().Single());
            // The mark is polled like the screen text above, and it must list exactly one web
            // name.
            Phone.Wait(() => CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Single().files_uploaded_to.SequenceEqual(new[] { WEB_NAME.STRAVA }), "the ride marked uploaded");
            // Deauthorizing must succeed and must leave the login invalid.
            Assert.True(await strava.Deauthorization());
            Assert.False(await strava.IsUserLoginValid());
        }

        [Fact]
        public async Task Json_upload_body_decodes_to_the_fit_file()
        {
            IWebUpload training_peaks = WebUpload(WEB_NAME.TRAININGPEAKS);
            // Signing in goes through the stub set in the constructor, so no page is needed.
            Assert.True(await training_peaks.CfgUserLogin(null));

            // The server must decode the JSON upload body back to exactly the bytes of FitFile.
            Assert.True(await training_peaks.UploadFile("ride.fit", FitFile));
            Assert.Equal(FitFile, StoredFiles().Single());
        }

        [Theory]
        [InlineData(WEB_NAME.STRAVA)]
        [InlineData(WEB_NAME.TRAININGPEAKS)]
        public async Task An_error_reply_is_a_failed_upload(WEB_NAME web_name)
        {
            IWebUpload web_upload = WebUpload(web_name);
            Assert.True(await web_upload.CfgUserLogin(null));

            // The static array is cloned so the change does not reach other tests.
            byte[] not_fit = (byte[])FitFile.Clone();
            not_fit[8] = (byte)'X';
            // With one byte changed, the server's error reply must make UploadFile return false,
            // and nothing may be stored.
            Assert.False(await web_upload.UploadFile("ride.fit", not_fit));
            Assert.Empty(StoredFiles());
        }
    }
}
