/*
 * Wraps the Xamarin.Forms Button so that Clicked, Pressed and Released are raised from this class.
 * Base clicks are relayed automatically, while Pressed and Released fire only when OnPressed or
 * OnReleased is called.
 */
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using System;
using Xamarin.Forms;

namespace UserSoftware
{
    public class CustomButton : Button
    {
        public event EventHandler Pressed;
        public event EventHandler Released;
        public event EventHandler Clicked;

        public CustomButton() : base()
        {
            // Every base click is forwarded to this class's Clicked, which hides the inherited
            // event for callers typed as CustomButton.
            base.Clicked += CustomButton_Clicked;
        }


        public virtual void OnPressed()
        {
            Pressed?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnReleased()
        {
            Released?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if(Clicked!=null) 
            {
                Clicked(this, e);
            }
        }
    }
}
