// The start: stands in for Android launching TelvoRio. It creates MainActivity, runs its
// OnCreate as Android does, and prints the page on screen: its type, its title and the texts
// of its labels, entries and buttons.
using System;
using System.Linq;
using TelvoRio.Droid;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            new MainActivity().PerformCreate(null);
            Console.WriteLine(Describe(Application.Current.MainPage));
        }

        static string Describe(Page page)
        {
            while (true)
            {
                if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else if (page is MasterDetailPage masterDetail)
                    page = masterDetail.Detail;
                else
                    break;
            }
            return "[" + page.GetType().Name + "] " + page.Title + Texts(page);
        }

        static string Texts(Element element)
        {
            string text = null;
            if (element is Label label)
                text = "label: " + label.Text;
            else if (element is Entry entry)
                text = "entry: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.Text);
            else if (element is Button button)
                text = "button: " + button.Text;
            var children = ((IElementController)element).LogicalChildren.Select(Texts);
            return (text == null ? "" : "\n  " + text) + string.Concat(children);
        }
    }
}
