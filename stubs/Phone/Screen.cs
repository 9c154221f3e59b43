// Stands in for the phone's screen: prints the page on top (or the dialog over it) as text, with a number
// beside each thing that can be touched. Lists get their item views built from their templates, as a
// platform would when it scrolls them into view.
using System.Collections;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace PhoneHost;

public sealed partial class Phone
{
    readonly List<object> touchables = new();
    readonly List<Element> onScreen = new();
    readonly ConditionalWeakTable<ItemsView, Dictionary<object, Microsoft.Maui.Controls.View>> itemViews = new();
    readonly ConditionalWeakTable<InputView, object?> focusable = new();

    sealed record Item(SelectableItemsView View, object Value);
    sealed record Swipe(CarouselView View);
    sealed record TappedSpan(Label Label, Span Span);
    sealed record WebLink(WebView View, string Url);

    /// <summary>The page the user sees (top modal, else the window's page, into Shell and NavigationPage).</summary>
    public Page? Page => Ui.InvokeAsync(TopPage).Result;

    /// <summary>What the user sees now, as text; the numbers are what <see cref="Do"/> taps.</summary>
    public string Screen() => Ui.InvokeAsync(Draw).Result;

    Page? TopPage()
    {
        var page = window?.Navigation.ModalStack.LastOrDefault() ?? window?.Page;
        while (page is Shell or NavigationPage)
            page = page is Shell shell ? shell.CurrentPage : ((NavigationPage)page).CurrentPage;
        return page;
    }

    string Draw()
    {
        touchables.Clear();
        onScreen.Clear();
        var page = TopPage();
        var title = string.IsNullOrEmpty(page?.Title) ? page?.GetType().Name ?? "(nada na tela)" : page.Title;
        var text = new StringBuilder();
        if (dialogs.Count > 0)
        {
            var d = dialogs[^1];
            text.Append($"== diálogo sobre \"{title}\" ==\n{d.Text}\n");
            for (var i = 0; i < d.Buttons?.Length; i++)
                text.Append($"[{i + 1}] {d.Buttons[i]}\n");
            return text.ToString();
        }
        text.Append($"== {title} ==\n");
        if (page != null)
            Walk(page, 0, text);
        return text.ToString();
    }

