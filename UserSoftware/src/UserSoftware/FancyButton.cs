/*
 * A button that applies a resource style, ignores repeat clicks inside MinClickTime_sec, and tints
 * its text while pressed. Clicks pass from the base Button through CustomButton's Clicked into
 * MyButton_Clicked, which raises this class's Clicked only after the time gap has passed.
 */
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UserSoftware
{
    public class FancyButton : CustomButton
    {
        private Color? m_textcolor = null;
        private double m_init_font_size;
        private DateTime? m_last_clicked;

        public new event EventHandler Clicked;

        public object CustomTag { get; set; }
        public FancyButton() : this(null)
        {
            m_init_font_size = FontSize;
        }

        public FancyButton(string style) : base()
        {
            var rd = Xamarin.Forms.Application.Current.Resources;
            if (rd != null)
            {
                // With a null style the MainMenuButtonStyle key is used, and a resource that is
                // not a Style leaves Style null.
                Style = rd[style ?? "MainMenuButtonStyle"] as Style;
            }

            m_init_font_size = FontSize;

            base.Clicked += MyButton_Clicked;
            this.Pressed += FancyButton_Pressed;
            this.Released += FancyButton_Released;
        }

        public double MinClickTime_sec { get; set; } = 2;
      
        private async void MyButton_Clicked(object sender, EventArgs e)
        {
            if (m_last_clicked!=null)
            {
                // With MinClickTime_sec 2, a click 1.5 s after the last accepted click returns
                // early without updating m_last_clicked. The window is therefore always measured
                // from the last accepted click.
                if((DateTime.Now - m_last_clicked.Value).TotalSeconds < MinClickTime_sec)
                {
                    return;
                }
            }

            m_last_clicked = DateTime.Now;

            if (Clicked != null)
            {
                Clicked(this, e);
            }
        }
        public double CalculateBestFontSize()
        {
            var lbl = this;

            string text = Text;
            ITextMeter m = DependencyService.Get<ITextMeter>();
            double font_size = m_init_font_size;
            Xamarin.Forms.Size sz = m.MeasureTextSize(text, 5000, font_size);
            // Allowing a 1.2 margin: Width 120, font 20 and measured width 200 give 120/1.2*20/200
            // = 10.
            double w_factor = lbl.Width/1.2* font_size / sz.Width;
            double h_factor = lbl.Height/1.2* font_size / sz.Height;

            // The initial size caps the result, so the text shrinks but never grows.
            return Math.Min(Math.Min(w_factor, h_factor), font_size);
        }


        private void FancyButton_Released(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                await Task.Delay(50);
                Device.BeginInvokeOnMainThread(() => 
                {
                    // Restores the color saved on press, about 50 ms later, marshalled back to the
                    // UI thread.
                    this.TextColor = m_textcolor.Value;
                });
                
            });
        }

        private void FancyButton_Pressed(object sender, EventArgs e)
        {
            // Only the first press saves the color, so later presses do not store the highlight as
            // the original.
            if(!m_textcolor.HasValue)
            {
                m_textcolor = TextColor;
            }

            var c = AppTheme.HighLightColorButton;
            this.TextColor = c;
        }
    }
}
