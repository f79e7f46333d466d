/*
 * Recursively applies one visibility value to a control and every descendant control beneath it.
 */
using System;
 
 
 
using System.Windows.Forms;
 
 
namespace UserSoftware
{
    public class WindowsFormsUtils
    {
        public static void SetVisible(Control cntr, Boolean is_enabled)
        {
            // Any exception from setting Visible is swallowed, so the recursion into the children
            // still runs.
            try
            {
                cntr.Visible = is_enabled;
            }
            catch
            {
            }
 
            if (cntr.HasChildren)
            {
                foreach (object x in cntr.Controls)
                {
                    WindowsFormsUtils.SetVisible((Control)x, is_enabled);
                }
            }
        }
    }
}
