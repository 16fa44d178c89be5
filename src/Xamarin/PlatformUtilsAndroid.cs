/*
 * Android side of the platform helpers. It dials a number with a call intent after checking that
 * something can handle it, opens files from the app's bundled assets, and reports the Personal
 * special folder as the documents folder.
 */
using Android.App;
using Android.Content;
using Android.Telephony;
using Android.Net;
using Android.Content.PM;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using NordaLix.Xamarin;

namespace NordaLix.Xamarin
{
    public class PlatformUtilsAndroid : PlatformUtilsInterface
    {
        override public void Init() { }

        override protected bool DialNumberImp(string number)
        {
            var context = Android.App.Application.Context;
            if (context != null)
            {
                // ActionCall starts the call directly rather than opening the dialer, which
                // Android allows only with the CALL_PHONE permission.
                var intent = new Intent(Intent.ActionCall);
                intent.SetData(Uri.Parse("tel:" + number));
                intent.AddFlags(ActivityFlags.NewTask);
                if(IsIntentAvailable(context, intent))
                {
                    context.StartActivity(intent);
                    return true;
                }
            }
            return false;
        }
        static bool IsIntentAvailable(Context context, Intent intent)
        {
            var packageManager = context.PackageManager;
            var list = packageManager.QueryIntentServices(intent, 0)
                .Union(packageManager.QueryIntentActivities(intent, 0));
            // If no service or activity matches, the device still counts as able to dial when its
            // phone type is not None.
            if (list.Any())
                return true;

            var telephony = TelephonyManager.FromContext(context);
            return telephony.PhoneType != PhoneType.None;
        }

        override public Task<Stream> OpenFile(string filename)
        {
            // OpenFile is not async, so a missing asset throws when it is called rather than when
            // the task is awaited.
            return Task.FromResult(Application.Context.Assets.Open(filename));
        }

        override public string GetDocumentsFolder()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }
        
        public virtual void StatusBarColor(global::Xamarin.Forms.Color color, bool light) { }
    }
}
