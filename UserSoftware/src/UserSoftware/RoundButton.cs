/*
 * Button subclass with no added behavior; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace UserSoftware
{
    public class RoundButton : Button
    {

        public RoundButton() : base()
        {
        }

    }
}
