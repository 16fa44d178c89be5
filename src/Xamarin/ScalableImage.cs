/*
 * Empty class with only a parameterless constructor; it holds no state and does nothing.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class ScalableImage
    {
        public ScalableImage()
        {
        }
    }
}
