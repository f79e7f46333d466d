/*
 * Shows one ride value with its unit in a tappable panel, driven through the Icntrl_panel
 * interface. Setting the string conversion resets the shown text to that conversion's no-value
 * string. Later ParamValue sets are formatted through the conversion, and values that arrive
 * before any conversion is set are dropped. A unit change redraws the last value with the new
 * symbol. Whenever a label resizes, its font size is recomputed to fit the widest expected text,
 * unless UpdateFontPanel is off; turning it back on recomputes both labels at once.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    /// <summary>
    /// Data panel with one value and its unit (the panel of most ride fields).
    /// </summary>
    public partial class cntrl_panel_value : ContentView, Icntrl_panel
    {
        public event EventHandler PanelClicked;

        ID_PARAM_NAME m_param_name;
        ID_PARAM_UNIT m_param_unit;
        /// <summary>
        /// Null until ParamValueStringConversion is set; until then ParamValue does nothing.
        /// </summary>
        IParamValueStringConversion m_param_conversion = null;
        /// <summary>
        /// While false, label resizes keep their current font size.
        /// </summary>
        bool m_update_font_panel = true;
        /// <summary>
        /// The last value and unit text are kept so that a unit change or a font resize can redraw
        /// the label without a new ParamValue.
        /// </summary>
        string m_value = "";
        string m_unit = "";

        public cntrl_panel_value(ID_PARAM_NAME param_name)
        {
            InitializeComponent();

            (this as Icntrl_panel).ParamName = param_name;
            cntrl_support.SetLabelColor(lbl_color, null, grid);

            lbl_name.SizeChanged += Lbl_SizeChanged;
            lbl_value.SizeChanged += Lbl_SizeChanged;

            // One recognizer is shared by both labels, so a tap on the name or on the value raises
            // PanelClicked with this panel as sender.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => { PanelClicked?.Invoke(this, e); };
            lbl_name.GestureRecognizers.Add(tap);
            lbl_value.GestureRecognizers.Add(tap);
        }

        ID_PARAM_NAME Icntrl_panel.ParamName
        {
            get { return m_param_name; }
            set
            {
                m_param_name = value;
                lbl_name.Text = CParamNameMgr.Instance.GetParamName_short_Translated(m_param_name);
            }
        }

        ID_PARAM_UNIT Icntrl_panel.ParamUnit
        {
            get { return m_param_unit; }
            set
            {
                m_param_unit = value;
                m_unit = CParamUnitMgr.Instance.GetSymbol_Translated(m_param_unit);
                ShowValue();
            }
        }

        Color? Icntrl_panel.PanelColor
        {
            set { cntrl_support.SetLabelColor(lbl_color, value, grid); }
        }

        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion
        {
            set
            {
                m_param_conversion = value;
                // Any earlier value is replaced, so the panel shows the no-value text until the
                // first ParamValue arrives.
                m_value = value.GetNoValue();
                ShowValue();
            }
        }

        CParamValue Icntrl_panel.ParamValue
        {
            set
            {
                if (m_param_conversion != null)
                {
                    m_value = m_param_conversion.ToString(value, 1);
                    ShowValue();
                }
            }
        }

        CNTRL_PANEL_TYPE Icntrl_panel.PanelType { get { return CNTRL_PANEL_TYPE.VALUE; } }

        object Icntrl_panel.CustomTag { get; set; }

        bool Icntrl_panel.UpdateFontPanel
        {
            get { return m_update_font_panel; }
            set
            {
                m_update_font_panel = value;
                if (value == true)
                {
                    // Calling the resize handler directly, with the labels as senders, catches up
                    // on any sizes skipped while updates were off.
                    Lbl_SizeChanged(lbl_name, null);
                    Lbl_SizeChanged(lbl_value, null);
                    UpdateChildrenLayout();
                }
            }
        }

        void ShowValue()
        {
            cntrl_support.SetLabelValue(lbl_value, m_value, m_unit);
        }

        private void Lbl_SizeChanged(object sender, EventArgs e)
        {
            if (m_update_font_panel == false) return;

            Label lbl = sender as Label;
            // The name label is fitted to the longest expected name, and the value label to the
            // longest value plus the longest unit, so the font size does not change with each new
            // value.
            string txt = (lbl == lbl_name) ? cntrl_support.GetLabelNameMaxText() : cntrl_support.GetLabelValueMaxText() + cntrl_support.GetLabelUnitsMaxText();
            double size = cntrl_support.CalculateLabelFontSize(lbl, txt);
            if (size != lbl.FontSize)
            {
                lbl.FontSize = size;
                // The value's spans take their sizes from the label's font.
                if (lbl == lbl_value) ShowValue();
            }
        }
    }
}
