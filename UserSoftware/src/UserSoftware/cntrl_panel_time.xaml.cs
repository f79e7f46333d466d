/*
 * Shows a parameter name and a time value in two labels. The constructor blanks both labels, then
 * sets the name id, which looks up the translated short name, and hooks label resizing and taps.
 * Values arrive either through the ParamValue overloads, formatted with m_format or the defaults,
 * or through the interface ParamValue setter, which needs a conversion set first. Font sizes are
 * recomputed on label resize only while m_update_font_panel is true, and switching it back on
 * recomputes them at once. A tap on either label raises PanelClicked with the panel as sender.
 */
namespace UserSoftware
{
    using Support;
    using System;
    using System.Globalization;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class cntrl_panel_time : ContentView, Icntrl_panel
    {
        /// <summary>
        /// A DateTime format with 24-hour HH; the DateTime overload uses it when no format has been
        /// set.
        /// </summary>
        public const string DEF_FORMAT = "HH:mm:ss.fff";
        /// <summary>
        /// TimeSpan custom formats need escaped separators, and hh is only the hours part, so days
        /// are not shown: 1 day 2 h 3 min prints as 02:03:00.000.
        /// </summary>
        private const string DEF_FORMAT_TIMESPAN = @"hh\:mm\:ss\.fff";
        private ID_PARAM_NAME m_param_name;
        private ID_PARAM_UNIT m_param_unit;
        private IParamValueStringConversion m_param_conversion;
        /// <summary>
        /// This stays null until ParamValueFormat is called. One format serves all three ParamValue
        /// overloads, so it must fit both DateTime and TimeSpan format syntax when both kinds are
        /// shown.
        /// </summary>
        private string m_format;
        private bool m_update_font_panel = true;
        public event EventHandler PanelClicked;
        public cntrl_panel_time(ID_PARAM_NAME param_name)
        {
            this.InitializeComponent();

            // Both labels are blanked and the null colour applied before the name is set.
            this.ParamName_string("");
            this.ParamValue_string("");
            this.ParamColor(null);
            ((Icntrl_panel)this).ParamName = param_name;

            lbl_name.SizeChanged += new System.EventHandler(Lbl_SizeChanged);
            lbl_value.SizeChanged += new System.EventHandler(Lbl_SizeChanged);

            // per gestire la notifica dell'onclick
            TapGestureRecognizer tap_gesture = new TapGestureRecognizer();
            // One recognizer serves both labels, so a tap on either raises PanelClicked.
            tap_gesture.Tapped += (s, e) => { Cntrl_panel_PanelClicked(s, e); };
            lbl_name.GestureRecognizers.Add(tap_gesture);
            lbl_value.GestureRecognizers.Add(tap_gesture);
        }
        //
        // Proprietà
        //
        ID_PARAM_NAME Icntrl_panel.ParamName
        {
            get => m_param_name;
            set
            {
                m_param_name = value;
                // Each set looks up the translated short name again, so the label follows the new
                // id.
                ParamName_string(CParamNameMgr.Instance.GetParamName_short_Translated(m_param_name));
            }
        }
        ID_PARAM_UNIT Icntrl_panel.ParamUnit 
        { 
            get => m_param_unit;
            set => m_param_unit = value;
        }
        Color? Icntrl_panel.PanelColor
        {
            set => ParamColor(value);
        }
        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion
        {
            set
            {
                m_param_conversion = value;
                // Shows the converter's no-value text at once, so the value label is not blank
                // before the first value arrives.
                ParamValue_string(value.GetNoValue());
            }
        }
        CParamValue Icntrl_panel.ParamValue
        {
            set
            {
                // Values set before a conversion is assigned are dropped.
                if (m_param_conversion != null)
                {
                    ParamValue_string(m_param_conversion.ToString(value, 1));   // converto durata in unità
                }
            }
        }
        CNTRL_PANEL_TYPE Icntrl_panel.PanelType => CNTRL_PANEL_TYPE.TIME;
        object Icntrl_panel.CustomTag { get; set; }
        bool Icntrl_panel.UpdateFontPanel
        {
            get => m_update_font_panel;
            set
            {
                m_update_font_panel = value;
                // Resizes skipped while the flag was false are made up here by recomputing both
                // labels; setting false changes nothing at once.
                if (value == true)
                {
                    Lbl_SizeChanged(lbl_name, null);
                    Lbl_SizeChanged(lbl_value, null);
                    this.UpdateChildrenLayout();
                }
            }
        }

        public void ParamName_string(string value)
        {
            // A trailing space is added to every name.
            lbl_name.Text = value + " ";
        }

        /// <summary>
        /// Visualizzo il valore del parametro
        /// </summary>
        public void ParamValue(DateTime? value)
        {
            // A null value clears the label instead of keeping the last text.
            if (value != null)
            {
                string str_value = "";
                if (m_format == null)
                {
                    str_value = value.Value.ToString(DEF_FORMAT, CultureInfo.InvariantCulture);
                }
                else
                {
                    str_value = value.Value.ToString(m_format, CultureInfo.InvariantCulture);
                }
                lbl_value.Text = str_value;
            }
            else
            {
                lbl_value.Text = "";
            }
        }
        /// <summary>
        /// Visualizzo il valore del parametro
        /// </summary>
        public void ParamValue(TimeSpan? value)
        {
            if (value != null)
            {
                string str_value = "";
                if (m_format == null)
                {
                    str_value = value.Value.ToString(DEF_FORMAT_TIMESPAN, CultureInfo.InvariantCulture);
                }
                else
                {
                    str_value = value.Value.ToString(m_format, CultureInfo.InvariantCulture);
                }
                lbl_value.Text = str_value;
            }
            else
            {
                lbl_value.Text = "";
            }
        }
        /// <summary>
        /// Visualizzo il valore del parametro partendo da un valore in secondi
        /// </summary>
        public void ParamValue(double? value)
        {
            if (value != null)
            {
                string str_value = "";
                // Seconds become a TimeSpan first: 3725.5 shows as 01:02:05.500 with the default
                // format. FromSeconds throws for NaN and for values beyond the TimeSpan range.
                TimeSpan t = TimeSpan.FromSeconds(value.Value);
                if (m_format == null)
                {
                    str_value = t.ToString(DEF_FORMAT_TIMESPAN, CultureInfo.InvariantCulture);
                }
                else
                {
                    str_value = t.ToString(m_format, CultureInfo.InvariantCulture);
                }
                lbl_value.Text = str_value;
            }
            else
            {
                lbl_value.Text = "";
            }
        }
        /// <summary>
        /// Visualizza il valore del parametro
        /// </summary>
        public void ParamValue_string(string value)
        {
            lbl_value.Text = value;
        }
        /// <summary>
        /// Definisco il formato con il quale visualizzare il parametro.
        /// </summary>
        public void ParamValueFormat(string value)
        {
            // This takes effect on the next ParamValue call; the text already shown is not
            // reformatted.
            m_format = value;
        }
        /// <summary>
        /// Imposto i colori per il pannello
        /// </summary>
        public void ParamColor(Color? color)
        {
            cntrl_support.SetLabelColor(lbl_color, color, grid);
        }

        //
        // Private Method
        //
        private void Lbl_SizeChanged(object sender, EventArgs e) 
        {
            if (m_update_font_panel == false)
            {
                return;
            }

            Label lbl_inp = sender as Label;
            string max_text = "";
            // Each label is sized to fit the string cntrl_support returns for it, not its current
            // Text; a sender that is neither label gets an empty string.
            if (lbl_inp == lbl_name)
            {
                max_text = cntrl_support.GetLabelNameMaxText();
            }
            else if (lbl_inp == lbl_value)
            {
                max_text = cntrl_support.GetLabelTimeValueMaxText();
            }
            double fontPanel = cntrl_support.CalculateLabelFontSize(lbl_inp, max_text);
            if (fontPanel != lbl_inp.FontSize)
            {
                lbl_inp.FontSize = fontPanel;
            }
        }
        private void Cntrl_panel_PanelClicked(object sender, EventArgs e)
        {
            // With no handler attached, nothing is raised; the panel, not the tapped label, is
            // passed as sender.
            if (PanelClicked != null)
            {
                this.PanelClicked(this, e);
            }
        }
    }
}
