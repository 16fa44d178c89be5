/*
 * Builds embedded resource names under NordaLix.NAME + ".Resources.". GetImage appends the file
 * name to IMAGES ("NordaLix.Resources.Images.") and hands the result to NordaLix.GetImage.
 */
using Xamarin.Forms;

namespace NordaLix.Utils
{
    public static class Resources
    {
        public static string RESOURCES = NordaLix.NAME + ".Resources.";
        public static string IMAGES = RESOURCES + "Images.";

        public static string GetResource(string file)
        {
            return RESOURCES + file;
        }

        public static ImageSource GetImage(string file)
        {
            return NordaLix.GetImage(IMAGES + file);
        }

        public static ImageSource GetPixel()
        {
            return GetImage("pixel.png");
        }
    }
}
