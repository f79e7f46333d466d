using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// A web service that rides are uploaded to: its sign-in (provider) and its uploader, with the
    /// user's tokens kept in CfgDataMgr.CfgWebUpload.
    /// </summary>
    public abstract class WebUploadBase : IWebUpload
    {
        private readonly Func<OwnAuthenticator> m_provider_factory;
        private readonly Func<WebFileUploader> m_uploader_factory;

        /// <summary> How long IsWebAvailable waits for the service to answer </summary>
        private static readonly TimeSpan WEB_AVAILABLE_TIMEOUT = TimeSpan.FromSeconds(10);

        protected WebUploadBase(WEB_NAME web_name, string name, string image_file, Func<OwnAuthenticator> provider_factory, Func<WebFileUploader> uploader_factory)
        {
            WebName = web_name;
            WebNameString = name;
            WebNameImage = image_file;
            m_provider_factory = provider_factory;
            m_uploader_factory = uploader_factory;
        }

        public WEB_NAME WebName { get; private set; }
        public string WebNameString { get; private set; }
        public string WebNameImage { get; private set; }

        /// <summary> The service's sign-in server answers </summary>
        public async Task<bool> IsWebAvailable()
        {
            try
            {
                Uri access_token_url = m_provider_factory().AccessTokenUrl;
                using (HttpClient client = new HttpClient() { Timeout = WEB_AVAILABLE_TIMEOUT })
                {
                    await client.GetAsync(new Uri(access_token_url, "/"));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary> The user has a token that has not expired, or one that could be refreshed </summary>
        public async Task<bool> IsUserLoginValid()
        {
            CfgDataMgr.Cfg_Web_Upload_Item item = GetCfgItem();
            if (string.IsNullOrEmpty(item.oauth_token))
                return false;
            if (item.expiration_date == null || item.expiration_date.Value > DateTime.Now)
                return true;

            try
            {
                CfgDataMgr.Cfg_Web_Upload_Item refreshed = await Task.Run(() => m_provider_factory().RefreshToken(item));
                if (refreshed == null || string.IsNullOrEmpty(refreshed.oauth_token))
                    return false;
                SetCfgItem(refreshed);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary> Signs the user out: the service drops the token and the app forgets it </summary>
        public async Task<bool> Deauthorization()
        {
            CfgDataMgr.Cfg_Web_Upload_Item item = GetCfgItem();
            try
            {
                await Task.Run(() => m_provider_factory().Deauthorize(item));
            }
            catch (Exception)
            {
                // The token is forgotten even when the service cannot be told.
            }
            SetCfgItem(new CfgDataMgr.Cfg_Web_Upload_Item() { web_name = WebName });
            return true;
        }

        /// <summary> Runs the service's sign-in and keeps the tokens of the account signed in </summary>
        public async Task<bool> CfgUserLogin(NavigationPage navigation_page)
        {
            OwnAuthenticator provider = m_provider_factory();
            provider.BeforeLogIn();
            new OAuthLoginPresenter().Login(provider);
            bool logged_in = await Task.Run(() => provider.LogIn());
            if (!logged_in)
                return false;

            Account account = provider.LogedAccount;
            var item = new CfgDataMgr.Cfg_Web_Upload_Item() { web_name = WebName };
            string value;
            if (account.Properties.TryGetValue("access_token", out value))
                item.oauth_token = value;
            if (account.Properties.TryGetValue("refresh_token", out value))
                item.refresh_token = value;
            if (account.Properties.TryGetValue("expires_in", out value) && double.TryParse(value, out double expires_in_sec))
                item.expiration_date = DateTime.Now.AddSeconds(expires_in_sec);
            SetCfgItem(item);
            return !string.IsNullOrEmpty(item.oauth_token);
        }

        /// <summary> Uploads the file (data, or read from file_name); false when the service refuses it </summary>
        public async Task<bool> UploadFile(string file_name, byte[] data = null)
        {
            try
            {
                WebFileUploader uploader = m_uploader_factory();
                uploader.AccessToken = GetCfgItem().oauth_token;
                UploadResponse response = await Task.Run(() => uploader.Upload(Path.GetFileName(file_name), file_name, data));
                return !response.Response_Error;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private CfgDataMgr.Cfg_Web_Upload_Item GetCfgItem()
        {
            return CfgDataMgr.Instance.CfgWebUpload.GetItem(WebName);
        }

        private void SetCfgItem(CfgDataMgr.Cfg_Web_Upload_Item item)
        {
            var cfg_web_upload = CfgDataMgr.Instance.CfgWebUpload;
            cfg_web_upload.SetItem(item);
            CfgDataMgr.Instance.CfgWebUpload = cfg_web_upload;
        }
    }
}
