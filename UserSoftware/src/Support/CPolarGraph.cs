/*
 * Draws a polar plot of (angle, module) samples on an OxyPlot view. It shows the current loop, a
 * chosen number of faded earlier loops, up to a fixed number of arrows pointing at chosen angles,
 * and up to a fixed number of filled circular segments. The constructor builds every series and
 * annotation once, and later methods reach them by position. Series 0 to m_maximum_last_loops-1
 * hold earlier loops, oldest first; the next is the current loop, then one hidden series per arrow
 * slot and per segment slot. Annotations hold the arrow slots first, then the segment slots.
 * AddValue feeds samples and shifts loops back when m_circle.AddValue returns true, every rescale
 * of the module axis (Axes[1]) stretches arrows and segments to the new maximum, and arrows and
 * segments are found again by the key stored in their Tag.
 */
namespace Support
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using OxyPlot;
    using OxyPlot.Annotations;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using OxyPlot.Xamarin.Forms;

    public class CPolarGraph
    {
        /// <summary>
        /// Title of the magnitude axis, which carries the module of each sample.
        /// </summary>
        private const string AXIS_NAME_MODULE = "module";
        //----------------
        private PlotView m_control;
        //----------------
        private OxyColor m_color_curr_loop;
        /// <summary>
        /// Number of earlier-loop series created; it is also the index of the current-loop series,
        /// since the earlier loops come first.
        /// </summary>
        private int m_maximum_last_loops;
        /// <summary>
        /// Number of arrow slots (one hidden series plus one ArrowAnnotation each) created up
        /// front.
        /// </summary>
        private int m_maximum_line_arrows;
        /// <summary>
        /// Number of segment slots (one hidden series plus one PolygonAnnotation each) created up
        /// front.
        /// </summary>
        private int m_maximum_circular_segments;
        /// <summary>
        /// When true, RefreshGraph rescales the module axis from the tracked max/min of the shown
        /// loops.
        /// </summary>
        private bool m_automatic_axis_scale;
        /// <summary>
        /// Lower bound for the automatic scale, applied before its 10% margin is added.
        /// </summary>
        private double m_minimum_axis_scale;
        private bool m_automatic_plot_update;
        //----------------
        private int m_number_last_loops;
        /// <summary>
        /// Arrow slots in use; the next new arrow takes annotation index m_number_line_arrows. Only
        /// ArrowValue_Clear resets it.
        /// </summary>
        private int m_number_line_arrows;
        /// <summary>
        /// Segment slots in use; no method here releases them.
        /// </summary>
        private int m_number_circular_segments;
        //----------------
        private struct LOOP_DATA
        {
            /// <summary>
            /// Largest module seen in a loop; it starts at 0, so it never drops below 0.
            /// </summary>
            public double max;
            /// <summary>
            /// Smallest module seen; it starts at 0, so only negative modules change it.
            /// </summary>
            public double min;
        }
        /// <summary>
        /// Max/min of the loop being drawn; it is moved into m_list_loop_data and reset when a loop
        /// completes.
        /// </summary>
        private LOOP_DATA m_curr_loop_data;
        /// <summary>
        /// One entry per earlier loop. Only the first m_number_last_loops entries are updated, and
        /// entry m_number_last_loops-1 is the most recently completed loop.
        /// </summary>
        private List<LOOP_DATA> m_list_loop_data = new List<LOOP_DATA>();

        private struct CIRCULAR_SEGMENT_DATA
        {
            /// <summary>
            /// Key of the segment in this slot, equal to the Tag of its series and annotation.
            /// </summary>
            public string key;
            /// <summary>
            /// Radius as a fraction of the axis maximum; 80 passed to CircularSegment_Add is stored
            /// as 0.8.
            /// </summary>
            public double module_perc;
        }
        /// <summary>
        /// Parallel to the segment slots: entry i belongs to annotation m_maximum_line_arrows + i.
        /// </summary>
        private List<CIRCULAR_SEGMENT_DATA> m_list_circular_segment_data = new List<CIRCULAR_SEGMENT_DATA>();

        /// <summary>
        /// AddValue shifts the loops each time this helper's AddValue returns true.
        /// </summary>
        private CCircleHelper m_circle = new CCircleHelper(1);

        /// <summary>
        /// Builds the whole model with every slot already present, so later calls only show, hide,
        /// recolor or refill series and annotations; their number is fixed after this.
        /// </summary>
        public CPolarGraph(PlotView control, string name, OxyColor color_curr_loop, int maximum_last_loops, int maximum_line_arrows, int maximum_circular_segments, bool automatic_axis_scale, double minimum_axis_scale = 0)
        {
            //------------
            // Initialize
            //------------
            this.m_control = control;
            //--
            this.m_maximum_last_loops = maximum_last_loops;
            this.m_maximum_line_arrows = maximum_line_arrows;
            this.m_maximum_circular_segments = maximum_circular_segments;
            this.m_color_curr_loop = color_curr_loop;
            this.m_automatic_axis_scale = automatic_axis_scale;
            this.m_minimum_axis_scale = minimum_axis_scale;
            //--
            this.m_number_last_loops = 0;
            this.m_number_line_arrows = 0;
            this.m_number_circular_segments = 0;
            //------------
            // Create Plot Model
            //------------
            var pm = new PlotModel
            {
                Title = "Polar plot",
                TitleFontSize = 12,
                PlotType = PlotType.Polar,
                PlotAreaBorderThickness = new OxyThickness(0),
                PlotMargins = new OxyThickness(60, 20, 4, 40),
            };

            // Angle axis over 0..360 with a gridline every 15 degrees; StartAngle 90 with EndAngle
            // 90-360 puts 0 at 90 and sweeps one full turn in the decreasing direction.
            pm.Axes.Add(new AngleAxis
            {
                Title = "angle",
                Minimum = 0,
                Maximum = 360,
                MajorStep = 15,
                MinorStep = 15,
                StartAngle = 90,
                EndAngle = 90 - 360,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
            });
            
            // Added second, so the methods below fetch it as Axes[1]; its minimum stays 0.
            MagnitudeAxis mag_axis = new MagnitudeAxis
            {
                Title = AXIS_NAME_MODULE,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Solid,
                Minimum = 0,
            };
            pm.Axes.Add(mag_axis);

            //------------
            // Add last loop series
            //------------
            LineSeries s;
            LOOP_DATA ld;
            // In a LineSeries tracker, {0} is the title, {2} the X value and {4} the Y value;
            // points are stored as (module, angle), so X is the module and Y the angle.
            string text_format = "{0}\r\nModule: {2:0.00}\r\nAngle: {4:0.0}";
            // Earlier-loop series stay hidden until SetLastLoops shows them; i = 0 is titled "loop
            // -m_maximum_last_loops" and is the oldest, and i = m_maximum_last_loops-1 is the
            // previous loop.
            for (int i = 0; i < this.m_maximum_last_loops; i++)
            {
                s = new LineSeries()
                {
                    Title = name + " (loop -" + (this.m_maximum_last_loops - i) + ")",
                    TrackerFormatString = text_format,
                    IsVisible = false,
                    InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline,
                };
                pm.Series.Add(s);

                ld = new LOOP_DATA();
                ld.max = 0;
                ld.min = 0;
                m_list_loop_data.Add(ld);
            }

            //------------
            // Add current loop series
            //------------
            s = new LineSeries()
            {
                Title = name,
                TrackerFormatString = text_format,
                Color = this.m_color_curr_loop,
                InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline,
            };
            // The current loop is drawn 1.5 times thicker, in the caller's color; SetLastLoops
            // derives the faded colors of earlier loops from this color.
            s.StrokeThickness *= 1.5;
            pm.Series.Add(s);

            ld = new LOOP_DATA();
            ld.max = 0;
            ld.min = 0;
            m_curr_loop_data = ld;

            //------------
            // Add annotation & series to show arrow
            //------------
            for (int i = 0; i < m_maximum_line_arrows; i++)
            {
                //--
                s = new LineSeries()
                {
                    Title = "Arrow" + i,
                    Color = pm.GetDefaultColor(),
                    IsVisible = false,
                    Tag = string.Empty,
                };
                // Each arrow slot has a hidden, thicker series carrying the name, key and color
                // (the next default palette color), plus an arrow from the center sharing that
                // color; both start untagged.
                s.StrokeThickness *= 2;
                pm.Series.Add(s);
                //--
                ArrowAnnotation a = new ArrowAnnotation()
                {
                    StartPoint = new DataPoint(0, 0),
                    EndPoint = new DataPoint(0, 0),
                    Color = s.Color,
                    StrokeThickness = s.StrokeThickness,
                    Veeness = 1,
                    Tag = string.Empty,
                };
                // Arrow head at half its default size.
                a.HeadLength *= 0.5;
                a.HeadWidth *= 0.5;
                pm.Annotations.Add(a);
            }

            //------------
            // Add annotation & series to show circular segment
            //------------
            for (int i = 0; i < m_maximum_circular_segments; i++)
            {
                //--
                s = new LineSeries()
                {
                    Title = "Circular Segment " + i,
                    Color = pm.GetDefaultColor(),
                    IsVisible = false,
                    Tag = string.Empty,
                };
                // Segment slot series; its polygon is drawn below the axes, so gridlines stay
                // visible over the fill.
                pm.Series.Add(s);
                //--
                PolygonAnnotation a = new PolygonAnnotation()
                {
                    Layer = AnnotationLayer.BelowAxes,
                    Fill = s.Color,
                    Stroke = s.Color,
                    StrokeThickness = s.StrokeThickness,
                    Tag = string.Empty,
                };
                pm.Annotations.Add(a);
                //--
                CIRCULAR_SEGMENT_DATA csd;
                csd = new CIRCULAR_SEGMENT_DATA();
                csd.key = "";
                csd.module_perc = 0;
                m_list_circular_segment_data.Add(csd);
            }

            pm.IsLegendVisible = false;

            // The model must be attached before SetLastLoops runs, because that method reaches the
            // series through m_control.Model.
            m_control.Model = pm;

            //--
            SetLastLoops(m_number_last_loops);
        }

        /// <summary>
        /// InvalidatePlot(false) redraws without re-reading series data.
        /// </summary>
        public void SetLegend(string legend)
        {
            m_control.Model.Title = legend;
            m_control.Model.InvalidatePlot(false);
        }

        /// <summary>
        /// Sets the module axis to 0..axis_scale, then moves arrow ends and segment arcs to the new
        /// maximum.
        /// </summary>
        public void SetAxisScale(double axis_scale)
        {
            MagnitudeAxis mag_axis = m_control.Model.Axes[1] as MagnitudeAxis;
            if (mag_axis != null)
            {
                // IsZoomEnabled is turned on only for this call and then restored, so the user's
                // zoom setting is kept. The adjust methods below read ActualMaximum, so they must
                // run after the zoom.
                bool b = mag_axis.IsZoomEnabled;
                mag_axis.IsZoomEnabled = true;
                mag_axis.Zoom(0, axis_scale);
                mag_axis.IsZoomEnabled = b;
            }

            //--
            ArrowValue_AdjustMax();
            CircularSegment_AdjustMax();

            //--
            m_control.Model.InvalidatePlot(false);
        }

        /// <summary>
        /// Chooses how many earlier loops are shown (0 to m_maximum_last_loops) and empties all
        /// loop series, the current loop included.
        /// </summary>
        public void SetLastLoops(int number_last_loops)
        {
            // Out-of-range counts throw before any state changes.
            if( (number_last_loops < 0) || (number_last_loops > m_maximum_last_loops))
            {
                throw new Exception(string.Format("Invalid number of last loops ({0} .. {1}), requested last loops {2}", 0, m_maximum_last_loops, number_last_loops));
            }

            m_number_last_loops = number_last_loops;

            int reference_series_index = m_maximum_last_loops;
            // With 5 loops kept and 2 requested, series 3 and 4 are shown and series 0..2 stay
            // hidden.
            int first_series_index_to_act = reference_series_index - m_number_last_loops;

            //--
            int last_series_index_to_clear = reference_series_index - m_maximum_last_loops;
            // last_series_index_to_clear is always 0, so every loop series loses its points and is
            // hidden; m_list_loop_data and m_curr_loop_data keep their values.
            for (int i = reference_series_index; i >= last_series_index_to_clear; i--)
            {
                LineSeries serie = m_control.Model.Series[i] as LineSeries;
                serie.Points.Clear();
                serie.IsVisible = false;
            }

            //--
            OxyColor color_ref = (m_control.Model.Series[reference_series_index] as LineSeries).Color;
            for (int i = reference_series_index - 1; i >= first_series_index_to_act; i--)
            {
                // Alpha falls with age in integer math: with 3 loops kept and A = 255, series 2, 1
                // and 0 get 153, 102 and 51, while the current loop keeps full A.
                OxyColor color = OxyColor.FromArgb((byte)(color_ref.A * (i + 1) / (m_maximum_last_loops + 2)), color_ref.R, color_ref.G, color_ref.B);

                LineSeries serie = m_control.Model.Series[i] as LineSeries;
                serie.Color = color;
                serie.IsVisible = true;
            }

            (m_control.Model.Series[reference_series_index] as LineSeries).IsVisible = true;

            //--
            m_control.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Appends one sample to the current loop, updates that loop's max/min, and shifts all
        /// loops back by one when m_circle.AddValue returns true.
        /// </summary>
        public void AddValue(double angle_deg, double module)
        {
            lock (this)
            {
                int reference_series_index = m_maximum_last_loops;
                int first_series_index_to_act = reference_series_index - this.m_number_last_loops;

                // Truncating division keeps the sign. For 725, n is 2 and the angle becomes 5; for
                // -30, n is 0 and the next step lifts -30 to 330, so the result lies in 0..360.
                int n = (int)(angle_deg / 360.0);
                angle_deg = angle_deg - (n * 360.0);
                if (angle_deg < 0.0)
                    angle_deg = angle_deg + 360.0;

                LineSeries serie_curr_loop = m_control.Model.Series[reference_series_index] as LineSeries;
                serie_curr_loop.Points.Add(new DataPoint(module, angle_deg));

                if (module > m_curr_loop_data.max)
                    m_curr_loop_data.max = module;

                if (module < m_curr_loop_data.min)
                    m_curr_loop_data.min = module;

                // The sample is already in the current series at this point, so it also ends the
                // loop being closed.
                if (m_circle.AddValue((decimal)angle_deg, (decimal)module))
                {
                    // Runs from the oldest shown series upward: each takes a copy of the points of
                    // the series above it. The oldest shown loop is dropped and the current loop
                    // becomes the previous one; with 0 loops shown the body never runs.
                    for (int i = first_series_index_to_act; i != reference_series_index; i++)
                    {
                        LineSeries serie_loop_x = m_control.Model.Series[i + 1] as LineSeries;

                        LineSeries serie_loop_x_1 = m_control.Model.Series[i] as LineSeries;
                        serie_loop_x_1.Points.Clear();
                        serie_loop_x_1.Points.AddRange(serie_loop_x.Points);
                    }

                    // The new loop starts with the sample that closed the previous one, so the two
                    // curves join.
                    serie_curr_loop.Points.Clear();
                    serie_curr_loop.Points.Add(new DataPoint(module, angle_deg));


                    // Loop statistics shift the same way, entry i-1 taking entry i, and the
                    // finished loop's max/min go into entry m_number_last_loops-1; higher entries
                    // are not touched.
                    if (m_number_last_loops > 0)
                    {
                        for (int i = 1; i <= (m_number_last_loops - 1); i++)
                        {
                            LOOP_DATA ld_loopx = m_list_loop_data[i];
                            LOOP_DATA ld_loopx_1 = m_list_loop_data[i - 1];
                            ld_loopx_1.max = ld_loopx.max;
                            ld_loopx_1.min = ld_loopx.min;
                            m_list_loop_data[i - 1] = ld_loopx_1;
                        }

                        LOOP_DATA last_loop_reference = m_list_loop_data[m_number_last_loops - 1];
                        last_loop_reference.max = m_curr_loop_data.max;
                        last_loop_reference.min = m_curr_loop_data.min;
                        m_list_loop_data[m_number_last_loops - 1] = last_loop_reference;
                    }

                    // Reset to 0 rather than to the current module, so the new loop's max stays at
                    // or above 0 and its min at or below 0.
                    m_curr_loop_data.max = 0;
                    m_curr_loop_data.min = 0;
                }
            }
        }

        /// <summary>
        /// Counts back from the current loop: 0 is the current loop, 1 the previous one, and so on;
        /// no range check is made.
        /// </summary>
        public LineSeries Loop_GetLineSeries(int inx_loop_serie)
        {
            lock (this)
            {
                int reference_series_index = m_maximum_last_loops;

                //--
                int index = reference_series_index - inx_loop_serie;

                return m_control.Model.Series[index] as LineSeries;
            }
        }

        /// <summary>
        /// Always redraws with a data update; only with automatic scaling does it also rescale the
        /// module axis.
        /// </summary>
        public void RefreshGraph()
        {
            if (m_automatic_axis_scale)
            {
                double max_abs = 0;
                double max_value;

                for (int i = 0; i < this.m_number_last_loops; i++)
                {
                    LOOP_DATA ld_loopx = m_list_loop_data[i];
                    max_value = Math.Max(Math.Abs(ld_loopx.max), Math.Abs(ld_loopx.min));
                    max_abs = Math.Max(max_abs, max_value);
                }

                max_value = Math.Max(Math.Abs(m_curr_loop_data.max), Math.Abs(m_curr_loop_data.min));
                max_abs = Math.Max(max_abs, max_value);

                // The scale is the largest absolute max/min of the shown and current loops, raised
                // to at least m_minimum_axis_scale, then given 10% margin. With max 8, min -2 and
                // minimum 5, this gives 8 and then 8.8.
                max_abs = max_abs < m_minimum_axis_scale ? m_minimum_axis_scale : max_abs;
                max_abs = 1.1 * max_abs;
                SetAxisScale(max_abs);
            }

            m_control.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Empties every loop series, the current one included; visibility, colors and max/min
        /// statistics are left unchanged.
        /// </summary>
        public void ClearValues()
        {
            lock (this)
            {
                int reference_series_index = m_maximum_last_loops;
                // first_series_index_to_act is always 0 here.
                int first_series_index_to_act = reference_series_index - m_maximum_last_loops;


                //--
                for (int i = reference_series_index; i >= first_series_index_to_act; i--)
                {
                    (m_control.Model.Series[i] as LineSeries).Points.Clear();
                }

                m_control.Model.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Zooms the module axis to the current and shown earlier loops plus a 5% margin, then
        /// re-fits arrows and segments.
        /// </summary>
        public void ZoomFitToData()
        {
            lock (this)
            {
                LineSeries serie;

                int reference_series_index = m_maximum_last_loops;
                int first_series_index_to_act = reference_series_index - this.m_number_last_loops;

                //--
                double min = 0.0;
                double max = 0.0;

                for (int i = reference_series_index; i >= first_series_index_to_act; i--)
                {
                    serie = m_control.Model.Series[i] as LineSeries;

                    // The bound Count - 1 leaves out the last point of each series.
                    for (int j = 0; j < serie.Points.Count - 1; j++)
                    {
                        // min starts at 0 and only absolute values are compared, so it stays 0 and
                        // the zoom always starts at the center.
                        min = Math.Min(min, Math.Abs(serie.Points[j].X));
                        max = Math.Max(max, Math.Abs(serie.Points[j].X));
                    }
                }

                if (min < 0)
                {
                    min = 0;
                }

                // With no data or all-zero modules the range is 0..0; max is raised to 1 so the
                // axis has a span.
                if (min == max)
                {
                    max++;
                }

                //--
                double dif = (Math.Abs(max - min) * 0.05);
                // With min 0, the margin is 5% of max: 10 becomes 10.5, and 1 becomes 1.05.
                max = max + dif;

                //--
                MagnitudeAxis mag_axis = m_control.Model.Axes[1] as MagnitudeAxis;
                if (mag_axis != null)
                {
                    bool b = mag_axis.IsZoomEnabled;
                    mag_axis.IsZoomEnabled = true;
                    mag_axis.Zoom(min, max);
                    mag_axis.IsZoomEnabled = b;
                }

                //--
                ArrowValue_AdjustMax();
                CircularSegment_AdjustMax();

                //--
                m_control.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Shrinks the module axis to 0..90% of its current maximum, so 10 becomes 9, and re-fits
        /// arrows and segments.
        /// </summary>
        public void ZoomIn()
        {
            lock (this)
            {
                //--
                PlotView pm = m_control;
                MagnitudeAxis mag_axis = pm.Model.Axes[1] as MagnitudeAxis;
                if (mag_axis == null)
                    return;

                //--
                double min = 0.0;
                double max = mag_axis.ActualMaximum * 0.9;

                //--
                if (mag_axis != null)
                {
                    bool b = mag_axis.IsZoomEnabled;
                    mag_axis.IsZoomEnabled = true;
                    mag_axis.Zoom(min, max);
                    mag_axis.IsZoomEnabled = b;
                }

                //--
                ArrowValue_AdjustMax();
                CircularSegment_AdjustMax();

                //--
                pm.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Grows the axis to 110%, so 10 becomes 11; ZoomIn followed by ZoomOut gives 9.9, not 10.
        /// </summary>
        public void ZoomOut()
        {
            lock (this)
            {
                //--
                PlotView pm = m_control;
                MagnitudeAxis mag_axis = pm.Model.Axes[1] as MagnitudeAxis;
                if (mag_axis == null)
                    return;

                //--
                double min = 0.0;
                double max = mag_axis.ActualMaximum * 1.1;

                //--
                if (mag_axis != null)
                {
                    bool b = mag_axis.IsZoomEnabled;
                    mag_axis.IsZoomEnabled = true;
                    mag_axis.Zoom(min, max);
                    mag_axis.IsZoomEnabled = b;
                }

                //--
                ArrowValue_AdjustMax();
                CircularSegment_AdjustMax();

                //--
                pm.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Arrows collapse to the center and lose their keys, and the next new arrow starts again
        /// at slot 0.
        /// </summary>
        public void ArrowValue_Clear()
        {
            lock (this)
            {
                PlotView pm = m_control;
                // Covers every series after the current loop, so the circular segment series are
                // hidden and untagged too, while their polygons keep their tags.
                for (int i = m_maximum_last_loops + 1; i < pm.Model.Series.Count; i++)
                {
                    LineSeries s = pm.Model.Series[i] as LineSeries;
                    s.IsVisible = false;
                    s.Tag = string.Empty;
                }

                //--
                for (int i = 0; i < m_maximum_line_arrows; i++)
                {
                    ArrowAnnotation a = pm.Model.Annotations[i] as ArrowAnnotation;
                    a.EndPoint = new DataPoint(0, 0);
                    a.Tag = string.Empty;
                }

                //--
                m_number_line_arrows = 0;

                //--
                pm.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// True only when the first annotation whose Tag equals key is an arrow.
        /// </summary>
        public bool ArrowValue_IsAdded(string key)
        {
            lock (this)
            {
                return (m_control.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as ArrowAnnotation) != null;
            }
        }

        /// <summary>
        /// A known key is shown again and optionally recolored, and a new key takes the next free
        /// slot. Passing OxyColors.Automatic keeps the palette color the slot got at construction.
        /// </summary>
        public void ArrowValue_Add(string key, string name, OxyColor color)
        {
            lock (this)
            {
                PlotView pm = m_control;

                bool use_automatic_color = color.IsAutomatic();

                ArrowAnnotation a = pm.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as ArrowAnnotation;
                LineSeries s = pm.Model.Series.FirstOrDefault(ms => (string)ms.Tag == key) as LineSeries;

                // Both the annotation and the series must carry the key; otherwise a new slot is
                // taken.
                if ((a != null) && (s != null))
                {
                    s.IsVisible = true;
                    if (use_automatic_color == false)
                        s.Color = color;

                    if (use_automatic_color == false)
                        a.Color = color;

                    if (use_automatic_color == false)
                        a.TextColor = color;

                    return;
                }

                // Arrow slot k is series m_maximum_last_loops + 1 + k and annotation k; this
                // requires fewer than m_maximum_line_arrows slots to be in use.
                int inx_serie = m_maximum_last_loops + 1 + m_number_line_arrows;
                int inx_annotation = m_number_line_arrows;

                a = pm.Model.Annotations[inx_annotation] as ArrowAnnotation;
                s = pm.Model.Series[inx_serie] as LineSeries;

                s.Title = name;
                s.IsVisible = true;
                s.Tag = key;

                if (use_automatic_color == false)
                    s.Color = color;

                a.Tag = key;

                if (use_automatic_color == false)
                    a.Color = color;

                if (use_automatic_color == false)
                    a.TextColor = color;

                //--
                m_number_line_arrows++;
            }
        }

        /// <summary>
        /// Points the arrow for key from the center to the edge at angle_deg. The angle is not
        /// wrapped, unknown keys do nothing, and no redraw is requested, so the change shows at the
        /// next invalidate.
        /// </summary>
        public void ArrowValue_SetValue(string key, double angle_deg)
        {
            lock (this)
            {
                PlotView pm = m_control;
                MagnitudeAxis mag_axis = pm.Model.Axes[1] as MagnitudeAxis;
                ArrowAnnotation a = pm.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as ArrowAnnotation;

                if ((mag_axis != null) && (a != null))
                {
                    // The end radius is the current axis maximum; ArrowValue_AdjustMax keeps it
                    // there after each rescale.
                    a.EndPoint = new DataPoint(mag_axis.ActualMaximum, angle_deg);
                }
            }
        }

        /// <summary>
        /// inx_arrow_serie is the slot number, in order of first ArrowValue_Add since the last
        /// clear.
        /// </summary>
        public LineSeries ArrowValue_GetLineSeries(int inx_arrow_serie)
        {
            lock (this)
            {
                int index = m_maximum_last_loops + 1 + inx_arrow_serie;
                return m_control.Model.Series[index] as LineSeries;
            }
        }

        /// <summary>
        /// True only when the first annotation whose Tag equals key is a polygon.
        /// </summary>
        public bool CircularSegment_IsAdded(string key)
        {
            lock (this)
            {
                return (m_control.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as PolygonAnnotation) != null;
            }
        }

        /// <summary>
        /// A known key only gets new visibility and colors, keeping its angles and module_perc; a
        /// new key fills the next segment slot and builds its outline.
        /// </summary>
        public void CircularSegment_Add(string key, string name, bool legend_visible, OxyColor borde_color, OxyColor fill_color, double init_angle_deg, double end_angle_deg, double module_perc)
        {
            lock (this)
            {
                PlotView pm = m_control;
                PolygonAnnotation a = pm.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as PolygonAnnotation;
                LineSeries s = pm.Model.Series.FirstOrDefault(ms => (string)ms.Tag == key) as LineSeries;

            //--
                if ((a != null) && (s != null))
                {
                    s.IsVisible = legend_visible;
                    s.Color = fill_color;
                    a.Fill = fill_color;
                    a.Stroke = borde_color;
                    a.TextColor = borde_color;

                    return;
                }

            //--
                int inx_serie = m_maximum_last_loops + m_maximum_line_arrows + 1 + m_number_circular_segments;
                // Segment slot k is series m_maximum_last_loops + m_maximum_line_arrows + 1 + k
                // and annotation m_maximum_line_arrows + k.
                int inx_annotation = m_maximum_line_arrows + m_number_circular_segments;

                a = pm.Model.Annotations[inx_annotation] as PolygonAnnotation;
                s = pm.Model.Series[inx_serie] as LineSeries;

                s.Title = name;
                s.IsVisible = legend_visible;
                s.Tag = key;
                s.Color = fill_color;

                a.Tag = key;
                a.Fill = fill_color;
                a.Stroke = borde_color;
                a.TextColor = borde_color;

                CIRCULAR_SEGMENT_DATA csd = m_list_circular_segment_data[m_number_circular_segments];
                csd.key = key;
                // Converts percent to a fraction, so 80 becomes 0.8.
                csd.module_perc = module_perc / 100.0;
                m_list_circular_segment_data[m_number_circular_segments] = csd;

            //--
                a.Points.Add(new DataPoint(0, 0));
                // The outline is the center, one point per whole degree from init_angle_deg up to
                // end_angle_deg, then end_angle_deg itself; 10 to 12.5 gives center, 10, 11, 12,
                // 12.5. All points start at radius 0 and only move out when
                // CircularSegment_AdjustMax runs from SetAxisScale, ZoomFitToData, ZoomIn or
                // ZoomOut.
                for (double angle = init_angle_deg; angle <= end_angle_deg; angle = angle + 1)
                {
                    a.Points.Add(new DataPoint(0, angle));
                }
                a.Points.Add(new DataPoint(0, end_angle_deg));

            //--
                m_number_circular_segments++;
            }
        }

        /// <summary>
        /// Recolors an existing segment; unknown keys are ignored.
        /// </summary>
        public void CircularSegment_SetColor(string key, OxyColor borde_color, OxyColor fill_color)
        {
            lock (this)
            {
                PlotView pm = m_control;
                PolygonAnnotation a = pm.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as PolygonAnnotation;
                LineSeries s = pm.Model.Series.FirstOrDefault(ms => (string)ms.Tag == key) as LineSeries;

                if ((a != null) && (s != null))
                {
                    s.Color = fill_color;
                    a.Fill = fill_color;
                    a.Stroke = borde_color;
                    a.TextColor = borde_color;

                    return;
                }
            }
        }

        //-------------
        // P R I V A T E S
        //-------------
        void ArrowValue_AdjustMax()
        {
            // Moves each used arrow end to the current axis maximum at its own angle; it reads
            // ActualMaximum, so it must follow the zoom.
            PlotView pm = m_control;
            MagnitudeAxis mag_axis = pm.Model.Axes[1] as MagnitudeAxis;

            for (int i = 0; i < m_number_line_arrows; i++)
            {
                int index = i;

                // Arrow slots are the first annotations, so slot i is annotation i.
                ArrowAnnotation a = pm.Model.Annotations[index] as ArrowAnnotation;
                DataPoint dp = a.EndPoint;
                dp = new DataPoint(mag_axis.ActualMaximum, dp.Y);
                a.EndPoint = dp;
            }
        }

        void CircularSegment_AdjustMax()
        {
            // Sets the radius of each used segment to module_perc times the axis maximum.
            PlotView pm = m_control;
            MagnitudeAxis mag_axis = pm.Model.Axes[1] as MagnitudeAxis;

            for (int i = 0; i < m_number_circular_segments; i++)
            {
                int index = m_maximum_line_arrows + i;

                PolygonAnnotation a = pm.Model.Annotations[index] as PolygonAnnotation;
                // Points 0 and Count-1 are skipped, so the center and the end_angle_deg point stay
                // at radius 0. The whole-degree arc points move out: with module_perc 0.8 and
                // maximum 10, they go to radius 8.
                for (int j = 1; j < (a.Points.Count - 1); j++)
                {
                    DataPoint dp = a.Points[j];
                    dp = new DataPoint(m_list_circular_segment_data[i].module_perc * mag_axis.ActualMaximum, dp.Y);
                    a.Points[j] = dp;
                }
            }
        }
    }
}
