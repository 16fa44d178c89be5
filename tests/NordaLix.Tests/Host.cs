using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NordaLix.Tests
{
    // Starts the Android stand-in and the replacement services once, and points the library at them.
    public abstract class Host
    {
        /// <summary>
        /// Locking on gate means two test classes arriving at once start only one server and set
        /// the addresses once.
        /// </summary>
        static readonly object gate = new object();
        static string server;

        public static string Server
        {
            get
            {
                lock (gate)
                {
                    if (server == null)
                    {
                        // Binding port 0 lets the operating system pick a free port. The listener
                        // is stopped at once so the stub server can bind that port itself.
                        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                        listener.Start();
                        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                        listener.Stop();
                        server = "http://127.0.0.1:" + port;
                        StubServer.Server.Start(server);
                        // Start waits until the server is up, so the addresses are set only once
                        // something listens on them. YouTube's base address goes through an
                        // environment variable, and the other services use static fields.
                        Environment.SetEnvironmentVariable("YOUTUBE_BASE_URI", server + "/youtube/v3/");
                        Api.Android.Android.Url = server + "/api/?_method=getAndroidApps";
                        Api.iTunes.iTunes.ITUNES_URL = server;
                        Api.SoundCloud.SoundCloud.RSSPREFIX = server + "/users/soundcloud:users:";
                        Api.YouTube.YouTubeRSSList.FEED_URL = server + "/feeds/videos.xml?channel_id=";
                    }
                    return server;
                }
            }
        }

        /// <summary>
        /// xUnit builds a new test class instance for each test, so this resets the platform,
        /// idiom, network override and theme before every test. Tests that switch
        /// Forms.RuntimePlatform rely on that reset.
        /// </summary>
        protected Host()
        {
            Forms.Init(new global::Android.App.Activity(), null);
            Forms.RuntimePlatform = Device.Android;
            Forms.Idiom = TargetIdiom.Phone;
            global::Xamarin.Essentials.Connectivity.Override = null;
            NordaLix.Design = new UI.Theme.LightTheme();
            // Reading Server here starts the server on first use.
            _ = Server;
        }

        // What the stand-in prints while action runs.
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            // Console.Out is put back in finally, so an exception from action still propagates but
            // later output is no longer captured.
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return writer.ToString();
        }

        // Shows page as an app's MainPage on the stand-in's screen.
        public static Screen Open(Page page)
        {
            return new Screen(new Application { MainPage = page });
        }

        // What the stand-in prints while the screen carries out command, then the page it shows.
        public static string Do(Screen screen, string command)
        {
            // shown is filled inside the lambda and read after Printed returns, so the page text
            // follows the printed output in the result.
            string shown = null;
            return Printed(() =>
            {
                screen.Do(command);
                shown = screen.Show();
            }) + shown;
        }

        // Waits for the app's asynchronous loads.
        public static T Until<T>(Func<T> value) where T : class
        {
            // The value is polled every 20 ms for up to 10 seconds. Both null and an exception
            // count as not ready yet, and a result still null at the deadline throws
            // TimeoutException.
            DateTime end = DateTime.Now.AddSeconds(10);
            T result = null;
            while (DateTime.Now < end && (result = Try(value)) == null)
            {
                Thread.Sleep(20);
            }
            return result ?? throw new TimeoutException();
        }

        /// <summary>
        /// Treating any exception as null lets value reach into objects that have not finished
        /// loading.
        /// </summary>
        static T Try<T>(Func<T> value) where T : class
        {
            try
            {
                return value();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
