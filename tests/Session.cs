// Test helper: the program as stubs/start runs it, the spa stand-in in-process beside the phone (Phone) with the app.
// It starts the app's networking: use it only inside the private network namespace the tests run in.
using System;
using System.Collections.Generic;
using InTouchSpa;
using Relay;

namespace Tests
{
	public sealed class Session : IDisposable
	{
		public readonly Phone Phone;
		public readonly SpaStandIn Spa;
		public readonly SpaSettings Settings;
		// as in stubs/start; without it the phone's own ISTHR to Const.ServerHost's loopback address comes back to it
		readonly RelayServer relay = new RelayServer();

		public Session(SpaSettings spa = null, IDictionary<string, string> phone = null)
		{
			relay.Start();
			Phone = new Phone(phone);
			Settings = spa ?? new SpaSettings();
			Spa = new SpaStandIn(Settings);
			Spa.Start();
		}

		// From a first start: the alert with no favourite, "Visible spas", the spa, then the name it is given.
		public void OpenSpa(string name = "Backyard")
		{
			Phone.WaitFor("You need to add a spa", 30);
			Phone.Tap("Ok");
			Phone.WaitFor("You're connected to", 10);
			Phone.Send("wait 1");
			Phone.Tap("Ok");
			Phone.WaitFor(Settings.Id, 30);
			Phone.Send("wait 1");
			Phone.Tap(Settings.Id);
			Phone.WaitFor("What name should be given to it?", 30);
			Phone.Send("type " + name);
			Phone.Tap("Ok");
		}

		public void Dispose()
		{
			Phone.Dispose();
			Spa.Stop();
			relay.Stop();
		}
	}
}
