// Stands in for the phone (host): the UI thread, the platform handlers, the dialogs and the user's hand.
// Boots the unchanged app (CynoTo.MauiProgram.CreateMauiApp), shows the screen on top as text (Screen.cs)
// and carries out one input line at a time: "N" tap, "N=text" type, "N!" return key, "back", "wait MS",
// "map LAT LNG" (pan the map), "js TEXT" (the web page's script posts TEXT, empty if none), "scroll"
// (lists to their end). A web view loads its page when its source is set, and a tapped link is offered
// to the app before it loads.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Switch = Microsoft.Maui.Controls.Switch;

namespace PhoneHost;

/// <summary>The phone with the app running in it. One at a time per process.</summary>
public sealed partial class Phone : IDisposable
{
    /// <summary>The app's stored preferences; kept across <see cref="Relaunch"/>.</summary>
    public IDictionary<string, string> Preferences { get; }
    /// <summary>Every address handed to the browser or the launcher, in order.</summary>
    public List<string> Opened { get; } = new();
    /// <summary>Every number handed to the dialer, in order.</summary>
    public List<string> Dialed { get; } = new();
    /// <summary>Exceptions that reached the UI thread (on a device the app would close).</summary>
    public List<Exception> Crashes { get; } = new();

    static readonly UiLoop Ui = new();
    readonly List<string> events = new();
    readonly List<Dialog> dialogs = new();
    MauiApp? mauiApp;
    MauiContext? context;
    Window? window;

    Phone(IDictionary<string, string> preferences) => Preferences = preferences;

    /// <summary>Installs the device features, starts the app and waits until its first screen is quiet.</summary>
    public static Phone Boot(IDictionary<string, string>? preferences = null)
    {
        var phone = new Phone(preferences ?? new Dictionary<string, string>());
        phone.Start();
        return phone;
    }

    /// <summary>Closes the app and starts it again on the same phone (preferences kept).</summary>
    public void Relaunch()
    {
        Stop();
        Start();
    }

    public void Dispose() => Stop();

    void Start()
    {
        Ui.Invoke(() =>
        {
            Ui.Phone = this;
            DeviceFeatures.Install(this);
            DispatcherProvider.SetCurrent(Ui);
            mauiApp = CynoTo.MauiProgram.CreateMauiApp();
            context = new MauiContext(new Services(mauiApp.Services, this));
            var app = (IApplication)mauiApp.Services.GetRequiredService<IApplication>();
            window = (Window)app.CreateWindow(new ActivationState(context));
            var handler = new WindowHandler(this);
            handler.SetMauiContext(context);
            window.Handler = handler;
            ((Application)app).PageAppearing += (_, page) => Attach(page);
            ((IWindow)window).Created();
            ((IWindow)window).Activated();
        });
        Ui.Drain();
    }

    void Stop()
    {
        if (mauiApp == null)
            return;
        Ui.Invoke(() =>
        {
            ((IWindow)window!).Destroying();
            typeof(Application).GetMethod("ClearCurrent", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null);
        });
        Ui.Clear();
        mauiApp.Dispose();
        mauiApp = null;
        window = null;
        dialogs.Clear();
        touchables.Clear();
        Ui.Phone = null;
    }

    /// <summary>Carries out one input line, waits until the app is quiet, and returns what the user now sees.</summary>
    public string Do(string line)
    {
        line = line.Trim();
        if (line.StartsWith("wait ") && int.TryParse(line[5..], out var ms))
            Ui.Drain(ms);
        else if (line.Length > 0)
        {
            Ui.Invoke(() =>
            {
                try { Handle(line); }
                catch (Exception e) { Crash(e); }
            });
            Ui.Drain();
        }
        var screen = Screen();
        lock (events)
        {
            var text = string.Concat(events.Select(e => e + "\n")) + screen;
            events.Clear();
            return text;
        }
    }

    /// <summary>The number printed beside the first touchable line of the screen that contains <paramref name="text"/>.</summary>
    public int N(string text)
    {
        foreach (var l in Screen().Split('\n'))
            if (l.Contains(text) && l.TrimStart().StartsWith('[') && int.TryParse(l.TrimStart()[1..l.TrimStart().IndexOf(']')], out var n))
                return n;
        throw new InvalidOperationException($"nothing touchable with \"{text}\" on the screen:\n{Screen()}");
    }

    internal void Crash(Exception e)
    {
        Crashes.Add(e);
        Event("[falha] " + string.Join("\n", e.ToString().Split('\n').Take(4)));
    }

    internal void Event(string text)
    {
        lock (events)
            events.Add(text);
    }

