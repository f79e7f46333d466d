using System.Drawing;
using System.Windows.Forms;

namespace Ixrora.SupportLib.WindowsForms
{
    /// <summary>
    /// The application's colour theme, registered with CTheme; FixColors applies it to a control tree.
    /// </summary>
    public interface ITheme
    {
        Color BackColor { get; set; }
        Color ForeColor { get; set; }

        void FixColors(Control cntr);
    }
}
