/*
 * Draws horizontal percentage bars with OxyPlot: a 0–100 value axis on top, a hidden dummy linear
 * axis and a category axis on the left that all bars use through the key "Y0".
 * Msg10CreateGraph_bar builds the model, with one single-item BarSeries per requested series and
 * the bars growing left-to-right or right-to-left. Callers then change bars through DataSetValue
 * and DataSetColor and call UpdateGraph to redraw, while XAxisDefinition changes only the tick
 * spacing. The Icntrl_panel members are implemented explicitly, so they are reachable only through
 * the interface.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace UserSoftware
{
    /// <summary>
    /// Graph BAR for panels (CP, Cadence, etc)
    /// </summary>
    public partial class cntrl_panel_graph_bar : ContentView, Icntrl_panel
    {
        /// <summary>
        /// These are percentages on the 0–100 value axis.
        /// </summary>
        public const double DEF_MAJORSTEP_PERCENT = 50;
        public const double DEF_MINORSTEP_PERCENT = 25;
        ID_PARAM_NAME m_param_name;
        ID_PARAM_UNIT m_param_unit;

        ID_PARAM_NAME Icntrl_panel.ParamName
        {
            get
            {
                return this.m_param_name;
            }
            set
            {
                this.m_param_name = value;
            }
        }

        ID_PARAM_UNIT Icntrl_panel.ParamUnit
        {
            get
            {
                return this.m_param_unit;
            }
            set
            {
                this.m_param_unit = value;
            }
        }

        Color? Icntrl_panel.PanelColor
        {
            set
            {
            }
        }

        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion
        {
            set
            {
            }
        }

        CParamValue Icntrl_panel.ParamValue
        {
            set
            {
            }
        }

        /// <summary>
        /// Always reports GRAPH_BAR, so code holding only the interface can tell this panel type
        /// apart.
        /// </summary>
        CNTRL_PANEL_TYPE Icntrl_panel.PanelType
        {
            get
            {
                return CNTRL_PANEL_TYPE.GRAPH_BAR;
            }
        }

        object Icntrl_panel.CustomTag
        {
            get;set;
        }

        bool Icntrl_panel.UpdateFontPanel
        {
            get;
            set;
        }

        /// <summary>
        /// The bar-drawing code here never reads this list; it is only stored for callers.
        /// </summary>
        public ID_PARAM_NAME[] ListParamName //receives a list of parameters to be graphed
        {
            get;set;
        }

        public event EventHandler PanelClicked;

        OxyPlot.Xamarin.Forms.PlotView m_graph; //plot bar

        /// <summary>
        /// Defines the steps of the x-axis
        /// </summary>
        /// <param name="majorstep_percent">Tick step for x-axis</param>
        /// <param name="minorstep_percent">Minor Tick step for x-axis</param>
        public void XAxisDefinition(double majorstep_percent, double minorstep_percent) //configs axis 
        {
            // Axes[0] is the top value axis, because Msg10CreateGraph_bar adds it first, so the
            // model must already be built when this is called.
            LinearAxis axisX = m_graph.Model.Axes[0] as LinearAxis;
            axisX.MajorStep = majorstep_percent;
            axisX.MinorStep = minorstep_percent;

            m_graph.Model.InvalidatePlot(false); //Don't update data, only the steps changed
        }

        /// <summary>
        /// Changes the fill color of a bar
        /// </summary>
        /// <param name="data_inx">index of the data series</param>
        /// <param name="color">new fill color</param>
        public void DataSetColor(int data_inx, Color color)
        {
            (m_graph.Model.Series[data_inx] as BarSeries).FillColor = AppTheme.ToOxyColor(color);
        }

        /// <summary>
        /// Changes the value of a bar
        /// </summary>
        /// <param name="data_inx">index of the data series</param>
        /// <param name="value">new value</param>
        public void DataSetValue(int data_inx, double value)
        {
            (m_graph.Model.Series[data_inx] as BarSeries).Items[0].Value = value;
        }

        public void UpdateGraph()
        {
            // Passing true makes OxyPlot re-read the series data, which is needed after
            // DataSetValue.
            m_graph.Model.InvalidatePlot(true);
        }

        void Cntrl_panel_graph_SizeChanged(object sender, EventArgs e)
        {
            // The plot view takes the control's full size, and then the plot is rebuilt for the
            // new area.
            m_graph.HeightRequest = Height;
            m_graph.WidthRequest = Width;

            this.UpdateChildrenLayout(); //only updates children 

            m_graph.Model.InvalidatePlot(true); //Refresh Graph elements
        }

        /// <summary>
        /// Builds and installs a fresh PlotModel, replacing any previous one, so earlier bar values
        /// and colours are lost.
        /// </summary>
        void Msg10CreateGraph_bar(int num_series, bool bar_direction_to_right)
        {
            //Create Bar GRAPH
            List<BarSeries> list_bar_series = new List<BarSeries>();

            PlotModel plotModel = new PlotModel();

            if (bar_direction_to_right)
            {
                // OxyThickness is left, top, right, bottom: the 20 on top leaves room for the top
                // axis labels, and the zero side is where the bars start.
                plotModel.PlotMargins = new OxyThickness(0, 20, 5, 5);
            }
            else
            {
                plotModel.PlotMargins = new OxyThickness(5, 20, 0, 5);
            }

            LinearAxis axisX = new LinearAxis();

            axisX.Position = AxisPosition.Top;
            axisX.LabelFormatter = (x) => { return string.Format("{0}", x); };
            axisX.MajorGridlineThickness *= 2;
            axisX.MajorGridlineStyle = LineStyle.Dot;
            axisX.MinorGridlineStyle = LineStyle.Dot;

            axisX.IsZoomEnabled = false;
            axisX.IsPanEnabled = false;

            axisX.Minimum = 0;
            axisX.Maximum = 100;
            // Initial ticks on the 0–100 axis: major every 25 (DEF_MINORSTEP_PERCENT) and minor
            // every 12.5, until XAxisDefinition is called.
            axisX.MajorStep = DEF_MINORSTEP_PERCENT;
            axisX.MinorStep = DEF_MINORSTEP_PERCENT / 2;

            if (bar_direction_to_right)
            {
                axisX.StartPosition = 0.0;
                axisX.EndPosition = 1.0;
            }
            else
            {
                // Swapping the start and end positions mirrors the axis, so 0 is on the right and
                // bars grow leftwards.
                axisX.StartPosition = 1.0;
                axisX.EndPosition = 0.0;
            }

            axisX.Key = "X";

            //Setting graphic color

            axisX.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisX.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisX.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisX.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisX.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisX.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisX.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axisX);

            //Add y-axis dummy
            LinearAxis axisY_dummy = new LinearAxis();

            axisY_dummy.IsAxisVisible = false; //y-axis dummy
            axisY_dummy.IsZoomEnabled = false;
            axisY_dummy.IsPanEnabled = false;

            axisY_dummy.Title = "YDummy";

            plotModel.Axes.Add(axisY_dummy);

            CategoryAxis axisY_cat = new CategoryAxis();

            axisY_cat.Position = AxisPosition.Left;
            // Every BarSeries below binds to this axis through YAxisKey, so renaming the key
            // requires changing both places.
            axisY_cat.Key = "Y0";  //name of yaxis (like a tag)
            axisY_cat.IsZoomEnabled = false;
            axisY_cat.IsPanEnabled = false;

            axisY_cat.AxisTitleDistance = 0;

            //To change use: YAxisKey="Y0" on the graph

            axisY_cat.GapWidth = 0.05;

            axisY_cat.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisY_cat.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisY_cat.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisY_cat.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            // Category label text uses the background colour, unlike the other elements, which use
            // the foreground colour.
            axisY_cat.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            axisY_cat.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axisY_cat.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axisY_cat);

            for (int n = 0; n < num_series; n++)
            {
                BarSeries serieBar = new BarSeries();

                serieBar.YAxisKey = axisY_cat.Key;
                serieBar.StrokeThickness *= 3;

                serieBar.FillColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                serieBar.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
                serieBar.StrokeThickness = 3;

                // Every series starts with a single item, the only one DataSetValue later changes
                // through Items[0].
                serieBar.Items.Add(new BarItem(0, -1));
                list_bar_series.Add(serieBar);
            }

            // Series are added last-first: with three series, Series[0] is the third created and
            // Series[2] the first.
            for (int n = list_bar_series.Count - 1; n>=0; n--)
            {
                plotModel.Series.Add(list_bar_series[n]);
            }

            plotModel.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            
            plotModel.IsLegendVisible = false;

            m_graph.Model = plotModel;
            m_graph.Model.InvalidatePlot(true);
        }
    }
}
