// Stand-in for the Xamarin.Android API: the main thread's message queue (Android's main Looper), pumped by the host.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
	public static class UiThread
	{
		static readonly List<KeyValuePair<long, Action>> queue = new List<KeyValuePair<long, Action>>();
		static Thread thread;
		static bool quit;

		public static bool IsCurrent
		{
			get { return Thread.CurrentThread == thread; }
		}

		// Makes the calling thread the UI thread (the host does it before OnCreate).
		public static void Prepare()
		{
			thread = Thread.CurrentThread;
		}

		public static void Post(Action action, long delayMillis = 0)
		{
			lock (queue)
			{
				long due = System.Environment.TickCount64 + delayMillis;
				int i = queue.Count;
				while (i > 0 && queue[i - 1].Key > due)
					i--;
				queue.Insert(i, new KeyValuePair<long, Action>(due, action));
				Monitor.PulseAll(queue);
			}
		}

		// Runs the queued work, each item when due, on the calling thread until Quit.
		public static void Loop()
		{
			thread = Thread.CurrentThread;
			while (true)
			{
				Action next;
				lock (queue)
				{
					while (true)
					{
						if (quit)
							return;
						long wait = queue.Count == 0 ? Timeout.Infinite : queue[0].Key - System.Environment.TickCount64;
						if (queue.Count > 0 && wait <= 0)
							break;
						Monitor.Wait(queue, (int)wait);
					}
					next = queue[0].Value;
					queue.RemoveAt(0);
				}
				next();
			}
		}

		public static void Quit()
		{
			lock (queue)
			{
				quit = true;
				Monitor.PulseAll(queue);
			}
		}
	}
}
