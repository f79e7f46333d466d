/*
 * Draws a live polar trace of module against angle on an OxyPlot PlotView, keeping the current
 * loop plus a configurable number of earlier loops, with optional direction arrows and filled
 * circular sectors. The constructor pre-creates every series and annotation up front, and the
 * public methods only show, hide, retag or refill these fixed slots by index. AddValue feeds
 * samples into the current-loop series and, when the circle helper signals, shifts each stored
 * loop one slot older and records its module extremes. RefreshGraph and the zoom methods rescale
 * the magnitude axis and then stretch arrows and sectors to the new outer radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.WindowsForms;
using OxyPlot.Series;

namespace Support
{
    /// <summary>
    /// Series layout by index: 0..maxLast-1 are earlier loops (0 oldest), maxLast is the current
    /// loop, then maxArrows arrow legend series, then maxSegments segment legend series.
    /// Annotations: 0..maxArrows-1 are ArrowAnnotations, followed by the PolygonAnnotations of the
    /// segments. Axes[0] is the angle axis and Axes[1] the magnitude axis, which every method looks
    /// up by position.
    /// </summary>
    public class CPolarGraph
    {
        private const string AXIS_NAME_MODULE = "module";

        // **********************************
        // graph
        // **********************************
        private PlotView m_control;
        /// <summary>
        /// Color of the current-loop trace; SetLastLoops reads it back from the series to derive
        /// the faded colors of the older loops.
        /// </summary>
        private OxyColor m_color_curr_loop;
        /// <summary>
        /// Fixed slot capacities chosen at construction; they set the index offsets used throughout
        /// and cannot change afterwards.
        /// </summary>
        private int m_maximum_last_loops;
        private int m_maximum_line_arrows;
        private int m_maximum_circular_segments;
        private bool m_automatic_plot_update;
        /// <summary>
        /// Slots in use, each between 0 and its maximum; the arrow and segment counts only grow
        /// until a clear.
        /// </summary>
        private int m_number_last_loops;
        private int m_number_line_arrows;
        private int m_number_circular_segments;
        /// <summary>
        /// When set, RefreshGraph rescales the magnitude axis from the loop extremes, never going
        /// below m_minimum_axis_scale.
        /// </summary>
        private bool m_automatic_axis_scale;
        private double m_minimum_axis_scale;

        // **********************************
        // last loops
        // **********************************
        private List<LOOP_DATA> m_list_loop_data = new List<LOOP_DATA>();
        /// <summary>
        /// Running module extremes of the current loop; both start at 0, so max is never below 0
        /// and min never above 0.
        /// </summary>
        private LOOP_DATA m_curr_loop_data;
        /// <summary>
        /// One entry per segment slot, in the same order as the polygon annotations, so entry i
        /// belongs to annotation m_maximum_line_arrows + i.
        /// </summary>
        private List<CIRCULAR_SEGMENT_DATA> m_list_circular_segment_data = new List<CIRCULAR_SEGMENT_DATA>();
        /// <summary>
        /// AddValue treats a true result from this helper's AddValue as the moment to roll the
        /// current loop into history.
        /// </summary>
        private CCircleHelper m_circle = new CCircleHelper(1);

        // **********************************
        // constructor
        // **********************************
        public CPolarGraph(PlotView control, string name, OxyColor color_curr_loop, int maximum_last_loops, int maximum_line_arrows, int maximum_circular_segments, bool automatic_axis_scale, double minimum_axis_scale = 0)
        {
            m_control = control;
            m_maximum_last_loops = maximum_last_loops;
            m_maximum_line_arrows = maximum_line_arrows;
            m_maximum_circular_segments = maximum_circular_segments;
            m_color_curr_loop = color_curr_loop;
            m_automatic_axis_scale = automatic_axis_scale;
            m_minimum_axis_scale = minimum_axis_scale;

            // Zero last loops, arrows and segments in use to start; the constructor ends by
            // applying SetLastLoops with this zero.
            m_number_last_loops = 0;
            m_number_line_arrows = 0;
            m_number_circular_segments = 0;

            // **********************************
            // plot model
            // **********************************
            PlotModel model = new PlotModel
            {
                Title = "Polar plot",
                TitleFontSize = 12,
                PlotType = PlotType.Polar,
                PlotAreaBorderThickness = new OxyThickness(0),
                PlotMargins = new OxyThickness(60, 20, 4, 40)
            };

            // StartAngle 90 with EndAngle -270 puts 0 degrees at the top and makes angles grow
            // clockwise over the full 0..360 range.
            AngleAxis plotmodel_axis_angle = new AngleAxis
            {
                Title = "angle",
                Minimum = 0,
                Maximum = 360,
                MajorStep = 15,
                MinorStep = 15,
                StartAngle = 90,
                EndAngle = -270,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None
            };
            model.Axes.Add(plotmodel_axis_angle);

            // Minimum 0 keeps the centre at zero module; the maximum is later set by zooming and
            // is what arrows and sectors stretch to.
            MagnitudeAxis plotmodel_axis_magnitude = new MagnitudeAxis
            {
                Title = CPolarGraph.AXIS_NAME_MODULE,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Solid,
                Minimum = 0
            };
            model.Axes.Add(plotmodel_axis_magnitude);

            // **********************************
            // add series
            // **********************************
            LineSeries plotmodel_line;
            LOOP_DATA loopdata;
            // In a polar LineSeries the X value is the module and Y is the angle, so {2} shows the
            // module and {4} the angle.
            string tracker_string = "{0}\r\n" + SupportMsgLocale.CPolarGraph_TrackerFormatString_Module + ": {2:0.00}\r\n" + SupportMsgLocale.CPolarGraph_TrackerFormatString_Angle + ": {4:0.0}";

            // last loops
            for (int i = 0; i < m_maximum_last_loops; i++)
            {
                // Titles count back from the newest, e.g. with 3 last loops index 0 is "loop -3"
                // and index 2 is "loop -1".
                plotmodel_line = new LineSeries()
                {
                    Title = name + " (loop -" + (m_maximum_last_loops - i) + ")",
                    TrackerFormatString = tracker_string,
                    IsVisible = false,
                    InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline
                };
                model.Series.Add(plotmodel_line);

                // LOOP_DATA is a struct, so each list entry is an independent copy that later code
                // must read, modify and write back.
                loopdata = new LOOP_DATA();
                loopdata.max = 0;
                loopdata.min = 0;
                m_list_loop_data.Add(loopdata);
            }

            // current loop
            plotmodel_line = new LineSeries()
            {
                Title = name,
                TrackerFormatString = tracker_string,
                Color = m_color_curr_loop,
                InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline
            };
            // The current loop is drawn 1.5 times thicker than the hidden history traces.
            plotmodel_line.StrokeThickness *= 1.5;
            model.Series.Add(plotmodel_line);

            loopdata = new LOOP_DATA();
            loopdata.max = 0;
            loopdata.min = 0;
            m_curr_loop_data = loopdata;

            // m_maximum_line_arrows
            for (int i = 0; i < m_maximum_line_arrows; i++)
            {
                // Arrow legend series carry only title, color and tag; the class never adds points
                // to them. An empty Tag marks the slot as free.
                plotmodel_line = new LineSeries()
                {
                    Title = "Arrow" + i,
                    Color = model.GetDefaultColor(),
                    IsVisible = false,
                    Tag = string.Empty
                };
                plotmodel_line.StrokeThickness *= 2;
                model.Series.Add(plotmodel_line);

                // Both ends start at the origin, so an arrow is invisible until
                // ArrowValue_SetValue moves its end point.
                ArrowAnnotation plotmodel_arrow_annotation = new ArrowAnnotation
                {
                    StartPoint = new DataPoint(0, 0),
                    EndPoint = new DataPoint(0, 0),
                    Color = plotmodel_line.Color,
                    StrokeThickness = plotmodel_line.StrokeThickness,
                    Veeness = 2,
                    Tag = string.Empty
                };
                plotmodel_arrow_annotation.HeadLength *= 0.75;
                plotmodel_arrow_annotation.HeadWidth *= 0.75;
                model.Annotations.Add(plotmodel_arrow_annotation);
            }

            // m_maximum_circular_segments
            for (int i = 0; i < m_maximum_circular_segments; i++)
            {
                plotmodel_line = new LineSeries()
                {
                    Title = "Circular Segment " + i,
                    Color = model.GetDefaultColor(),
                    IsVisible = false,
                    Tag = string.Empty
                };
                plotmodel_line.StrokeThickness *= 1;
                model.Series.Add(plotmodel_line);

                // BelowAxes draws the filled sector under the grid and the traces; its points are
                // created by CircularSegment_Add.
                PolygonAnnotation plotmodel_area_annotation = new PolygonAnnotation
                {
                    Layer = AnnotationLayer.BelowAxes,
                    Fill = plotmodel_line.Color,
                    Stroke = plotmodel_line.Color,
                    StrokeThickness = plotmodel_line.StrokeThickness,
                    Tag = string.Empty
                };
                model.Annotations.Add(plotmodel_area_annotation);

                // Key and radius fraction are filled in when CircularSegment_Add takes this slot.
                CIRCULAR_SEGMENT_DATA segment_data;
                segment_data = new CIRCULAR_SEGMENT_DATA();
                segment_data.key = "";
                segment_data.module_perc = 0;
                m_list_circular_segment_data.Add(segment_data);
            }

            // **********************************
            // end plot model
            // **********************************
            model.IsLegendVisible = false;
            // The model must be assigned before SetLastLoops below, which reaches every series
            // through m_control.Model; with zero last loops only the current trace remains
            // visible.
            m_control.Model = model;
            // **********************************

            SetLastLoops(m_number_last_loops);
        }

        /// <summary>
        /// Changes the plot title (the legend is hidden) and redraws without touching the series
        /// data.
        /// </summary>
        public void SetLegend(string legend)
        {
            m_control.Model.Title = legend;
            m_control.Model.InvalidatePlot(false);
        }

        /// <summary>
        /// Sets the magnitude range to 0..axis_scale, then re-extends arrows and sectors to the new
        /// outer radius.
        /// </summary>
        public void SetAxisScale(double axis_scale)
        {
            MagnitudeAxis plotmodel_axis_y = m_control.Model.Axes[1] as MagnitudeAxis;
            if (plotmodel_axis_y != null)
            {
                // Zoom has no effect on an axis whose IsZoomEnabled is false, so the flag is
                // raised for the call and restored after, leaving user zoom settings unchanged.
                bool old_iszoomenabled = plotmodel_axis_y.IsZoomEnabled;
                plotmodel_axis_y.IsZoomEnabled = true;
                plotmodel_axis_y.Zoom(0, axis_scale);
                plotmodel_axis_y.IsZoomEnabled = old_iszoomenabled;
            }

            // Arrows and sectors are stored in absolute module units, so they must be moved
            // whenever the axis maximum changes.
            ArrowValue_AdjustMax();
            CircularSegment_AdjustMax();

            m_control.Model.InvalidatePlot(false);
        }

        /// <summary>
        /// Chooses how many earlier loops are shown; throws for values outside
        /// 0..m_maximum_last_loops. All trace points, including the current loop, are cleared.
        /// </summary>
        public void SetLastLoops(int number_last_loops)
        {
            if ((number_last_loops < 0) || (number_last_loops > m_maximum_last_loops))
            {
                throw new Exception(string.Format("Invalid number of last loops ({0} .. {1}), requested last loops {2}", 0, m_maximum_last_loops, number_last_loops));
            }

            m_number_last_loops = number_last_loops;

            OxyColor color;
            // base_index is the current-loop series; the shown history occupies the slots just
            // below it, from first_index_enable up.
            int base_index = m_maximum_last_loops;
            int first_index_enable = (base_index - m_number_last_loops);
            int first_index_disable;
            LineSeries plotmodel_line;

            // disable
            first_index_disable = base_index - m_maximum_last_loops;
            // Runs from the current loop down to index 0, so every trace is emptied and hidden
            // before the chosen ones are shown again.
            for (int i = base_index; i >= first_index_disable; i--)
            {
                plotmodel_line = m_control.Model.Series[i] as LineSeries;
                plotmodel_line.Points.Clear();
                plotmodel_line.IsVisible = false;
            }

            // enable
            color = (m_control.Model.Series[base_index] as LineSeries).Color;
            // Only the newest number_last_loops history slots are enabled, which keeps them next
            // to the current loop that AddValue shifts from.
            for (int i = base_index - 1; i >= first_index_enable; i--)
            {
                // Alpha fades with age: with 3 last loops and alpha 255, slots 2, 1 and 0 get
                // 255*3/5=153, 102 and 51.
                OxyColor new_color = OxyColor.FromArgb((byte)(((int)color.A * (i + 1)) / (m_maximum_last_loops + 2)), color.R, color.G, color.B);
                plotmodel_line = m_control.Model.Series[i] as LineSeries;
                plotmodel_line.Color = new_color;
                plotmodel_line.IsVisible = true;
            }

            // current
            plotmodel_line = m_control.Model.Series[base_index] as LineSeries;
            // The current loop stays visible for any count, including 0.
            plotmodel_line.IsVisible = true;

            m_control.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Appends one sample to the current loop; angles are wrapped into 0..360 and modules are
        /// kept as given, negatives included.
        /// </summary>
        public void AddValue(double angle_deg, double module)
        {
            lock (this)
            {
                int base_index = m_maximum_last_loops;
                int first_index_enable = base_index - m_number_last_loops;
                // The cast truncates toward zero, so negatives need the extra step: 725 gives 5,
                // -30 gives 330, -400 gives -40 and then 320.
                int laps = (int)(angle_deg / 360);
                angle_deg -= laps * 360;
                if (angle_deg < 0)
                {
                    angle_deg += 360;
                }

                LineSeries plotmodel_line;

                //guardar ultima vuelta
                plotmodel_line = m_control.Model.Series[base_index] as LineSeries;
                // Points are stored as (module, angle), the X/Y order the polar axes expect.
                plotmodel_line.Points.Add(new DataPoint(module, angle_deg));

                // Extremes feed RefreshGraph's automatic axis scale.
                if (module > m_curr_loop_data.max)
                {
                    m_curr_loop_data.max = module;
                }
                if (module < m_curr_loop_data.min)
                {
                    m_curr_loop_data.min = module;
                }

                // On rollover the sample is first kept as the last point of the finished loop and
                // then reused as the first point of the new one.
                if (m_circle.AddValue((decimal)angle_deg, (decimal)module))
                {
                    // Copies from newest to oldest slot: each visible history slot takes the
                    // points of the next newer one, the newest takes the current loop, and the
                    // oldest shown content is dropped. With zero last loops nothing is copied.
                    for (int index = first_index_enable; index != base_index; index++)
                    {
                        LineSeries fromItem = m_control.Model.Series[index + 1] as LineSeries;
                        LineSeries toItem = m_control.Model.Series[index] as LineSeries;
                        toItem.Points.Clear();
                        toItem.Points.AddRange(fromItem.Points);
                    }
                    // The current loop restarts holding only the rollover sample, so the new loop
                    // joins the previous one without a gap.
                    plotmodel_line.Points.Clear();
                    plotmodel_line.Points.Add(new DataPoint(module, angle_deg));

                    //guardar ultima vuelta
                    if (m_number_last_loops > 0)
                    {
                        // Extremes shift the same way but live at list indices 0..n-1 (oldest
                        // first) rather than at the series indices, and RefreshGraph reads them
                        // back with those indices.
                        LOOP_DATA loopdata;
                        // Each struct entry is read, changed and written back, because changing a
                        // copy would leave the list untouched.
                        for (int i = 1; i <= m_number_last_loops - 1; i++)
                        {
                            LOOP_DATA loopdata1 = m_list_loop_data[i];
                            LOOP_DATA loopdata0 = m_list_loop_data[i - 1];
                            loopdata0.max = loopdata1.max;
                            loopdata0.min = loopdata1.min;
                            m_list_loop_data[i - 1] = loopdata0;
                        }

                        loopdata = m_list_loop_data[m_number_last_loops - 1];
                        loopdata.max = m_curr_loop_data.max;
                        loopdata.min = m_curr_loop_data.min;
                        m_list_loop_data[m_number_last_loops - 1] = loopdata;
                    }
                    // Extremes restart at 0, matching their starting values.
                    m_curr_loop_data.max = 0;
                    m_curr_loop_data.min = 0;
                }
            }
        }

        /// <summary>
        /// With automatic scale on, the range becomes 10% above the largest absolute module of the
        /// shown loops, floored at the minimum scale; for example extremes 8/-2 now and 10 before,
        /// with a minimum of 5, give 10 and then 11.
        /// </summary>
        public void RefreshGraph()
        {
            if (m_automatic_axis_scale)
            {
                LOOP_DATA loopdata;
                double m = 0;
                double m_aux;
                for (int i = 0; i < m_number_last_loops; i++)
                {
                    loopdata = m_list_loop_data[i];
                    // Absolute values are used because the radial axis starts at 0 and negative
                    // modules are drawn by their magnitude.
                    m_aux = Math.Max(Math.Abs(loopdata.max), Math.Abs(loopdata.min));
                    m = Math.Max(m, m_aux);
                }
                m_aux = Math.Max(Math.Abs(m_curr_loop_data.max), Math.Abs(m_curr_loop_data.min));
                m = Math.Max(m, m_aux);
                m = (m < m_minimum_axis_scale) ? m_minimum_axis_scale : m;
                m = 1.1 * m;
                SetAxisScale(m);
            }
            // Passing true makes OxyPlot re-read the series points that AddValue changed.
            m_control.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Empties every loop trace, current and hidden history alike; the stored loop extremes and
        /// the circle helper are left as they are.
        /// </summary>
        public void ClearValues()
        {
            lock (this)
            {
                LineSeries plotmodel_line;
                int base_index = m_maximum_last_loops;
                int first_index_enable = base_index - m_maximum_last_loops;

                for (int i = base_index; i >= first_index_enable; i--)
                {
                    plotmodel_line = m_control.Model.Series[i] as LineSeries;
                    plotmodel_line.Points.Clear();
                }

                m_control.Model.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Fits the magnitude axis to the points of the shown traces, from 0 to their largest
        /// absolute module plus 5%.
        /// </summary>
        public void ZoomFitToData()
        {
            lock (this)
            {
                // get max and min values
                PlotView view = m_control;
                LineSeries plotmodel_line;
                int base_index = m_maximum_last_loops;
                int first_index_enable = base_index - m_number_last_loops;
                int p;
                double min_mod;
                double max_mod;

                min_mod = 0;
                max_mod = 0;

                for (int i = base_index; i >= first_index_enable; i--)
                {
                    plotmodel_line = view.Model.Series[i] as LineSeries;
                    // The bound stops one short of the count, so the last point of each trace is
                    // not included in the fit.
                    for (p = 0; p < plotmodel_line.Points.Count - 1; p++)
                    {
                        min_mod = Math.Min(min_mod, Math.Abs(plotmodel_line.Points[p].X));
                        max_mod = Math.Max(max_mod, Math.Abs(plotmodel_line.Points[p].X));
                    }
                }
                if (min_mod < 0)
                {
                    min_mod = 0;
                }
                // No points, or only zero modules, would give an empty range, so the top is pushed
                // to 1, which the 5% margin turns into 1.05.
                if (min_mod == max_mod)
                {
                    max_mod += 1;
                }
                // The margin is 5% of the range: a largest module of 20 becomes 21.
                double incr_mod = Math.Abs(max_mod - min_mod) * 0.05d;
                max_mod += incr_mod;

                // The same zoom-flag handling as in SetAxisScale, so the fit applies even when
                // user zoom is disabled.
                MagnitudeAxis plotmodel_axis_y = view.Model.Axes[1] as MagnitudeAxis;
                if (plotmodel_axis_y != null)
                {
                    bool old_iszoomenabled = plotmodel_axis_y.IsZoomEnabled;
                    plotmodel_axis_y.IsZoomEnabled = true;
                    plotmodel_axis_y.Zoom(min_mod, max_mod);
                    plotmodel_axis_y.IsZoomEnabled = old_iszoomenabled;
                }

                ArrowValue_AdjustMax();
                CircularSegment_AdjustMax();
                view.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Shrinks the outer radius to 90% of its current value, e.g. 100 becomes 90, keeping the
        /// centre at 0.
        /// </summary>
        public void ZoomIn()
        {
            lock (this)
            {
                PlotView view = m_control;
                MagnitudeAxis axis_y = view.Model.Axes[1] as MagnitudeAxis;
                if (axis_y == null)
                {
                    return;
                }

                double ymin, ymax;

                ymin = 0;

                // ActualMaximum is the range now drawn, so repeated calls compound: 100, 90, 81.
                ymax = axis_y.ActualMaximum * 0.90d;

                if (axis_y != null)
                {
                    bool old_iszoomenabled = axis_y.IsZoomEnabled;
                    axis_y.IsZoomEnabled = true;
                    axis_y.Zoom(ymin, ymax);
                    axis_y.IsZoomEnabled = old_iszoomenabled;
                }

                ArrowValue_AdjustMax();
                CircularSegment_AdjustMax();
                view.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Widens the outer radius by 10% of its current value, e.g. 100 becomes 110, keeping the
        /// centre at 0.
        /// </summary>
        public void ZoomOut()
        {
            lock (this)
            {
                PlotView view = m_control;
                MagnitudeAxis axis_y = view.Model.Axes[1] as MagnitudeAxis;
                if (axis_y == null)
                {
                    return;
                }

                double ymin, ymax;

                ymin = 0;

                // Repeated calls compound and are not the inverse of ZoomIn: 100 out then in gives
                // 99.
                ymax = axis_y.ActualMaximum * 1.1d;

                if (axis_y != null)
                {
                    bool old_iszoomenabled = axis_y.IsZoomEnabled;
                    axis_y.IsZoomEnabled = true;
                    axis_y.Zoom(ymin, ymax);
                    axis_y.IsZoomEnabled = old_iszoomenabled;
                }

                ArrowValue_AdjustMax();
                CircularSegment_AdjustMax();
                view.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Frees every arrow slot by hiding its legend series, clearing its tags and returning its
        /// tip to the origin; the next ArrowValue_Add starts again at slot 0.
        /// </summary>
        public void ArrowValue_Clear()
        {
            lock (this)
            {
                PlotView view = m_control;

                LineSeries series;
                // The loop is bounded by both the arrow slot range and the series count, so it
                // cannot run into the segment series.
                int last_arrow_series = m_maximum_last_loops + 1 + m_maximum_line_arrows;
                for (int i = (m_maximum_last_loops + 1); (i < view.Model.Series.Count) && (i < last_arrow_series); i++)
                {
                    series = view.Model.Series[i] as LineSeries;
                    series.IsVisible = false;
                    series.Tag = string.Empty;
                }

                ArrowAnnotation annotation;
                // Arrow annotations are the first m_maximum_line_arrows entries, so only those are
                // reset and the segment polygons are untouched.
                for (int i = 0; (i < view.Model.Annotations.Count) && (i < m_maximum_line_arrows); i++)
                {
                    annotation = view.Model.Annotations[i] as ArrowAnnotation;
                    annotation.EndPoint = new DataPoint(0, 0);
                    annotation.Tag = string.Empty;
                }

                // Resetting the count lets Add reuse the slots from the start.
                m_number_line_arrows = 0;
                view.Model.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// True when the first annotation tagged with key is an arrow; arrows come before segments
        /// in the list, so an arrow with that key wins.
        /// </summary>
        public bool ArrowValue_IsAdded(string key)
        {
            lock (this)
            {
                // Tags are compared as strings; every slot is created with a string tag, so the
                // cast succeeds for annotations built here.
                return ((m_control.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key)) is ArrowAnnotation);
            }
        }

        /// <summary>
        /// Registers an arrow under key, or re-shows and recolors it if both its annotation and
        /// legend series already carry that key. An automatic color keeps the default color picked
        /// at construction.
        /// </summary>
        public void ArrowValue_Add(string key, string name, OxyColor color)
        {
            lock (this)
            {
                PlotView view = m_control;

                //update if exists
                bool iscolorauto = (color.IsAutomatic());
                // An existing arrow is found by tag rather than by slot number, because slots are
                // taken in the order of first use.
                ArrowAnnotation annotation = view.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as ArrowAnnotation;
                LineSeries series = view.Model.Series.FirstOrDefault(ms => (string)ms.Tag == key) as LineSeries;
                // Only the shown state and colors change on re-add; the title and slot stay as
                // first registered.
                if ((annotation != null) && (series != null))
                {
                    series.IsVisible = true;
                    if (!iscolorauto)
                    {
                        series.Color = color;
                    }
                    if (!iscolorauto)
                    {
                        annotation.Color = color;
                    }
                    if (!iscolorauto)
                    {
                        annotation.TextColor = color;
                    }
                }
                else
                {
                    // The next free slot is the count of arrows added so far; this is not checked
                    // against m_maximum_line_arrows, so callers keep distinct keys within that
                    // limit between clears.
                    int series_index = (m_maximum_last_loops + 1 + m_number_line_arrows);
                    int annotation_index = m_number_line_arrows;
                    annotation = view.Model.Annotations[annotation_index] as ArrowAnnotation;
                    series = view.Model.Series[series_index] as LineSeries;

                    series.Title = name;
                    series.IsVisible = true;
                    series.Tag = key;
                    if (!iscolorauto)
                    {
                        series.Color = color;
                    }

                    annotation.Tag = key;
                    if (!iscolorauto)
                    {
                        annotation.Color = color;
                    }
                    if (!iscolorauto)
                    {
                        annotation.TextColor = color;
                    }

                    m_number_line_arrows++;
                }
            }
        }

        /// <summary>
        /// Points the arrow for key at angle_deg and extends it to the current outer radius;
        /// unknown keys are ignored. The angle is used as given, without wrapping.
        /// </summary>
        public void ArrowValue_SetValue(string key, double angle_deg)
        {
            lock (this)
            {
                PlotView view = m_control;
                MagnitudeAxis axis_module = view.Model.Axes[1] as MagnitudeAxis;
                ArrowAnnotation annotation = view.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as ArrowAnnotation;
                if ((axis_module != null) && (annotation != null))
                {
                    // Only the end point moves, so the arrow runs from the centre to the edge, and
                    // ArrowValue_AdjustMax keeps it there when the axis is rescaled.
                    annotation.EndPoint = new DataPoint(axis_module.ActualMaximum, angle_deg);
                }
            }
        }

        /// <summary>
        /// True when the first annotation tagged with key is a sector; because arrow annotations
        /// are searched first, a key already held by an arrow yields false.
        /// </summary>
        public bool CircularSegment_IsAdded(string key)
        {
            lock (this)
            {
                // The type test decides the result, so an annotation with the key that is not a
                // PolygonAnnotation counts as not added.
                return ((m_control.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key)) is PolygonAnnotation);
            }
        }

        /// <summary>
        /// Registers a filled sector under key from init_angle_deg to end_angle_deg, reaching
        /// module_perc percent of the outer radius. Re-adding an existing key only updates
        /// visibility and colors; its angles and radius stay as first set.
        /// </summary>
        public void CircularSegment_Add(string key, string name, bool legend_visible, OxyColor borde_color, OxyColor fill_color, double init_angle_deg, double end_angle_deg, double module_perc)
        {
            lock (this)
            {
                PlotView view = m_control;

                //update if exists
                PolygonAnnotation annotation = view.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as PolygonAnnotation;
                LineSeries series = view.Model.Series.FirstOrDefault(ms => (string)ms.Tag == key) as LineSeries;
                // Both the polygon and its legend series must carry the key to count as existing.
                if ((annotation != null) && (series != null))
                {
                    series.IsVisible = legend_visible;
                    series.Color = fill_color;
                    annotation.Fill = fill_color;
                    annotation.Stroke = borde_color;
                    annotation.TextColor = borde_color;
                }
                else     //new register
                {
                    // Segment series follow the current loop and the arrow series, and segment
                    // annotations follow the arrow annotations. As with arrows, the count is not
                    // checked against m_maximum_circular_segments.
                    int series_index = (m_maximum_last_loops + m_maximum_line_arrows + 1 + m_number_circular_segments);
                    int annotation_index = (m_maximum_line_arrows + m_number_circular_segments);
                    annotation = view.Model.Annotations[annotation_index] as PolygonAnnotation;
                    series = view.Model.Series[series_index] as LineSeries;

                    series.Title = name;
                    series.IsVisible = legend_visible;
                    series.Tag = key;
                    series.Color = fill_color;

                    annotation.Tag = key;
                    annotation.Fill = fill_color;
                    annotation.Stroke = borde_color;
                    annotation.TextColor = borde_color;

                    CIRCULAR_SEGMENT_DATA segment_data = m_list_circular_segment_data[m_number_circular_segments];
                    segment_data.key = key;
                    // The percentage is stored as a fraction: 50 becomes 0.5, and the sector then
                    // reaches half the axis maximum.
                    segment_data.module_perc = module_perc / 100;
                    m_list_circular_segment_data[m_number_circular_segments] = segment_data;

                    // Every point starts at radius 0; only the inner arc points are later moved
                    // out by CircularSegment_AdjustMax, so the arc stays at the centre until a
                    // scale or zoom method runs.
                    annotation.Points.Add(new DataPoint(0, 0));
                    // One arc point per whole degree, inclusive: 30 to 60 gives 31 points, so the
                    // polygon has 33 points with the two centre points. If init is above end, no
                    // arc points are added.
                    for (double angle = init_angle_deg; angle <= end_angle_deg; angle += 1)
                    {
                        annotation.Points.Add(new DataPoint(0, angle));
                    }
                    // This closing point is skipped by CircularSegment_AdjustMax, so it stays at
                    // the centre and, with the first point, forms the two straight edges of the
                    // sector.
                    annotation.Points.Add(new DataPoint(0, end_angle_deg));

                    m_number_circular_segments++;
                }
            }
        }

        /// <summary>
        /// Recolors an existing sector and its legend series; keys without both a tagged polygon
        /// and series are ignored. The fill color also sets the series color, and the border color
        /// sets the stroke and text.
        /// </summary>
        public void CircularSegment_SetColor(string key, OxyColor borde_color, OxyColor fill_color)
        {
            lock (this)
            {
                PlotView view = m_control;

                //update if exists
                PolygonAnnotation annotation = view.Model.Annotations.FirstOrDefault(ms => (string)ms.Tag == key) as PolygonAnnotation;
                LineSeries series = view.Model.Series.FirstOrDefault(ms => (string)ms.Tag == key) as LineSeries;
                if ((annotation != null) && (series != null))
                {
                    series.Color = fill_color;
                    annotation.Fill = fill_color;
                    annotation.Stroke = borde_color;
                    annotation.TextColor = borde_color;
                }
            }
        }

        /// <summary>
        /// Moves every added arrow tip out to the current axis maximum while keeping its angle. It
        /// takes no lock itself and is called by the locked zoom methods and by SetAxisScale.
        /// </summary>
        private void ArrowValue_AdjustMax()
        {
            PlotView view = m_control;
            MagnitudeAxis axis_module = view.Model.Axes[1] as MagnitudeAxis;
            ArrowAnnotation annotation;
            DataPoint datapoint;
            int annotation_index;
            for (int i = 0; i < m_number_line_arrows; i++)
            {
                annotation_index = i;
                annotation = view.Model.Annotations[annotation_index] as ArrowAnnotation;
                datapoint = annotation.EndPoint;
                // DataPoint is immutable, so a new point replaces the old end point.
                datapoint = new DataPoint(axis_module.ActualMaximum, datapoint.Y);
                annotation.EndPoint = datapoint;
            }
        }

        /// <summary>
        /// Re-sizes the arc of every added sector to its stored fraction of the current axis
        /// maximum; for example with a fraction of 0.5 and a maximum of 40, the arc points move to
        /// radius 20.
        /// </summary>
        private void CircularSegment_AdjustMax()
        {
            PlotView view = m_control;
            MagnitudeAxis axis_module = view.Model.Axes[1] as MagnitudeAxis;
            int annotation_index;
            PolygonAnnotation annotation;
            DataPoint datapoint;
            for (int i = 0; i < m_number_circular_segments; i++)
            {
                annotation_index = m_maximum_line_arrows + i;
                annotation = view.Model.Annotations[annotation_index] as PolygonAnnotation;
                // Starts at 1 and stops before the last point, leaving both centre points of the
                // polygon in place.
                for (int p = 1; p < annotation.Points.Count - 1; p++)
                {
                    datapoint = annotation.Points[p];
                    // Fraction entry i pairs with annotation m_maximum_line_arrows + i, because
                    // both were filled from the same segment count.
                    datapoint = new DataPoint(m_list_circular_segment_data[i].module_perc * axis_module.ActualMaximum, datapoint.Y);
                    annotation.Points[p] = datapoint;
                }
            }
        }

        /// <summary>
        /// Module extremes of one loop; as a struct it is copied on every read from the list, so
        /// changes must be written back.
        /// </summary>
        private struct LOOP_DATA
        {
            public double max;
            public double min;
        }

        /// <summary>
        /// Per-segment settings; module_perc is a fraction of the axis maximum, not a percentage.
        /// </summary>
        private struct CIRCULAR_SEGMENT_DATA
        {
            public string key;
            public double module_perc;
        }
    }
}
