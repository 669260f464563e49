using System;
using Symphony.Facebook;

// Uses the library as a game would, through IFacebookManager, with the Windows manager, and prints what it reports.
// Arguments: [facebook app id] [windows app id].
public static class Program
{
	public static int Main(string[] args)
	{
		IFacebookManager facebook = new FacebookManagerWindows(args.Length > 0 ? args[0] : "fb-app-id", args.Length > 1 ? args[1] : "win-app-id");
		facebook.Init(() => Console.WriteLine("init finished"));
		Console.WriteLine("initialized: " + facebook.IsInitialized);
		Console.WriteLine("logged in: " + facebook.IsLoggedIn);
		var permissions = facebook.GetCurrentAccessTokenPermissions();
		Console.WriteLine("permissions: " + (permissions == null ? "none" : string.Join(", ", permissions)));
		Console.WriteLine("access token: " + (facebook.GetCurrentAccessTokenString() ?? "none"));
		return 0;
	}
}
