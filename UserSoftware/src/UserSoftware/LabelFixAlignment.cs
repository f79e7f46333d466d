/*
 * Label subclass that adds nothing; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace UserSoftware
{
    public class LabelFixAlignment : Label
    {
        public LabelFixAlignment() : base()
        {
        }
    }

}
