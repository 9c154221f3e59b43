// Stands in for the phone's device features (MAUI Essentials has no implementation on plain net10.0):
// preferences, network, device and app info, files, pickers, browser, launcher, dialer and location.
// Installed through Essentials' non-public SetDefault/SetCurrent before the app starts.
using System.Globalization;
using System.Reflection;

namespace PhoneHost;

static class DeviceFeatures
{
    public static void Install(Phone phone)
    {
        Set(typeof(Preferences), "SetDefault", new PreferencesStore(phone.Preferences));
        Set(typeof(Connectivity), "SetCurrent", new Network());
        Set(typeof(DeviceInfo), "SetCurrent", new Device());
        Set(typeof(AppInfo), "SetCurrent", new App());
        Set(typeof(VersionTracking), "SetDefault", new Versions());
        Set(typeof(FileSystem), "SetCurrent", new Files());
        Set(typeof(FilePicker), "SetDefault", new Pickers(phone));
        Set(typeof(MediaPicker), "SetDefault", new Pickers(phone));
        Set(typeof(Launcher), "SetDefault", new Opener(phone));
        Set(typeof(Browser), "SetDefault", new Opener(phone));
        Set(typeof(PhoneDialer), "SetDefault", new Opener(phone));
        Set(typeof(Geolocation), "SetDefault", new NoLocation());
        DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new NamedSizes());
    }

    /// <summary>Named font sizes ("Medium" and the like), as a phone's platform gives them.</summary>
    sealed class NamedSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, NamedSize.Title => 24,
            NamedSize.Header => 14, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14,
        };
    }

    static void Set(Type feature, string method, object implementation) =>
        feature.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, new[] { implementation });

    /// <summary>Preferences kept as invariant strings in the phone's dictionary.</summary>
    sealed class PreferencesStore(IDictionary<string, string> values) : IPreferences
    {
        static string Key(string key, string? sharedName) => sharedName == null ? key : sharedName + "|" + key;

        public bool ContainsKey(string key, string? sharedName = null) { lock (values) return values.ContainsKey(Key(key, sharedName)); }
        public void Remove(string key, string? sharedName = null) { lock (values) values.Remove(Key(key, sharedName)); }

        public void Clear(string? sharedName = null)
        {
            lock (values)
                foreach (var k in values.Keys.Where(k => sharedName == null ? !k.Contains('|') : k.StartsWith(sharedName + "|")).ToList())
                    values.Remove(k);
        }

        /// <summary>
        /// Any value is stored as text here, whereas Essentials throws NotSupportedException for
        /// types outside its supported set.
        /// </summary>
        public void Set<T>(string key, T value, string? sharedName = null)
        {
            lock (values)
                if (value == null)
                    values.Remove(Key(key, sharedName));
                else
                    values[Key(key, sharedName)] = value is IFormattable f ? f.ToString(value is DateTime or DateTimeOffset ? "O" : null, CultureInfo.InvariantCulture) : value.ToString()!;
        }

        public T Get<T>(string key, T defaultValue, string? sharedName = null)
        {
            string? s;
            lock (values)
                if (!values.TryGetValue(Key(key, sharedName), out s))
                    return defaultValue;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type == typeof(DateTimeOffset) ? DateTimeOffset.Parse(s, CultureInfo.InvariantCulture)
                : type == typeof(DateTime) ? DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                : Convert.ChangeType(s, type, CultureInfo.InvariantCulture));
        }
    }

    sealed class Network : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        /// <summary>
        /// Adding or removing a handler does nothing here, so ConnectivityChanged never fires,
        /// unlike Essentials, which raises it when access or profiles change.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
    }

    sealed class Device : IDeviceInfo
    {
        public string Model => "Phone";
        public string Manufacturer => "Stand-in";
        public string Name => "Phone";
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Physical;
    }

    sealed class App : IAppInfo
    {
        public string PackageName => "cynoto";
        public string Name => "CynoTo";
        public string VersionString => "1.0";
        public Version Version => new(1, 0);
        public string BuildString => "1";
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        /// <summary>
        /// Does nothing in this stub, whereas Essentials opens the app's settings page.
        /// </summary>
        public void ShowSettingsUI() { }
    }

    sealed class Versions : IVersionTracking
    {
        /// <summary>
        /// Track records nothing and every first-launch check gives false, unlike Essentials, which
        /// gives true on the first launch of the app, a version or a build.
        /// </summary>
        public void Track() { }
        public bool IsFirstLaunchForVersion(string version) => false;
        public bool IsFirstLaunchForBuild(string build) => false;
        public bool IsFirstLaunchEver => false;
        public bool IsFirstLaunchForCurrentVersion => false;
        public bool IsFirstLaunchForCurrentBuild => false;
        public string CurrentVersion => "1.0";
        public string CurrentBuild => "1";
        public string? PreviousVersion => null;
        public string? PreviousBuild => null;
        public string FirstInstalledVersion => "1.0";
        public string FirstInstalledBuild => "1";
        public IReadOnlyList<string> VersionHistory => new[] { "1.0" };
        public IReadOnlyList<string> BuildHistory => new[] { "1" };
    }

    sealed class Files : IFileSystem
    {
        /// <summary>
        /// Paths sit under a fixed folder in the system temp directory, not in an app's own
        /// sandboxed storage as under Essentials.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "cynoto-phone");
        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(Root, "cache")).FullName;
        public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Root, "data")).FullName;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>The gallery and the file chooser: the user types a file path.</summary>
    sealed class Pickers(Phone phone) : IFilePicker, IMediaPicker
    {
        public Task<FileResult?> PickAsync(PickOptions? options = null) => phone.AskFile("escolher arquivo");
        public async Task<IEnumerable<FileResult>?> PickMultipleAsync(PickOptions? options = null) => new[] { await PickAsync(options) }.OfType<FileResult>();
        /// <summary>
        /// Capture is reported as unsupported and both capture methods throw
        /// FeatureNotSupportedException, unlike a phone with a camera under Essentials.
        /// </summary>
        public bool IsCaptureSupported => false;
        public Task<FileResult?> PickPhotoAsync(MediaPickerOptions? options = null) => phone.AskFile("galeria de fotos");
        public async Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions? options = null) => new[] { await PickPhotoAsync(options) }.OfType<FileResult>().ToList();
        public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null) => throw new FeatureNotSupportedException();
        public Task<FileResult?> PickVideoAsync(MediaPickerOptions? options = null) => phone.AskFile("galeria de vídeos");
        public async Task<List<FileResult>> PickVideosAsync(MediaPickerOptions? options = null) => new[] { await PickVideoAsync(options) }.OfType<FileResult>().ToList();
        public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => throw new FeatureNotSupportedException();
    }

    /// <summary>Browser, launcher and dialer: say what would open and record it.</summary>
    sealed class Opener(Phone phone) : ILauncher, IBrowser, IPhoneDialer
    {
        Task<bool> Open(string what)
        {
            lock (phone.Opened)
                phone.Opened.Add(what);
            phone.Event("[abre] " + what);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Every URI is said to open and is only recorded, where Essentials hands it to the
        /// platform, which can answer false.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) => Open(uri.ToString());
        public Task<bool> OpenAsync(OpenFileRequest request) => Open(request.File?.FullPath ?? "");
        public Task<bool> TryOpenAsync(Uri uri) => Open(uri.ToString());
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Open(uri.ToString());
        public bool IsSupported => true;

        void IPhoneDialer.Open(string number)
        {
            lock (phone.Dialed)
                phone.Dialed.Add(number);
            phone.Event("[disca] " + number);
        }
    }

    sealed class NoLocation : IGeolocation
    {
        /// <summary>
        /// No location is ever given and listening never starts, unlike Essentials, which reports
        /// the device's position when permitted.
        /// </summary>
        public Task<Location?> GetLastKnownLocationAsync() => Task.FromResult<Location?>(null);
        public Task<Location?> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult<Location?>(null);
        public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
        public void StopListeningForeground() { }
        public bool IsListeningForeground => false;
        public bool IsEnabled => true;
        public event EventHandler<GeolocationLocationChangedEventArgs>? LocationChanged { add { } remove { } }
        public event EventHandler<GeolocationListeningFailedEventArgs>? ListeningFailed { add { } remove { } }
    }
}
