/*
 * A class with only a parameterless constructor and no other members.
 */
namespace NordaLix.Api
{
	public class Parser
	{
		public Parser()
		{
		}
	}
}
