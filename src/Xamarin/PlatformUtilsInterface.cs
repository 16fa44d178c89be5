/*
 * Cross-platform base for device helpers, reached through the static Instance, which creates a
 * PlatformUtils on first use and returns the same object afterwards. Platform-specific work goes
 * through abstract members: DialNumber cleans the number before passing it to DialNumberImp, and
 * GetLibraryFolder builds on GetDocumentsFolder. The static OnPlatform overloads pick a value by
 * Device.RuntimePlatform. The Is methods test Device.RuntimePlatform and Device.Idiom so shared
 * code can branch on platform and screen class.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public abstract class PlatformUtilsInterface
    {
        public static string TEL = "tel:";

        public static PlatformUtils instance;
        public static PlatformUtils Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlatformUtils();
                }
                return instance;
            }
        }

        abstract public void Init();

        virtual public void GlobalStyles(System.Collections.Generic.Dictionary<string, object> styles)
        {
            foreach (var entry in styles)
            {

            }
        }

        virtual public bool DialNumber(string number)
        {
            // Each '(' becomes a space and then every space becomes '-'. Lowercasing lets a "TEL:"
            // prefix match below, and a null number throws here.
            number = number.Replace('(', ' ').Replace(' ', '-').ToLower();
            // The Android DialNumberImp adds its own "tel:" scheme, so an existing one is removed
            // first.
            number = number.StartsWith(TEL) ? number.Substring(TEL.Length) : number;
            return DialNumberImp(number);
        }

        abstract protected bool DialNumberImp(string number);

        abstract public Task<Stream> OpenFile(string filename);

        abstract public string GetDocumentsFolder();

        virtual public string GetLibraryFolder()
        {
            // A documents folder ending in "files" gives ".../files/Library", which is created on
            // the first call and reused after.
            var libDir = Path.Combine(GetDocumentsFolder(), "Library");
            if (!Directory.Exists(libDir))
            {
                Directory.CreateDirectory(libDir);
            }
            return libDir;
        }

        virtual public void StatusBarColor(global::Xamarin.Forms.Color color, bool light)
        {
        }


        virtual public string GetFont(string file)
        {
            return GetFont(file, Path.GetFileNameWithoutExtension(file));
        }

        virtual public string GetFont(string file, string name)
        {
            return GetFont(file, name, "/Assets");
        }

        /// <summary>
        /// For file "Title.ttf" and name "Title", Android gets "Title.ttf#Title" and UWP with the
        /// default path gets "/Assets/Title.ttf#Title". iOS or any other platform gets just
        /// "Title", and path is used only on UWP.
        /// </summary>
        virtual public string GetFont(string file, string name, string path)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                return name;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                return "" + file + "#" + name;
            }
            else if (Device.RuntimePlatform == "UWP")
            {
                return "" + path + "/" + file + "#" + name;
            }
            else
            {
                return name;
            }
        }

        /// <summary>
        /// Windows, macOS, iOS and any other platform all get other, so OnPlatform(8, 12) on iOS
        /// returns 12.
        /// </summary>
        public static double OnPlatform(double android, double other)
        {
            return OnPlatform(android, other, other);
        }

        public static double OnPlatform(double android, double windows, double apple)
        {
            return OnPlatform(android, windows, apple, apple);
        }

        public static double OnPlatform(double android, double windows, double mac, double ios)
        {
            // ios is passed twice so that unknown platforms fall back to the iOS value. The result
            // is cast back to the type that was boxed.
            return (double)OnPlatform((object)android, (object)windows, (object)mac, (object)ios, (object)ios);
        }

        public static int OnPlatform(int android, int other)
        {
            return OnPlatform(android, other, other);
        }

        public static int OnPlatform(int android, int windows, int apple)
        {
            return OnPlatform(android, windows, apple, apple);
        }

        public static int OnPlatform(int android, int windows, int mac, int ios)
        {
            return (int)OnPlatform((object)android, (object)windows, (object)mac, (object)ios, (object)ios);
        }

        public static string OnPlatform(string android, string other)
        {
            return OnPlatform(android, other, other);
        }

        public static string OnPlatform(string android, string windows, string apple)
        {
            return OnPlatform(android, windows, apple, apple);
        }

        public static string OnPlatform(string android, string windows, string mac, string ios)
        {
            return (string)OnPlatform((object)android, (object)windows, (object)mac, (object)ios, (object)ios);
        }

        public static object OnPlatform(object android, object windows, object mac, object ios, object other)
        {
            // Checked in the order Android, UWP, macOS, iOS; a platform matching none of them
            // returns other.
            if (IsAndroid())
            {
                return android;
            }
            else if (IsWindows())
            {
                return windows;
            }
            else if (IsMac())
            {
                return mac;
            }
            else if (IsiOS())
            {
                return ios;
            }
            return other;
        }

        public static void OpenUrl(string link)
        {
            try
            {
                // A relative or malformed link makes the Uri constructor throw. The exception is
                // caught and only its stack trace is logged, so callers get no failure signal.
                Device.OpenUri(new Uri(link));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        public static bool IsAndroid()
        {
            return Device.RuntimePlatform == "Android";
        }

        public static bool IsWindows()
        {
            return Device.RuntimePlatform == "UWP";
        }

        public static bool IsMac()
        {
            return Device.RuntimePlatform == "macOS";
        }

        public static bool IsiOS()
        {
            return Device.RuntimePlatform == "iOS";
        }

        public static bool IsApple()
        {
            return IsMac() || IsiOS();
        }

        public static bool IsTablet()
        {
            return Device.Idiom == TargetIdiom.Tablet;
        }

        public static bool IsDesktop()
        {
            return Device.Idiom == TargetIdiom.Desktop;
        }

        public static bool IsTV()
        {
            return Device.Idiom == TargetIdiom.TV;
        }

        public static bool IsLarge()
        {
            // Tablet counts as both large and a device, so IsLarge and IsDevice overlap, while an
            // Unsupported idiom matches none of these checks.
            return IsTablet() || IsDesktop() || IsTV();
        }

        public static bool IsDevice()
        {
            return IsPhone() || IsTablet();
        }

        public static bool IsSmall()
        {
            return IsWatch() || IsPhone();
        }

        public static bool IsPhone()
        {
            return Device.Idiom == TargetIdiom.Phone;
        }

        public static bool IsWatch()
        {
            return Device.Idiom == TargetIdiom.Watch;
        }
    }
}
