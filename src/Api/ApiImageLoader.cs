namespace NordaLix.Api
{
	public abstract class ApiImageLoader
	{
		protected ApiImageLoader()
		{
		}
	}
}
