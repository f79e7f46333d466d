// Stands in for the phone's toast and keep-screen-on: the toast is printed to the terminal, and a terminal has no screen to keep on.
using System;
using UserSoftware;

namespace XamarinFormsHost
{
    public class ToastRenderer : IToastRenderer
    {
        public void Show(string text, TOAST_LENGTH length = TOAST_LENGTH.SHORT)
        {
            Console.WriteLine("(toast) " + text);
        }

        public void Show(string text, TOAST_LENGTH length, TOAST_COLOR bgcolor)
        {
            Show(text, length);
        }
    }

    public class ScreenAlwaysOn : IScreenAlwaysOn
    {
        public void Enable()
        {
        }

        public void Disable()
        {
        }
    }
}
