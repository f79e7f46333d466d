using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// Facilities of Toast type message 
    /// </summary>
    public static class Toast
    {
        /// <summary> Renderer of Toast messages </summary>
        private static IToastRenderer toast = DependencyService.Get<IToastRenderer>();

        /// <summary>
        /// Show simple Toast message 
        /// </summary>
        public static void Show(string text, TOAST_LENGTH length)
        {
            // The renderer is fetched once when the class is first used; if no platform
            // implementation is registered it is null and every Show call fails.
            toast.Show(text, length);
        }

        /// <summary>
        /// Show with the renderer's default length 
        /// </summary>
        public static void Show(string text)
        {
            toast.Show(text);
        }

        /// <summary>
        /// Show Toast with background color 
        /// </summary>
        internal static void Show(string text, TOAST_LENGTH length, TOAST_COLOR bgcolor)
        {
            // Internal, so the coloured variant is only reachable from this assembly.
            toast.Show(text, length, bgcolor);
        }
    }
}
