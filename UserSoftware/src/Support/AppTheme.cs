/*
 * Holds the application's colour scheme and paints it onto Windows Forms control trees. Initialize
 * creates the single instance, hands it to CTheme.Theme and sets the dark default back and fore
 * colours, and Instance throws until that has run. FixColors(Control) colours one control and then
 * walks its children through the private FixColors(ControlCollection). That walk recolours each
 * child, recurses into grandchildren and then applies per-type overrides for status strips, text
 * boxes, buttons and the library's custom controls. FixColors_White runs the same walk with a
 * white background and black text, then puts the default colours back.
 */
using Ixrora.SupportLib.WindowsForms;
using OxyPlot;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Support
{
    public class AppTheme : ITheme
    {
        #region ITheme
        /// <summary>
        /// These two properties are the mutable pair that Initialize and FixColors_White change on
        /// the shared instance. The static colours below are fixed palette entries.
        /// </summary>
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        #endregion

        #region Declaration
        /// <summary>
        /// Opaque RGB(64,64,64), a dark gray, used as the normal background. It is paired with
        /// light gray text.
        /// </summary>
        public static readonly Color BackColor_Def = Color.FromArgb(0xff, 0x40, 0x40, 0x40);
        public static readonly Color ForeColor_Def = Color.LightGray;
        public static readonly Color BackColor_White = Color.White;
        public static readonly Color ForeColor_White = Color.Black;

        public static readonly Color GroundColor = Color.Black;
        public static readonly Color TitleForeColor = Color.White;
        public static readonly Color HighLight = Color.Red;
        public static readonly Color MenuForeColor_Hover = Color.White;
        public static readonly Color MenuForeColor_None = Color.LightGray;

        /// <summary>
        /// RGB(102,102,102), a mid gray. The same value is reused for greyed group box text and for
        /// the OCP fore colours.
        /// </summary>
        public static readonly Color BtnCommandBackColor = Color.FromArgb(0xff, 0x66, 0x66, 0x66);
        public static readonly Color BtnCommandForeColor = Color.White;

        public static readonly Color GroupBox1ForeColor = Color.White;
        public static readonly Color GroupBox1ForeColor_Grayed = Color.FromArgb(0xff, 0x66, 0x66, 0x66);
        public static readonly Color GroupBox1BackColor = Color.FromArgb(0xff, 0xa0, 0xa0, 0xa0);

        public static readonly Color GroupBox2ForeColor = Color.Black;
        public static readonly Color GroupBox2BackColor = Color.FromArgb(0xff, 0xe6, 0xe6, 0xe6);

        public static readonly Color GraphicBackColor = Color.White;
        public static readonly Color GraphicForeColor = Color.FromArgb(0xff, 0xa0, 0xa0, 0xa0);


        public static readonly Color OcaNameBackColor = Color.FromArgb(0xff, 0xa0, 0xa0, 0xa0);
        public static readonly Color OcaNameForeColor = Color.White;
        public static readonly Color OcaValueBackColor = Color.White;
        public static readonly Color OcaValueForeColor = Color.Black;

        public static readonly Color OcpBackColor_NotSelected = Color.FromArgb(0xff, 0xa0, 0xa0, 0xa0);
        public static readonly Color OcpForeColor_NotSelected = Color.FromArgb(0xff, 0x66, 0x66, 0x66);
        public static readonly Color OcpBackColor_Selected = Color.LightCyan;
        public static readonly Color OcpForeColor_Selected = Color.FromArgb(0xff, 0x66, 0x66, 0x66);


        #endregion //Declaration

        /// <summary>
        /// Calling this again replaces the instance and resets both colours to the defaults.
        /// </summary>
        public static void Initialize()
        {
            singleton = new AppTheme();

            // The instance is registered before its colours are set. FixColors reads colours
            // through CTheme, while FixColors_White changes this same object's properties.
            CTheme.Theme = singleton;

            singleton.BackColor = BackColor_Def;
            singleton.ForeColor = ForeColor_Def;
        }

        /// <summary>
        /// Throws instead of creating an instance lazily, so Initialize must run before any use.
        /// </summary>
        public static AppTheme Instance
        {
            get
            {
                if (singleton == null)
                {
                    throw new Exception("AppTheme not initialized");
                }

                return singleton;
            }
        }

        private AppTheme()
        {
            TextBoxAsDefault = false;
        }

        /// <summary>
        /// When false, every TextBox reached by the walk gets a white background and a fore colour
        /// derived from it. When true, a TextBox keeps the generic colours set just before the type
        /// checks.
        /// </summary>
        public bool TextBoxAsDefault{ get; set; }

        /// <summary>
        /// Each colour assignment sits in its own empty catch. A control that rejects one colour
        /// still gets the other colour, and its children are still walked.
        /// </summary>
        public void FixColors(Control cntr)
        {
            try
            {
                cntr.ForeColor = CTheme.ForeColor;
            }
            catch
            {}

            try
            {
                cntr.BackColor = CTheme.BackColor;
            }
            catch
            { }


            if (cntr.HasChildren)
            {
                // A SplitContainer is walked through the controls of Panel1 and Panel2 instead of
                // its own Controls. Only the panels' contents are recoloured by this path.
                if (cntr is SplitContainer)
                {
                    FixColors(((SplitContainer)cntr).Panel1.Controls);
                    FixColors(((SplitContainer)cntr).Panel2.Controls);
                }
                else
                {
                    try
                    {
                        FixColors(cntr.Controls);
                    }
                    catch (Exception)
                    { }
                    
                }
            }
        }

        /// <summary>
        /// Switches the shared instance to white and black so that the whole walk uses them,
        /// including the recursive calls and the ButtonFlat colours. The finally block restores
        /// BackColor_Def and ForeColor_Def, not whatever colours were set before, even if the walk
        /// throws.
        /// </summary>
        public void FixColors_White(Control cntr)
        {
            try
            {
                singleton.BackColor = BackColor_White;
                singleton.ForeColor = ForeColor_White;

                FixColors(cntr);
            }
            finally
            {
                singleton.BackColor = BackColor_Def;
                singleton.ForeColor = ForeColor_Def;
            }
        }

        /// <summary>
        /// For each child the order is: set fore and back colour from CTheme, recurse into its
        /// children, then apply the type-specific overrides. Because the overrides come last, they
        /// win over the generic colours.
        /// </summary>
        private void FixColors(Control.ControlCollection cntr_list)
        {
            try
            {
                foreach (Control cntr in cntr_list)
                {
                    try
                    {
                        if (cntr.Tag == "NO_THEME")
                            continue;
                    }
                    catch
                    {}

                    try
                    {
                        cntr.ForeColor = CTheme.ForeColor;
                    }
                    catch
                    { }

                    try
                    {
                        cntr.BackColor = CTheme.BackColor;
                    }
                    catch
                    { }


                    // The recursion goes through FixColors(Control), so nested SplitContainers
                    // also get the panel treatment.
                    if (cntr.HasChildren)
                    {
                        FixColors(cntr);
                    }

                    // Status strips get white text on black on the strip itself, on each item and
                    // on each drop-down button's entries. The continue then skips the remaining
                    // type checks.
                    if (cntr is StatusStrip)
                    {
                        ((StatusStrip)cntr).ForeColor = TitleForeColor;
                        ((StatusStrip)cntr).BackColor = GroundColor;

                        foreach (ToolStripItem itm in ((StatusStrip)cntr).Items)
                        {
                            itm.ForeColor = TitleForeColor;
                            itm.BackColor = GroundColor;

                            if (itm is ToolStripDropDownButton)
                            {
                                foreach (ToolStripItem itm1 in ((ToolStripDropDownButton)itm).DropDownItems)
                                {
                                    itm1.ForeColor = TitleForeColor;
                                    itm1.BackColor = GroundColor;

                                    // Each drop-down entry gets a new Font with the family, size
                                    // and style of its parent button.
                                    itm1.Font = new Font(itm.Font.FontFamily, itm.Font.Size, itm.Font.Style);
                                }

                            }

                        }



                        continue;
                    }
                    // Only the first matching branch runs, and LinkLabel's branch is empty, so a
                    // LinkLabel keeps only the generic colours. ButtonFlat takes this instance's
                    // BackColor and ForeColor rather than CTheme's, uses HighLight for hover and
                    // pressed, and derives each state's text colour from that state's back colour
                    // via CTheme.GetColorBrightness.
                    if (cntr is TextBox)
                    {
                        if (!TextBoxAsDefault)
                        {
                            ((TextBox)cntr).BackColor = Color.White;
                            ((TextBox)cntr).ForeColor = CTheme.GetColorBrightness(((TextBox)cntr).BackColor);
                        }
                    }
                    else if (cntr is Ixrora.SupportLib.WindowsForms.ButtonFlat)
                    {
                        ((ButtonFlat)cntr).BorderSize_ = 1;
                        ((ButtonFlat)cntr).BorderColor = ForeColor;

                        ((ButtonFlat)cntr).BackColor_None = BackColor;
                        ((ButtonFlat)cntr).BackColor_Hover = AppTheme.HighLight;
                        ((ButtonFlat)cntr).BackColor_Pressed = AppTheme.HighLight;

                        ((ButtonFlat)cntr).ForeColor_None = CTheme.GetColorBrightness(((ButtonFlat)cntr).BackColor_None);
                        ((ButtonFlat)cntr).ForeColor_Hover = CTheme.GetColorBrightness(((ButtonFlat)cntr).BackColor_Hover);
                        ((ButtonFlat)cntr).ForeColor_Pressed = CTheme.GetColorBrightness(((ButtonFlat)cntr).BackColor_Pressed);

                        ((ButtonFlat)cntr).Cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    else if (cntr is Button)
                    {
                        ((Button)cntr).FlatStyle = FlatStyle.Flat;

                        // Standard buttons turn flat, with a border in this instance's ForeColor
                        // and the HighLight red background while hovered or pressed.
                        Button bt = (Button)cntr;
                        bt.FlatAppearance.BorderColor = ForeColor;
                        bt.FlatAppearance.MouseOverBackColor = AppTheme.HighLight;
                        bt.FlatAppearance.MouseDownBackColor = AppTheme.HighLight;

                        bt.Cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    else if (cntr is LinkLabel)
                    {
                    }
                    else if (cntr is CheckBoxColor)
                    {
                        ((CheckBoxColor)cntr).InnerColor = AppTheme.HighLight;

                        ((CheckBoxColor)cntr).Cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    else if (cntr is RadioButtonColor)
                    {
                        ((RadioButtonColor)cntr).InnerColor = AppTheme.HighLight;

                        ((RadioButtonColor)cntr).Cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    else if (cntr is ComboBoxColor)
                    {
                        ((ComboBoxColor)cntr).HighlightColor = AppTheme.HighLight;
                        ((ComboBoxColor)cntr).Cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    else if (cntr is GroupBoxRounded)
                    {
                        ((GroupBoxRounded)cntr).CaptionBackColor = AppTheme.GroupBox1BackColor;
                        ((GroupBoxRounded)cntr).CaptionForeColor = AppTheme.GroupBox1ForeColor;
                        ((GroupBoxRounded)cntr).BorderColor = AppTheme.GroupBox1BackColor;
                    }
                    else if (cntr is Line )
                    {
                        ((Line)cntr).LineColor = CTheme.ForeColor;
                    }
                }

                


            }
            catch (Exception ee)
            {
                // An exception that reaches here is shown as full exception text, and the
                // remaining controls of this collection are not processed.
                System.Windows.Forms.MessageBox.Show(ee.ToString());
            }
        }


        /// <summary>
        /// Copies alpha, red, green and blue channel by channel so the palette can be used in
        /// OxyPlot plots. FromOxyColor is the exact inverse.
        /// </summary>
        public static OxyColor ToOxyColor(Color color)
        {
            return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static Color FromOxyColor(OxyColor color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Stays null until Initialize runs.
        /// </summary>
        private static AppTheme singleton = null;
    }
}
