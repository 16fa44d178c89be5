/*
 * ImageSource for an API.Extension:// address. GetImageSource resolves the address through the
 * image loader registered for its scheme (NordaLix.LoadImage) into a plain ImageSource.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class ApiImageSource : ImageSource
    {
        public string ApiUrl { get; set; }

        public async Task<ImageSource> GetImageSource()
        {
            return NordaLix.GetImage(await NordaLix.LoadImage(ApiUrl));
        }
    }
}
