using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DradaLix;
using InTouchControler;
using Jaltenix.Sockets;
using SoldaVan;
using Translators;
using Xunit;
using Zaltatia.HardwareKit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class CoreTests
	{
		[Fact]
		public void UnitConverterGoesThroughTenthsOfFahrenheitBothWays()
		{
			Assert.Equal(104, UnitConverter.Converter(40, "C", "F"));
			Assert.Equal(40, UnitConverter.Converter(104, "F", "C"));
			Assert.Equal(38, UnitConverter.Converter(685, "G", "C"));
			Assert.Equal(100, UnitConverter.Converter(684, "G", "F"));
			Assert.Equal(37.5, UnitConverter.Converter(99.5, "F", "C"));
		}

		[Fact]
		public void SpackPayloadHoldsAddressCountAndDataLowByteFirst()
		{
			SpaPack pack = new SpaPack("inXM", 9, 21);
			pack.ConstructionArray = new string('\0', 100) + "\x00\x01" + new string('\0', 922);
			string newcon = "\x15\x00\x01\x09\x15";
			Assert.Equal("\x6E\x00\x02\x00\xAC\x02" + newcon, pack.SetArrayValueToString(pack.XML.AttributesList["SETPOINTG"], 684));
			Assert.Equal("\x64\x00\x02\x00\x09\x00" + newcon, pack.SetArrayValueToString(pack.XML.AttributesList["UDP2"], "HI"));
			Assert.Equal("\x00\x09", pack.ConstructionArray.Substring(100, 2));
			Assert.Equal("", pack.SetArrayValueToString(pack.XML.AttributesList["DISPLAYEDTEMPG"], 684));
			SpaPack inmix = new SpaPack("InMix", 2, 2);
			Assert.Equal("\x84\x02\x01\x00\x05 \x02\x00\x02\x02\x02", inmix.SetArrayValueToString(inmix.XML.AttributesList["SPEED1"], 5));
		}

		[Fact]
		public void PackWithoutAnyStructureFileComesBackNotFound()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "SpaPackStruct.xml");
			File.Move(file, file + ".away");
			try
			{
				Task<SpaPack> pack = Task.Run(() => new SpaPack("inXM", 9, 21));
				Assert.True(pack.Wait(15000), "the pack waits for its structure file forever");
				Assert.False(pack.Result.XML.logfound);
			}
			finally
			{
				File.Move(file + ".away", file);
			}
		}

		[Fact]
		public void SettingsSendAMaintenanceDateNeverSetAsTheFirstOf2000()
		{
			MemDriveObj memory = new MemDriveObj(71) { FirmwareID = 485, MajorRev = 14, MinorRev = 0 };
			Assert.Equal("\x05\x00\x01\x01", memory.SendSettings_SFIRM(false).Substring(8 + 4 * 6, 4));
			Assert.Equal("\x00\x01\x01", new MemDriveObj(71).SendSettings_SFIRM(false).Substring(0, 3));
		}

		[Fact]
		public void ScheduleSurvivesTheBinaryAndXmlForms()
		{
			int index;
			List<Schedules> defaults = Schedules.GetSchedulesDefault("", false, out index, 0);
			Schedules schedule = defaults[1];
			schedule.Economy = new List<Schedules.SchedulesUnits> { new Schedules.SchedulesUnits(DayOfWeek.Monday, DayOfWeek.Friday, new TimeSpan(8, 0, 0), new TimeSpan(10, 30, 0), "") };
			schedule.Filtration = new List<Schedules.SchedulesUnits> { new Schedules.SchedulesUnits(DayOfWeek.Sunday, DayOfWeek.Saturday, new TimeSpan(22, 15, 0), new TimeSpan(23, 45, 0), "") };

			string binary = schedule.ToBinary();
			Assert.Equal(32 * 6 + 3, binary.Length);
			Schedules fromBinary = Schedules.FromBinary(binary, false, 0, 0);
			string xml = Schedules.ListSchedulesToXML(defaults);
			Schedules fromXml = Schedules.ListFromXML(ref xml).Find(s => s.Index == schedule.Index);

			foreach (Schedules back in new[] { fromBinary, fromXml })
			{
				Assert.Equal(schedule.Index, back.Index);
				Assert.Equal(schedule.Economy[0].ToBinary(), back.Economy[0].ToBinary());
				Assert.Equal(schedule.Filtration[0].ToBinary(), back.Filtration[0].ToBinary());
				Assert.Single(back.Economy);
				Assert.Single(back.Filtration);
			}
			string tooMany = BytesToString.CHR((byte)schedule.Index) + BytesToString.CHR(20) + BytesToString.CHR(20) + binary.Substring(3);
			Assert.Null(Schedules.FromBinary(tooMany, false, 0, 0));
			// a spa's list that reads so falls back to the defaults
			List<Schedules> loaded = new Schedules().GetShedulesFromMemory("SCHLO$" + string.Concat(Enumerable.Repeat(tooMany, 5)), false, "CoreTests", 0);
			File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Schedules_CoreTests.xml");
			Assert.Equal(defaults.Select(s => s.Title), loaded.Select(s => s.Title));
		}

		[Fact]
		public void PurgeEndsAMinuteAfterItStartsAndLeavesItsEntryAsItWas()
		{
			TimeSpan now = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0), later = TimeSpan.FromMinutes((now.TotalMinutes + 720) % 1440);
			Schedules.SchedulesUnits purge = new Schedules.SchedulesUnits(DateTime.Now.DayOfWeek, DateTime.Now.DayOfWeek, now, now.Add(TimeSpan.FromMinutes(15)), "");
			Schedules.SchedulesUnits next = new Schedules.SchedulesUnits(DayOfWeek.Sunday, DayOfWeek.Saturday, later, later.Add(TimeSpan.FromMinutes(15)), "");
			Assert.InRange(Schedules.SchedulesUnits.ScheduleWillEndIn(purge, true), 0, 1);
			Schedules.SchedulesUnits.SheduleWillStartIn(next, true, true);
			Assert.Equal(later.Add(TimeSpan.FromMinutes(15)), next.EndHour);
		}

		[Fact]
		public void NoScheduleGivenSendsTheOneSavedForTheSpa()
		{
			string saved = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Index_CoreTests.int";
			File.WriteAllText(saved, "2");
			int index;
			SoldaVan.InTouch spa = new SoldaVan.InTouch(null, "", 71, 0) { CommonID = "CoreTests", PackControler = new SpaPack("inXM", 9, 21), Scheduling = new Schedules() };
			spa.Scheduling.SchedulesInMemory = Schedules.GetSchedulesDefault("", false, out index, 0);
			spa.SetCurrentSchedule(-1);
			File.Delete(saved);
			Assert.Equal(2, spa.Scheduling.Index);
		}

		[Fact]
		public void TimeZoneIndexIsTheFirstOneOfTheOffset()
		{
			Assert.Equal(2, TimeZoneAnd.translate(TimeZoneInfo.CreateCustomTimeZone("plus3", TimeSpan.FromHours(3), "plus3", "plus3")));
		}

		[Fact]
		public void FloatingDaylightTransitionFallsOnTheLastSundayOfItsMonth()
		{
			// week 5 is the last one: in February, in a March with five Sundays and in an October with four
			foreach (DateTime last in new[] { new DateTime(2015, 2, 22), new DateTime(2024, 3, 31), new DateTime(2015, 10, 25) })
				Assert.Equal(last, new TimeZoneAnd.DaylightTransition { DayOfWeek = 0, Month = last.Month, WeekOfMonth = 5 }.GetDateForYear(last.Year));
		}

		[Fact]
		public void DeviceListKeepsTheLiveDeviceOfAnId()
		{
			const string id = "TEST0001";
			Client client = new Client(null, "127.0.0.9", 10020, Client.SocketType.UDP, false);
			List<string> removed = new List<string>();
			Devices.DeviceRemoved report = r => removed.Add(r);
			Devices.DeviceRemovedEvent += report;
			try
			{
				// a broadcast packet adds its source (the list takes none for 15 s after an app's stop cleared it)
				Assert.True(SpaTests.WaitFor(() => { client.AddData("<BCSTP><SRCCN>" + id + "</SRCCN><DATAB>1</DATAB></BCSTP>"); return Devices.GetDevice(id) != null; }, 20));
				Device old = Devices.GetDevice(id), fresh = new Device(client, id);
				Devices.AddDevice(fresh);
				old.Dispose();
				Assert.Same(fresh, Devices.GetDevice(id));
				Assert.DoesNotContain(id, removed);
				fresh.Dispose();
				Assert.Null(Devices.GetDevice(id));
				Assert.Contains(id, removed);
			}
			finally
			{
				Devices.DeviceRemovedEvent -= report;
			}
		}

		[Fact]
		public void DeviceKeepsItsLiveRouteWhenAnEarlierOneFallsSilent()
		{
			Client local = new Client(null, "127.0.0.9", 10020, Client.SocketType.UDP, false);
			Client relay = new Client(null, "127.0.0.10", 10020, Client.SocketType.TCP, true);
			Device device = new Device(local, "TEST0002");
			device.Add_Datas("", relay);
			Thread.Sleep(21000);	// a route is dead after 20 s without data
			relay.AddData("");
			Assert.Same(relay, device.Fclient);
		}

		[Fact]
		public void SocketsEndedBeforeTheyCarryDataCloseQuietly()
		{
			new Socket_Timeout(0).Dispose();	// a listening socket closed before any client came
			TcpListener server = new TcpListener(IPAddress.Loopback, 9908);
			server.Start();
			try
			{
				bool closed = false;
				Socket_Timeout secured = new Socket_Timeout("127.0.0.1", 9908);
				secured.DisconnectedEvent += () => closed = true;
				server.AcceptTcpClient().Close();	// the peer drops the connection before the secured handshake ends
				Assert.True(SpaTests.WaitFor(() => closed, 10));
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
