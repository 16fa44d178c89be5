/*
 * Stands in for the renderers and image-source handlers of Xamarin.Forms.Platform.Android. A
 * renderer keeps its element and a native control; nothing is drawn.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Bitmap = Android.Graphics.Bitmap;
using Context = Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class TableViewRenderer : IRegisterable
    {
        /// <summary>
        /// The context is unused in this stub; the real renderer passes it to its base class.
        /// </summary>
        public TableViewRenderer(Context context)
        {
        }

        public TableView Element { get; private set; }

        public global::Android.Widget.ListView Control { get; private set; }

        public void SetElement(TableView element)
        {
            var old = Element;
            Element = element;
            Control = new global::Android.Widget.ListView { Count = CountRows(element) };
            OnElementChanged(new ElementChangedEventArgs<TableView>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
        }

        // The native list has one row per cell.
        internal static int CountRows(TableView table)
        {
            return table.Root.Sum(section => section.Count);
        }
    }

    public class TabbedRenderer : IRegisterable
    {
        public TabbedRenderer(Context context)
        {
        }

        public TabbedPage Element { get; private set; }

        public void SetElement(TabbedPage element)
        {
            Element = element;
        }

        public virtual void OnWindowFocusChanged(bool hasWindowFocus)
        {
        }
    }

    public interface IImageSourceHandler : IRegisterable
    {
        Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default);
    }

    // Reads a URI (downloaded), a file or a stream; the bitmap's bytes are null when that fails.
    public sealed class ImageLoaderSourceHandler : IImageSourceHandler
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Unlike the Xamarin handler, which reads only a UriImageSource and returns null when
        /// loading fails, this stub also reads files and streams and returns a Bitmap whose bytes
        /// are null instead.
        /// </summary>
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
        {
            var uri = (imagesource as UriImageSource)?.Uri;
            var file = (imagesource as FileImageSource)?.File;
            var stream = imagesource as StreamImageSource;
            byte[] bytes = null;
            try
            {
                var memory = new MemoryStream();
                using (var source = uri != null ? await client.GetStreamAsync(uri) : file != null ? File.OpenRead(file) : await stream.Stream(cancelationToken))
                {
                    await source.CopyToAsync(memory);
                }
                bytes = memory.ToArray();
            }
            catch (Exception)
            {
            }
            return new Bitmap(uri?.OriginalString ?? file ?? "stream", bytes);
        }
    }
}
