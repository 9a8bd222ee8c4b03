// The example player's start: `dotnet run --project example [-- SCRIPT]`.
namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			return Player.Run(args);
		}
	}
}
