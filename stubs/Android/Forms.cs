/*
 * Stands in for Forms.Init of Xamarin.Forms.Platform.Android: platform services, Application.Properties
 * kept in DataFolder/properties.json, and the renderers and image-source handlers that the app's
 * assemblies export. Settings: RuntimePlatform (env NORDALIX_PLATFORM, else "Android"), Idiom
 * (env NORDALIX_IDIOM, else Phone), DataFolder (env NORDALIX_DATA, else a folder in the temp dir).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static TargetIdiom? idiom;

        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static string RuntimePlatform { get; set; } = Setting("NORDALIX_PLATFORM") ?? Device.Android;

        public static string DataFolder { get; set; } = Setting("NORDALIX_DATA") ?? Path.Combine(Path.GetTempPath(), "nordalix-data");

        public static TargetIdiom Idiom
        {
            get => idiom ?? (Enum.TryParse(Setting("NORDALIX_IDIOM"), true, out TargetIdiom value) ? value : TargetIdiom.Phone);
            set => Device.SetIdiom((idiom = value).Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;
            // On the device all the app's assemblies are loaded; here those the caller references.
            LoadReferences(Assembly.GetCallingAssembly(), new HashSet<string>());
            LoadReferences(Assembly.GetEntryAssembly(), new HashSet<string>());
            Platform.Android.HttpWatch.Start();
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(Idiom);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportImageSourceHandlerAttribute) });
        }

        private static string Setting(string name)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            foreach (var name in assembly?.GetReferencedAssemblies() ?? new AssemblyName[0])
            {
                if (!name.Name.StartsWith("System") && !name.Name.StartsWith("Microsoft") && seen.Add(name.Name))
                {
                    try
                    {
                        LoadReferences(Assembly.Load(name), seen);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient client = new HttpClient();

            /// <summary>
            /// This is always false, and BeginInvokeOnMainThread runs the action at once on the
            /// calling thread; on Android, Xamarin.Forms posts the action to the main looper
            /// instead.
            /// </summary>
            public bool IsInvokeRequired => false;

            /// <summary>
            /// Fixed to Light here, whereas Android reports the theme from the device's
            /// configuration.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Forms.RuntimePlatform;

            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new StandInTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            // Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
                => new double[] { 14, 10, 12, 16, 20, 14, 24, 22, 18, 12 }[(int)size];

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// Every view measures 100 by 20 here, unlike Android, which measures the native view
            /// against the constraints.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
                => new SizeRequest(new Size(100, 20));

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

            /// <summary>
            /// Prints the address instead of starting an activity to view it, as Android does.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("OpenUri: " + uri.OriginalString);

            public void QuitApplication() => throw new NotSupportedException();

            /// <summary>
            /// The callback runs on a thread-pool timer, not on the main thread as with Android's
            /// Handler. The timer rearms after each true result and is disposed on false.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback() || !timer.Change(interval, Timeout.InfiniteTimeSpan))
                    {
                        timer.Dispose();
                    }
                });
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }
        }

        // The app's private files, in DataFolder/store (UriImageSource keeps its cache there).
        private class Store : IIsolatedStorageFile
        {
            private static string Full(string path) => Path.Combine(DataFolder, "store", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
                => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        private class StandInTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => SendSignals(16), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary here, so none of the system styles that Android supplies are
            /// present.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class Deserializer : IDeserializer
        {
            private static readonly object gate = new object();
            private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

            private static string FilePath => Path.Combine(DataFolder, "properties.json");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                lock (gate)
                {
                    IDictionary<string, object> properties = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), settings) : null;
                    return Task.FromResult(properties ?? new Dictionary<string, object>());
                }
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                lock (gate)
                {
                    Directory.CreateDirectory(DataFolder);
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties, settings));
                }
                return Task.CompletedTask;
            }
        }
    }
}
