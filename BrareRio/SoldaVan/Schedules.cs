/*
 * Keeps weekly pool schedule presets, each a titled entry with two lists of timed windows (Economy
 * and Filtration), and moves them between built-in defaults, an XML cache file and a fixed-width
 * character string exchanged with a device. GetSchedulesDefault builds five presets, or returns a
 * cached list from the Personal folder. GetShedulesFromMemory decodes a device reply into those
 * presets through FromBinary, falls back to defaults on bad data and rewrites the cache files.
 * SaveSchedulesList does the reverse through ToBinary. The nested unit type turns a window into
 * minutes-of-week arithmetic to tell whether it is running, and how many minutes remain until it
 * starts or ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoldaVan;
namespace SoldaVan
{
	// this class implements the scedule management system of the RS devices
	public class Schedules
	{
		/// <summary>
		/// Raised by GetShedulesFromMemory when the device reply is unusable or decoding fell back
		/// to defaults; each raise checks for null first.
		/// </summary>
		public event Schedules.ForceUpdate ForceUpdateEvent = null;
		public event Schedules.ForceUpdateCurrent ForceUpdateCurrentEvent = null;
		public string Title = "";
		public string SubTitle =  "";
		public string IconPath =  "";
		/// <summary>
		/// Holds a preset's number (0 to 4 in the defaults, first byte of its binary block). On the
		/// instance that manages SchedulesInMemory, it also receives the index saved in the Index_
		/// file through the out parameter of GetSchedulesDefault.
		/// </summary>
		public int Index = -1;
		public List<Schedules.SchedulesUnits> Economy = new List<Schedules.SchedulesUnits>();
		public List<Schedules.SchedulesUnits> Filtration = new List<Schedules.SchedulesUnits>();
		/// <summary>
		/// Working list of presets on the managing instance; GetShedulesFromMemory replaces its
		/// entries by list position.
		/// </summary>
		public List<Schedules> SchedulesInMemory = new List<Schedules>();
		public static int CurrentIndex = -1;
		public bool ForceRemote = false;
		
		// this methods regenerates they sheduled programed for the pools
		public static List<Schedules> GetSchedulesDefault(string CommonID,bool purgeonly,out int index,int typeindex)
		{
			// Index stays -1 unless the Index file for CommonID is read; when the cached XML holds
			// exactly five presets, that list is returned instead of fresh defaults.
			index = -1;
			
			// An empty CommonID skips the disk entirely; FromBinary and the fallback path use this
			// to get pristine presets.
			if(CommonID!="")
			{
				string documents_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				string scheduledatas = "";
				try
				{
					// A missing or unreadable file leaves the text empty, so no index is parsed.
					scheduledatas = System.IO.File.ReadAllText(documents_folder+"/Index_"+CommonID+".int");
				}
				catch
				{
				}
				
				if(scheduledatas!="")
				{
					// Convert.ToInt32 throws if the file holds anything but an integer.
					index = Convert.ToInt32(scheduledatas);
				}
				
				documents_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				try
				{
					scheduledatas = System.IO.File.ReadAllText(documents_folder+"/Schedules_"+CommonID+".xml");
				}
				catch
				{
				}
				
				if(scheduledatas !="")
				{
					// The cache counts only with exactly five presets; any other count falls
					// through to the built-in defaults, though index keeps the value read from the
					// file.
					List<Schedules> schedules = ListFromXML(ref scheduledatas).OrderBy(x => x.Title).ToList();
					if(schedules.Count==5)
					{
						return schedules;
					}
				}
			}
			// A typeindex other than 0 or 1 adds no presets, so an empty list is returned.
			List<Schedules> Schedules =  new List<SoldaVan.Schedules>();
			
			Schedules sx;
			// Type 0 uses whole-hour windows. An end at or before the start runs into the next
			// day, e.g. Beginner's 20:00 to 0:00 ends at midnight.
			if(typeindex==0)
			{
				sx = new Schedules();
				sx.Title = "Away from Home";
				sx.SubTitle = "Reduce temperature while away from home";
				sx.IconPath = "icons/icn_away.png";
				sx.Index = 0;
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(20),TimeSpan.FromHours(6),"TEST"));
				Schedules.Add(sx);
				
				sx = new Schedules();
				sx.Title = "Beginner";
				sx.SubTitle = "Basic filtration with no temperature change";
				sx.IconPath = "icons/icn_beginner.png";
				sx.Index = 1;
				
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(8),TimeSpan.FromHours(12),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(20),TimeSpan.FromHours(0),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Saturday,DayOfWeek.Sunday,TimeSpan.FromHours(8),TimeSpan.FromHours(13),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Saturday,DayOfWeek.Sunday,TimeSpan.FromHours(22),TimeSpan.FromHours(1),"TEST"));
				Schedules.Add(sx);		
				
				
				sx = new Schedules();
				sx.Title = "Energy Savings";
				sx.SubTitle = "Conserve during week, back to normal on weekend";
				sx.Index = 2;
				sx.IconPath = "icons/icn_energy.png";
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(6),TimeSpan.FromHours(18),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(19),TimeSpan.FromHours(3),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Saturday,DayOfWeek.Sunday,TimeSpan.FromHours(19),TimeSpan.FromHours(5),"TEST"));
				Schedules.Add(sx);
				
				sx = new Schedules();
				sx.Title = "Super Energy Savings";
				sx.SubTitle = "Conserve all week during peak hours";
				sx.Index = 3;
				sx.IconPath = "icons/icn_super.png";
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(6),TimeSpan.FromHours(18),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(19),TimeSpan.FromHours(3),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Saturday,DayOfWeek.Sunday,TimeSpan.FromHours(19),TimeSpan.FromHours(5),"TEST"));
				Schedules.Add(sx);
				
				sx = new Schedules();
				sx.Title = "Weekender";
				sx.SubTitle = "Reduce temperature during week, back to normal on weekend";
				sx.Index = 4;
				sx.IconPath = "icons/icn_weekender.png";
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(8),TimeSpan.FromHours(13),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(20),TimeSpan.FromHours(1),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Saturday,DayOfWeek.Sunday,TimeSpan.FromHours(8),TimeSpan.FromHours(14),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Saturday,DayOfWeek.Sunday,TimeSpan.FromHours(20),TimeSpan.FromHours(2),"TEST"));
				Schedules.Add(sx);
				// Purge mode replaces every preset's filtration with two daily 15-minute windows,
				// 06:00 to 06:15 and 17:00 to 17:15, and leaves economy alone.
				if(purgeonly)
				{
					Schedules.ForEach(r => { 
						r.Filtration.Clear ();
						r.Filtration.Add(new Schedules.SchedulesUnits (DayOfWeek.Sunday, DayOfWeek.Saturday, TimeSpan.FromHours (6), TimeSpan.FromHours (6.25),"TEST"));
						r.Filtration.Add (new SchedulesUnits (DayOfWeek.Sunday, DayOfWeek.Saturday, TimeSpan.FromHours (17), TimeSpan.FromHours (17.25),"TEST"));
					});
				}
			}
			else if(typeindex==1)
			{
				
				// Type 1 uses short filtration windows starting 6:30, 18:00 or 22:00 that last
				// about ten minutes. Weekender splits its economy into one unit per weekday, with
				// Friday ending at noon.
				sx = new Schedules();
				sx.Title = "Away from Home";
				sx.SubTitle = "Reduce temperature while away from home";
				sx.IconPath = "icons/icn_away.png";
				sx.Index = 0;
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(6.5),TimeSpan.FromHours(6.6666666),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(22),TimeSpan.FromHours(22.1666666),"TEST"));
				Schedules.Add(sx);
				
				sx = new Schedules();
				sx.Title = "Beginner";
				sx.SubTitle = "Basic filtration with no temperature change";
				sx.IconPath = "icons/icn_beginner.png";
				sx.Index = 1;				
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(18),TimeSpan.FromHours(18.1666666),"TEST"));
				Schedules.Add(sx);		
				
				
				sx = new Schedules();
				sx.Title = "Energy Savings";
				sx.SubTitle = "Conserve during week, back to normal on weekend";
				sx.Index = 2;
				sx.IconPath = "icons/icn_energy.png";
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Friday,TimeSpan.FromHours(6),TimeSpan.FromHours(18),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(6.5),TimeSpan.FromHours(6.6666666),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(22),TimeSpan.FromHours(22.1666666),"TEST"));
				Schedules.Add(sx);
				
				sx = new Schedules();
				sx.Title = "Super Energy Savings";
				sx.SubTitle = "Conserve all week during peak hours";
				sx.Index = 3;
				sx.IconPath = "icons/icn_super.png";
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(6),TimeSpan.FromHours(18),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(6.5),TimeSpan.FromHours(6.6666666),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(22),TimeSpan.FromHours(22.1666666),"TEST"));
				Schedules.Add(sx);
				
				sx = new Schedules();
				sx.Title = "Weekender";
				sx.SubTitle = "Reduce temperature during week, back to normal on weekend";
				sx.Index = 4;
				sx.IconPath = "icons/icn_weekender.png";
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Monday,DayOfWeek.Monday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Tuesday,DayOfWeek.Tuesday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Wednesday,DayOfWeek.Wednesday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Thursday,DayOfWeek.Thursday,TimeSpan.FromHours(0),TimeSpan.FromHours(0),"TEST"));
				sx.Economy.Add(new Schedules.SchedulesUnits(DayOfWeek.Friday,DayOfWeek.Friday,TimeSpan.FromHours(0),TimeSpan.FromHours(12),"TEST"));
				
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(6.5),TimeSpan.FromHours(6.6666666),"TEST"));
				sx.Filtration.Add(new Schedules.SchedulesUnits(DayOfWeek.Sunday,DayOfWeek.Saturday,TimeSpan.FromHours(22),TimeSpan.FromHours(22.1666666),"TEST"));
				Schedules.Add(sx);
				if(purgeonly)
				{
					Schedules.ForEach(r => { 
						r.Filtration.Clear ();
						r.Filtration.Add(new Schedules.SchedulesUnits (DayOfWeek.Sunday, DayOfWeek.Saturday, TimeSpan.FromHours (6), TimeSpan.FromHours (6.25),"TEST"));
						r.Filtration.Add (new SchedulesUnits (DayOfWeek.Sunday, DayOfWeek.Saturday, TimeSpan.FromHours (17), TimeSpan.FromHours (17.25),"TEST"));
					});
				}
			}
			
			
			// The alphabetical title order (Away, Beginner, Energy, Super, Weekender) matches
			// Index 0 to 4, so list position equals Index. GetShedulesFromMemory depends on this
			// when it overwrites entries by position.
			Schedules = Schedules.OrderBy(x => x.Title).ToList();
			return Schedules;
		}
		
		// this procedure fetchs the schedules from the remote device
		public List<Schedules> GetShedulesFromMemory(string SCHLOdatas, bool purgeonly,string CommonID,int typeindex)
		{
			// The first call seeds the list from the cache or the defaults and stores the saved
			// index into this.Index.
			if(this.SchedulesInMemory.Count==0)
				this.SchedulesInMemory = GetSchedulesDefault(CommonID, purgeonly, out Index, typeindex);
		
			

			// check for loaded parameters
			if(SCHLOdatas.Length<6 || SCHLOdatas.Substring(5,1)!="$")
			{
				// A reply shorter than six characters, or without '$' at position 5, only raises
				// the event and returns the current list; no files are written.
				if(this.ForceUpdateEvent!=null)
					this.ForceUpdateEvent();
				return this.SchedulesInMemory;
			}
			// c is the list position to overwrite, advancing once per 195-character block.
			int c=0;
			int indexer = 0;
			// Position 6 is the ID byte of the first block. If it is 1, the device numbers presets
			// from 1, and indexer -1 shifts every ID back to match Index 0 to 4.
			if(Convert.ToInt32(Translators.BytesToString.ASC(SCHLOdatas,6))==1)
			{
				indexer = -1;
			}
			
			bool badloaded = false;
			// Offsets run 6, 201, 396, 591, 786, giving five blocks of 3 + 32*6 = 195 characters;
			// a full reply needs at least 981 characters.
			for (int i=6;i<961;i+=(32*6 +3))
			{
				
				// A short reply stops decoding and marks the load bad; the earlier blocks have
				// already replaced their entries.
				if(i+32*6+3>SCHLOdatas.Length)
				{
					badloaded = true;
					break;
				}
				// translate the data
				this.SchedulesInMemory[c] = Schedules.FromBinary(SCHLOdatas.Substring(i,32*6+3),purgeonly,indexer,typeindex);
				// FromBinary gives null for an ID with no matching preset, or for unit counts that
				// sum above 32.
				if(this.SchedulesInMemory[c]==null)
					badloaded = true;
				c+=1;
				
			}
			
			// Equal indexes in the first two entries also count as a corrupt decode. Defaults are
			// rebuilt with an empty CommonID so the cache is ignored, and this.Index is reset to
			// -1 through out.
			if(badloaded || this.SchedulesInMemory[0].Index == this.SchedulesInMemory[1].Index)
			{
				this.SchedulesInMemory = GetSchedulesDefault("",purgeonly,out this.Index,typeindex);
				if(this.ForceUpdateEvent!=null)
					this.ForceUpdateEvent();
				
			}
			// Persisting the index (skipped while -1) and the XML lets a later GetSchedulesDefault
			// for this CommonID return the same list without the device.
			string documents_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if(this.Index!=-1)
			System.IO.File.WriteAllText(documents_folder+"/Index_"+CommonID+".int", this.Index.ToString());
			
			System.IO.File.WriteAllText(documents_folder+"/Schedules_"+CommonID+".xml", Schedules.ListSchedulesToXML(this.SchedulesInMemory));
				
			return this.SchedulesInMemory;
			
		}
		
		/// <summary>
		/// Returns the economy unit that starts soonest (0 when one is running) and sets NextDay to
		/// the weekday of that start; an empty list gives null and today.
		/// </summary>
		public SchedulesUnits FindNextEconomy(out DayOfWeek NextDay)
		{
			NextDay = DateTime.Now.DayOfWeek;
			if(this.Economy.Count==0)
			return null;
			SchedulesUnits su = this.Economy[0];
			for (int i=1;i<this.Economy.Count;i++)
			{
				// The strict comparison keeps the earlier unit on ties.
				if(SchedulesUnits.SheduleWillStartIn(su,false,false)>SchedulesUnits.SheduleWillStartIn(this.Economy[i],false,false))
				{
					su = this.Economy[i];
				}
			}
			// Adding the minutes to now gives the start day; for example Tuesday 13:00 plus 1140
			// minutes lands on Wednesday.
			int x = SchedulesUnits.SheduleWillStartIn(su,false,false);
			DateTime xas = DateTime.Now;
			xas = xas.AddMinutes(x);
			NextDay = xas.DayOfWeek;
			
			return su;
			
		}
		
		/// <summary>
		/// Same search over the filtration units; purgeonly shortens each window as the unit
		/// helpers do in purge mode.
		/// </summary>
		public SchedulesUnits FindNextFiltration(bool purgeonly,out DayOfWeek NextDay)
		{
			
			NextDay = DateTime.Now.DayOfWeek;
			if(this.Filtration.Count==0)
				return null;
			SchedulesUnits su = this.Filtration[0];
			for (int i=1;i<this.Filtration.Count;i++)
			{
				if(SchedulesUnits.SheduleWillStartIn(su,purgeonly,true)>SchedulesUnits.SheduleWillStartIn(this.Filtration[i],purgeonly,true))
				{
					su = this.Filtration[i];
				}
			}
			int x = SchedulesUnits.SheduleWillStartIn(su,purgeonly,true);
			DateTime xas = DateTime.Now;
			xas = xas.AddMinutes(x);
			NextDay = xas.DayOfWeek;
			
			return su;
			
		}
		
		
		// this procedure determines how many schedules can be stored 
		
		public static int maxschedules(string CommonID)
		{
			// Returns 32 only for firmware newer than 485, or 485 at revision 9.2 or later. A
			// missing device or drive, an ID of -1, an older firmware, 485 below rev 9, or 485 rev
			// 9.0 to 9.1 gives 31.
			InTouch intouch = (SoldaVan.InTouch)DradaLix.Devices.GetDevice(CommonID);
			if(intouch==null||intouch.MemDrive==null)
				return 31;
			if(intouch.MemDrive.FirmwareID ==-1)return 31;
			if(intouch.MemDrive.FirmwareID<485)return 31;
			if(intouch.MemDrive.FirmwareID==485 && intouch.MemDrive.MajorRev<9)return 31;
			if(intouch.MemDrive.FirmwareID==485 && intouch.MemDrive.MajorRev==9 && intouch.MemDrive.MinorRev<2)return 31;
			return 32;
		}
		
		
		// this method forms a command to send to the remote 
		public string SaveSchedulesList(string CommonID)
		{
			
			// The command starts with '$', followed by one 195-character block per preset; five
			// presets give 976 characters, later padded with spaces to 1024.
			string output = "$";
			// This removes a single entry, the one at position max, e.g. the 33rd of 33 when max
			// is 32.
			if(SchedulesInMemory.Count>maxschedules(CommonID))
			{
				SchedulesInMemory.RemoveAt(maxschedules(CommonID));
			}
			for(int i=0;i<SchedulesInMemory.Count;i++)
			output += this.SchedulesInMemory[i].ToBinary();
			
			
			// pads the schedules with blank
			output = output.PadRight(1024,' ');
			
			// Saving also refreshes the index and XML cache so they match what is sent.
			string documents_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if(this.Index!=-1)
			System.IO.File.WriteAllText(documents_folder+"/Index_"+CommonID+".int", this.Index.ToString());
			
			System.IO.File.WriteAllText(documents_folder+"/Schedules_"+CommonID+".xml", Schedules.ListSchedulesToXML(this.SchedulesInMemory));
			
			return output;
			
		}
		
		// this method returns a string representation of the scheddle 
		public string ToBinary()
		{
			// Layout: Index, economy count and filtration count as one character each, then six
			// characters per unit (economy first), then blank six-character slots up to 32 units.
			string data = "";
			
			// schedule defintion
			data = data+ Translators.BytesToString.CHR(Convert.ToByte(this.Index));
			data = data+ Translators.BytesToString.CHR(Convert.ToByte(this.Economy.Count));
			data = data+ Translators.BytesToString.CHR(Convert.ToByte(this.Filtration.Count));
			
			// economy parts
			for(int i=0;i<this.Economy.Count;i++)
			{
				data = data + this.Economy[i].ToBinary();
				
			}
			// filtration  parts
			for(int i=0;i<this.Filtration.Count;i++)
			{
				data = data + this.Filtration[i].ToBinary();
				
			}
			// With 32 or fewer units the block is always 3 + 192 = 195 characters; with more, no
			// padding runs and the block is longer.
			for(int i=0;i<(32-this.Filtration.Count-this.Economy.Count);i++)
			{
				data = data+"      ";
				
			}
			return data;
		}
		
		
		// this method implements a command from the device to this class
		public static Schedules  FromBinary(string value, bool purgeonly, int indexer,int typeindex, bool search_indexes = true)
		{
			
			// A value of the wrong length returns a blank schedule (Index -1, no units), not null.
			Schedules sns = new Schedules();
			if(value.Length==(32*6 +3))
			{

				// The ID is the first character's code plus indexer. Title, subtitle and icon come
				// from a freshly built default preset with that Index, not from the device.
				int  SchedID = Convert.ToInt32(Translators.BytesToString.ASC(value,0))+indexer;
				int esdi;
				sns = Schedules.GetSchedulesDefault("",purgeonly,out esdi,typeindex).Find(Sch => Sch.Index == SchedID );
				// An ID with no matching default leaves sns null, and that null is returned.
				if(sns!=null)
				{
					// schedule units
					sns.Economy.Clear();
					sns.Filtration.Clear();
					int  EcCount = Convert.ToInt32(Translators.BytesToString.ASC(value,1));
					int  FiCount = Convert.ToInt32(Translators.BytesToString.ASC(value,2));
					// Counts are checked before any substring is taken, so at most 32
					// six-character units are read within the 195 characters.
					if(EcCount<0 || FiCount<0 || EcCount+FiCount>32)
					{
						return null;
					}
					for(int i=0;i<EcCount;i++)
					{
						// Economy units start at offset 3 and filtration follows at 3 + EcCount*6;
						// for example, with EcCount 1 and FiCount 2, filtration sits at 9 and 15.
						// Command is not encoded, so decoded units keep "".
						SchedulesUnits ss =  SchedulesUnits.FromBinary(value.Substring(3+i*6,6));
						sns.Economy.Add(ss);
					}
					for(int i=0;i<FiCount;i++)
					{
						SchedulesUnits ss = SchedulesUnits.FromBinary(value.Substring(3+EcCount*6+i*6,6));
						sns.Filtration.Add(ss);
					}
					
					// end schedule units
				}
			}
			return sns;
		}
		
		
		/// <summary>
		/// Null entries, such as failed decodes, are skipped rather than written.
		/// </summary>
		public static string ListSchedulesToXML(List<Schedules> values)
		{
			string output = "<SCHEDULESLIST>";
			values.ForEach(d => { if(d!=null) output+= d.ToXML(); });
			output+="</SCHEDULESLIST>";
			return output;
		}
		
		public static List<Schedules> ListFromXML(ref string values)
		{
			List<Schedules> out_values = new List<Schedules>();
			// grab_node takes its source by ref; the loop below ends only once grab_node has
			// reduced SchedulesNode to empty.
			string SchedulesNode = Translators.Xml_Parser.grab_node("SCHEDULESLIST", ref values);
			if(SchedulesNode.Length>0)
			{
				while(SchedulesNode.Length>0)
				{
					string SchedulesNodeSINGLE = Translators.Xml_Parser.grab_node("SCHEDULE", ref SchedulesNode);
					if(SchedulesNodeSINGLE.Length>0)
					{
						out_values.Add(Schedules.FromXML("<SCHEDULE>"+SchedulesNodeSINGLE+"</SCHEDULE>"));
					}
				}
			}
			return out_values;
		}
		
		/// <summary>
		/// SUBTITLE is written with a leading space, which FromXML removes with Trim.
		/// </summary>
		public string ToXML()
		{
			string output = "<SCHEDULE>";
			output+="<TITLE>"+this.Title+"</TITLE>";
			output+="<SUBTITLE> "+this.SubTitle+"</SUBTITLE>";
			output+="<ICONPATH>"+this.IconPath+"</ICONPATH>";
			output+="<INDEX>"+this.Index+"</INDEX>";
			output+="<ECONOMY>";
			this.Economy.ForEach(d => output+= d.ToXML());
			output+="</ECONOMY>";
			output+="<FILTRATION>";
			this.Filtration.ForEach(d => output+= d.ToXML());
			output+="</FILTRATION>";
			output+="</SCHEDULE>";
			return output;
		}
		
		/// <summary>
		/// Without a SCHEDULE node a blank schedule is returned. Convert.ToInt32 throws if INDEX is
		/// not an integer. IconPath is taken untrimmed.
		/// </summary>
		public static Schedules FromXML(string values)
		{
			Schedules schedule = new Schedules();
			string filler = values;
			string XSchedule = Translators.Xml_Parser.grab_node("SCHEDULE",ref filler);
			if(XSchedule.Length>0)
			{
			
				schedule.Title = Translators.Xml_Parser.grab_node("TITLE",ref XSchedule).Trim();
				schedule.Index = Convert.ToInt32(Translators.Xml_Parser.grab_node("INDEX",ref XSchedule).Trim());
				schedule.SubTitle = Translators.Xml_Parser.grab_node("SUBTITLE",ref XSchedule).Trim();
				schedule.IconPath = Translators.Xml_Parser.grab_node("ICONPATH",ref XSchedule);
				schedule.Economy = new List<Schedules.SchedulesUnits>();
				schedule.Filtration = new List<Schedules.SchedulesUnits>();
				string filler2 = Translators.Xml_Parser.grab_node("FILTRATION",ref XSchedule);
				while(filler2.Length>0)
				{
					string FiltrationNode = Translators.Xml_Parser.grab_node("SCHEDULESUNIT",ref filler2);
					if(FiltrationNode.Length>0)
					{
						schedule.Filtration.Add(Schedules.SchedulesUnits.FromXML("<SCHEDULESUNIT>"+FiltrationNode+"</SCHEDULESUNIT>") );
					}
				}
				filler2 = Translators.Xml_Parser.grab_node("ECONOMY",ref XSchedule);
				while(filler2.Length>0)
				{
					string EconomyNode = Translators.Xml_Parser.grab_node("SCHEDULESUNIT",ref filler2);
					if(EconomyNode.Length>0)
					{
						schedule.Economy.Add(Schedules.SchedulesUnits.FromXML("<SCHEDULESUNIT>"+EconomyNode+"</SCHEDULESUNIT>") );
					}
				}
			}
			return schedule;
		}
		
		/// <summary>
		/// Signature for ForceUpdateEvent handlers.
		/// </summary>
		public delegate void ForceUpdate();
		
		public delegate void ForceUpdateCurrent();
		
		/// <summary>
		/// A window that repeats on each day from StartDay through EndDay, wrapping past Saturday,
		/// from StartHour to EndHour; an end at or before the start finishes the next day.
		/// </summary>
		public class SchedulesUnits
		{
			public DayOfWeek StartDay;
			public DayOfWeek EndDay = DayOfWeek.Saturday;
			public TimeSpan StartHour = TimeSpan.FromHours(0);
			/// <summary>
			/// TimeSpan.FromHours(24).Hours is 0, so the default end is treated as midnight and
			/// written to XML as "0:0".
			/// </summary>
			public TimeSpan EndHour = TimeSpan.FromHours(24);
			public string Command = "";
			/// <summary>
			/// Returns 0 while the window is running; otherwise returns the minutes to the nearest
			/// future start. For example, at Tuesday 13:00 a Monday-to-Friday 8:00 window returns
			/// 1140, which is Wednesday 8:00.
			/// </summary>
			public static int SheduleWillStartIn(SchedulesUnits value,bool purgeonly,bool filtration)
			{
				if(ScheduleInProgress(value,purgeonly,filtration))
				{
					return 0;
				}
				
				// int.MaxValue is the starting candidate; the loop always runs at least once, so
				// some start replaces it.
				int index = int.MaxValue;
				if(purgeonly)
				value = new SchedulesUnits(value.StartDay,value.EndDay,value.StartHour,value.StartHour.Add(new TimeSpan(0,0,55)),value.Command);
				
						
						
				// Minute of the week counted from Sunday 0:00; Tuesday 13:00 is 2*1440 + 780 =
				// 3660.
				int theday =  Convert.ToInt32(DateTime.Now.DayOfWeek) * 24*60 + ((DateTime.Now.Hour) ) * 60 + DateTime.Now.Minute  ;
				
				// The same moment one week later, so windows numbered past Saturday (days 7 and up
				// after wrapping) still compare correctly.
				int nextday = theday+24*60*7;
				int startday = Convert.ToInt32(value.StartDay);
				int endday = Convert.ToInt32(value.EndDay);
				int startHour = value.StartHour.Hours;
				int endHour =  value.EndHour.Hours;
				int startMinutes = value.StartHour.Minutes;
				int endMinutes =  value.EndHour.Minutes;
				
				
				// A window from Saturday (6) to Monday (1) becomes 6 to 8, visiting days 6, 7 and
				// 8.
				if(startday>endday)
				{
					
					endday+=7;
				}
				for(int i = startday;i<=endday;i++)
				{
					int timerday = i*24*60 + startHour*60 + startMinutes;
					int endday2 = i*24*60 + endHour*60 + endMinutes;
					
					if(endday2<=timerday)
					{
						endday2+=1440;
					}
					// Both distances are pushed up by whole weeks (10080 minutes) until
					// non-negative. The smaller one wins, which handles starts numbered more than
					// a week after now.
					int respect1 =  timerday - theday ;
					for( ; respect1<0;)
					{
						respect1+=10080;
					}
					int respect2 =  timerday - nextday;
					for( ; respect2<0;)
					{
						respect2+=10080;
					}
					// When both distances are equal, the else branch stores the same value.
					if(respect1<respect2)
					{
						
						
						if(index>respect1)
						{
							index = respect1;
						}
						
					}
					else if(index>respect2)
					{
						index = respect2;
					}
				}
				
				
				return index ;
				
			}
			/// <summary>
			/// Returns the minutes to the nearest end still ahead of now (or of the same time a
			/// week later). For example, at Tuesday 10:00 a Monday-to-Friday 8:00 to 12:00 window
			/// returns 120.
			/// </summary>
			public static int ScheduleWillEndIn(SchedulesUnits value,bool purgeonly)
			{
				int index = int.MaxValue;
				// Purge mode treats the window as one minute long from its start, whether or not
				// it is filtration.
				if(purgeonly)
					value = new SchedulesUnits(value.StartDay,value.EndDay,value.StartHour,value.StartHour.Add(new TimeSpan(0,1,0)),value.Command);
				
				
				
				
				
				
				
				int theday =  Convert.ToInt32(DateTime.Now.DayOfWeek) * 24*60 + ((DateTime.Now.Hour) ) * 60 + DateTime.Now.Minute  ;
				
				int nextday = theday+24*60*7;
				int startday = Convert.ToInt32(value.StartDay);
				int endday = Convert.ToInt32(value.EndDay);
				int startHour = value.StartHour.Hours;
				int endHour =  value.EndHour.Hours ;
				int startMinutes = value.StartHour.Minutes;
				int endMinutes =  value.EndHour.Minutes ;
				
				
				if(startday>endday)
				{
					
					endday+=7;
				}
				for(int i = startday;i<=endday;i++)
				{
					int timerday = i*24*60 + startHour*60 + startMinutes;
					int endday2 = i*24*60 + endHour*60 + endMinutes;
					
					if(endday2<=timerday)
					{
						endday2+=1440;
					}
					int respect1 =  endday2 - theday ;
					// Ends already past are not wrapped forward; they are replaced by int.MaxValue
					// so they never win.
					if(respect1<0)
					{
						respect1 = int.MaxValue;
					}
					int respect2 =  endday2 - nextday;
					if(respect2<0)
					{
						respect2 = int.MaxValue;
					}
					
					
					if(respect1<respect2)
					{
						
						
						if(index>respect1)
						{
							index = respect1;
						}
						
					}
					else if(index>respect2)
					{
						index = respect2;
					}
				}
				
				
				return index ;
				
			}
			/// <summary>
			/// True when now, or now plus one week, falls inside any day's window, both ends
			/// inclusive. For example, Saturday-to-Sunday 22:00 to 1:00 spans minutes 9960 to 10140
			/// on day 6, so Sunday 0:30 (nextday 10110) counts as running.
			/// </summary>
			public static bool ScheduleInProgress(SchedulesUnits value,bool purgeonly,bool filtration)
			{
				// Only purge-mode filtration is cut to one minute from its start; 6:00 then runs
				// 6:00 to 6:01.
				if(purgeonly && filtration)
					value = new SchedulesUnits(value.StartDay,value.EndDay,value.StartHour,value.StartHour.Add(new TimeSpan(0,1,0)),value.Command);
				
				bool inprogress = false;
				int theday =  Convert.ToInt32(DateTime.Now.DayOfWeek) * 24*60 + ((DateTime.Now.Hour) ) * 60 + DateTime.Now.Minute  ;
				
				int nextday = theday+24*60*7;
				int startday = Convert.ToInt32(value.StartDay);
				int endday = Convert.ToInt32(value.EndDay);
				int startHour = value.StartHour.Hours;
				int endHour =  value.EndHour.Hours ;
				int startMinutes = value.StartHour.Minutes;
				int endMinutes =  value.EndHour.Minutes ;
				
				
				if(startday>endday)
				{
					
					endday+=7;
				}
				for(int i = startday;i<=endday;i++)
				{
					int timerday = i*24*60 + startHour*60 + startMinutes;
					int endday2 = i*24*60 + endHour*60 + endMinutes;
					
					if(endday2<=timerday)
					{
						endday2+=1440;
					}
					if((theday>=timerday && theday<=endday2)|| (nextday>=timerday && nextday<=endday2) )
					{
						if(inprogress==false)
							inprogress = true;
					}
					
					
				}
				return inprogress ;
			}
			
			/// <summary>
			/// Used by the decoders' object initializers. Defaults give Sunday (enum value 0)
			/// through Saturday, 0:00 to midnight.
			/// </summary>
			public SchedulesUnits()
			{
				
			}
			public SchedulesUnits(DayOfWeek startday,DayOfWeek endday, TimeSpan starthour, TimeSpan endhour,string command)
			{
				this.StartDay = startday;
				this.EndDay = endday;
				this.StartHour = starthour;
				this.EndHour = endhour;
				this.Command = command;
				
			}
			
			// this method returns a string representation of the scheddle 
			public string ToBinary()
			{
				// Each field becomes one character: days 0 to 6, hours 0 to 23, minutes 0 to 59.
				// The Days part of a TimeSpan is dropped.
				byte a = Convert.ToByte(this.StartDay);
				byte b = Convert.ToByte(this.EndDay);
				byte c = Convert.ToByte(this.StartHour.Hours);
				byte d = Convert.ToByte(this.StartHour.Minutes);
				byte e = Convert.ToByte(this.EndHour.Hours);
				byte f = Convert.ToByte(this.EndHour.Minutes);
				return Translators.BytesToString.CHR(a) + Translators.BytesToString.CHR(b) 
					+ Translators.BytesToString.CHR(c) + Translators.BytesToString.CHR(d) + Translators.BytesToString.CHR(e) + Translators.BytesToString.CHR(f);
				
				
			}
			// this method implements a command from the device to this class
			public static SchedulesUnits FromBinary(string value)
			{
				
				// Anything but six characters gives null. Day bytes are cast to DayOfWeek without
				// range checks, and hours and minutes are added into one TimeSpan.
				if(value.Length==6)
				{
					
					
					return new SchedulesUnits()
					{
						
						StartDay =  (DayOfWeek)Convert.ToInt32(Translators.BytesToString.ASC(value,0)),
						EndDay =  (DayOfWeek)Convert.ToInt32(Translators.BytesToString.ASC(value,1)),
						StartHour =  TimeSpan.FromHours(Convert.ToInt32(Translators.BytesToString.ASC(value,2)))+TimeSpan.FromMinutes(Convert.ToInt32(Translators.BytesToString.ASC(value,3))),
						EndHour =  TimeSpan.FromHours(Convert.ToInt32(Translators.BytesToString.ASC(value,4)))+TimeSpan.FromMinutes(Convert.ToInt32(Translators.BytesToString.ASC(value,5)))

						
						
					};
				}
				return null;
			}
			
			public string ToXML()
			{
				// Times are written as H:M without zero padding, e.g. 8:05 becomes "8:5"; FromXML
				// reads this back because it splits on ':' and parses integers.
				string output = "<SCHEDULESUNIT>";
				output+="<STARTDAY>"+this.StartDay.ToString()+"</STARTDAY>";
				output+="<ENDDAY>"+this.EndDay.ToString()+"</ENDDAY>";
				output+="<STARTHOUR>"+this.StartHour.Hours.ToString()+":"+this.StartHour.Minutes.ToString()+"</STARTHOUR>";
				output+="<ENDHOUR>"+this.EndHour.Hours.ToString()+":"+this.EndHour.Minutes.ToString()+"</ENDHOUR>";
				output+="<COMMAND>"+this.Command+"</COMMAND>";
				output+="</SCHEDULESUNIT>";
				return output;
			}
			
			/// <summary>
			/// Returns null without a SCHEDULESUNIT node. Enum.Parse expects day names as ToXML
			/// writes them and throws on others.
			/// </summary>
			public static SchedulesUnits FromXML(string values)
			{
				string filler = values;
				SchedulesUnits what = null;
				string XSchedUnit = Translators.Xml_Parser.grab_node("SCHEDULESUNIT",ref filler);
				if(XSchedUnit.Length>0)
				{
					what = new SchedulesUnits();
					what.StartDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek),Translators.Xml_Parser.grab_node("STARTDAY",ref XSchedUnit));
					what.EndDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek),Translators.Xml_Parser.grab_node("ENDDAY",ref XSchedUnit));
					string timehour = Translators.Xml_Parser.grab_node("STARTHOUR",ref XSchedUnit);
					// Only hours and minutes are kept; seconds become 0.
					what.StartHour = new TimeSpan(Convert.ToInt32(timehour.Split(':')[0]),Convert.ToInt32(timehour.Split(':')[1]),0);
					string endhour = Translators.Xml_Parser.grab_node("ENDHOUR",ref XSchedUnit);
					what.EndHour = new TimeSpan(Convert.ToInt32(endhour.Split(':')[0]),Convert.ToInt32(endhour.Split(':')[1]),0);
					what.Command = Translators.Xml_Parser.grab_node("COMMAND",ref XSchedUnit);
				}
				return what;
			}
		}
	}
}
