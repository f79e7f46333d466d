// Stands in for OxyPlot.Xamarin.Forms' PlotView: it holds its model and updates it when invalidated, but draws nothing.
using OxyPlot;
using Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : View, IPlotView
    {
        PlotModel m_model;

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
                {
                    ((IPlotModel)m_model).AttachPlotView(this);
                    InvalidatePlot(true);
                }
            }
        }

        public PlotModel ActualModel { get { return m_model; } }
        Model IView.ActualModel { get { return m_model; } }
        public IController ActualController { get { return null; } }
        IController IView.ActualController { get { return null; } }
        public OxyRect ClientArea { get { return new OxyRect(0, 0, Width > 0 ? Width : 300, Height > 0 ? Height : 300); } }

        /// <summary>
        /// Lays the model out (axes, ranges, series data) as a render would, without drawing.
        /// </summary>
        public void InvalidatePlot(bool updateData = true)
        {
            if (m_model != null)
                ((IPlotModel)m_model).Update(updateData);
        }

        public void HideTracker() { }
        public void HideZoomRectangle() { }
        public void SetClipboardText(string text) { }
        public void SetCursorType(CursorType cursorType) { }
        public void ShowTracker(TrackerHitResult trackerHitResult) { }
        public void ShowZoomRectangle(OxyRect rectangle) { }
    }
}
