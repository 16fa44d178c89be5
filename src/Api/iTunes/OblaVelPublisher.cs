/*
 * A fixed publisher entry that passes its own store ids to AppPublisher and registers four link
 * buttons, each opened in the platform browser through the two-string AddButton overload.
 */
using Xamarin.Forms;

using NordaLix;

namespace NordaLix.Api.iTunes
{
    public class OblaVelPublisher : AppPublisher
    {
        public static string ITUNES = "1432564220";
        public static string ANDROID = "OblaVel";

        public OblaVelPublisher () : base ("OblaVel", ITUNES, ANDROID)
        {
            AddButton ("Website", "http://www.oblavel.com");
            AddButton ("Support", "http://support.oblavel.com");
            AddButton ("Terms", "http://www.oblavel.com/terms/");
            AddButton ("Privacy", "http://www.oblavel.com/privacy/");
        }
    }
}
