/*
 * Stands in for Connectivity and Share of Xamarin.Essentials. Connectivity reads the machine's
 * network interfaces unless Connectivity.Override or env NORDALIX_NETWORK (none, local, internet,
 * ...) says otherwise; Share prints what is shared to the console.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        // Set to make NetworkAccess report this instead of the machine's state.
        public static NetworkAccess? Override { get; set; }

        public static NetworkAccess NetworkAccess
        {
            get
            {
                if (Override.HasValue)
                {
                    return Override.Value;
                }
                if (Enum.TryParse(Environment.GetEnvironmentVariable("NORDALIX_NETWORK"), true, out NetworkAccess access))
                {
                    return access;
                }
                var up = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    .ToList();
                if (up.Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                {
                    return NetworkAccess.Internet;
                }
                return up.Any() ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            var parts = new[] { request.Title, request.Text, request.Uri }.Where(p => !string.IsNullOrEmpty(p));
            Console.WriteLine("Share: " + string.Join(" ", parts));
            return Task.CompletedTask;
        }
    }
}