    #region Input
    void Handle(string line)
    {
        if (dialogs.Count > 0)
        {
            var d = dialogs[^1];
            if (d.Buttons == null)
                d.Answer(line == "back" ? null : line);
            else if (line == "back")
                d.Answer(null);
            else if (int.TryParse(line, out var b) && b >= 1 && b <= d.Buttons.Length)
                d.Answer(d.Buttons[b - 1]);
            else
            {
                Event("[?] escolha um dos números do diálogo");
                return;
            }
            dialogs.Remove(d);
            return;
        }
        if (line == "back")
        {
            if (!((IWindow)window!).BackButtonClicked())
            {
                if (window!.Navigation.ModalStack.Count > 0)
                    _ = window.Navigation.PopModalAsync();
                else
                    Event("[o app foi para o fundo]");
            }
            return;
        }
        if (line == "scroll")
        {
            // The lists on the screen are scrolled to their end: the platform tells each its last items are in view.
            foreach (var list in onScreen.OfType<ItemsView>().Where(v => v.RemainingItemsThreshold >= 0).ToList())
                list.SendRemainingItemsThresholdReached();
            return;
        }
        var words = line.Split(' ', 2);
        if (words[0] == "map" && words.Length == 2)
        {
            var ll = words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            PanMap(ll[0], ll[1]);
            return;
        }
        if (words[0] == "js")
        {
            var web = onScreen.FirstOrDefault(e => e.GetType().GetMethod("SendRawMessage") != null);
            if (web == null)
                Event("[?] nenhuma página web na tela");
            else
                web.GetType().GetMethod("SendRawMessage")!.Invoke(web, new object[] { words.Length == 2 ? words[1] : "" });
            return;
        }
        var sep = line.IndexOfAny(new[] { '=', '!' });
        var number = sep < 0 ? line : line[..sep];
        if (!int.TryParse(number, out var n) || n < 1 || n > touchables.Count)
        {
            Event($"[?] não entendi \"{line}\"");
            return;
        }
        var target = touchables[n - 1];
        if (sep < 0)
            Tap(target);
        else if (line[sep] == '=')
            Type((InputView)target, line[(sep + 1)..]);
        else if (target is SearchBar search)
            ((ISearchBar)search).SearchButtonPressed();
        else
            ((Entry)target).SendCompleted();
    }

