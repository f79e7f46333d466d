/*
 * Shows a polar plot in the panel by wrapping an OxyPlot view in a CPolarGraph helper. The
 * constructor creates the view, hands it to CPolarGraph, sets 30° major and 15° minor angle steps,
 * then makes the view the panel content and hooks resizing. The panel's value, colour and
 * conversion setters throw away their input, and PolarGraph exposes the helper to callers.
 */
namespace UserSoftware
{
    using Support;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Per visualizzare un grafico di tipo polare
    /// </summary>
    public partial class cntrl_panel_graph_t360 : ContentView, Icntrl_panel
    {
        public const double DEF_MAJORSTEP_DEG = 30;
        public const double DEF_MINORSTEP_DEG = 15;
        private ID_PARAM_NAME m_param_name;
        private ID_PARAM_UNIT m_param_unit;
        private CPolarGraph m_polar_graph;
        private OxyPlot.Xamarin.Forms.PlotView m_graph;
        public event EventHandler PanelClicked;
        ID_PARAM_NAME Icntrl_panel.ParamName { get => m_param_name; set => m_param_name = value; }
        ID_PARAM_UNIT Icntrl_panel.ParamUnit {
            get => m_param_unit;
            set => m_param_unit = value;
        }
        Color? Icntrl_panel.PanelColor { set {} }
        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion { set {} }
        CParamValue Icntrl_panel.ParamValue { set {} }
        CNTRL_PANEL_TYPE Icntrl_panel.PanelType => CNTRL_PANEL_TYPE.GRAPH_T360;
        object Icntrl_panel.CustomTag { get; set; }
        bool Icntrl_panel.UpdateFontPanel { get; set; }
        public CPolarGraph PolarGraph { get => m_polar_graph; }

        public cntrl_panel_graph_t360()
        {
            // The constructor never assigns m_graph.Model itself, yet AngleAxisDefinition reads
            // m_graph.Model.Axes[0], so CPolarGraph must be created with the view before that
            // call.
            m_graph = new OxyPlot.Xamarin.Forms.PlotView();
            // The current loop and the last 10, 3 arrows, 5 segments; the scale follows the
            // data but never drops below 10.
            m_polar_graph = new CPolarGraph(m_graph, "", AppTheme.ToOxyColor(AppTheme.GraphicForeColor), 10, 3, 5, true, 10);
            AngleAxisDefinition(DEF_MAJORSTEP_DEG, DEF_MINORSTEP_DEG);
            Content = m_graph;
            SizeChanged += Cntrl_panel_graph_t360_SizeChanged;
        }

        /// <summary>
        /// Imposto la scala dei dati sull'asse angolare
        /// </summary>
        /// <param name="majorstep_deg">Valore in gradi del MajorStep</param>
        /// <param name="minorstep_deg">Valore in gradi del MinorStep</param>
        public void AngleAxisDefinition(double majorstep_deg, double minorstep_deg)
        {
            // Steps are in degrees and are used as given; passing false redraws without re-reading
            // the data.
            var angleaxis = m_graph.Model.Axes[0] as OxyPlot.Axes.AngleAxis;
            angleaxis.MajorStep = majorstep_deg;
            angleaxis.MinorStep = minorstep_deg;

            m_graph.Model.InvalidatePlot(false);
        }

        //
        // Eventi gestiti
        //
        private void Cntrl_panel_graph_t360_SizeChanged(object sender, EventArgs e)
        {
            m_graph.HeightRequest = this.Height;
            m_graph.WidthRequest = this.Width;
            // The redraw goes through the polar helper rather than through the model directly.
            m_polar_graph.RefreshGraph();
            this.UpdateChildrenLayout();
        }
    }
}
