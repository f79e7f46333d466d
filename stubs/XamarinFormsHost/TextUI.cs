// Stands in for the phone's screen and touch: shows the current page as text in the terminal and reads typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace XamarinFormsHost
{
    public static class TextUI
    {
        public const string Help =
            "Commands: N tap item N (a switch toggles) | N TEXT type TEXT into entry N | b back | o tap outside the popup\n" +
            "          < > previous or next page of a carousel | w SEC wait | Enter show again | q quit";

        /// <summary> A list row: its list, group (-1 without groups), index in the group and cell </summary>
        class Row
        {
            public ListView List;
            public int Group;
            public int Index;
            public Cell Cell;
        }

        static readonly object s_lock = new object();
        static readonly List<object> s_items = new List<object>();
        static Page s_shown_page;
        static DateTime? s_show_due;
        static bool s_shown;
        static int s_shown_count;

        /// <summary>
        /// Shows the current page and then reads commands from the console until q or the end of
        /// the input. The page is shown again after each command, and whenever another page comes up.
        /// </summary>
        public static void Run()
        {
            FormsHost.Quit += () => Environment.Exit(0);
            Console.WriteLine(Help);
            new Thread(Watch) { IsBackground = true, Name = "Text UI" }.Start();
            ShowSoon(500);
            WaitShown();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "q")
                    return;
                if (line.StartsWith("w"))
                {
                    // The page is shown again only if no other page came up meanwhile.
                    double seconds;
                    int shown_count = s_shown_count;
                    Thread.Sleep((int)(1000 * (double.TryParse(line.Substring(1), out seconds) ? seconds : 1)));
                    if (shown_count == s_shown_count)
                        ShowSoon(0);
                }
                else
                {
                    string error;
                    try { error = FormsHost.MainThread.Invoke(() => Command(line)); }
                    catch (AggregateException ex) { error = ex.InnerException.ToString(); }
                    if (error != null)
                        Console.WriteLine(error);
                    ShowSoon(400);
                }
                WaitShown();
            }
        }

        static void ShowSoon(int msec)
        {
            lock (s_lock)
            {
                s_shown = false;
                s_show_due = DateTime.Now.AddMilliseconds(msec);
            }
        }

        static void WaitShown()
        {
            lock (s_lock)
            {
                while (!s_shown)
                    Monitor.Wait(s_lock);
            }
        }

        /// <summary> Shows the page when it is due, and a page that came up once it has settled </summary>
        static void Watch()
        {
            while (true)
            {
                Thread.Sleep(100);
                FormsHost.MainThread.Invoke(() =>
                {
                    Page page = FormsHost.CurrentPage;
                    lock (s_lock)
                    {
                        if (page != s_shown_page)
                        {
                            s_shown_page = page;
                            s_show_due = DateTime.Now.AddMilliseconds(300);
                        }
                        if (s_show_due == null || DateTime.Now < s_show_due)
                            return;
                        s_show_due = null;
                    }
                    string text;
                    try { text = Show(page); }
                    catch (Exception ex) { text = "\n(the page cannot be shown: " + ex.Message + ")\n"; }
                    Console.Write(text + "> ");
                    lock (s_lock)
                    {
                        s_shown = true;
                        s_shown_count++;
                        Monitor.PulseAll(s_lock);
                    }
                });
            }
        }

        static string Command(string line)
        {
            Page top = FormsHost.CurrentPage;
            if (line == "")
                return null;
            if (line == "b")
            {
                Back();
                return null;
            }
            if (line == "o")
            {
                if (!(top is PopupPage popup))
                    return "No popup is shown";
                popup.SendBackgroundClick();
                return null;
            }
            if (line == "<" || line == ">")
            {
                var carousel = s_items.OfType<Xamarin.Forms.CarouselView>().FirstOrDefault();
                if (carousel == null)
                    return "No carousel on this page";
                int count = carousel.ItemsSource?.Cast<object>().Count() ?? 0;
                carousel.Position = Math.Max(0, Math.Min(count - 1, carousel.Position + (line == ">" ? 1 : -1)));
                return null;
            }
            string[] words = line.Split(new[] { ' ' }, 2);
            int number;
            if (!int.TryParse(words[0], out number) || number < 1 || number > s_items.Count || s_items[number - 1] is Xamarin.Forms.CarouselView)
                return Help;
            object item = s_items[number - 1];
            if (words.Length > 1)
            {
                // On a phone the keyboard changes Text with each key and raises Completed only
                // when the user ends the input; here TEXT replaces the whole text in one step and
                // Completed follows at once.
                if (item is Entry entry)
                {
                    entry.Text = words[1];
                    entry.SendCompleted();
                }
                else if (item is Editor editor)
                {
                    editor.Text = words[1];
                    editor.SendCompleted();
                }
                else
                    return "Item " + number + " is not an entry";
                return null;
            }
            switch (item)
            {
                case Button button:
                    // On a phone Pressed and Released come as the finger goes down and up, some
                    // time apart; here all three events come in one step.
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case Switch switch_view:
                    switch_view.IsToggled = !switch_view.IsToggled;
                    break;
                case Row row:
                    if (row.Group < 0)
                        row.List.NotifyRowTapped(row.Index, row.Cell);
                    else
                        row.List.NotifyRowTapped(row.Group, row.Index, row.Cell);
                    break;
                case ToolbarItem toolbar_item:
                    ((IMenuItemController)toolbar_item).Activate();
                    break;
                case View view when view is Entry || view is Editor:
                    return "Type into it: " + number + " TEXT";
                case View view:
                    // Only the view's first tap recognizer fires, once per command, whatever its
                    // NumberOfTapsRequired, where on a phone a recognizer that needs two taps
                    // fires only after a double tap.
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                    break;
            }
            return null;
        }

        /// <summary> The phone's back key: the top popup or modal page, else the navigation </summary>
        static void Back()
        {
            Application app = Application.Current;
            var modals = app.MainPage.Navigation.ModalStack;
            if (modals.Count == 0)
            {
                // An unhandled back key on the first page only prints a hint here, where on
                // Android it leaves the app.
                if (!app.MainPage.SendBackButtonPressed())
                    Console.WriteLine("This is the first page: q quits");
                return;
            }
            Page modal = modals[modals.Count - 1];
            if (modal.SendBackButtonPressed())
                return;
            if (modal is PopupPage popup)
                PopupNavigation.RemovePageAsync(popup);
            else
                app.MainPage.Navigation.PopModalAsync();
        }

        /// <summary> The page as numbered text lines; a popup is shown over the title of the page below it </summary>
        static string Show(Page top)
        {
            s_items.Clear();
            StringBuilder text = new StringBuilder();
            text.AppendLine();
            if (top == null)
                return text.AppendLine("(no page)").ToString();
            Page page = top;
            if (top is PopupPage)
            {
                page = Application.Current.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
            }
            string back = page.Navigation.NavigationStack.Count > 1 ? "< " : "";
            text.AppendLine("==== " + back + page.Title + " ====");
            if (top is PopupPage)
            {
                text.AppendLine("  +---- popup");
                foreach (string line in Lines(top))
                    text.AppendLine("  | " + line);
                text.AppendLine("  +----");
            }
            else
            {
                foreach (ToolbarItem toolbar_item in page.ToolbarItems)
                    text.AppendLine(Item(toolbar_item, "{" + toolbar_item.Text + "}"));
                foreach (string line in Lines(top))
                    text.AppendLine(line);
            }
            return text.ToString();
        }

        static string Item(object item, string text)
        {
            if (item is VisualElement element && !element.IsEnabled || item is MenuItem menu_item && !menu_item.IsEnabled)
                return "[-] " + text;
            s_items.Add(item);
            return "[" + s_items.Count + "] " + text;
        }

        static List<string> Lines(Element element)
        {
            var lines = new List<string>();
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return lines;
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            // Views that share one tap (the labels of a panel) take one number, on the first of them.
            if (tap != null && !(element is Button) && !s_items.OfType<View>().Any(v => v.GestureRecognizers.Contains(tap))
                && !(element is Label shown && string.IsNullOrWhiteSpace(shown.Text)))
            {
                View tapped = (View)element;
                string number = Item(tapped, "");
                List<string> inner = ViewLines(tapped);
                // An item without text shows its picture (a menu of logos), else its kind.
                string image = (tapped as Image ?? Images(tapped).FirstOrDefault(i => i.IsVisible))?.Source is FileImageSource file ? "(" + file.File + ")" : "(" + tapped.GetType().Name + ")";
                lines.Add(number + (inner.Count > 0 ? string.Join("  ", inner.Select(l => l.Trim())) : image));
                return lines;
            }
            return ViewLines(element);
        }

        static IEnumerable<Image> Images(Element element)
        {
            return ((IElementController)element).LogicalChildren.SelectMany(child => child is Image image ? new[] { image } : Images(child));
        }

        static List<string> ViewLines(Element element)
        {
            var lines = new List<string>();
            switch (element)
            {
                case Label label:
                    string label_text = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrWhiteSpace(label_text))
                        lines.AddRange(label_text.Replace("\r", "").Split('\n'));
                    break;
                case Button button:
                    // A button without text (a status light) shows its colour.
                    string button_text = string.IsNullOrEmpty(button.Text) ? typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                        .FirstOrDefault(f => f.FieldType == typeof(Color) && (Color)f.GetValue(null) == button.BackgroundColor)?.Name : button.Text;
                    lines.Add(Item(button, "<" + button_text + ">"));
                    break;
                case Entry entry:
                    lines.Add(Item(entry, "[" + entry.Text + "]" + (string.IsNullOrEmpty(entry.Placeholder) ? "" : " " + entry.Placeholder)));
                    break;
                case Editor editor:
                    lines.Add(Item(editor, "[" + editor.Text + "]"));
                    break;
                case Switch switch_view:
                    lines.Add(Item(switch_view, switch_view.IsToggled ? "(on)" : "(off)"));
                    break;
                case ActivityIndicator activity:
                    if (activity.IsRunning)
                        lines.Add("(busy)");
                    break;
                case ListView list:
                    lines.AddRange(ListLines(list));
                    break;
                case Xamarin.Forms.CarouselView carousel:
                    // The platform would build the item views; here the item shown is a view itself.
                    var pages = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    if (pages.Count > 1)
                    {
                        s_items.Add(carousel);
                        lines.Add("(page " + (carousel.Position + 1) + " of " + pages.Count + ": < >)");
                    }
                    if (carousel.Position >= 0 && carousel.Position < pages.Count)
                        lines.AddRange(Lines(pages[carousel.Position] as Element));
                    break;
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                    lines.AddRange(Join(stack.Children.Select(Lines).ToList()));
                    break;
                case Grid grid:
                    foreach (var row in grid.Children.GroupBy(Grid.GetRow).OrderBy(g => g.Key))
                        lines.AddRange(Join(row.OrderBy(Grid.GetColumn).Select(Lines).ToList()));
                    break;
                case Image image:
                    break;
                default:
                    foreach (Element child in ((IElementController)element).LogicalChildren)
                        lines.AddRange(Lines(child));
                    break;
            }
            return lines;
        }

        /// <summary> Views side by side go on one line when each takes one line </summary>
        static IEnumerable<string> Join(List<List<string>> parts)
        {
            parts = parts.Where(p => p.Count > 0).ToList();
            if (parts.All(p => p.Count == 1))
                return parts.Count > 0 ? new[] { string.Join("  ", parts.Select(p => p[0].Trim())) } : new string[0];
            return parts.SelectMany(p => p);
        }

        static IEnumerable<string> ListLines(ListView list)
        {
            var lines = new List<string>();
            ITemplatedItemsList<Cell> items = list.TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++)
                    lines.Add(RowLine(new Row { List = list, Group = -1, Index = i, Cell = items[i] }));
                return lines;
            }
            for (int g = 0; g < items.Count; g++)
            {
                ITemplatedItemsList<Cell> group = items.GetGroup(g);
                lines.Add("-- " + string.Join("  ", CellLines(group.HeaderContent)) + " --");
                for (int i = 0; i < group.Count; i++)
                    lines.Add(RowLine(new Row { List = list, Group = g, Index = i, Cell = group[i] }));
            }
            return lines;
        }

        static string RowLine(Row row)
        {
            string number = Item(row, "");
            return number + string.Join("  ", CellLines(row.Cell));
        }

        static IEnumerable<string> CellLines(Cell cell)
        {
            switch (cell)
            {
                case TextCell text_cell:
                    return new[] { text_cell.Text, text_cell.Detail }.Where(t => !string.IsNullOrEmpty(t));
                case SwitchCell switch_cell:
                    return new[] { switch_cell.Text, switch_cell.On ? "(on)" : "(off)" };
                case ViewCell view_cell:
                    return Lines(view_cell.View).Select(l => l.Trim());
                default:
                    return new string[0];
            }
        }
    }
}