    void Tap(object target)
    {
        switch (target)
        {
            case Item item when item.View.SelectionMode == SelectionMode.Multiple:
                if (!item.View.SelectedItems.Remove(item.Value))
                    item.View.SelectedItems.Add(item.Value);
                break;
            case Item item:
                item.View.SelectedItem = item.Value;
                break;
            case Swipe swipe:
                swipe.View.Position++;
                break;
            case WebLink link:
                if (!((IWebView)link.View).Navigating(WebNavigationEvent.NewPage, link.Url))
                    link.View.Source = new UrlWebViewSource { Url = link.Url };
                break;
            case TappedSpan span:
                foreach (var g in span.Span.GestureRecognizers.OfType<TapGestureRecognizer>())
                    SendTapped(g, span.Label);
                break;
            case VisualElement { IsEnabled: false }:
                Event("[desativado]");
                break;
            case IButton button:
                button.Pressed();
                button.Released();
                button.Clicked();
                break;
            case Switch sw:
                sw.IsToggled = !sw.IsToggled;
                break;
            case CheckBox box:
                box.IsChecked = !box.IsChecked;
                break;
            case Picker picker:
                dialogs.Add(new Dialog(picker.Title ?? "", picker.Items.ToArray(), a => { if (a != null) picker.SelectedIndex = picker.Items.IndexOf(a); }));
                break;
            case InputView input:
                ((IView)input).IsFocused = true;
                break;
            case Microsoft.Maui.Controls.View view:
                foreach (var g in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    SendTapped(g, view);
                break;
        }
    }

    static void SendTapped(TapGestureRecognizer g, Microsoft.Maui.Controls.View view) =>
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(g, new object?[] { view, null });

    void Type(InputView input, string text)
    {
        if (!input.IsEnabled || input.IsReadOnly)
        {
            Event("[desativado]");
            return;
        }
        ((IView)input).IsFocused = true;
        input.Text = "";
        foreach (var c in text)
            if (input.MaxLength < 0 || (input.Text?.Length ?? 0) < input.MaxLength)
                input.Text += c;
        ((IView)input).IsFocused = false;
    }

    void PanMap(double latitude, double longitude)
    {
        var map = onScreen.FirstOrDefault(e => e.GetType().FullName == "Microsoft.Maui.Controls.Maps.Map");
        if (map == null)
        {
            Event("[?] nenhum mapa na tela");
            return;
        }
        var move = map.GetType().GetMethod("MoveToRegion")!;
        var spanType = move.GetParameters()[0].ParameterType;
        var span = spanType.GetConstructor(new[] { typeof(Location), typeof(double), typeof(double) })!
            .Invoke(new object[] { new Location(latitude, longitude), 0.01, 0.01 });
        move.Invoke(map, new[] { span });
    }
    #endregion

    #region Handlers and dialogs
    /// <summary>Gives a page (and a NavigationPage's or Shell's current page) the handler a platform would.</summary>
    void Attach(Page? page)
    {
        if (page == null || page.Handler != null)
            return;
        var handler = page is not NavigationPage ? new PageHandler() : new PageHandler(new CommandMapper<IView, PageHandler>
            {
                ["RequestNavigation"] = (h, v, arg) =>
                {
                    var request = (NavigationRequest)arg!;
                    foreach (var p in request.NavigationStack)
                        Attach(p as Page);
                    ((IStackNavigation)v).NavigationFinished(request.NavigationStack);
                }
            });
        handler.SetMauiContext(context!);
        page.Handler = handler;
        foreach (var web in page.GetVisualTreeDescendants().OfType<WebView>())
            web.PropertyChanged += (_, e) =>
            {
                // Any change of source is reported as a successful load at once, and nothing is
                // fetched. A platform web view loads the address and can report a failure.
                if (e.PropertyName == nameof(WebView.Source))
                    Ui.Dispatch(() => ((IWebView)web).Navigated(WebNavigationEvent.NewPage, (web.Source as UrlWebViewSource)?.Url ?? "about:blank", WebNavigationResult.Success));
            };
        if (page is Shell shell)
        {
            void Build()
            {
                if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                    Attach(content.GetOrCreateContent());
            }
            shell.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName is nameof(Shell.CurrentState) or nameof(Shell.CurrentItem))
                    Build();
            };
            Build();
        }
    }

    /// <summary>
    /// The property mapper is empty and the platform view is a plain object, so no page property
    /// reaches any view. MAUI's platform page handlers map properties such as the title and
    /// background onto a native page.
    /// </summary>
    sealed class PageHandler(CommandMapper? commands = null) : ViewHandler<IView, object>(new PropertyMapper<IView>(), commands)
    {
        protected override object CreatePlatformView() => new();
    }

    sealed class WindowHandler(Phone phone) : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowHandler>
    {
        [nameof(IWindow.Content)] = (h, w) => h.phone.Attach(w.Content as Page)
    })
    {
        readonly Phone phone = phone;
        protected override object CreatePlatformElement() => new();
    }

    /// <summary>A dialog on top of the screen: numbered buttons, or free text when <see cref="Buttons"/> is null.</summary>
    sealed record Dialog(string Text, string[]? Buttons, Action<string?> Answer);

    Task<T> Show<T>(string text, string?[]? buttons, Func<string?, T> result)
    {
        var done = new TaskCompletionSource<T>();
        dialogs.Add(new Dialog(text, buttons?.Where(b => b != null).ToArray()!, a => done.SetResult(result(a))));
        return done.Task;
    }

    internal Task<FileResult?> AskFile(string what) =>
        Ui.InvokeAsync(() => Show<FileResult?>($"[{what}] digite o caminho do arquivo (back cancela)", null,
            path => string.IsNullOrWhiteSpace(path) ? null : new FileResult(path.Trim())));

    /// <summary>The app's services, plus the dialog presenters MAUI asks the window for.</summary>
    sealed class Services(IServiceProvider app, Phone phone) : IServiceProvider, IKeyedServiceProvider
    {
        public object? GetService(Type type) => app.GetService(type);

        public object? GetKeyedService(Type type, object? key) =>
            type == typeof(Func<Page, AlertArguments, Task<bool>>) ? new Func<Page, AlertArguments, Task<bool>>((_, a) =>
                phone.Show($"{a.Title}\n{a.Message}", new[] { a.Accept, a.Cancel }, b => b != null && b == a.Accept))
            : type == typeof(Func<Page, ActionSheetArguments, Task<string>>) ? new Func<Page, ActionSheetArguments, Task<string>>((_, a) =>
                phone.Show(a.Title ?? "", a.Buttons.Append(a.Destruction).Append(a.Cancel).ToArray(), b => b ?? a.Cancel))
            : type == typeof(Func<Page, PromptArguments, Task<string>>) ? new Func<Page, PromptArguments, Task<string>>((_, a) =>
                phone.Show($"{a.Title}\n{a.Message}\n(digite a resposta; back cancela) {a.Placeholder}", null, b => b!))
            : (app as IKeyedServiceProvider)?.GetKeyedService(type, key);

        public object GetRequiredKeyedService(Type type, object? key) =>
            GetKeyedService(type, key) ?? throw new InvalidOperationException($"no service {type} {key}");
    }
    #endregion

    /// <summary>The UI thread: one queue, which is the SynchronizationContext and the MAUI dispatcher.</summary>
    sealed class UiLoop : SynchronizationContext, IDispatcher, IDispatcherProvider, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object?>>
    {
        readonly BlockingCollection<Action> queue = new();
        readonly Thread thread;
        int busy, httpInFlight, leastWorking = int.MaxValue;
        long lastActive;
        public Phone? Phone;

        public UiLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "phone UI" };
            thread.Start();
            DiagnosticListener.AllListeners.Subscribe(this);
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                busy = 1;
                try { action(); }
                catch (Exception e) { Phone?.Crash(e); }
                finally { lastActive = Environment.TickCount64; busy = 0; }
            }
        }

        /// <summary>
        /// Waits until, for 100 ms, no UI work was queued or ran, no HTTP request was pending, no thread-pool work
        /// was queued or running beyond the least ever seen (a loaded machine may not run it at once) and the
        /// process used almost no CPU (work on other threads); at least <paramref name="minMs"/>, at most 10 s more.
        /// </summary>
        public void Drain(int minMs = 0)
        {
            var clock = Stopwatch.StartNew();
            var process = Process.GetCurrentProcess();
            var cpu = process.TotalProcessorTime;
            long quietSince = 0;
            while (clock.ElapsedMilliseconds < minMs + 10_000)
            {
                Thread.Sleep(10);
                process.Refresh();
                var used = process.TotalProcessorTime - cpu;
                cpu += used;
                ThreadPool.GetMaxThreads(out var maxWorkers, out _);
                ThreadPool.GetAvailableThreads(out var freeWorkers, out _);
                var working = maxWorkers - freeWorkers;
                if (queue.Count > 0 || busy == 1 || httpInFlight > 0 || Environment.TickCount64 - lastActive < 10 || used.TotalMilliseconds > 3
                    || ThreadPool.PendingWorkItemCount > 0 || working > (leastWorking = Math.Min(leastWorking, working)))
                    quietSince = clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - quietSince >= 100 && clock.ElapsedMilliseconds >= minMs)
                    return;
            }
        }

        public void Clear()
        {
            while (queue.TryTake(out _)) { }
        }

        public void Invoke(Action action)
        {
            if (!InvokeAsync(() => { action(); return true; }).Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("the phone's UI thread is blocked");
        }

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            if (Thread.CurrentThread == thread)
                return Task.FromResult(func());
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            queue.Add(() => { try { done.SetResult(func()); } catch (Exception e) { done.SetException(e); } });
            return done.Task;
        }

        public Task<T> InvokeAsync<T>(Func<Task<T>> func) => InvokeAsync<Task<T>>(func).Unwrap();

        /// <summary>
        /// Queues the callback on the phone's UI thread. The base SynchronizationContext queues it
        /// to the thread pool instead.
        /// </summary>
        public override void Post(SendOrPostCallback d, object? state) => queue.Add(() => d(state));
        /// <summary>
        /// Called from another thread, this runs the callback on the UI thread and blocks for up to
        /// 30 seconds before throwing TimeoutException. The base SynchronizationContext runs it at
        /// once on the calling thread.
        /// </summary>
        public override void Send(SendOrPostCallback d, object? state) => Invoke(() => d(state));
        /// <summary>
        /// Returns this same context. The base SynchronizationContext returns a new plain one.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        public bool IsDispatchRequired => Thread.CurrentThread != thread;
        public bool Dispatch(Action action) { queue.Add(action); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { Task.Delay(delay).ContinueWith(_ => queue.Add(action)); return true; }
        public IDispatcherTimer CreateTimer() => new Timer(this);
        public IDispatcher? GetForCurrentThread() => Thread.CurrentThread == thread ? this : null;

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object?> e)
        {
            if (e.Key == "System.Net.Http.Request")
                Interlocked.Increment(ref httpInFlight);
            else if (e.Key == "System.Net.Http.Response")
            {
                Interlocked.Decrement(ref httpInFlight);
                lastActive = Environment.TickCount64;
            }
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }

        sealed class Timer(UiLoop loop) : IDispatcherTimer
        {
            System.Threading.Timer? timer;
            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning => timer != null;
            public event EventHandler? Tick;

            public void Start()
            {
                Stop();
                timer = new System.Threading.Timer(_ => loop.Dispatch(() =>
                {
                    if (!IsRepeating) Stop();
                    Tick?.Invoke(this, EventArgs.Empty);
                }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
            }

            public void Stop()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
