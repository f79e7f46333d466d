// Stands in for the CarouselView.FormsPlugin control: Xamarin.Forms 5's CarouselView showing the views of ItemsSource one page at a time.
using System;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class CarouselViewControl : Xamarin.Forms.CarouselView
    {
        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        public CarouselViewControl()
        {
            // Each item of ItemsSource is itself the view of its page.
            ItemTemplate = new DataTemplate(() =>
            {
                ContentView page = new ContentView();
                page.SetBinding(ContentView.ContentProperty, ".");
                return page;
            });
            PositionChanged += (sender, e) =>
            {
                PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = e.CurrentPosition });
            };
        }
    }
}
