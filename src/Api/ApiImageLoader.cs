using System.Threading.Tasks;

namespace NordaLix.Api
{
	public abstract class ApiImageLoader
	{
		protected ApiImageLoader()
		{
		}

		// resolves an API.Extension:// address into a plain image address
		public abstract Task<string> LoadImage(string url);
	}
}
