/*
 * A modal popup page with a title, an optional title image, an activity indicator and a message
 * label. A caller builds it with a title, awaits OpenPopup, updates the properties while work
 * runs, and then awaits ClosePopup. The hardware back button cannot dismiss it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;


using Usersoftware.FrmExtensions;

namespace UserSoftware
{
    public partial class popup_activity_message : PopupPage
    {

        /// <summary>
        /// Keeps the visibility last asked for, so starting the indicator can restore it after a
        /// stop hid it.
        /// </summary>
        bool m_indicator_isvisible = true;

        public popup_activity_message(string title)
        {

            InitializeComponent();

            lbl_title.Text = title.TittleToUpper();
            lbl_output_msg.Text = "";
            // The image stays hidden until SetTitleImage supplies a source.
            image.IsVisible = false;

            lbl_title.HorizontalOptions = LayoutOptions.CenterAndExpand;
        }


        // Abrirlo y cerrarlo.

        public async Task OpenPopup()
        {
            await Navigation.PushPopupAsync(this, false);
        }

        public async Task ClosePopup()
        {
            // Removes the top popup from the popup stack without animation.
            await PopupNavigation.PopAsync(false);
        }


        // Configuración de la información de dentro del popup.

        public bool IsActivityIndicatorVisible
        {
            set {
                m_indicator_isvisible = value;
                activity_indicator.IsVisible = value;
            }
            get { return activity_indicator.IsVisible;  }
        }
        
        public bool IsActivityIndicatorRunning
        {
            set {

                activity_indicator.IsRunning = value;

                // Stopping always hides the indicator; starting shows it only if
                // IsActivityIndicatorVisible last set true.
                if (value == false)
                {
                    activity_indicator.IsVisible = false;
                }
                else
                {
                    // Si le hemos mandado que se muestre.
                    activity_indicator.IsVisible = m_indicator_isvisible;
                }
            }
            get { return activity_indicator.IsRunning; }
        }

        public string OutputMessage
        {
            set { lbl_output_msg.Text = value;  }
            get { return lbl_output_msg.Text;  }
        }


        public string SetTitleImage
        {
            set {
                image.Source = value;
                image.IsVisible = true;
                // With the image shown, the title moves to the start so it sits beside the image
                // rather than centred.
                lbl_title.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
        }

        // Esto es para androd para que no puedas quitarlo.
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so only ClosePopup closes the popup.
            return true;
        }

    }
}
