using Android.Content;

namespace Zaltatia.APIKit
{
	public static class PTExternalWebBrowserCalling
	{
		public static void CallURL(Context parent, string url)
		{
			parent.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
		}
	}
}
