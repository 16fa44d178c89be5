/*
 * Concrete class that Instance creates, taking all its behavior from PlatformUtilsAndroid.
 */
namespace NordaLix.Xamarin
{
    public class PlatformUtils : PlatformUtilsAndroid
    {
    }
}
