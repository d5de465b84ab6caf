/*
 * Models one connected spa controller. Incoming DATAB/DATAS nodes are parsed from a buffered
 * stream into pack status, schedules, the current experience and memory-drive maintenance data,
 * and outgoing five-letter commands are queued for the client. TreatData pulls nodes out of
 * m_buffer and offers each one to every Treat_ handler; a handler matches on the first five
 * characters, removes queued commands whose ExpectedReply it answers, and stamps a receive time.
 * Request_AI compares those receive times with fixed intervals and queues polling commands for
 * stale data. SendToClient is the single outgoing path: it sends at most one queued command per
 * second, counts retries, and re-arms itself with a one-shot timer until replies empty the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;

namespace SoldaVan
{
	public class InTouch : DradaLix.Device
	{
        /// <summary>
        /// Rebuilt on every non-empty FILES reply. Its DatasToSendEvent is bridged to
        /// HandleDatasToSendEvent, so value changes made on it become SPACK commands in the send
        /// queue.
        /// </summary>
        public InTouchControler.SpaPack PackControler;
        /// <summary>
        /// Created once, in Treat_STATA, when the status array reports the matching accessory. It
        /// feeds the same send handler as PackControler and is never replaced afterwards.
        /// </summary>
        public InTouchControler.SpaPack InMix;
        public InTouchControler.SpaPack InClear;
        /// <summary>
        /// Created on the first FIRMV reply. Its firmware ID and revisions gate STATM assembly,
        /// PACKS acknowledgement, maxschedules and BootLoaderNeeded; FirmwareID -1 is treated as
        /// unknown.
        /// </summary>
        public MemDriveObj MemDrive = null;
        /// <summary>
        /// Set when the FILES reply carries only two comma fields, which makes Compatible report 0
        /// until a later FILES reply clears it.
        /// </summary>
        public bool FilesEmpty = false;
        public Schedules Scheduling;
        /// <summary>
        /// Filled from SSIDS replies. Each reply also prunes entries whose lastseen is more than 15
        /// seconds old.
        /// </summary>
        public List<NetworkVisible> Visible_Network = new List<NetworkVisible>();
        /// <summary>
        /// Each entry is a patch applied to every incoming STATA node before it is stored: two
        /// characters of position, two of size, then size characters of replacement text.
        /// </summary>
        public List<string> StringToChange = new List<string>();
        /// <summary>
        /// Once true, SendToClient returns immediately. It is set by a SETTA reply, by sending
        /// FIRMA, and by a second attempt at SETTS.
        /// </summary>
        public bool StopUDP = false;

        private int m_TypeIndex = 0;
        public bool PauseAI = false;
        /// <summary>
        /// Bit i is set when STATM chunk i has been stored. Treat_STATM compares this mask with
        /// 0xFFFF or 0xFFFFFFFF to decide when a full status array can be handed to Treat_STATA.
        /// </summary>
        private long STATM_received = 0;
        /// <summary>
        /// Bit mask of the SCHLM chunks received. It is cleared when all 32 chunks are in and when
        /// SetSchedules starts a save.
        /// </summary>
        private long SCHLMCounter = 0;
        /// <summary>
        /// True from SetSchedules until the schedule list is read back. While either this flag or
        /// SSCHESENT is set, ScheduleDidUpdateEvent is held back.
        /// </summary>
        private bool SCHSVSENT = false;
        /// <summary>
        /// True from SetCurrentSchedule until the SCHES reply arrives.
        /// </summary>
        private bool SSCHESENT = false;
        public delegate void NewDatas();
        public event NewDatas NewDatasEvent;
        public delegate void NewTheme();
        public event NewTheme NewThemeEvent;
        public delegate void WIFINetworkDetected();
        public event WIFINetworkDetected WIFINetworkDetectedEvent;

	    public bool Ready
	    {
            // Short-circuit order matters: each test guards the dereferences after it. When
            // FILTERACCESS is INTERNAL, the device is not ready until an INVAL reply has given a
            // schedule index other than -1.
            get { return PackControler != null && PackControler.XML != null && PackControler.DeviceList.Count > 0 && Scheduling != null && (Scheduling.Index != -1 || PackControler.XML.AttributesList["FILTERACCESS"].GetEnumValueFromArray(PackControler.CurrentStatusArray) != "INTERNAL"); }
	    }

        public int Compatible
        {
            // Returns 2 when the XML was parsed and both the conf and log files were found, and 0
            // when it was parsed without them or the FILES reply was empty. Otherwise it returns 1
            // and, as a side effect of reading the property, tries to build the XML, so a later
            // read gives 0 or 2.
            get 
			{
                //if the xml hasnt been parsed (because the firmware derives too much to be harmless, we ask the user to update)
			    if (PackControler != null && PackControler.XML != null)
			    {
			        if (PackControler.XML.conffound && PackControler.XML.logfound)
			        {
			            return 2; //test for compatible
			        }
			        return 0; //Not compatible
			    }
                else if(FilesEmpty) return 0;//Not compatible
                else if(PackControler != null)
                {
                    // PackTypeNumber is passed by ref, so building the structure can update the
                    // pack's type number.
                    PackControler.XML = new InTouchControler.SpaPackStruct(PackControler.PackType, PackControler.ConfRev, PackControler.LogRev,ref PackControler.PackTypeNumber);
                    return 1;//test for compatible
                }
                else return 1;//test for compatible
            }
        }
        /// <summary>
        /// Overwritten by the constructor. Treat_FIRMV compares it with the timezone the memory
        /// drive reports and pushes this value back whenever they differ.
        /// </summary>
        int m_TimeZoneIndex = 71;
	    /// <summary>
	    /// The indexes are stored before the null check, so they are kept even without a source.
	    /// With a source, the client is tracked until its DisposedEvent fires, and Request_AI
	    /// queues every poll at once, because all receive times start at MinValue.
	    /// </summary>
	    public InTouch(DradaLix.Client source, string id, int TimeZoneIndex, int TypeIndex)
	    {
            this.m_TypeIndex = TypeIndex;
            m_TimeZoneIndex = TimeZoneIndex;
	        if (source == null) return;
	        Console.WriteLine("New in.touch : " + id + " is from server : " + source.isFromServer.ToString());
            m_clients.Add(source);
            source.DisposedEvent += delegate()
			{
                m_clients.Remove(source);
            };
	        CommonID = id;
			// On this first call the first queued command (SFILE) goes out at once. The other
			// polls wait in l_Command and drain one per second through the timer in SendToClient.
			Request_AI (); // to ask to update when creating new instance of In.touch
	        source.TimeOut = 60;
        }
        public string PackRegion
        {
            // Requires PackControler and its XML to exist; otherwise this throws a
            // NullReferenceException.
            get { return PackControler.XML.AttributesList["PACKREGION"].GetEnumValueFromArray(PackControler.CurrentStatusArray); }
        }
		// automatic interrogation to the client if needed
        DateTime l_cmdsend = DateTime.MinValue;
        /// <summary>
        /// Receive times of each reply type, read by Request_AI. MinValue means never received,
        /// which forces an immediate poll.
        /// </summary>
        DateTime l_FILES = DateTime.MinValue;
		DateTime l_INVAL = DateTime.MinValue;
        DateTime l_STATA = DateTime.MinValue;
        DateTime l_TIMES = DateTime.MinValue;
		DateTime l_SCHLO = DateTime.MinValue;
        DateTime l_EXVAL = DateTime.MinValue;
        DateTime l_FIRMV = DateTime.MinValue;
        /// <summary>
        /// Pending outgoing commands. Each stays until a reply whose handler matches its
        /// ExpectedReply removes it, or until its eleventh send attempt.
        /// </summary>
        List<InTouch_Command> l_Command = new List<InTouch_Command>();
		/// <summary>
		/// Poll intervals: FILES, time and schedule list every 60 minutes (time only when the
		/// client is not from the server), firmware every 5 minutes, experience every 20 seconds,
		/// status every 10 seconds, and INVAL every 20 seconds, or every 5 seconds while no
		/// schedule index is known.
		/// </summary>
		private void Request_AI()
		{
			if(PauseAI) return;
            if(DateTime.UtcNow.Subtract(l_FILES).TotalMinutes > 60) SendToClient(new InTouch_Command("SFILE", 0, "","FILES"));
            if(DateTime.UtcNow.Subtract(l_STATA).TotalSeconds > 10) SendToClient(new InTouch_Command("STATA", 0, "", "STATA"));
            if (DateTime.UtcNow.Subtract(l_TIMES).TotalMinutes > 60 && !Fclient.isFromServer) SendTime(DateTime.Now);
            if (DateTime.UtcNow.Subtract(l_EXVAL).TotalSeconds > 20) GetExperience();
            if (DateTime.UtcNow.Subtract(l_FIRMV).TotalMinutes > 5) SendToClient(new InTouch_Command("AFIRM", 0, "", "FIRMV")); 
            // Scheduling.Index is only read when an INVAL reply arrived within the last 20
            // seconds. Treat_INVAL creates Scheduling before it stamps l_INVAL, so Scheduling
            // exists whenever this operand is evaluated.
            if(DateTime.UtcNow.Subtract(l_INVAL).TotalSeconds > 20 || (Scheduling.Index == -1 && DateTime.UtcNow.Subtract(l_INVAL).TotalSeconds > 5)) SendToClient(new InTouch_Command("GETIN", 0, "", "INVAL"));
            if (DateTime.UtcNow.Subtract(l_SCHLO).TotalMinutes > 60) SendToClient(new InTouch_Command("SCHLO", 0, "","SCHL")); 

        }

        public delegate void FirmwareUpdateNeeded();
        public event FirmwareUpdateNeeded FirmwareUpdateNeededEvent;
        /// <summary>
        /// Starts true, so BootLoaderNeeded does nothing until something sets this flag to false.
        /// It is set true again when the event fires, so the event fires at most once per reset.
        /// </summary>
        public bool BootLoaderAsked = true;
        /// <summary>
        /// Minimum_Firmware must be three dot-separated integers, for example "1.2.3"; any other
        /// form throws in Convert.ToInt32 or the Split indexing. The event fires only for a local
        /// client whose memory-drive firmware is known and lower than that version.
        /// </summary>
        public void BootLoaderNeeded(string Minimum_Firmware)
        {
            if (BootLoaderAsked) return;
            if (FirmwareUpdateNeededEvent == null) return;
            if (this.Fclient == null || this.Fclient.isFromServer) return;
            if ((MemDrive != null && Scheduling != null && MemDrive.FirmwareID != -1 && !BootLoader.FirmwareIsAtLeast(MemDrive.FirmwareID, MemDrive.MajorRev, MemDrive.MinorRev, Convert.ToInt32(Minimum_Firmware.Split('.')[0]), Convert.ToInt32(Minimum_Firmware.Split('.')[1]), Convert.ToInt32(Minimum_Firmware.Split('.')[2]))))
            {
                BootLoaderAsked = true;
                if(FirmwareUpdateNeededEvent!=null)FirmwareUpdateNeededEvent();
            }
		}

        /// <summary>
        /// When this command is sent, SendToClient wraps the ip in FIRMA tags and sets StopUDP, so
        /// nothing is sent after it.
        /// </summary>
        public void Ask_Bootloader(string ip)
        {
            SendToClient(new InTouch_Command("FIRMA", 0, ip, "FIRMA"));
        }

        /// <summary>
        /// Synchronized on the instance, so it cannot run concurrently with SendToClient on the
        /// same device. Each loop pass takes one node, preferring DATAB over DATAS. The loop
        /// continues only while some handler claims the node; an unclaimed node, a SCHSA node (its
        /// handler always returns false) or an empty FILES reply ends it, and anything left in
        /// m_buffer waits for the next call. Any exception ends the call before polling and
        /// sending.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void TreatData()
		{
            try
            {
                bool go_again = true;
                bool update = false;
                while (go_again && m_buffer.Length > 0)
                {
                    go_again = false;
                    update = false;
                    // A node taken from DATAB is marked newblock and is not rebroadcast, so only
                    // nodes from DATAS are forwarded.
                    bool newblock = false;
                    string t_node = Translators.Xml_Parser.grab_node("DATAB", ref m_buffer);
                    if (t_node.Length > 0) newblock = true;
                    else t_node = Translators.Xml_Parser.grab_node("DATAS", ref m_buffer);
                    if (t_node.Length > 0)
                    {
                        // The first five characters name the reply. A node shorter than five
                        // characters throws here and ends the call through the outer catch.
                        string cmd=t_node.Substring(0, 5);
                        if (!newblock)
                        {
                            if (!Fclient.isFromServer)
                            {
                                if (cmd == "STATM" || cmd == "EXVAL" || cmd == "INVAL")
                                {
                                    // Status, experience and index replies from a local client are
                                    // forwarded to every peer (DESCN *) in a PACKT envelope tagged
                                    // with this device's CommonID.
                                    DradaLix.Connector.GetConnectorSingleton().Broadcast("<PACKT><SRCCN>" + this.CommonID + "</SRCCN><DESCN>*</DESCN><DATAB>" + t_node + "</DATAB></PACKT>");
                                }
                            }
                        }
                        Console.WriteLine("Received from : " + CommonID + " [" + t_node.Substring(0, 5) + " ]");
                        
                        // FILES  received
                        go_again |= Treat_FILES(t_node);
                        // Every handler sees every node; each checks the prefix itself, so the
                        // order only matters for side effects on shared state.
                        update |= Treat_STATM(t_node);
                        go_again |= update;
                        go_again |= Treat_STATA(t_node);
                        go_again |= Treat_PACKS(t_node);
                        go_again |= Treat_SSIDS(t_node);
                        go_again |= Treat_TIMES(t_node);
                        go_again |= Treat_EXVAL(t_node);
                        go_again |= Treat_FIRMV(t_node);
                        go_again |= Treat_FIRMS(t_node);
                        go_again |= Treat_SETTA(t_node);
                        go_again |= Treat_SCHLO(t_node);

                        // STATM and SCHLM arrive as many chunks, so their results go into update
                        // instead of only go_again.
                        update |= Treat_SCHLM(t_node);
                        go_again |= update;

                        go_again |= Treat_SCHSA(t_node);
                        go_again |= Treat_SCHES(t_node);
                        go_again |= Treat_SCHEM(t_node);
                        go_again |= Treat_INVAL(t_node);
                        // After any other handled reply, the send throttle is cleared so the next
                        // queued command leaves immediately. Chunked STATM/SCHLM streams keep the
                        // one-second spacing.
                        if (go_again && !update) l_cmdsend = DateTime.MinValue;
                    }
                }
                // Polling and sending run after the buffer is drained, so replies just handled
                // have already refreshed their receive times and removed their commands.
                Request_AI();
                SendToClient(null);
            }
            catch (Exception)
            {

            }
		}
        /// <summary>
        /// Thirty-two slots filled by SCHEM replies. Each stored string keeps the index byte as its
        /// first character, because the copy starts at position 5.
        /// </summary>
        public string[] SCHEDULESDATAS = new string[32]; 
        private bool Treat_SCHEM(string t_node)
        {
            if (t_node.Length > 5 && t_node.Substring(0, 5) == "SCHEM")
            {
                l_Command.RemoveAll(d => d.ExpectedReply == "SCHEM");
                int index = Translators.BytesToString.ASC(t_node, 5);
                // An out-of-range index still counts as handled, so TreatData keeps going.
                if (index < 0 || index >= SCHEDULESDATAS.Length) return true;
                SCHEDULESDATAS[index] = t_node.Substring(5, t_node.Length - 5);
                return true;
            }
            return false;
        }
        public void AskCurrentSchedule()
        {
            SendToClient(new InTouch_Command("ASCHE", 0, "", "SCHEM"));
        }
        /// <summary>
        /// Although the loop runs to 32, only slots 0 to 15 are concatenated; a null slot adds
        /// nothing, since string concatenation treats null as empty.
        /// </summary>
        public void SendCurrentSchedulesFromDatas()
        {
            string s_to_send = "";
            for (int i = 0; i < 32; i++)
            {
                if (i < 16)
                {
                    s_to_send += SCHEDULESDATAS[i];
                }
            }
            SendToClient(new InTouch_Command("SSCHE", 0, s_to_send, "SCHES"));
        }
        /// <summary>
        /// The reply is comma-separated: field 1 names the conf file and field 2 the log file. The
        /// pack type is the text before the first '_' in field 1. A revision is the text after the
        /// '_' with its first character, ".xml" and NULs removed: "AB_r12.xml" gives type "AB" and
        /// revision 12. An empty field leaves that revision at -1.
        /// </summary>
        private bool Treat_FILES(string t_node)
        {
            if (t_node.Length > 5 && t_node.Substring(0, 5) == "FILES")
            {
                l_Command.RemoveAll(d => d.ExpectedReply == "FILES");
                l_cmdsend = DateTime.MinValue;
                l_FILES = DateTime.UtcNow;
                string[] tab = t_node.Split(',');
                // Exactly two fields means no files. Returning false here ends the TreatData loop
                // for this call.
                if(tab.GetUpperBound(0)==1)
                {
                    FilesEmpty = true;
                    return false;
                }
                string packtype = tab[1].Split('_')[0];
                int confrev=-1;
                int logrev=-1;
                if(tab[1]!="") confrev = Convert.ToInt32(tab[1].Split('_')[1].Substring(1).Replace(".xml","").Replace("\0",""));
                if(tab[2]!="") logrev = Convert.ToInt32(tab[2].Split('_')[1].Substring(1).Replace(".xml","").Replace("\0",""));
                // The handler is detached from the old controller first, so a replaced controller
                // can no longer queue SPACK commands.
                if (PackControler != null) PackControler.DatasToSendEvent -= HandleDatasToSendEvent;
                FilesEmpty = false;
                PackControler = new InTouchControler.SpaPack(packtype, confrev, logrev);
                PackControler.DatasToSendEvent += HandleDatasToSendEvent; 
                return true;
            }
            return false;
        }
        /// <summary>
        /// The last schedule-change byte seen in INVAL. A new value triggers an immediate SCHLO
        /// reload of the schedule list.
        /// </summary>
        int C_InvalIndex = -1;
        /// <summary>
        /// Starts at -255 so the first valid index is always written to disk.
        /// </summary>
        int lastindex = -255;
        /// <summary>
        /// Byte 5 holds the active schedule index. Scheduling is created on the first reply with
        /// ForceUpdateEvent wired to SetSchedules. An index other than -1 is saved to
        /// Index_&lt;CommonID&gt;.int in the personal folder, but only when it differs from the
        /// last one written.
        /// </summary>
        private bool Treat_INVAL(string t_node)
        {
            if (t_node.Length > 5 && t_node.Substring(0, 5) == "INVAL")
            {
				l_INVAL = DateTime.UtcNow;
                l_Command.RemoveAll(d => d.ExpectedReply == "INVAL");
                if (Scheduling == null)
                {
                    Scheduling = new Schedules();
                    Scheduling.ForceUpdateEvent += delegate()
                    {
                        SetSchedules();
                    };
                }
				if (Scheduling != null) 
				{
					Scheduling.Index = Translators.BytesToString.ASC (t_node, 5);
					if (Scheduling.Index != -1 && lastindex != Scheduling.Index) 
					{
						lastindex = Scheduling.Index;
						File.WriteAllText (Environment.GetFolderPath (Environment.SpecialFolder.Personal) + "/Index_" + CommonID + ".int", Scheduling.Index.ToString ());
					}
					//check if schedule were updated
					if (t_node.Length >= 7) 
					{
						int invIndex = Translators.BytesToString.ASC(t_node, 6);
						if(invIndex != C_InvalIndex) 
						{
							C_InvalIndex = invIndex;
							SendToClient(new InTouch_Command("SCHLO", 0, "", "SCHL"));
						}
					}
                }
                // Listeners are told about a schedule update only when no SCHSV or SSCHE command
                // is still waiting for its reply.
                if(ScheduleDidUpdateEvent!=null && !SSCHESENT && !SCHSVSENT)ScheduleDidUpdateEvent();
				return true;
			}
            return false;
		}

		private byte increasingMSGid
		{get{m_increasingMSGid++;if(m_increasingMSGid>=255)m_increasingMSGid=0;return m_increasingMSGid;}}
		private byte m_increasingMSGid = 0;
		/// <summary>
		/// A queued SPACK for the same array position is superseded: its stored reference and value
		/// are passed back to source.SetArrayValueToString before it is dropped. The new value is
		/// then encoded and queued as SPACK with its reference kept, so a later change at the same
		/// position can replace it in turn.
		/// </summary>
		private void HandleDatasToSendEvent(InTouchControler.SpaPack source, InTouchControler.ArrayInfos infos, int value, bool from_experience)
		{
			l_Command.RemoveAll (obj =>
			{
				if (obj != null && obj.Reference != null && obj.Reference.pos == infos.pos)
				{
					source.SetArrayValueToString (obj.Reference, obj.RefValue);
					return true;
				}
				return false;
			});
			string param = source.SetArrayValueToString (infos, value);
			InTouch_Command command = new InTouch_Command ("SPACK", 0, param, "PACKS");
			command.Reference = infos;
			command.RefValue = value;
			SendToClient (command);
		}
		/// <summary>
		/// 1024 characters form 32 slots of 32 characters. Slots not yet received keep their '*'
		/// filler.
		/// </summary>
		string STATM_ARRAY = new string('*', 1024);
		/// <summary>
		/// Byte 5 is the chunk index and the 32 characters from position 6 overwrite that slot;
		/// index 3, for example, fills characters 96 to 127. Once the mask shows a complete set,
		/// the whole array, plus any 33rd character from this chunk, is passed to Treat_STATA as a
		/// synthetic "STATA:" node.
		/// </summary>
		private bool Treat_STATM (string t_node)
		{
			if( t_node.Length > 5 && t_node.Substring(0,5)=="STATM")
			{
				int index = Translators.BytesToString.ASC(t_node,5);
				// A malformed chunk is still reported as handled, so the rest of the buffer keeps
				// being processed.
				if (index < 0 || index >= STATM_ARRAY.Length / 32 || t_node.Length < 6 + 32) return true;
				l_STATA = DateTime.UtcNow;
				string l_status_update = t_node.Substring(6);
				// Index is at most 31 here, so the power of two fits exactly in a long.
				STATM_received |= Convert.ToInt64(System.Math.Pow(2.0,index));
				STATM_ARRAY = STATM_ARRAY.Substring(0, 32*index) + l_status_update.Substring(0, 32) + STATM_ARRAY.Substring(32*(index+1));
				// Firmware below 485.10.12 may send only 16 chunks. Without a MemDrive, the else
				// branch requires all 32.
				if(MemDrive != null && (MemDrive.FirmwareID < 485 || (MemDrive.FirmwareID == 485 && MemDrive.MajorRev < 10) || (MemDrive.FirmwareID == 485 && MemDrive.MajorRev == 10 && MemDrive.MinorRev < 12)))
				{
					// For this older firmware, nothing happens unless the mask is exactly the low
					// 16 bits or at least all 32 bits. A set such as 0x1FFFF, with chunk 16
					// present, waits.
					if(STATM_received != 0xFFFF && STATM_received < 0xFFFFFFFF){}//do nothing
					else if(l_status_update.Length>32)Treat_STATA(@"STATA:" + STATM_ARRAY + l_status_update.Substring (32, 1));
					else Treat_STATA(@"STATA:" + STATM_ARRAY);
				}	
				else
				{
					// Nothing in the shown code clears this mask, so once it is complete, each
					// later chunk forwards the whole array again.
					if (STATM_received >= 0xFFFFFFFF) 
					{
						if(l_status_update.Length>32)Treat_STATA(@"STATA:" + STATM_ARRAY + l_status_update.Substring (32, 1));
						else Treat_STATA(@"STATA:" + STATM_ARRAY);
					}
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Expects a six-character prefix followed by the raw status array. It stores the array in
		/// PackControler, raises NewDatasEvent, creates accessory packs when the status reports
		/// them, and checks whether an experience has ended.
		/// </summary>
		private bool Treat_STATA (string t_node)
		{
			if( t_node.Length > 5 && t_node.Substring(0,5)=="STATA")
			{
				l_Command.RemoveAll (d => d.ExpectedReply == "STATA");
				// Firmware below 485.8 sends no PACKS acknowledgements, so a full status reply is
				// taken as confirming all pending SPACK commands.
				if(MemDrive != null &&(MemDrive.FirmwareID < 485 || (MemDrive.FirmwareID == 485 && MemDrive.MajorRev < 8))) l_Command.RemoveAll (d => d.ExpectedReply == "PACKS");

				l_STATA = DateTime.UtcNow;
				if (PackControler != null) 
				{
					if(StringToChange.Count > 0)
					{
						StringToChange.ForEach (g => 
						                        { 
							if (g != "") {
								// Position and size are decoded from two characters each. The +6
								// skips the prefix, so pos indexes the status array itself.
								int pos = Translators.BytesToString.String2Integer (g.Substring (0, 2), false);
								int size = Translators.BytesToString.String2Integer (g.Substring (2, 2), false);
								string value = g.Substring (4, size);
                                t_node = t_node.Substring (0, pos + 6) + value + t_node.Substring (pos + 6 + size);
							}
						});
					}
					PackControler.AddNewStatusArray (t_node.Substring(6));
                    if (NewDatasEvent != null) NewDatasEvent();
				}
				// Each accessory pack is created only once, with its revisions read from two later
				// status bytes, and is wired to the same send handler as the main pack.
				if (InMix == null && Translators.BytesToString.ASC(PackControler.CurrentStatusArray, 628) == 14) 
				{
					InMix = new InTouchControler.SpaPack ("InMix", Translators.BytesToString.ASC (PackControler.CurrentStatusArray, 634), Translators.BytesToString.ASC (PackControler.CurrentStatusArray, 635));
					InMix.DatasToSendEvent += HandleDatasToSendEvent; 
				}
				if(InClear == null && Translators.BytesToString.ASC(PackControler.CurrentStatusArray, 579) == 5)
				{
					InClear = new InTouchControler.SpaPack ("inClear-32K", Translators.BytesToString.ASC(PackControler.CurrentStatusArray, 585), Translators.BytesToString.ASC(PackControler.CurrentStatusArray, 586));
					InClear.DatasToSendEvent += HandleDatasToSendEvent;
				}
				// Runs on every status update, so timer edges are seen at the status poll rate.
				Treat_NewDataEXP();
				return true;
			}
			return false;
		}
		private bool Treat_PACKS (string t_node)
		{
			if( t_node.Length > 5 && t_node.Substring(0,5)=="PACKS")
			{
				// Byte 5 echoes the msgID that SendToClient stamped, so only the SPACK actually
				// acknowledged is removed.
				byte msgId = Translators.BytesToString.ASC(t_node,5);

				l_Command.RemoveAll (d => d.ExpectedReply == "PACKS" && d.msgID == msgId);
				return true;
			}
			return false;
		}
		/// <summary>
		/// An acknowledgement of new WiFi settings stops all sending and disposes this device.
		/// </summary>
		private bool Treat_SETTA (string t_node)
		{
			if( t_node.Length > 5 && t_node.Substring(0,5)=="SETTA")
			{
				l_Command.RemoveAll (d => d.ExpectedReply == "SETTA");
				StopUDP = true;
				Dispose ();
				return true;
			}
			return false;
		}
		public void AskScanNetwork()
		{
			SendToClient (new InTouch_Command("SCANS", 0, "", "SSIDS"));
		}
		public void AskMemDrive()
		{
			SendToClient (new InTouch_Command("AFIRM", 0, "", "FIRMV"));
		}
		/// <summary>
		/// Fields after commas: SSID with CHR(1) turned back into commas, three key flags stored as
		/// "True"/"False" depending on whether the field was non-empty, and signal strength. Unlike
		/// the other handlers, there is no length check before the prefix test.
		/// </summary>
		private bool Treat_SSIDS (string t_node)
		{
			if( t_node.Substring(0,5)=="SSIDS")
			{
				l_Command.RemoveAll (d => d.ExpectedReply == "SSIDS");
				
				NetworkVisible New = new NetworkVisible ();
				New.SSID = t_node.Split (',') [1].Replace(Translators.BytesToString.CHR(1),",");
				New.WEPKEY = ((t_node.Split (',') [2]) != "").ToString();
				New.WAP2KEY = ((t_node.Split (',') [3]) != "").ToString();
				New.WAPKEY = ((t_node.Split (',') [4]) != "").ToString();
				New.strength = Convert.ToInt32(t_node.Split (',') [5]);
				if (New.SSID != "" && New.SSID != string.Empty) 
				{
					if (Visible_Network.Exists (r => r.SSID == New.SSID) == false) 
					{
						Visible_Network.Add (New);
						if(WIFINetworkDetectedEvent!=null)WIFINetworkDetectedEvent();
					} 
					else 
					{
						NetworkVisible current = Visible_Network.Find (obj => obj.SSID == New.SSID);
						if (current != null) 
						{
							current.lastseen = DateTime.UtcNow;
							// The strength is smoothed toward the new reading with weight one
							// third: old 60 and new 30 give (120 + 30) / 3 = 50.
							current.strength = (current.strength * 2 + New.strength) / 3;
						}
					}
				}
				Visible_Network.RemoveAll (obj => DateTime.UtcNow.Subtract (obj.lastseen).TotalSeconds > 15);
				return true;
			}
			return false;
		}
		private bool Treat_TIMES (string t_node)
		{
			if( t_node.Length >= 5 && t_node.Substring(0,5)=="TIMES")
			{
				l_TIMES = DateTime.UtcNow;
				l_Command.RemoveAll (d => d.ExpectedReply == "TIMES");
				return true;
			}
			return false;
		}
		/// <summary>
		/// Builds nine bytes: two zero bytes, the last two digits of the year, month, day, the .NET
		/// DayOfWeek (Sunday is 0), 24-hour hour, minute and second. Clients from the server are
		/// skipped.
		/// </summary>
		public void SendTime(DateTime to_send)
		{
            if (this.Fclient.isFromServer) return;
			byte DayOfWeek = 0;
			byte Hour12 = 0;
			byte Year = Convert.ToByte(to_send.Year.ToString().Substring(2, 2));
			byte Month = Convert.ToByte(to_send.Month);
			byte DayOfMonth = Convert.ToByte(to_send.Day);
			byte DayOfWeek2 = Convert.ToByte(to_send.DayOfWeek);
			byte Hour24 = Convert.ToByte(to_send.Hour);
			byte Minute = Convert.ToByte(to_send.Minute);
			byte Second = Convert.ToByte(to_send.Second);
            string to_send_string = Translators.BytesToString.CHR(DayOfWeek) + Translators.BytesToString.CHR(Hour12) + Translators.BytesToString.CHR(Year) + Translators.BytesToString.CHR(Month) + Translators.BytesToString.CHR(DayOfMonth) + Translators.BytesToString.CHR(DayOfWeek2) + Translators.BytesToString.CHR(Hour24) + Translators.BytesToString.CHR(Minute) + Translators.BytesToString.CHR(Second);
			SendToClient(new InTouch_Command("STIME", 0, to_send_string, "TIMES"));
		}
        /// <summary>
        /// Same 32 × 32 slot layout as STATM_ARRAY, for the chunked schedule list.
        /// </summary>
        string SCHLMBuffer = new string('*', 1024);
        /// <summary>
        /// Collects SCHLM chunks just like Treat_STATM. Only when all 32 bits are set is the buffer
        /// parsed, with "SCHLO" prepended so GetShedulesFromMemory sees the same layout as a single
        /// SCHLO reply.
        /// </summary>
        public bool Treat_SCHLM(string t_node)
        {
            if (t_node.Substring(0, 5) == "SCHLM")
            {
                if (t_node.Length < 6 + 32) return true;
                int index = Translators.BytesToString.ASC(t_node, 5);
                if (index < 0 || index >= SCHLMBuffer.Length / 32) return true;
                l_Command.RemoveAll(d => d != null && d.ExpectedReply == "SCHL");
                string l_status_update = t_node.Substring(6);
                SCHLMCounter |= Convert.ToInt64(System.Math.Pow(2.0, index));
                SCHLMBuffer = SCHLMBuffer.Substring(0, 32 * index) + l_status_update.Substring(0, 32) + SCHLMBuffer.Substring(32 * (index + 1));
                // Requires exactly 0xFFFFFFFF, so a partial set waits for the missing chunks. The
                // mask is reset right after, so the next full set triggers again.
                if (SCHLMCounter == 0xFFFFFFFF)
                {
                    l_SCHLO = DateTime.UtcNow;
                    SCHSVSENT = false;
                    if (ScheduleDidUpdateEvent != null && !SCHSVSENT && !SSCHESENT) ScheduleDidUpdateEvent();
                    SCHLMCounter = 0;
                    if (Scheduling == null)
                    {
                        Scheduling = new Schedules();
                        Scheduling.ForceUpdateEvent += delegate()
                        {
                            SetSchedules();
                        };
                    }
                    // If parsing throws, for example because PackControler is null, defaults are
                    // used. GetSchedulesDefault also sets Scheduling.Index through its out
                    // parameter, and without FILTINTERFACE purge-only mode is assumed.
                    try
                    {
                        Scheduling.SchedulesInMemory = Scheduling.GetShedulesFromMemory("SCHLO" + SCHLMBuffer, PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY", CommonID, m_TypeIndex);
                    }
                    catch
                    {
                        if (PackControler != null && PackControler.XML.AttributesList.ContainsKey("FILTINTERFACE")) 
                            Scheduling.SchedulesInMemory = Schedules.GetSchedulesDefault(CommonID, PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY", out Scheduling.Index, m_TypeIndex);
                        else Scheduling.SchedulesInMemory = Schedules.GetSchedulesDefault(CommonID, true, out Scheduling.Index, m_TypeIndex);
                    }
                    return true;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Claims the reply only when PackControler exists; otherwise the node is unclaimed and the
        /// TreatData loop stops. ScheduleDidUpdateEvent fires before the in-memory list is
        /// replaced, and NewDatasEvent fires after it.
        /// </summary>
        public bool Treat_SCHLO(string t_node)
        {
            if (t_node.Substring(0, 5) == "SCHLO" && PackControler != null)
            {
                l_SCHLO = DateTime.UtcNow;
                SCHSVSENT = false;
                if (ScheduleDidUpdateEvent != null && !SCHSVSENT && !SSCHESENT) ScheduleDidUpdateEvent();
                l_Command.RemoveAll(d => d != null && d.ExpectedReply == "SCHL");
                if (Scheduling == null)
                {
                    Scheduling = new Schedules();
                    Scheduling.ForceUpdateEvent += delegate()
                    {
                        SetSchedules();
                    };
                }
                Scheduling.SchedulesInMemory = Scheduling.GetShedulesFromMemory(t_node, PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY", CommonID, m_TypeIndex);
                
                if (NewDatasEvent != null) NewDatasEvent();
                
                return true;
            }
            return false;
        }
        public delegate void ScheduleWillUpdate();
        public event ScheduleWillUpdate ScheduleWillUpdateEvent;
        public delegate void ScheduleDidUpdate();
        public event ScheduleDidUpdate ScheduleDidUpdateEvent;
        /// <summary>
        /// Clears the SCHLM mask so an interrupted chunk set starts over, then sends the serialised
        /// schedule list. The SCHSA acknowledgement resets l_SCHLO, so the next Request_AI reloads
        /// the list from the controller.
        /// </summary>
        public void SetSchedules()
		{
            SCHSVSENT = true;
			SCHLMCounter = 0;
			SendToClient(new InTouch_Command("SCHSV",0, Scheduling.SaveSchedulesList(CommonID), "SCHSA"));
			//request update
            if (ScheduleWillUpdateEvent != null) ScheduleWillUpdateEvent();
        }
        /// <summary>
        /// Looks the device up by CommonID in the global device registry rather than using this
        /// instance. Firmware 485.9.2 or later, or any ID above 485, allows 32 schedules; 485.9.1,
        /// an unknown ID (-1) or a missing MemDrive gives 31.
        /// </summary>
        public int maxschedules(InTouch tempcrtl)
        {
            InTouch d = (InTouch)DradaLix.Devices.GetDevice(CommonID);
            if (d != null && d.MemDrive != null)
            {
                if (d.MemDrive.FirmwareID == -1)
                    return 31;
                if (d.MemDrive.FirmwareID < 485)
                    return 31;
                if (d.MemDrive.FirmwareID == 485 && d.MemDrive.MajorRev < 9)
                    return 31;
                if (d.MemDrive.FirmwareID == 485 && d.MemDrive.MajorRev == 9 && d.MemDrive.MinorRev < 2)
                    return 31;
                return 32;
            }
            return 31;
        }
		/// <summary>
		/// Always returns false, even when matched, so TreatData stops after a SCHSA node and
		/// handles the rest of the buffer on its next call.
		/// </summary>
		private bool Treat_SCHSA (string t_node)
		{
			if( t_node.Substring(0,5)=="SCHSA")
			{
				l_SCHLO = DateTime.MinValue;
				l_Command.RemoveAll (d => d.ExpectedReply == "SCHSA");
			}
			return false;
		}
        /// <summary>
        /// Builds and sends the full SSCHE frame for schedule index, where -1 means the default
        /// index for this pack. Economy units come first, then filtration units. Each unit gets a
        /// duration and START command for its remote channel, and a channel that is running but not
        /// covered by any unit now is set to STOP. Requires Scheduling and PackControler to be
        /// loaded.
        /// </summary>
        public void SetCurrentSchedule(int index)
        {
            Scheduling.Index = index;
            Scheduling.ForceRemote = true;
            string retour = "";
            bool purgeonly = false;
            if (PackControler.XML.AttributesList.ContainsKey("FILTINTERFACE") && PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY")
            {
                purgeonly = true;
            }

            if (index == -1)
            {
                int tindex;
                // Only the out index is used; the returned defaults are discarded.
                Schedules.GetSchedulesDefault(CommonID,purgeonly, out tindex, m_TypeIndex);
                Scheduling.Index = index = tindex;
            }
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            bool economysent = false;
            bool filtrationsent = false;
            Schedules schedule = Scheduling.SchedulesInMemory[index];
            List<Schedules.SchedulesUnits> tempschedules = new List<Schedules.SchedulesUnits>();
            schedule.Economy.ForEach(r =>
            {
                if (Schedules.SchedulesUnits.ScheduleInProgress(r, false, false) && !economysent)
                {
                    economysent = true;
                    int h = Convert.ToInt32((r.EndHour - new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0)).Hours);
                    int m = Convert.ToInt32((r.EndHour - new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0)).Minutes);
                    if (h < 0) h += 24;
                    if (m < 0)
                    {
                        h--;
                        m = 60 + m;
                    }
                    if (h <= 0 && h != 0 && m > 0) h += 24;
                    if (h == 23 && m > 30) { h = 24; m = 0; }
                }
                // TimeSpan subtraction can go negative across midnight. For start 22:30 and end
                // 01:15, the difference is -21:15, so durh = -21 + 24 = 3, and then minutes -15
                // borrow an hour, giving 2 h 45.
                int durh = Convert.ToInt32((r.EndHour - r.StartHour).Hours);
                int durm = Convert.ToInt32((r.EndHour - r.StartHour).Minutes);
                if (durh < 0) durh += 24;
                if (durm < 0)
                {
                    durh--;
                    durm = 60 + durm;
                }
                // For start 00:30 and end 00:00 the borrow leaves durh at -1 with durm 30, so 24
                // is added again, giving 23 h 30.
                if (durh < 0 && durh != 0 && durm > 0) durh += 24;
                if (durh == 23 && durm > 30) { durh = 24; durm = 0; }
                // Equal start and end times mean a full 24 hours.
                if (durh == 0 && durm == 0) durh = 24;
                // Duration is encoded as hours × 256 + minutes: 2 h 45 becomes 557.
                r.Command = PackControler.SetArrayValueToString(PackControler.XML.AttributesList["REMOTEECONDUR"], durh * 256 + durm);
                r.Command += PackControler.SetArrayValueToString(PackControler.XML.AttributesList["REMOTEECONACTION"], "START");
                tempschedules.Add(r);
            });
            // If no economy unit covers the current time, an active remote economy action is
            // switched to STOP on the pack.
            if (!economysent && PackControler.XML.AttributesList["REMOTEECONACTION"].GetEnumValueFromArray(PackControler.CurrentStatusArray) != "IDLE") PackControler.SetArrayValue(PackControler.XML.AttributesList["REMOTEECONACTION"], "STOP", false);
            schedule.Filtration.ForEach(r =>
            {
                if (Schedules.SchedulesUnits.ScheduleInProgress(r, purgeonly, true) && !filtrationsent)
                {
                    filtrationsent = true;
                    int h = Convert.ToInt32((r.EndHour - new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0)).Hours);
                    int m = Convert.ToInt32((r.EndHour - new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0)).Minutes);
                    if (h < 0) h += 24;
                    if (m < 0)
                    {
                        h--;
                        m = 60 + m;
                    }
                    if (h <= 0 && h != 0 && m > 0) h += 24;
                    if (h == 23 && m > 30) { h = 24; m = 0; }
                }
                // In purge-only mode every filtration unit is shortened to 15 minutes from its
                // start.
                if (purgeonly) r.EndHour = r.StartHour.Add(new TimeSpan(0, 15, 0));
                int durh = Convert.ToInt32((r.EndHour - r.StartHour).Hours);
                int durm = Convert.ToInt32((r.EndHour - r.StartHour).Minutes);
                if (durh < 0) durh += 24;
                if (durm < 0)
                {
                    durh--;
                    durm = 60 + durm;
                }
                // Unlike the economy branch, any non-positive hour count gets 24 added here,
                // whatever the minutes.
                if (durh <= 0) durh += 24;
                if (durh == 23 && durm > 30) { durh = 24; durm = 0; }
                r.Command = PackControler.SetArrayValueToString(PackControler.XML.AttributesList["REMOTEFILTDUR"], durh * 256 + durm);
                r.Command += PackControler.SetArrayValueToString(PackControler.XML.AttributesList["REMOTEFILTACTION"], "START");
                tempschedules.Add(r);
            });
            if (!filtrationsent && PackControler.XML.AttributesList["REMOTEFILTACTION"].GetEnumValueFromArray(PackControler.CurrentStatusArray) != "IDLE") PackControler.SetArrayValue(PackControler.XML.AttributesList["REMOTEFILTACTION"], "STOP", false);

            // Removes only the last entry, a filtration unit when any exist, so the list is
            // trimmed by at most one.
            if(tempschedules.Count > maxschedules(this)) tempschedules.RemoveAt(tempschedules.Count - 1);

            // Builds 32 slots. A used slot holds its 1-based number, a zero byte, start hour,
            // minute and day, end hour, minute and day, then the unit's command bytes. An empty
            // slot holds eight zero bytes followed by STOP for both filtration and economy.
            for (int i = 0; i < 32; i++)
            {
                if (tempschedules.Count > i)
                {
                    retour += Translators.BytesToString.CHR(Convert.ToByte(i + 1));
                    if (Schedules.SchedulesUnits.ScheduleInProgress(tempschedules[i], false, false)) retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    else retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    // Equal start and end are moved apart by pulling the end back two hours. A
                    // result below zero wraps by a day, so 01:00–01:00 becomes 01:00–23:00.
                    if (tempschedules[i].StartHour == tempschedules[i].EndHour)
                        tempschedules[i].EndHour = tempschedules[i].EndHour.Subtract(new TimeSpan(0, 2, 0, 0, 0));
                    if (tempschedules[i].StartHour == tempschedules[i].EndHour)
                        tempschedules[i].EndHour = tempschedules[i].EndHour.Subtract(new TimeSpan(0, 2, 0));
                    if (tempschedules[i].EndHour.TotalHours < 0)
                        tempschedules[i].EndHour = tempschedules[i].EndHour.Add(new TimeSpan(24, 0, 0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(tempschedules[i].StartHour.Hours));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(tempschedules[i].StartHour.Minutes));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(tempschedules[i].StartDay));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(tempschedules[i].EndHour.Hours));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(tempschedules[i].EndHour.Minutes));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(tempschedules[i].EndDay));
                    retour += tempschedules[i].Command;
                }
                else
                {
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += Translators.BytesToString.CHR(Convert.ToByte(0));
                    retour += PackControler.SetArrayValueToString(PackControler.XML.AttributesList["REMOTEFILTACTION"], "STOP");
                    retour += PackControler.SetArrayValueToString(PackControler.XML.AttributesList["REMOTEECONACTION"], "STOP");
                }
            }
            // Trailer: the FILTERACCESS array position in two bytes, then a mask byte with the
            // FILTERACCESS and ECONOMYACCESS bits set (character 7 - bitpos, so bitpos 0 is the
            // lowest bit), a zero byte, LogRev in two bytes, pack type number, conf and log
            // revisions, and the schedule's own index.
            retour += Translators.BytesToString.Integer2String(PackControler.XML.AttributesList["FILTERACCESS"].pos, 2, true);
            char[] bit_update = "00000000".ToCharArray();
            bit_update[7 - PackControler.XML.AttributesList["FILTERACCESS"].bitpos] = '1';
            bit_update[7 - PackControler.XML.AttributesList["ECONOMYACCESS"].bitpos] = '1';
            retour += Translators.BytesToString.CHR(Convert.ToByte(Translators.BytesToString.Binary2Int(bit_update)));
            retour += Translators.BytesToString.CHR(Convert.ToByte(Translators.BytesToString.Binary2Int("00000000".ToCharArray())));
            retour += Translators.BytesToString.Integer2String(Convert.ToByte(PackControler.LogRev), 2, true) + Translators.BytesToString.CHR(PackControler.PackTypeNumber) + Translators.BytesToString.CHR(Convert.ToByte(PackControler.ConfRev)) + Translators.BytesToString.CHR(Convert.ToByte(PackControler.LogRev));
            retour += Translators.BytesToString.CHR(Convert.ToByte(schedule.Index));
            // Holds back ScheduleDidUpdateEvent until Treat_SCHES sees the acknowledgement.
            SSCHESENT = true;
            SendToClient(new InTouch_Command("SSCHE", 0, retour, "SCHES"));
            Scheduling.Index = index;
            if (ScheduleWillUpdateEvent != null) ScheduleWillUpdateEvent();
        }
		/// <summary>
		/// On acknowledgement, INVAL is requested at once so the active index is read back from the
		/// controller.
		/// </summary>
		private bool Treat_SCHES (string t_node)
		{
			if( t_node.Length >= 5 && t_node.Substring(0,5)=="SCHES")
			{
				l_Command.RemoveAll (d => d.ExpectedReply == "SCHES");
                SendToClient(new InTouch_Command("GETIN", 0, "", "INVAL"));
				SSCHESENT = false;
				return true;
			}
			return false;
		}
        /// <summary>
        /// Set only from EXVAL replies; SetExperience does not change it. An empty string means no
        /// experience is active.
        /// </summary>
        public string CurrentExperience = "";
        /// <summary>
        /// -1 after a named experience is set, so a first zero reading is not taken as a timer
        /// reaching zero.
        /// </summary>
        int last_pumptimer = -1;
        int last_relaxtimer = -1;
        /// <summary>
        /// Watches for a timer falling from positive to zero. Relaxation ends when the quiet timer
        /// drops to zero or below; any other experience ends when the pump timer drops to 0 while
        /// the quiet timer is not positive. Example: pump 5 then 0, quiet 0, experience "X" →
        /// cleared and re-read.
        /// </summary>
        private void Treat_NewDataEXP()
        {
            int pumptimer = PackControler.XML.AttributesList["UDPUMPTIME"].GetIntFromArray(PackControler.CurrentStatusArray);
            int relaxtimer = PackControler.XML.AttributesList["UDQUIETTIME"].GetIntFromArray(PackControler.CurrentStatusArray);
            if (relaxtimer <= 0 && last_relaxtimer > 0 && CurrentExperience.ToUpper() == "RELAXATION")
            {
                last_relaxtimer = 0;
                SetExperience("");
                GetExperience();
            }
            else if (pumptimer == 0 && last_pumptimer > 0 && relaxtimer <= 0 && CurrentExperience.ToUpper() != "RELAXATION")
            {
                last_pumptimer = 0;
                SetExperience("");
                GetExperience();
            }
            last_pumptimer = pumptimer;
            last_relaxtimer = relaxtimer;

        }
		/// <summary>
		/// After "EXVAL", the payload is a name, '|', then five bytes: year minus 2000, month, day,
		/// hour and minute of the expiry time, padded with '$' and NULs. Hour and minute values of
		/// 100 or more have 100 subtracted, mirroring SetExperience. An expiry in the past, or less
		/// than 30 seconds ahead, clears the active experience; otherwise the name is adopted.
		/// </summary>
		private bool Treat_EXVAL (string t_node)
		{
			if( t_node.Length >= 5 && t_node.Substring(0,5)=="EXVAL")
			{
				l_EXVAL = DateTime.UtcNow;
				l_Command.RemoveAll (d => d.ExpectedReply == "EXVAL");
				t_node = t_node.Replace("EXVAL","");
				if (t_node.Length > 0)
				{
					t_node = t_node.Replace("$","").Replace("\0","");
					if(t_node.IndexOf("|")> -1)
					{
						string exp_name = t_node.Split('|')[0];
						string last_update_string = t_node.Split('|')[1];
						int last_update_year = Translators.BytesToString.ASC(last_update_string,0)+2000;
						int last_update_month = Translators.BytesToString.ASC(last_update_string,1);
						int last_update_day = Translators.BytesToString.ASC(last_update_string,2);
						int last_update_hour = Translators.BytesToString.ASC(last_update_string,3);if(last_update_hour >= 100)last_update_hour-=100;
						int last_update_minut = Translators.BytesToString.ASC(last_update_string,4);if(last_update_minut >= 100)last_update_minut-=100;

						// An invalid date throws here and ends the whole TreatData call through
						// its catch.
						DateTime last_update = new DateTime(last_update_year, last_update_month, last_update_day, last_update_hour, last_update_minut, 0, DateTimeKind.Utc);

						if(DateTime.UtcNow.Subtract(last_update).TotalMinutes > -0.5 && CurrentExperience != "")
						{
							SetExperience("");
							GetExperience();
						}
						else
						{
                            if (CurrentExperience != exp_name)
                            {
                                CurrentExperience = exp_name;
                                if (NewThemeEvent != null) NewThemeEvent();
                            }
						}
					}
				}
				return true;
			}
			return false;
		}


		/// <summary>
		/// Does nothing until a FIRMV reply has created MemDrive.
		/// </summary>
		public void SetMemDrive(bool settimezone)
		{
            if (MemDrive != null)
            {
                SendToClient(new InTouch_Command("SFIRM", 0, MemDrive.SendSettings_SFIRM(settimezone), "FIRMS"));
            }
		}
        /// <summary>
        /// Sends the experience with an expiry time: QuietStateTimeOut minutes ahead for
        /// Relaxation, otherwise PumpTimeOut + 1 minutes, including when clearing with "". When the
        /// expiry hour is 0, 100 is added to both hour and minute, so 00:07 is sent as 100 and 107.
        /// The payload is padded with '$' to 31 characters plus a NUL; longer values are not
        /// truncated.
        /// </summary>
        public void SetExperience(string value)
        {
            if (value != "")
            {
                last_pumptimer = -1;
                last_relaxtimer = -1;
            }
            
            // Repeating the current value sends nothing, although the timer reset above still
            // happens for a non-empty value.
            if (CurrentExperience == value)
            {
                return;
            }
            DateTime we_should_be = DateTime.UtcNow.AddMinutes(30);
            if (value.ToUpper() == "RELAXATION")
                we_should_be = DateTime.UtcNow.AddMinutes(PackControler.QuietStateTimeOut);
            else
                we_should_be = DateTime.UtcNow.AddMinutes(PackControler.PumpTimeOut+1);
            int htplus = 0;
            if (we_should_be.Hour == 0) htplus = 100;
            byte Year = (byte)(we_should_be.Year - 2000);
            byte Month = (byte)(we_should_be.Month);
            byte Day = (byte)(we_should_be.Day);
            byte Hour = (byte)(we_should_be.Hour + htplus);
            byte Minute = (byte)(we_should_be.Minute + htplus);



            value = value + "|" + Translators.BytesToString.CHR(Year) + Translators.BytesToString.CHR(Month) + Translators.BytesToString.CHR(Day) + Translators.BytesToString.CHR(Hour) + Translators.BytesToString.CHR(Minute);
            
			SendToClient(new InTouch_Command("SETEX", 0, value.PadRight(31, '$') + '\0', "EXVAL"));
        }
        public void GetExperience()
        {
			SendToClient(new InTouch_Command("GETEX", 0, "", "EXVAL")); 
		}
		public void SetWIFINetwork(NetworkVisible Network)
		{
            // Commas in the SSID are replaced with CHR(1) so the comma-separated fields still
            // split correctly; Treat_SSIDS reverses this.
            SendToClient(new InTouch_Command("SETTS", 0, "," + Network.SSID.Replace(",", Translators.BytesToString.CHR(1)) + "," + Network.WEPKEY + "," + Network.WAP2KEY + "," + Network.WAPKEY, "SETTA"));
		}
        /// <summary>
        /// Two payload layouts. When the first byte is 0xBE: registered flag, two-byte timezone,
        /// two-byte firmware ID, major and minor revision, then ten six-byte records at 8 + 6i
        /// holding type, year minus 2000, month, day and a two-byte delay. Otherwise a legacy
        /// layout is used. Any parse error resets MemDrive to defaults and pushes them back with
        /// SFIRM.
        /// </summary>
        public bool Treat_FIRMV(string t_node)
        {
            if (t_node.Substring(0, 5) == "FIRMV")
            {
                l_Command.RemoveAll(d => d.ExpectedReply == "FIRMV");
                l_FIRMV = DateTime.UtcNow;
                try
                {
                    bool update = false;
                    bool tzup = false;
                    string pick = t_node.Substring(5);
                    if (MemDrive == null)
                    {
                        MemDrive = new MemDriveObj(m_TimeZoneIndex);
					}
					if(Translators.BytesToString.ASC(pick, 0) == 0xBE)
					{
	                    MemDrive.Registered = Translators.BytesToString.ASC(pick, 1); //memdrive
	                    MemDrive.TimeZoneIndex = Translators.BytesToString.String2Integer(pick.Substring(2, 2), true); //memdrive
	                    MemDrive.FirmwareID = Translators.BytesToString.String2Integer(pick.Substring(4, 2), true); //memdrive
						MemDrive.MajorRev = Convert.ToInt32(Translators.BytesToString.ASC(pick,6));
						MemDrive.MinorRev = Convert.ToInt32(Translators.BytesToString.ASC(pick,7));
						for(int iii = 0; iii < 10; iii ++)
						{
							byte type = 0x00;
							DateTime dt = DateTime.MinValue;
							int delay = int.MaxValue;
							type = Translators.BytesToString.ASC(pick, 8 + iii*6);
							// Type 0 marks an empty record: no date is parsed, and since the
							// switch has no case 0, nothing is assigned. The raw six bytes are
							// still copied into memcopy.
							if(type != 0)
							{
								dt = new DateTime(Convert.ToInt32(Translators.BytesToString.ASC(pick,9 + iii*6)) + 2000, Convert.ToInt32(Translators.BytesToString.ASC(pick,10 + iii*6)),Convert.ToInt32(Translators.BytesToString.ASC(pick,11 + iii*6)));
								delay = Translators.BytesToString.String2Integer(pick.Substring(12 + 6 * iii,2), false);
							}

							switch(type)
							{
							case 1: // rinse
								MemDrive.MaintenanceInfos.rinse = dt;
								MemDrive.MaintenanceInfos.rinsedelay = delay;
								break;
							case 2:
								MemDrive.MaintenanceInfos.clean = dt;
								MemDrive.MaintenanceInfos.cleandelay = delay;
								break;
							case 3:
								MemDrive.MaintenanceInfos.change = dt;
								MemDrive.MaintenanceInfos.changedelay = delay;
								break;
							case 4:
								MemDrive.MaintenanceInfos.check = dt;
								MemDrive.MaintenanceInfos.checkdelay = delay;
								break;
							case 5:
								MemDrive.MaintenanceInfos.ozone = dt;
								MemDrive.MaintenanceInfos.ozonedelay = delay;
								break;
							case 6:
								MemDrive.MaintenanceInfos.vision = dt;
								MemDrive.MaintenanceInfos.visiondelay = delay;
								break;
							}
							MemDrive.memcopy[iii] = pick.Substring(8 + iii*6, 6);
						}

                        // Dates in the future are clamped to now, and dates on or before the
                        // cutoff are replaced with now. Only a reset clean date sets update, which
                        // pushes settings back.
                        if (MemDrive.MaintenanceInfos.rinse > DateTime.Now) MemDrive.MaintenanceInfos.rinse = DateTime.Now;
						if(MemDrive.MaintenanceInfos.rinse <= new DateTime(2001,1,1)) {MemDrive.MaintenanceInfos.rinse = DateTime.Now;}
						if (MemDrive.MaintenanceInfos.clean <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.clean = DateTime.Now; update = true; }
                        if (MemDrive.MaintenanceInfos.clean > DateTime.Now) MemDrive.MaintenanceInfos.clean = DateTime.Now; 
                        if (MemDrive.MaintenanceInfos.change > DateTime.Now) MemDrive.MaintenanceInfos.change = DateTime.Now;
						if (MemDrive.MaintenanceInfos.change <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.change = DateTime.Now; }
						if (MemDrive.MaintenanceInfos.check > DateTime.Now) MemDrive.MaintenanceInfos.check = DateTime.Now;
						if (MemDrive.MaintenanceInfos.check <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.check = DateTime.Now; }
						if (MemDrive.MaintenanceInfos.vision > DateTime.Now) MemDrive.MaintenanceInfos.vision = DateTime.Now;
						if (MemDrive.MaintenanceInfos.vision <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.vision = DateTime.Now; }
						if (MemDrive.MaintenanceInfos.ozone > DateTime.Now) MemDrive.MaintenanceInfos.ozone = DateTime.Now;
						if (MemDrive.MaintenanceInfos.ozone <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.ozone = DateTime.Now; }

						tzup = false;
						// The local timezone index wins. A mismatch is written into MemDrive and
						// sent with the timezone flag.
						if (MemDrive.TimeZoneIndex != m_TimeZoneIndex)
						{
							MemDrive.TimeZoneIndex = m_TimeZoneIndex;
							update = true;
							tzup = true;
						}

                        if (update)
						{
							MemDrive.Registered = MemDrive.Registered;

							string tempsFIRMS = MemDrive.SendSettings_SFIRM(tzup);
							SendToClient(new InTouch_Command("SFIRM", 0, tempsFIRMS, "FIRMS"));
                        }
						return true;
					}

                    // Legacy layout: rinse, clean, change and check dates as three bytes each from
                    // offset 0, two-byte delays from 12 to 19 (zero becomes 30, 60, 120 and 750),
                    // the timezone byte at 20, firmware ID at 21–22 and revisions at 23–24. Ozone
                    // and vision dates are not present.
                    MemDrive.FirmwareID = Translators.BytesToString.String2Integer(pick.Substring(21, 2), true); //memdrive
                    MemDrive.MajorRev = Convert.ToInt32(Translators.BytesToString.ASC(pick, 23));
                    MemDrive.MinorRev = Convert.ToInt32(Translators.BytesToString.ASC(pick, 24));
                    MemDrive.MaintenanceInfos.rinse = new DateTime(Convert.ToInt32(Translators.BytesToString.ASC(pick, 0)) + 2000, Convert.ToInt32(Translators.BytesToString.ASC(pick, 1)), Convert.ToInt32(Translators.BytesToString.ASC(pick, 2)));
                    if (MemDrive.MaintenanceInfos.rinse > DateTime.Now) MemDrive.MaintenanceInfos.rinse = DateTime.Now;
                    if (MemDrive.MaintenanceInfos.rinse <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.rinse = DateTime.Now; }
                    MemDrive.MaintenanceInfos.clean = new DateTime(Convert.ToInt32(Translators.BytesToString.ASC(pick, 3)) + 2000, Convert.ToInt32(Translators.BytesToString.ASC(pick, 4)), Convert.ToInt32(Translators.BytesToString.ASC(pick, 5)));
                    if (MemDrive.MaintenanceInfos.clean <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.clean = DateTime.Now; update = true; }
                    if (MemDrive.MaintenanceInfos.clean > DateTime.Now) MemDrive.MaintenanceInfos.clean = DateTime.Now; 
                    MemDrive.MaintenanceInfos.change = new DateTime(Convert.ToInt32(Translators.BytesToString.ASC(pick, 6)) + 2000, Convert.ToInt32(Translators.BytesToString.ASC(pick, 7)), Convert.ToInt32(Translators.BytesToString.ASC(pick, 8)));
                    if (MemDrive.MaintenanceInfos.change > DateTime.Now) MemDrive.MaintenanceInfos.change = DateTime.Now; 
                    if (MemDrive.MaintenanceInfos.change <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.change = DateTime.Now; }
                    MemDrive.MaintenanceInfos.check = new DateTime(Convert.ToInt32(Translators.BytesToString.ASC(pick, 9)) + 2000, Convert.ToInt32(Translators.BytesToString.ASC(pick, 10)), Convert.ToInt32(Translators.BytesToString.ASC(pick, 11)));
                    if(MemDrive.MaintenanceInfos.check > DateTime.Now) MemDrive.MaintenanceInfos.check = DateTime.Now; 
                    if (MemDrive.MaintenanceInfos.check <= new DateTime(2001, 1, 1)) { MemDrive.MaintenanceInfos.check = DateTime.Now; }

                    MemDrive.MaintenanceInfos.rinsedelay = Translators.BytesToString.String2Integer(pick.Substring(12, 2), false);
                    if (MemDrive.MaintenanceInfos.rinsedelay == 0) MemDrive.MaintenanceInfos.rinsedelay = 30;
                    MemDrive.MaintenanceInfos.cleandelay = Translators.BytesToString.String2Integer(pick.Substring(14, 2), false);
                    if (MemDrive.MaintenanceInfos.cleandelay == 0) MemDrive.MaintenanceInfos.cleandelay = 60;
                    MemDrive.MaintenanceInfos.changedelay = Translators.BytesToString.String2Integer(pick.Substring(16, 2), false);
                    if (MemDrive.MaintenanceInfos.changedelay == 0) MemDrive.MaintenanceInfos.changedelay = 120;
                    MemDrive.MaintenanceInfos.checkdelay = Translators.BytesToString.String2Integer(pick.Substring(18, 2), false);
                    if (MemDrive.MaintenanceInfos.checkdelay == 0) MemDrive.MaintenanceInfos.checkdelay = 750;
                    MemDrive.TimeZoneIndex = Translators.BytesToString.ASC(pick, 20); //memdrive
                    tzup = false;
                    if (MemDrive.TimeZoneIndex != m_TimeZoneIndex)
                    {
                        MemDrive.TimeZoneIndex = m_TimeZoneIndex;
                        update = true;
                        tzup = true;
                    }
                    if (update)
                    {
                        string tempsFIRMS = MemDrive.SendSettings_SFIRM(tzup);
                        SendToClient(new InTouch_Command("SFIRM", 0, tempsFIRMS, "FIRMS"));
                    }
                    return true;
                }
                catch (Exception)
                {
                    if (MemDrive == null)
                    {
                        MemDrive = new MemDriveObj(m_TimeZoneIndex);
                    }
                    MemDrive.Registered = 2;
                    MemDrive.TimeZoneIndex = m_TimeZoneIndex;
                    MemDrive.MaintenanceInfos.rinse = DateTime.Now;
                    MemDrive.MaintenanceInfos.clean = DateTime.Now;
                    MemDrive.MaintenanceInfos.change = DateTime.Now;
                    MemDrive.MaintenanceInfos.check = DateTime.Now;
                    MemDrive.MaintenanceInfos.rinsedelay = 30;
                    MemDrive.MaintenanceInfos.cleandelay = 60;
                    MemDrive.MaintenanceInfos.changedelay = 120;
                    MemDrive.MaintenanceInfos.checkdelay = 750;

                    string tempsFIRMS = MemDrive.SendSettings_SFIRM(true);
                    SendToClient(new InTouch_Command("SFIRM", 0, tempsFIRMS, "FIRMS"));
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        private bool Treat_FIRMS(string t_node)
        {
            if (t_node.Substring(0, 5) == "FIRMS")
            {
                l_Command.RemoveAll(d => d.ExpectedReply == "FIRMS");
                return true;
            }
            return false;
        }
		/// <summary>
		/// The queue has round-robin order, but a command marked FromUser is sent first. A command
		/// is transmitted only when more than 1000 ms have passed since the last send; each send
		/// takes a new msgID, bumps the retry count and arms a one-second timer that calls this
		/// method again with null, so the queue keeps draining without new input.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void SendToClient(InTouch_Command cmd)
        {
			if(StopUDP) return;
			if (cmd != null) 
			{
				// Entries for which InTouch_Command.Equals reports a match are replaced, so
				// polling the same thing twice keeps only one entry, and it moves to the tail.
				l_Command.RemoveAll (d => d == null || d.Equals (cmd));
				l_Command.Add (cmd);
			}

			InTouch_Command t_cmd = l_Command.Find (d => d != null && d.FromUser == true);
			if (t_cmd == null && l_Command.Count > 0) {
				try{
				// Without a user command, the head is moved to the tail and sent, so each pending
				// command gets its turn.
				t_cmd = l_Command [0];
				if(l_Command.Count > 0)l_Command.Remove (t_cmd);
				}catch(Exception){}
				l_Command.Add (t_cmd);
			}

			if (t_cmd == null)
				return;
			
			if (DateTime.UtcNow.Subtract (l_cmdsend).TotalMilliseconds > 1000)
			{
				l_cmdsend = DateTime.UtcNow;
				// Retries get a fresh msgID too, so a PACKS reply only clears the SPACK when it
				// echoes the ID of the latest attempt.
				t_cmd.msgID = increasingMSGid;
					Console.WriteLine("Sending to : " + CommonID + " [" + t_cmd.cmd + ": " + t_cmd.msgID.ToString() + " ]");
				if (this.Fclient == null) {
					Dispose ();
					return;
				}
				else 
				{
					t_cmd.retry++;
					// The eleventh attempt is still transmitted below, but the command has already
					// left the queue and will not be sent again.
					if(t_cmd.retry > 10)l_Command.Remove(t_cmd);
					// A WiFi settings command is given one attempt before the device stops sending
					// and disposes itself; the second attempt is still transmitted.
					if(t_cmd.retry == 2 && t_cmd.cmd == "SETTS")
					{
						StopUDP = true;
						Dispose ();
					}
					switch (t_cmd.cmd)
					{
						case "SPACK":
						// Sending a pack change also postpones the next status poll by 10 seconds.
						l_STATA = DateTime.UtcNow;
						
						// An empty parameter means nothing to send, so the command is dropped
						// without a transmission.
						if (t_cmd.param.Length == 0) 
						{
							l_Command.Remove (t_cmd);
							break;
						}

						// Only SPACK carries the msgID byte on the wire; the other commands send
						// their name, or their name plus parameter.
						this.Fclient.SendToClient (t_cmd.cmd + Translators.BytesToString.CHR(t_cmd.msgID) + t_cmd.param, this,true);
						break;
						case "STIME":this.Fclient.SendToClient (t_cmd.cmd + t_cmd.param,this,true);break;
						case "SETEX":this.Fclient.SendToClient (t_cmd.cmd + t_cmd.param,this,true);break;
						case "SFIRM":this.Fclient.SendToClient (t_cmd.cmd + t_cmd.param,this,true);break;
                        case "SETTS":this.Fclient.SendToClient (t_cmd.cmd + t_cmd.param,this,true); break;

                        //Prefiltration Cycle Command
                        case "SCHLO": this.Fclient.SendToClient(t_cmd.cmd, this, true); break;
                        case "SCHSV": this.Fclient.SendToClient(t_cmd.cmd + t_cmd.param, this, true); break;
                        case "SSCHE": this.Fclient.SendToClient(t_cmd.cmd + t_cmd.param, this, true); break;
                        case "GETIN": this.Fclient.SendToClient(t_cmd.cmd, this, true); break;
                        // The bootloader request goes out in FIRMA tags with the last argument
                        // false, and sets StopUDP, so nothing is sent after it.
                        case "FIRMA": StopUDP = true; this.Fclient.SendToClient("<FIRMA>" + t_cmd.param + "</FIRMA>", this,false); break; //for To bootloader

                        default:this.Fclient.SendToClient (t_cmd.cmd,this,true);break;
					}
					// Each send arms its own one-shot timer, which disposes itself when it fires.
					System.Timers.Timer newtimer = new System.Timers.Timer (1000);
					newtimer.Elapsed += delegate {
						newtimer.Dispose ();
						SendToClient(null);
					};
					newtimer.AutoReset = false;
					newtimer.Enabled = true;
				}
			}
			return;
		}
	}
}
