// Stand-in for the Xamarin.Android API (Mono.Android): not Android, only the members this app calls.
namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}
