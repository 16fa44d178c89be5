/*
 * Stands in for the Android SDK's Context and what src/ reaches through it: intents, the package
 * manager, the telephony manager, the asset manager, Uri, Bundle and Bitmap. The stand-in device
 * is a phone: it can place calls, and a started intent is printed to the console. As on a device,
 * a context that is not an activity starts one only for an intent with the NewTask flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public AssetManager Assets { get; } = new AssetManager();

        public void StartActivity(Intent intent)
        {
            if (!(this is Android.App.Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
            {
                throw new Android.Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            }
            Console.WriteLine("StartActivity: " + intent.Action + " " + intent.Data);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class Intent
    {
        public const string ActionCall = "android.intent.action.CALL";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public class ResolveInfo
    {
    }

    public class PackageManager
    {
        // The phone app answers calls; no service answers anything.
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags)
            => intent.Action == Intent.ActionCall ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();

        public IList<ResolveInfo> QueryIntentServices(Intent intent, int flags) => new List<ResolveInfo>();
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        // Assets are files in $ANDROID_ASSETS, else in ./Assets.
        public Stream Open(string fileName)
        {
            var folder = Environment.GetEnvironmentVariable("ANDROID_ASSETS");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
            return File.OpenRead(Path.Combine(folder, fileName));
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private string text;

        public static Uri Parse(string uriString) => new Uri { text = uriString };

        public override string ToString() => text;
    }
}

namespace Android.Telephony
{
    public enum PhoneType
    {
        None,
        Gsm,
        Cdma,
        Sip
    }

    public class TelephonyManager
    {
        public PhoneType PhoneType => PhoneType.Gsm;

        public static TelephonyManager FromContext(Android.Content.Context context) => new TelephonyManager();
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Graphics
{
    // A decoded image: here, where it came from and its bytes (null when they could not be read).
    public class Bitmap
    {
        public Bitmap(string origin, byte[] bytes)
        {
            Origin = origin;
            Bytes = bytes;
        }

        public string Origin { get; }

        public byte[] Bytes { get; }
    }
}
