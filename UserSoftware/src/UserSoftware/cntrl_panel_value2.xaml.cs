/*
 * A panel view that shows a title (name plus unit in brackets), two values stacked with a
 * separator, and a colour bar. Callers drive it mostly through the Icntrl_panel interface: the
 * name and unit IDs become translated text, and a string conversion renders value index 1 and 2.
 * ParamValue has no effect until ParamValueStringConversion has been set. When a label changes
 * size, its font size is recalculated from a reference text through cntrl_support, and the paired
 * labels are given the same size. A tap on any label raises PanelClicked with the panel as sender.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace UserSoftware
{
    /// <summary>
    /// Control del panel, dos maneras de representar los valores:
    /// - Cuando hay dos valores se ven uno debajo de otro con una separación.
    /// </summary>
    public partial class cntrl_panel_value2 : ContentView, Icntrl_panel
    {
        /// <summary>
        /// Used by ParamValue1 and ParamValue2 when no format has been set; 1.23456 becomes "1.235"
        /// (culture decimal separator).
        /// </summary>
        public const string DEF_FORMAT = "0.000";

        public event EventHandler PanelClicked;

        string m_name = "";
        string m_unit = "";
        ID_PARAM_NAME m_param_name;
        ID_PARAM_UNIT m_param_unit;
        /// <summary>
        /// Stays null until the interface setter runs, so the ParamValue setter ignores values
        /// before that.
        /// </summary>
        IParamValueStringConversion m_param_conversion = null;
        /// <summary>
        /// While false, Lbl_SizeChanged returns at once and font sizes stay as they are.
        /// </summary>
        bool m_update_font_panel = true;
        /// <summary>
        /// Null means DEF_FORMAT is used.
        /// </summary>
        string m_format = null;


        /// <summary>
        /// Crea el control de este panel.
        /// </summary>
        /// <param name="param_name">Tipo del parámetro.</param>
        public cntrl_panel_value2(ID_PARAM_NAME param_name)
        {
            InitializeComponent();

            // Starts all text empty so BuildTitle works from a known state; the null colour then
            // gives the theme default.
            ParamName_string("");
            ParamValue1_string("");
            ParamValue2_string("");
            ParamUnit_string("");
            ParamColor(null);

            (this as Icntrl_panel).ParamName = param_name;

            // Only these two labels are subscribed; value2 and the separator get their size when
            // lbl_value1 is resized.
            lbl_name.SizeChanged += Lbl_SizeChanged;
            lbl_value1.SizeChanged += Lbl_SizeChanged;


            // Para el evento Click sobre todo el control.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // One recognizer is shared by all six labels, so a tap anywhere on the text raises the
            // same event.
            tap.Tapped += (s, e) => { Cntrl_panel_PanelClicked(s, e); };
            lbl_name.GestureRecognizers.Add(tap);
            lbl_value1.GestureRecognizers.Add(tap);
            lbl_value2.GestureRecognizers.Add(tap);
            lbl_separator.GestureRecognizers.Add(tap);
            lbl_units1.GestureRecognizers.Add(tap);
            lbl_units2.GestureRecognizers.Add(tap);

        }


        //
        // Funciones de la interface.
        //

        ID_PARAM_NAME Icntrl_panel.ParamName {
            get { return m_param_name; }
            set {
                m_param_name = value;
                // The translated short name replaces m_name and the title is rebuilt with the
                // current unit.
                ParamName_string(CParamNameMgr.Instance.GetParamName_short_Translated(m_param_name));
            }
        }
        ID_PARAM_UNIT Icntrl_panel.ParamUnit {
            get { return m_param_unit; }
            set {
                m_param_unit = value;
                // The translated symbol becomes m_unit and the title is rebuilt.
                ParamUnit_string(CParamUnitMgr.Instance.GetSymbol_Translated(m_param_unit));
            }
        }

        Color? Icntrl_panel.PanelColor {
            set { ParamColor(value); }
        }

        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion {
            set {
                // Both value labels show the conversion's no-value text until a value arrives;
                // value is dereferenced, so it must not be null.
                m_param_conversion = value;
                // Iniciamos los valores sin valor.
                ParamValue1_string(value.GetNoValue());
                ParamValue2_string(value.GetNoValue());
            }
        }

        CParamValue Icntrl_panel.ParamValue {
            set { 
                if (m_param_conversion != null)
                {
                    // The second argument selects which of the two values the conversion renders
                    // into each label.
                    ParamValue1_string(m_param_conversion.ToString(value, 1));
                    ParamValue2_string(m_param_conversion.ToString(value, 2));
                }
            }
        }

        CNTRL_PANEL_TYPE Icntrl_panel.PanelType { get { return CNTRL_PANEL_TYPE.VALUE2; } }
        object Icntrl_panel.CustomTag { get; set; }

        bool Icntrl_panel.UpdateFontPanel {
            get { return m_update_font_panel; }
            set {
                m_update_font_panel = value;
                // Si activamos su funcionamiento debemos de actualizar el control.
                if(value == true) {
                    // Calls the handler directly with null args: lbl_value1 also resizes value2
                    // and the separator, and lbl_units1 also resizes units2. The layout is then
                    // refreshed.
                    Lbl_SizeChanged(lbl_name, null);
                    Lbl_SizeChanged(lbl_value1, null);
                    Lbl_SizeChanged(lbl_units1, null);
                    UpdateChildrenLayout();
                }
            }
        }




        /// <summary>
        /// Construye el título completo.
        /// </summary>
        void BuildTitle()
        {
            lbl_name.Text = m_name;
            // For example name "Speed" and unit "km/h" give "Speed (km/h)"; with an empty unit the
            // brackets are left out.
            if (m_unit != "") lbl_name.Text += " (" + m_unit + ")";
        }


        // Función para actualizar los valores del control.
        public void ParamName_string(string value)
        {
            m_name = value;
            BuildTitle();
        }

        public void ParamValue1(double? value)
        {
            Label lbl = lbl_value1;
            // A null value clears the label instead of formatting.
            if (value != null)
            {
                string txt = "";
                if (m_format == null) txt = value.Value.ToString(DEF_FORMAT);
                else txt = value.Value.ToString(m_format);
                lbl.Text = txt;
            }
            else lbl.Text = "";
        }

        public void ParamValue2(double? value)
        {
            Label lbl = lbl_value2;
            // Si se le pasa un valor nullable válido      
            if (value != null)
            {
                string txt = "";
                if (m_format == null) txt = value.Value.ToString(DEF_FORMAT);
                else txt = value.Value.ToString(m_format);
                lbl.Text = txt;
            }
            // Si no, pondremos valor vacío.
            else lbl.Text = "";
        }

        public void ParamValue1_string(string value)
        {
            lbl_value1.Text = value;
        }
        public void ParamValue2_string(string value)
        {
            lbl_value2.Text = value;
        }


        public void ParamValueFormat(string value)
        {
            // Only later calls to ParamValue1 or ParamValue2 use the new format; text already
            // shown is not reformatted.
            m_format = value;
        }

        public void ParamUnit_string(string value)
        {
            m_unit = value;
            BuildTitle();
        }

        public void ParamColor(Color? color)
        {
            // Null falls back to AppTheme.GridParamBackColor inside SetLabelColor.
            cntrl_support.SetLabelColor(lbl_color, color, grid);
        }


        // Funciones del manejador.
        private void Lbl_SizeChanged(object sender, EventArgs e)
        {
            // Also covers the direct calls from UpdateFontPanel, which pass null event args.
            if (m_update_font_panel == false) return;

            Label lbl = sender as Label;

            string txt = "";
            // The reference text is sized to the longest content expected for that label. Values
            // use the 4-character reference and units the 2-character one. The result is cached by
            // text length and label width and height.
            if (lbl == lbl_name) txt = cntrl_support.GetLabelNameMaxText();
            else if (lbl == lbl_value1 || lbl == lbl_value2) txt = cntrl_support.GetLabelValue2MaxText();
            else if (lbl == lbl_units1 || lbl == lbl_units2) txt = cntrl_support.GetLabelUnits2MaxText();
            double size = cntrl_support.CalculateLabelFontSize(lbl, txt);
            // The font size is written only when it changed, so a label is not given the same size
            // again.
            if (size != lbl.FontSize) lbl.FontSize = size;

            // Es necesario poner el mismo tamaño de fuente a los dos valores.
            if(lbl == lbl_value1 && size != lbl_value2.FontSize) lbl_value2.FontSize = size;
            // units2 mirrors units1 so both unit labels match.
            if (lbl == lbl_units1 && size != lbl_units2.FontSize) lbl_units2.FontSize = size;
            // La separación también necesita el mismo tamaño.
            if (lbl == lbl_value1 || lbl == lbl_value2) {
                // The separator sits between the values and takes the same font size as them.
                if(size != lbl_separator.FontSize) lbl_separator.FontSize = size;
            }
        }


        private void Cntrl_panel_PanelClicked(object sender, EventArgs e)
        {
            // The sender passed on is this panel, not the tapped label.
            if (PanelClicked != null) PanelClicked(this, e);
        }

     }
}
