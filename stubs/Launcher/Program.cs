// Plays the phone for CalmeVan: starts MainActivity on the platform's main loop, prints what the
// screen shows and takes a person's commands from standard input, one a line:
// show | tap <text or x:Name> | type <x:Name or placeholder> <text> | swipe <x:Name> | drag <pin label> <lat>,<lon>
// | tab <title> | back | push [text] | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CalmeVan.Droid;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Cards;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Platform.Android;

HeadlessPlatform.MainLoop.Start();
HeadlessPlatform.MainLoop.Run(() => new MainActivity().PerformCreate(null));
Settle();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 2);
    var rest = words.Length > 1 ? words[1].Trim() : "";
    if (words[0] == "quit")
    {
        break;
    }
    try
    {
        HeadlessPlatform.MainLoop.Run(() => Screen.Do(words[0], rest));
    }
    catch (Exception e)
    {
        HeadlessPlatform.Report(e);
    }
    Settle();
}

// Lets the app finish what the command started, including replies to its HTTP calls.
static void Settle()
{
    HeadlessPlatform.MainLoop.WaitIdle(300, 15000);
}

public static class Screen
{
    public static void Do(string command, string rest)
    {
        switch (command)
        {
            case "show":
                Show();
                break;
            case "tap":
                Tap(rest);
                break;
            case "type":
                Type(rest);
                break;
            case "swipe":
                if (Find(rest, false) is SfCardLayout cards)
                {
                    cards.Swipe();
                    return;
                }
                Console.WriteLine("no card layout: " + rest);
                break;
            case "drag":
                Drag(rest);
                break;
            case "tab":
                var shell = (Shell)Application.Current.MainPage;
                var tab = shell.CurrentItem.Items.FirstOrDefault(t => t.Title == rest);
                if (tab == null)
                {
                    Console.WriteLine("no tab: " + rest);
                    return;
                }
                shell.CurrentItem.CurrentItem = tab;
                break;
            case "back":
                Back();
                break;
            case "push":
                OneSignal.Current.DeliverNotification(new OSNotification { payload = new OSNotificationPayload { title = "CalmeVan", body = rest } });
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: show, tap <text or name>, type <name or placeholder> <text>, swipe <name>, drag <pin label> <lat>,<lon>, tab <title>, back, push [text], quit");
                break;
        }
    }

    // The pages on screen, bottom first: the current page, then the popups over it.
    private static List<Page> Pages()
    {
        var main = Application.Current.MainPage;
        var page = main is Shell shell ? shell.CurrentPage : main;
        page = main.Navigation.ModalStack.LastOrDefault() ?? page;
        return new[] { page }.Concat(PopupNavigation.Instance.PopupStack).ToList();
    }

