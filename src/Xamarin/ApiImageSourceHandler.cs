/*
 * Image source handler that resolves an ApiImageSource asynchronously into a standard Forms
 * ImageSource. It then lets Xamarin's ImageLoaderSourceHandler turn that into an Android Bitmap.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportImageSourceHandler(typeof(NordaLix.Xamarin.ApiImageSource), typeof(NordaLix.Xamarin.ApiImageSourceHandler))]

namespace NordaLix.Xamarin
{
    public class ApiImageSourceHandler : IImageSourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(
                                    ImageSource imagesource, Context context,
                                    System.Threading.CancellationToken cancelationToken = default)
        {
            // The cast throws InvalidCastException if any other ImageSource type reaches this
            // handler.
            ApiImageSource apiImageSource = (ApiImageSource)imagesource;
            ImageLoaderSourceHandler handler = new ImageLoaderSourceHandler();
            ImageSource source = await apiImageSource.GetImageSource();

            return await handler.LoadImageAsync(source, context, cancelationToken);
        }
    }
}
