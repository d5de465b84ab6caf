// Issue 16: news in the message bar and the publicity page, from the web-service stand-in (stubs/Soltalin, a child
// process on the address stubs/hosts gives www.soltalin.com). Run only inside the tests' private network namespace.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
	public class NewsTests
	{
		[Fact]
		public void NewsOfThePackShowsInTheBarAndItsPageOpensItsLink()
		{
			string dir = AppContext.BaseDirectory;
			IPAddress host = Dns.GetHostAddresses("www.soltalin.com")[0];
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = dir };
			foreach (string arg in new[] { Path.Combine(dir, "Soltalin.dll"), "--urls=http://" + host + ":80", "--Logging:LogLevel:Default=Warning" })
				start.ArgumentList.Add(arg);
			using (Process service = Process.Start(start))
			{
				try
				{
					// the app asks for news once per half hour: the service must answer the first time
					for (DateTime end = DateTime.UtcNow.AddSeconds(20); ; Thread.Sleep(200))
					{
						try
						{
							new TcpClient(host.ToString(), 80).Dispose();
							break;
						}
						catch (SocketException) when (DateTime.UtcNow < end)
						{
						}
					}
					using (Session session = new Session())
					{
						session.OpenSpa();
						// the bar rotates its messages: tap the news while it shows
						do
							session.Phone.WaitFor("\"Spring spa care\"", 30);
						while (session.Phone.Tap("Spring spa care").Exists(l => l.StartsWith("error:")));
						session.Phone.WaitFor("\"Close\"", 10);
						// the page's banner fills the screen above the navigation bar; it leads to the link once the page has loaded
						Func<bool> opened = () => { lock (session.Phone.Output) return session.Phone.Output.Contains("intent: android.intent.action.VIEW http://www.soltalin.com/spring"); };
						for (DateTime end = DateTime.UtcNow.AddSeconds(10); !opened() && DateTime.UtcNow < end; session.Phone.Send("wait 0.5"))
							session.Phone.Tap("0");
						Assert.True(opened());
						// issue 30: with the server gone, the news page opens empty and closes
						session.Phone.Tap("Close");
						service.Kill(true);
						do
							session.Phone.WaitFor("\"Spring spa care\"", 30);
						while (session.Phone.Tap("Spring spa care").Exists(l => l.StartsWith("error:")));
						session.Phone.WaitFor("\"Close\"", 10);
						session.Phone.Tap("Close");
						session.Phone.WaitFor("\"Spring spa care\"", 30);
					}
				}
				finally
				{
					service.Kill(true);
				}
			}
		}
	}
}
