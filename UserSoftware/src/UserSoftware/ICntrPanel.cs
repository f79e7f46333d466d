/*
 * Declares one lookup returning the bordered label at a column and row.
 */
using System.Windows.Forms;
using Ixrora.SupportLib.WindowsForms;
 
namespace UserSoftware
{
    interface ICntrPanel
    {
        LabelBorderColor ICntrPanel_GetLabel(int column, int row);
    }
}