    // Every visible element of a page, with its x:Name (the page's field holding it) if any.
    private static IEnumerable<(Element Element, string Name)> Elements(Page page)
    {
        var names = new Dictionary<Element, string>();
        for (var type = page.GetType(); type != typeof(Page); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (field.GetValue(page) is Element element && !names.ContainsKey(element))
                {
                    names[element] = field.Name;
                }
            }
        }
        return Visible(page).Select(e => (e, names.TryGetValue(e, out var name) ? name : null));
    }

    /// <summary>
    /// Only IsVisible is checked, so elements scrolled out of view or covered by others are still
    /// listed and found. A phone's screen shows only what lies within view.
    /// </summary>
    private static IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible)
        {
            yield break;
        }
        yield return element;
        foreach (var child in element.LogicalChildren.ToList())
        {
            foreach (var descendant in Visible(child))
            {
                yield return descendant;
            }
        }
    }

    private static string Text(Element element)
    {
        if (element is Label label && label.FormattedText != null)
        {
            return label.FormattedText.ToString();
        }
        // An icon (Image or ImageButton with a font glyph) shows its glyph; a picture shows its source.
        switch ((element as Image)?.Source ?? (element as ImageButton)?.Source)
        {
            case FontImageSource icon:
                return icon.Glyph;
            case UriImageSource uri:
                return uri.Uri?.ToString();
            case FileImageSource file:
                return file.File;
            case StreamImageSource _:
                return "picture";
        }
        if (element is Picker picker)
        {
            return picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : null;
        }
        if (element is WebView web)
        {
            return (web.Source as UrlWebViewSource)?.Url;
        }
        if (element is Map map)
        {
            var center = map.VisibleRegion?.Center;
            return center == null ? null : string.Format(CultureInfo.InvariantCulture, "{0:F4},{1:F4}", center.Value.Latitude, center.Value.Longitude);
        }
        return element is VisualElement ? (element.GetType().GetProperty("Text") ?? element.GetType().GetProperty("PIN"))?.GetValue(element) as string : null;
    }

    private static string Placeholder(Element element)
    {
        return element.GetType().GetProperty("Placeholder")?.GetValue(element) as string;
    }

    private static void Show()
    {
        var pages = Pages();
        foreach (var page in pages)
        {
            Console.WriteLine((page == pages[0] ? "page: " : "popup: ") + page.GetType().Name);
            foreach (var (element, name) in Elements(page))
            {
                var text = Text(element);
                var placeholder = Placeholder(element);
                if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(placeholder) && (name == null || element is Layout || element is Page))
                {
                    continue;
                }
                var line = "  " + element.GetType().Name + (name != null ? " " + name : "") + ": " + text;
                Console.WriteLine(string.IsNullOrEmpty(placeholder) ? line : line + " [" + placeholder + "]");
            }
        }
    }

    // The top-most element whose x:Name, text (or, when typing, placeholder) is key.
    private static Element Find(string key, bool typing)
    {
        foreach (var page in Enumerable.Reverse(Pages()))
        {
            foreach (var (element, name) in Elements(page))
            {
                if (name == key || (typing ? Placeholder(element) == key || (element as Picker)?.Title == key : Text(element) == key))
                {
                    return element;
                }
            }
        }
        return null;
    }

    private static void Tap(string key)
    {
        var found = Find(key, false);
        if (found is Button button)
        {
            button.SendClicked();
            return;
        }
        if (found is ImageButton imageButton)
        {
            imageButton.SendClicked();
            return;
        }
        for (var element = found; element != null; element = element.Parent)
        {
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                tap.SendTapped((View)element);
                return;
            }
        }
        Console.WriteLine((found == null ? "not on screen: " : "not tappable: ") + key);
    }

    // "type <key> <text>": the longest leading words that name a field are the key.
    private static void Type(string rest)
    {
        var words = rest.Split(' ');
        for (var count = words.Length; count > 0; count--)
        {
            var found = Find(string.Join(" ", words.Take(count)), true);
            if (found is Picker picker)
            {
                // A picker's item is chosen by the text it shows.
                var index = picker.Items.IndexOf(string.Join(" ", words.Skip(count)));
                if (index < 0)
                {
                    Console.WriteLine("no item: " + rest);
                    return;
                }
                picker.SelectedIndex = index;
                return;
            }
            var property = found?.GetType().GetProperty("Text") ?? found?.GetType().GetProperty("PIN");
            if (property != null && property.CanWrite)
            {
                // On a phone, a keyboard changes Text key by key and focus events fire. Here the
                // whole text is set at once, so TextChanged fires a single time, and Focused,
                // Unfocused and Completed are not raised.
                property.SetValue(found, string.Join(" ", words.Skip(count)));
                return;
            }
        }
        Console.WriteLine("no field: " + rest);
    }

    // "drag <pin label> <lat>,<lon>": a finger moves that pin of the map on screen there.
    private static void Drag(string rest)
    {
        var split = rest.LastIndexOf(' ');
        var label = split < 0 ? rest : rest.Substring(0, split);
        var coordinates = rest.Substring(split + 1).Split(',');
        var map = Pages().SelectMany(Elements).Select(e => e.Element).OfType<Map>().LastOrDefault();
        var pin = map?.Pins.FirstOrDefault(p => p.Label == label);
        if (pin == null || coordinates.Length != 2)
        {
            Console.WriteLine("no pin: " + rest);
            return;
        }
        // In Xamarin.Forms.GoogleMaps, only a pin with IsDraggable can be dragged, and PinDragging
        // is raised while it moves. Here any pin with the label moves, and only the start and end
        // events fire around a single jump to the new position.
        map.SendPinDragStart(pin);
        pin.Position = new Position(double.Parse(coordinates[0], CultureInfo.InvariantCulture), double.Parse(coordinates[1], CultureInfo.InvariantCulture));
        map.SendPinDragEnd(pin);
    }

    /// <summary>
    /// On Android, Xamarin.Forms first asks the current page's OnBackButtonPressed, which may keep
    /// the page. With nothing left to pop, the app leaves the screen. Here no page is asked, and at
    /// the root nothing happens.
    /// </summary>
    private static void Back()
    {
        var main = Application.Current.MainPage;
        if (PopupNavigation.Instance.PopupStack.Count > 0)
        {
            PopupNavigation.Instance.PopAsync();
        }
        else if (main.Navigation.ModalStack.Count > 0)
        {
            main.Navigation.PopModalAsync();
        }
        else if (main.Navigation.NavigationStack.Count > 1)
        {
            main.Navigation.PopAsync();
        }
    }
}
