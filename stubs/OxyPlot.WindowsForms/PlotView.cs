// Stand-in for OxyPlot.WindowsForms.PlotView: a plain control that holds its plot model and keeps it updated, but draws only its background.
using System.Windows.Forms;

namespace OxyPlot.WindowsForms
{
    /// <summary>
    /// Holds a PlotModel as the plot view of that model: InvalidatePlot (also reached through
    /// PlotModel.InvalidatePlot) marks the model for an update, which runs on the next paint, so
    /// the model's computed state (axis ranges) follows its data. The plot itself is not drawn.
    /// </summary>
    public class PlotView : Control, IPlotView
    {
        private readonly object m_invalidate_lock = new object();
        private PlotModel m_model;
        private bool m_model_invalidated;
        private bool m_update_data;

        public PlotModel Model
        {
            get { return m_model; }
            set
            {
                if (m_model == value)
                    return;
                if (m_model != null)
                    ((IPlotModel)m_model).AttachPlotView(null);
                m_model = value;
                if (m_model != null)
                    ((IPlotModel)m_model).AttachPlotView(this);
                InvalidatePlot(true);
            }
        }

        public Cursor PanCursor { get; set; }
        public Cursor ZoomHorizontalCursor { get; set; }
        public Cursor ZoomRectangleCursor { get; set; }
        public Cursor ZoomVerticalCursor { get; set; }

        public void InvalidatePlot(bool updateData = true)
        {
            lock (m_invalidate_lock)
            {
                m_model_invalidated = true;
                m_update_data = m_update_data || updateData;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            lock (m_invalidate_lock)
            {
                if (m_model_invalidated && m_model != null)
                    ((IPlotModel)m_model).Update(m_update_data);
                m_model_invalidated = false;
                m_update_data = false;
            }
        }

        PlotModel IPlotView.ActualModel { get { return m_model; } }
        Model IView.ActualModel { get { return m_model; } }
        IController IView.ActualController { get { return null; } }
        OxyRect IView.ClientArea { get { return new OxyRect(0, 0, ClientSize.Width, ClientSize.Height); } }

        void IPlotView.HideTracker() { }
        void IPlotView.ShowTracker(TrackerHitResult trackerHitResult) { }
        void IPlotView.SetClipboardText(string text) { }
        void IView.HideZoomRectangle() { }
        void IView.ShowZoomRectangle(OxyRect rectangle) { }
        void IView.SetCursorType(CursorType cursorType) { }
    }
}
