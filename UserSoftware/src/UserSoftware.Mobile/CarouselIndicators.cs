using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// The dots under a carousel of pages: one per page, the current one selected.
    /// </summary>
    public class CarouselIndicators : StackLayout
    {
        const string IMAGE_SELECTED = "selected_circle.png";
        const string IMAGE_UNSELECTED = "unselected_circle.png";
        const double DOT_SIZE = 8;

        int m_position = 0;

        public CarouselIndicators()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
        }

        /// <summary> Selects the dot of the page at position </summary>
        public void Init(int position)
        {
            m_position = position;
            for (int i = 0; i < Children.Count; i++)
            {
                ((Image)Children[i]).Source = (i == m_position) ? IMAGE_SELECTED : IMAGE_UNSELECTED;
            }
        }

        /// <summary> Shows count dots with the one at position selected; the dots are rebuilt only when count changes </summary>
        public void SoftInitialize(int count, int position)
        {
            if (Children.Count != count)
            {
                Children.Clear();
                for (int i = 0; i < count; i++)
                {
                    Children.Add(new Image() { WidthRequest = DOT_SIZE, HeightRequest = DOT_SIZE });
                }
            }
            Init(position);
        }
    }
}
