// Stand-in for the Facebook SDK: no network, so sharing prints the link it would share.
using System;

namespace Facebook.Unity
{
	public static class FB
	{
		static bool initialized;
		public static void Init() => initialized = true;
		public static void ShareLink(Uri contentURL) => Console.WriteLine(initialized ? "shared on Facebook: " + contentURL : "FB.Init was not called");
	}
}
