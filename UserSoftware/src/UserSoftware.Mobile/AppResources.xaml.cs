using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// The app's colours and styles; the Program merges them into Application.Resources.
    /// </summary>
    public partial class AppResources : ResourceDictionary
    {
        public AppResources()
        {
            InitializeComponent();
        }
    }
}