    void Walk(Element e, int depth, StringBuilder text)
    {
        if (e is VisualElement { IsVisible: false })
            return;
        onScreen.Add(e);
        // The app's Focus()/Unfocus() on a field on screen moves the keyboard focus, as on a device.
        if (e is InputView input && focusable.TryAdd(input, null))
            input.FocusChangeRequested += (_, a) => { ((IView)input).IsFocused = a.Focus; a.Result = true; };
        var pad = new string(' ', depth * 2);
        var tappable = e is Microsoft.Maui.Controls.View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        var line = e switch
        {
            Label l => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text,
            InputView i => $"{i.Placeholder}: {(i is Entry { IsPassword: true } ? new string('*', i.Text?.Length ?? 0) : i.Text)}",
            Button b => $"({b.Text})",
            ImageButton b => $"({ImageName(b.Source)})",
            Image i => $"<{ImageName(i.Source)}>",
            Switch s => s.IsToggled ? "(chave ligada)" : "(chave desligada)",
            CheckBox c => c.IsChecked ? "[x]" : "[ ]",
            Picker p => $"{p.Title}: {(p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : "-")} ▾",
            WebView w => $"<web: {WebText(w.Source)}>",
            _ when e.GetType().FullName == "Microsoft.Maui.Controls.Maps.Map" => $"<mapa: {MapCenter(e)}>",
            _ => null
        };
        if (line != null)
        {
            if (tappable || e is InputView or IButton or Switch or CheckBox or Picker)
                text.Append(pad).Append(Number(e)).Append(line).Append('\n');
            else if (line.Length > 0)
                text.Append(pad).Append(line).Append('\n');
            if (e is Label { FormattedText: not null } label)
                foreach (var span in label.FormattedText.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                    text.Append(pad).Append(Number(new TappedSpan(label, span))).Append(span.Text).Append('\n');
            if (e is WebView { Source: HtmlWebViewSource { Html: not null } html } web)
                foreach (Match m in Regex.Matches(html.Html, "<a [^>]*href=['\"]([^'\"]*)['\"][^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                    text.Append(pad).Append(Number(new WebLink(web, m.Groups[1].Value))).Append($"(link) {Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")}\n");
            return;
        }
        if (e is ItemsView items)
        {
            Items(items, depth, text);
            return;
        }
        if (tappable)
        {
            Touchable(e, depth, text, t => Children(e, depth + 1, t));
            return;
        }
        Children(e, depth, text);
    }

    void Children(Element e, int depth, StringBuilder text)
    {
        foreach (var child in ((IVisualTreeElement)e).GetVisualChildren())
            if (child is Element c)
                Walk(c, depth, text);
    }

    string Number(object touchable)
    {
        touchables.Add(touchable);
        return $"[{touchables.Count}] ";
    }

    /// <summary>A touchable group (list item, tappable layout): its number goes on its first line.</summary>
    void Touchable(object touchable, int depth, StringBuilder text, Action<StringBuilder> walk)
    {
        var number = Number(touchable);
        var inner = new StringBuilder();
        walk(inner);
        var lines = inner.ToString().TrimEnd('\n').Split('\n');
        text.Append(new string(' ', depth * 2)).Append(number).Append(lines[0].TrimStart()).Append('\n');
        foreach (var l in lines.Skip(1))
            text.Append(l).Append('\n');
    }

    /// <summary>
    /// Builds and keeps a view for every item in the source, whether or not it would fit on the
    /// screen. A platform CollectionView builds views only for the items scrolled into view and
    /// reuses them as the list scrolls.
    /// </summary>
    void Items(ItemsView view, int depth, StringBuilder text)
    {
        var selectable = view as SelectableItemsView;
        var cache = itemViews.GetOrCreateValue(view);
        var seen = new HashSet<object>();
        void Part(object? part)
        {
            if (part is Microsoft.Maui.Controls.View v)
                Walk(v, depth, text);
            else if (part != null)
                text.Append(new string(' ', depth * 2)).Append(part).Append('\n');
        }
        void Show(object item, DataTemplate? template, bool select)
        {
            seen.Add(item);
            if (!cache.TryGetValue(item, out var v))
            {
                var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : template)?.CreateContent();
                v = content as Microsoft.Maui.Controls.View ?? new Label { Text = item.ToString() };
                v.BindingContext = item;
                view.AddLogicalChild(v);
                cache[item] = v;
            }
            if (select && selectable is { SelectionMode: not SelectionMode.None })
                Touchable(new Item(selectable, item), depth, text, t => Walk(v, depth + 1, t));
            else
                Walk(v, depth, text);
        }

        if (view is CarouselView carousel)
        {
            // A carousel shows one item at a time; a swipe brings the next.
            var all = carousel.ItemsSource?.Cast<object>().ToList() ?? new();
            if (carousel.Position < all.Count)
                Show(all[carousel.Position], view.ItemTemplate, false);
            if (carousel.Position < all.Count - 1)
                text.Append(new string(' ', depth * 2)).Append(Number(new Swipe(carousel))).Append("(deslizar)\n");
            return;
        }
        Part((view as StructuredItemsView)?.Header);
        var any = false;
        foreach (var item in view.ItemsSource ?? Array.Empty<object>())
        {
            any = true;
            if (view is GroupableItemsView { IsGrouped: true } grouped)
            {
                if (grouped.GroupHeaderTemplate != null)
                    Show(item, grouped.GroupHeaderTemplate, false);
                foreach (var inner in (IEnumerable)item)
                    Show(inner, view.ItemTemplate, true);
            }
            else
                Show(item, view.ItemTemplate, true);
        }
        if (!any)
            Part(view.EmptyView);
        Part((view as StructuredItemsView)?.Footer);
        foreach (var gone in cache.Keys.Where(k => !seen.Contains(k)).ToList())
        {
            view.RemoveLogicalChild(cache[gone]);
            cache.Remove(gone);
        }
    }

    static string ImageName(ImageSource? source) => source switch
    {
        FileImageSource f => "imagem " + f.File,
        UriImageSource u => "imagem " + u.Uri,
        _ => "imagem"
    };

    /// <summary>
    /// A URL source shows only its address, because no page is fetched. HTML is reduced to its
    /// plain text and cut to 200 characters rather than rendered as a platform web view would
    /// render it.
    /// </summary>
    static string WebText(WebViewSource? source)
    {
        if (source is UrlWebViewSource url)
            return url.Url;
        if (source is not HtmlWebViewSource { Html: not null } html)
            return "";
        var text = Regex.Replace(html.Html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        text = Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " ")), "\\s+", " ").Trim();
        return text.Length > 200 ? text[..200] + "…" : text;
    }

    static string MapCenter(Element map)
    {
        var region = map.GetType().GetProperty("VisibleRegion")?.GetValue(map);
        return region?.GetType().GetProperty("Center")?.GetValue(region) is Location c
            ? FormattableString.Invariant($"{c.Latitude:0.#####}, {c.Longitude:0.#####}") : "sem posição";
    }
}
