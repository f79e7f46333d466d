/*
 * Draws one or more scrolling time plots stacked vertically in an OxyPlot view.
 * Msg10CreateGraph_linear builds the model in a fixed layout: a time axis at Axes[0], a hidden Y
 * axis at Axes[1], then for each series its own Y axis and one area series, so Series[i] plots on
 * the axis keyed "Y"+i. XAxisDefinition, DataSetColor, DataSetValue and DataResetValue all reach
 * into that layout by index, so they need the model to be built first. DataSetValue and
 * DataResetValue only edit points and the axis view, so the caller must call UpdateGraph
 * afterwards to redraw.
 */
namespace UserSoftware
{
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using Support;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class cntrl_panel_graph_linear : ContentView, Icntrl_panel
    {
        /// <summary>
        /// Msg10CreateGraph_linear does not use this as the axis maximum, because it starts the
        /// time axis at 0..30 s.
        /// </summary>
        public const double DEF_MAXIMUM_SEC = 10.0;
        public const double DEF_MAJORSTEP_SEC = 5.0;
        public const double DEF_MINORSTEP_SEC = 1.0;
        private ID_PARAM_NAME m_param_name;
        private ID_PARAM_UNIT m_param_unit;
        /// <summary>
        /// Once a series goes past this count, DataSetValue drops its 10 oldest points, so after
        /// each call a series holds at most 200.
        /// </summary>
        private const int GRAPH_MAX_POINTS = 200;
        private OxyPlot.Xamarin.Forms.PlotView m_graph;
        public event EventHandler PanelClicked;
        ID_PARAM_NAME Icntrl_panel.ParamName { get => m_param_name; set => m_param_name = value; }
        ID_PARAM_UNIT Icntrl_panel.ParamUnit {
            get => m_param_unit;
            set => m_param_unit = value;
        }
        /// <summary>
        /// These interface setters throw away what they are given, and plotted data arrives only
        /// through DataSetValue.
        /// </summary>
        Color? Icntrl_panel.PanelColor { set {} }
        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion { set {} }
        CParamValue Icntrl_panel.ParamValue { set {} }
        CNTRL_PANEL_TYPE Icntrl_panel.PanelType => CNTRL_PANEL_TYPE.GRAPH_LINEAR;
        object Icntrl_panel.CustomTag { get; set; }
        public ID_PARAM_NAME [] ListParamName { get; set; }
        bool Icntrl_panel.UpdateFontPanel { get; set; }

        /// <summary>
        /// Imposto la scala dei dati sull'asse X
        /// </summary>
        /// <param name="maximum_sec">Valore massimo in secondi</param>
        /// <param name="majorstep_sec">Valore in secondi del MajorStep</param>
        /// <param name="minorstep_sec">Valore in secondi del MinorStep</param>
        public void XAxisDefinition(double maximum_sec, double majorstep_sec, double minorstep_sec)
        {
            TimeSpanAxis x = m_graph.Model.Axes[0] as TimeSpanAxis;
            x.Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(maximum_sec));
            x.MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(majorstep_sec));
            x.MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(minorstep_sec));

            // Passing false redraws with the new scale without re-reading the series points.
            m_graph.Model.InvalidatePlot(false);
        }

        /// <summary>
        /// Definiamo i colori da utilizzare nella serie data_inx.
        /// </summary>
        public void DataSetColor(int data_inx, Xamarin.Forms.Color line_color, Xamarin.Forms.Color fill_color)
        {
            // An index outside the series built by Msg10CreateGraph_linear throws.
            TwoColorAreaSeries serie = m_graph.Model.Series[data_inx] as TwoColorAreaSeries;
            serie.Color = AppTheme.ToOxyColor(line_color);
            // TwoColorAreaSeries uses Color/Fill above its limit and Color2/Fill2 below it, so
            // copying both pairs draws the whole area in one colour.
            serie.Color2 = serie.Color;
            serie.Fill = AppTheme.ToOxyColor(fill_color);
            serie.Fill2 = serie.Fill;
        }
        /// <summary>
        /// Definiamo il nuovo valore da aggiunge alla serie data_inx.
        /// </summary>
        public void DataSetValue(int data_inx, double x_value, double y_value)
        {
            // The area series built by Msg10CreateGraph_linear derive from LineSeries, so this
            // cast reaches their point list.
            LineSeries serie = (m_graph.Model.Series[data_inx] as LineSeries);
            serie.Points.Add(new DataPoint(x_value, y_value));
            // Trimming happens in blocks of 10 rather than one point per add: the 201st point
            // removes points 0 to 9 and leaves 191, so the next trim comes ten additions later.
            if (serie.Points.Count > GRAPH_MAX_POINTS)
            {
                serie.Points.RemoveRange(0, 10);
            }
            // When the new x lies past the visible end, the view moves to a window of width
            // Maximum that ends at x. With Maximum 10 and x 12.5 the view becomes 2.5..12.5.
            // Maximum itself stays the same, so the window width stays fixed.
            LinearAxis x = m_graph.Model.Axes[0] as LinearAxis;
            if (x_value > x.ActualMaximum)
            {
                // Zoom does nothing while IsZoomEnabled is false, which is how the axis is
                // created. The flag is switched on only around this call, so user zooming stays
                // off.
                bool flag_save = x.IsZoomEnabled;
                x.IsZoomEnabled = true;
                x.Zoom(TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(x_value - x.Maximum)), TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(x_value)));
                x.IsZoomEnabled = flag_save;
            }
        }
        /// <summary>
        /// Empties series data_inx and moves the time view back to 0..Maximum. All strips share the
        /// one time axis, so the view change applies to every strip. Like DataSetValue it does not
        /// redraw; UpdateGraph must follow.
        /// </summary>
        public void DataResetValue(int data_inx)
        {
            LineSeries serie = (m_graph.Model.Series[data_inx] as LineSeries);
            serie.Points.Clear();
            LinearAxis x = m_graph.Model.Axes[0] as LinearAxis;
            bool flag_save = x.IsZoomEnabled;
            x.IsZoomEnabled = true;
            x.Zoom(TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0)), TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(x.Maximum)));
            x.IsZoomEnabled = flag_save;
        }

        /// <summary>
        /// Passing true makes OxyPlot re-read the series points, which DataSetValue and
        /// DataResetValue change without redrawing.
        /// </summary>
        public void UpdateGraph()
        {
            m_graph.Model.InvalidatePlot(true);
        }

        //
        // Eventi Gestiti
        //
        private void Cntrl_panel_graph_SizeChanged(object sender, EventArgs e)
        {
            // Copies the panel's new size into the plot view's size requests so it fills the
            // panel, then redraws and lays out the children again.
            m_graph.HeightRequest = this.Height;
            m_graph.WidthRequest = this.Width;
            m_graph.Model.InvalidatePlot(true);
            this.UpdateChildrenLayout();
        }

        //
        // Private Method
        //
        private void Msg10CreateGraph_linear(int num_series)
        {
            LinearAxis x, y;
            TwoColorAreaSeries serie;

            // These labels go into the tap tracker text, where {2} is the X value and {4} the Y
            // value.
            string str_x1 = "epoch", str_y1 = "power";
            PlotModel plot = new PlotModel();

            // effettuiamo il tab-up interno per fare in modo che il testo non sia attaccato ai bordi.
            plot.PlotMargins = new OxyThickness(40, 20, 15, DEF_MAXIMUM_SEC);

            //
            // Definiamo l'asse per la lettura delle registrazioni
            // nel formato HH:mm:ss.
            //
            x = new TimeSpanAxis()
            {
                Position = AxisPosition.Top,
                StringFormat = "hh:mm:ss",
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Minimum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0)),
                Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(30)),
                MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(DEF_MAJORSTEP_SEC)),
                MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(DEF_MINORSTEP_SEC)),
                Key = "X",
                // colore della linea principale dell'asse
                AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                // colore delle linee estreme
                ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                // colore della linee principali
                MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                // colore delle linee minori
                MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                // colore dei numeri sull'asse
                TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                // colore delle linee 'tick'
                TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                // colore del titolo
                TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor)
            };
            x.MajorGridlineThickness *= 2;
            // Because it is added first, this axis becomes Axes[0], which every other method casts
            // by index.
            plot.Axes.Add(x);

            double distanza_asseY = 0.02; // 2% dell'area totale
            // Each strip gets an equal share of the height after 2% gaps between neighbours. For 3
            // series each share is (1 - 0.04) / 3 = 0.32, giving strips 0.68..1.0, 0.34..0.66 and
            // 0..0.32 from top to bottom. With one series the strip fills 0..1.
            double area_totale_per_asse = (1.0 - (distanza_asseY * (num_series - 1))) / num_series;
            double parteasse_corrente = 1.0; // parto dall'alto

            // This axis takes Axes[1], so the axis of strip i sits at Axes[i + 2]; it is hidden
            // and cannot be zoomed or panned.
            y = new LinearAxis()
            {
                IsAxisVisible = false,
                IsZoomEnabled = false,
                IsPanEnabled = false ,
                Title = "YDummy"
            };
            plot.Axes.Add(y);
            // Each pass adds one Y axis keyed "Y0", "Y1" and so on, plus one series bound to it
            // through YAxisKey, so Series[i] draws only inside strip i and the first series is the
            // top strip.
            for (int i = 0; i < num_series; ++i)
            {
                y = new LinearAxis()
                {
                    // solo a sinistra
                    Position = AxisPosition.Left,
                    
                    // limitatori dell'area di affaccio dell'asse
                    EndPosition = parteasse_corrente,
                    StartPosition = parteasse_corrente - area_totale_per_asse,

                    // setta l'asse Y
                    Key = "Y" + i.ToString(),

                    IsZoomEnabled = false,
                    IsPanEnabled = false,

                    // tipo di linea principale e secondaria
                    MajorGridlineStyle = LineStyle.Dot,
                    MinorGridlineStyle = LineStyle.None,

                    // dimensione delle linea per individue le unità di misura, e per sottintendere le suddivisioni minori
                    MajorTickSize = 10,
                    MinorTickSize = 0,

                    // colore della linea principale dell'asse
                    AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),

                    // colore delle linee estreme
                    ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),

                    // colore della linee principali
                    MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                    
                    // colore delle linee minori
                    MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),

                    // colore dei numeri sull'asse
                    TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),

                    // colore delle linee 'tick'
                    TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                    
                    // colore del titolo
                    TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                };

                // definisco la prossima area
                parteasse_corrente -= (area_totale_per_asse + distanza_asseY);

                // spessore delle linee principali x 2.
                y.MajorGridlineThickness *= 2;
                plot.Axes.Add(y);

                //
                // Definizione Serie
                //
                serie = new TwoColorAreaSeries()
                {
                    YAxisKey = y.Key,
                    TrackerFormatString = str_x1 +": {2}\r\n" + str_y1 + ": {4}",

                    // colore delle linee
                    Color = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                    Color2 = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),

                    // colore per riempire lo spazio
                    Fill = AppTheme.ToOxyColor(AppTheme.GraphicForeColor),
                    Fill2 = AppTheme.ToOxyColor(AppTheme.GraphicForeColor)
                };
                plot.Series.Add(serie);
            }

            plot.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            plot.IsLegendVisible = false;

            // The model is assigned only once it is complete and is then invalidated with true, so
            // the finished layout is drawn once. Replacing Model drops the series and points of
            // any earlier build.
            m_graph.Model = plot;
            m_graph.Model.InvalidatePlot(true);
        }
    }
}
