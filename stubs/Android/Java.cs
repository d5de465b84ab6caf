// Stand-in for the Xamarin.Android API (Mono.Android): the Java.* types this app calls.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		object boxed;

		public static implicit operator Object(int value)
		{
			return new Object { boxed = value };
		}

		public override string ToString()
		{
			return boxed != null ? boxed.ToString() : base.ToString();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public interface IRunnable
	{
		void Run();
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		// ANDROID_LANGUAGE: the phone's language, ISO 639 code [en].
		public static Locale Default
		{
			get { return new Locale { Language = System.Environment.GetEnvironmentVariable("ANDROID_LANGUAGE") ?? "en" }; }
		}

		public string Language { get; private set; }
	}
}
