/*
 * Serves a firmware image to devices that connect over TCP and can also answer a text console for
 * reading and changing device attributes. The constructor loads the image into memory and starts
 * listening. Each accepted connection runs through AssociateDevice, which re-arms the accept and
 * wires handlers onto that socket. Those handlers buffer incoming text and pull XML-style nodes
 * from it: a handshake node, optional console commands, and page requests that are answered with
 * 512-byte slices of the image. The progress, in-progress and success fields are shared by every
 * connection, and the events report start, progress and completion to callers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Collections.Generic;

using Jaltenix.Sockets;
using System.Timers;
using InTouchControler;
using Translators;
using System.Threading;


namespace SoldaVan
{
	/// <summary>
	/// Boot loader.
	/// </summary>
    public class BootLoader
    {
        /// <summary>
        /// Listener set up by the constructor; Dispose nulls it, and after that later accept
        /// attempts fail and their exceptions are swallowed.
        /// </summary>
        private TcpListener tl_device;
        /// <summary>
        /// Whole firmware image, read once by the constructor; its length decides how many 512-byte
        /// pages can be requested.
        /// </summary>
        private byte[] firmware;
        public bool AllowConsole = false;
        /// <summary>
        /// Set once a numbered page request arrives and cleared on completion or disconnect, so the
        /// disconnect handler can tell an aborted transfer from a finished one.
        /// </summary>
        public bool in_progress = false;
        public bool success = false;

		/// <summary>
		/// Raised with true after the last page is answered, or with the current success value when
		/// a connection drops mid-transfer.
		/// </summary>
		public delegate void Finished(bool Success);
		/// <summary>
		/// Occurs when finished event.
		/// </summary>
		public event Finished FinishedEvent;
		/// <summary>
		/// Raised when the handshake is acknowledged, either because the device sent it or because
		/// the fallback timer sent the acknowledgement on its own.
		/// </summary>
		public delegate void RequestStarted();
		/// <summary>
		/// Occurs when request started event.
		/// </summary>
        public event RequestStarted RequestStartedEvent;
		public delegate void UpdateProgress(int percentage);
		/// <summary>
		/// Occurs when update progress event.
		/// </summary>
        public event UpdateProgress UpdateProgressEvent;
		/// <summary>
		/// The percentagestate.
		/// </summary>
        public int Percentagestate = 0;



        /// <summary>
        /// Returns true if the firmware version is at least the compared version
        /// </summary>
        /// <param name="ID">Identifier.</param>
        /// <param name="majorRev">Major rev.</param>
        /// <param name="MinorRev">Minor rev.</param>
        /// <param name="CompareID">Compare identifier.</param>
        /// <param name="CompareMajorRev">Compare major rev.</param>
        /// <param name="CompareMinorRev">Compare minor rev.</param>
        static public bool  FirmwareIsAtLeast(int ID, int majorRev, int MinorRev, int CompareID, int CompareMajorRev, int CompareMinorRev)
        {
            // Compares identifier, then major, then minor revision in order, so the first field
            // that differs decides. For example, (2,1,0) against (2,0,9) is true because the major
            // revision wins, and equal triples are true because the minor test uses >=.
            if (ID > CompareID) return (true);
            if (ID == CompareID && majorRev > CompareMajorRev) return (true);
            if (ID == CompareID && majorRev == CompareMajorRev && MinorRev >= CompareMinorRev) return (true);
            return (false);
        }
        ///<summary>
        ///Memory management method
        ///</summary>
        public void Dispose(bool frombackkey=false)
		{
            // A second call, or a call when the constructor never opened a listener, does nothing.
            if (tl_device == null) return;
            // When called from the back key, the underlying socket is closed before the listener
            // is stopped.
            if (frombackkey)
            {
                tl_device.Server.Close();
            }
			tl_device.Stop();
            tl_device = null;
			GC.Collect();
		}
        /// <summary>
        /// Stops the received.
        /// </summary>
        /// <param name="ar">Ar.</param>
        void StopTheReceived(IAsyncResult ar)
        {
        }

		/// <summary>
		/// Occurs when outside data treatment event.
		/// </summary>
		public event OutsideDataTreatment OutsideDataTreatmentEvent;
		/// <summary>
		/// Handlers get the connection's buffer by reference, so they can consume or rewrite text
		/// before the built-in parsing runs.
		/// </summary>
		public delegate void OutsideDataTreatment(Socket_Timeout socket,ref string data);

        /// <summary>
        /// Every accepted connection is appended here.
        /// </summary>
        private List<Socket_Timeout> sockets = new List<Socket_Timeout>();
        /// <summary>
        /// Initializes a new instance of the <see cref="SoldaVan.BootLoader"/> class.
        /// </summary>
        /// <param name="Firmware_Filename">Firmware_ filename.</param>
        /// <param name="port">Port.</param>
        public BootLoader(string  Firmware_Filename, int port)
        {
            try
            {
                FileStream MyFileStream = null;
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.ToString());
                // Looks for the file next to the executing assembly first, then in the user's
                // documents folder, and finally under the name exactly as given, which is relative
                // to the working directory or absolute.
                if (!File.Exists(directory + "/" + Firmware_Filename))
                {
                    //trying the public
                    directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    if (File.Exists(directory + "/" + Firmware_Filename))
                    {
                        MyFileStream = File.OpenRead(directory + "/" + Firmware_Filename);
                    }
                    else
                    {
                        directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                        if (File.Exists(directory + "/" + Firmware_Filename))
                        {
                            MyFileStream = File.OpenRead(directory + "/" + Firmware_Filename);
                        }
                        directory = "";
                        if (File.Exists(Firmware_Filename))
                        {
                            MyFileStream = File.OpenRead(Firmware_Filename);
                        }
                    }
                }
                else
                    MyFileStream = File.OpenRead(directory + "/" + Firmware_Filename);

                // If no file was found, no listener is created, and any exception during setup is
                // swallowed as well, so construction never throws. Callers then have an object
                // whose listener is null.
                if (MyFileStream == null) return;
                tl_device = new TcpListener(port);
                // The listener accepts a backlog of 30 pending connections, and the first accept
                // is armed before the image bytes are read below.
                tl_device.Start(30);
                tl_device.BeginAcceptTcpClient(new AsyncCallback(AssociateDevice), null);

                BinaryReader bin = new BinaryReader(MyFileStream);
                // Reads the whole file into memory; its length has to fit in an int.
                firmware = bin.ReadBytes(Convert.ToInt32(bin.BaseStream.Length));
                bin.Close();
                MyFileStream.Close();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Accept callback for one device. Started, the text buffer and the last page number are
        /// locals captured by the handlers below, so each connection keeps its own handshake and
        /// paging state.
        /// </summary>
        void AssociateDevice(IAsyncResult ar)
        {
            Socket_Timeout m_socket = new Socket_Timeout(ar, tl_device);
            bool started = false;
            string m_buffer = "";
            // -1 means no page has been served yet, so the first request for page 0 is not
            // mistaken for a repeat.
            int lastvaluesent = -1;
            sockets.Add(m_socket);
            if (m_socket != null)
            {
                success = false;
                m_socket.ReceivedDataEvent += delegate
                {
                    // Received text is appended, so a node split across several reads is parsed
                    // once its closing tag arrives.
                    m_buffer += m_socket.Buffer;
                    m_socket.InactivityTimeOut = 30000; //while sending continuous data, we don't want the stream to die
                    if (OutsideDataTreatmentEvent != null)
                    {
                        OutsideDataTreatmentEvent(m_socket, ref m_buffer);
                    }
                    // The acknowledgement goes out only for the first handshake on this
                    // connection, but the start event and log line repeat every time a handshake
                    // node is found.
                    if (Translators.Xml_Parser.grab_node("UNIID", ref m_buffer).Length > 0)
                    {
                        if (started == false)
                            m_socket.Send("<ACKCM>UNIID</ACKCM>");
                        started = true;
                        if (RequestStartedEvent != null)
                            RequestStartedEvent();
                        Console.WriteLine("Bootloader in progress : Start PROCESS");
                    }
                    if (AllowConsole)
                    {
                        string commandtoeval = Translators.Xml_Parser.grab_node("LINKS", ref m_buffer);
                        // Console commands are pipe-separated and start with a five-letter verb;
                        // the text must be longer than five characters, so a bare verb is ignored.
                        if (commandtoeval.Length > 5)
                        {
                            if (commandtoeval.Substring(0,5)=="DWSTA")
                            {
                                // Dump form is verb|serial|key, where key may be one attribute
                                // name or ALL in any case; each value is read as an enum, a bool
                                // or an int, depending on the attribute's declared type.
                                string SN = commandtoeval.Split('|')[1];
                                InTouch tempdev = (InTouch)DradaLix.Devices.GetDevice(SN);
                                if (tempdev != null)
                                {
                                    List<string> attributetoDump = tempdev.PackControler.XML.AttributesList.Keys.ToList();
                                    m_socket.Send("<LINKS>RES:");
                                    int linecount = 0;
                                    attributetoDump.ForEach(delegate(string d)
                                    {
                                        if (d == commandtoeval.Split('|')[2] || commandtoeval.Split('|')[2].ToUpper() == "ALL")
                                        {


                                            string sendingstr = "";
                                            if (tempdev.PackControler.XML.AttributesList[d].type == "Enum")
                                                sendingstr = d + ":" + tempdev.PackControler.XML.AttributesList[d].GetEnumValueFromArray(tempdev.PackControler.CurrentStatusArray).ToString();
                                            else if (tempdev.PackControler.XML.AttributesList[d].type == "Bool")
                                                sendingstr = d + ":" + tempdev.PackControler.XML.AttributesList[d].GetBoolFromArray(tempdev.PackControler.CurrentStatusArray).ToString();
                                            else
                                                sendingstr = d + ":" + tempdev.PackControler.XML.AttributesList[d].GetIntFromArray(tempdev.PackControler.CurrentStatusArray).ToString();

                                            //format a little
                                            if (linecount == 0)
                                                m_socket.Send("\r\n");
                                            // Each entry is padded to 26 characters, and a line
                                            // break is sent before every third entry, so the dump
                                            // prints in rows of three columns.
                                            m_socket.Send(sendingstr.PadRight(26));
                                            linecount += 1;
                                            if (linecount == 3)
                                                linecount = 0;

                                        }
                                    });
                                    m_socket.Send("</LINKS>");
                                }
                                else
                                    m_socket.Send("<LINKS>ERR:DEVICE NOT FOUND</LINKS>");
                            }
                            // Override form is verb|serial|KEY|value. The key is upper-cased
                            // before lookup, and the converted value is queued on the device's
                            // change list instead of being applied here.
                            if (commandtoeval.Substring(0,5) == "OVRDA")
                            {
                                string[] commandparts = commandtoeval.Split('|');
                                InTouch tempdev = (InTouch)DradaLix.Devices.GetDevice(commandparts[1]);
                                if (tempdev != null)
                                {
                                    // A value that fails to parse as a bool or an int lands in the
                                    // catch below and is reported as an invalid value.
                                    if (tempdev.PackControler.XML.AttributesList.ContainsKey(commandparts[2].ToUpper()))
                                    {
                                        ArrayInfos tempinfo = tempdev.PackControler.XML.AttributesList[commandparts[2].ToUpper()];
                                        try
                                        {
                                            switch (tempinfo.type)
                                            {
                                                case "Enum":
                                                    tempdev.StringToChange.Add(tempdev.PackControler.SetArrayValueToString(tempinfo, commandparts[3]));
                                                    break;
                                                case "Bool":
                                                    tempdev.StringToChange.Add(tempdev.PackControler.SetArrayValueToString(tempinfo, bool.Parse(commandparts[3])));
                                                    break;
                                                default:
                                                    tempdev.StringToChange.Add(tempdev.PackControler.SetArrayValueToString(tempinfo, Int32.Parse(commandparts[3])));
                                                    break;
                                            }
                                        }
                                        catch
                                        {
                                            m_socket.Send("<LINKS>ERR:INVALID VALUE FOR KEY</LINKS>");
                                        }
                                    }
                                    else
                                        m_socket.Send("<LINKS>ERR:INVALID KEY</LINKS>");

                                }
                                else
                                    m_socket.Send("<LINKS>ERR:DEVICE NOT FOUND</LINKS>");
                            }
                            // Direct form is verb|serial|key|value. It writes the attribute value
                            // straight into the device's array, and, unlike the override command,
                            // the key is matched exactly as typed.
                            if (commandtoeval.Substring(0, 5) == "DIREC")
                            {
                                string[] commandparts = commandtoeval.Split('|');
                                InTouch tempdev = (InTouch)DradaLix.Devices.GetDevice(commandparts[1]);
                                if (tempdev != null)
                                {
                                    if (tempdev.PackControler.XML.AttributesList.ContainsKey(commandparts[2]))
                                    {
                                        try
                                        {
                                            ArrayInfos tempinfo = tempdev.PackControler.XML.AttributesList[commandparts[2]];
                                            if (tempinfo.type == "Enum")
                                                tempdev.PackControler.SetArrayValue(tempinfo, commandparts[3], false);
                                            else if (tempinfo.type == "Bool")
                                                tempdev.PackControler.SetArrayValue(tempinfo, bool.Parse(commandparts[3]));
                                            else
                                                tempdev.PackControler.SetArrayValue(tempinfo, Int32.Parse(commandparts[3]), false);
                                        }
                                        catch
                                        {
                                            m_socket.Send("<LINKS>ERR:DIR VALUE TYPE INVALID</LINKS>");
                                        }
                                    }
                                    else
                                        m_socket.Send("<LINKS>ERR:DIR KEY NOT EXISTING</LINKS>");
                                }
                                else
                                    m_socket.Send("<LINKS>ERR:DEVICE NOT FOUND</LINKS>");
                            
                            }


                        }
                    }

                    // A page request carries its page number in the first two characters of the
                    // node's content.
                    string checkcontent = Translators.Xml_Parser.grab_node("FIRML", ref m_buffer);
                    if (checkcontent.Length > 0)
                    {
                        int page_number = 0;
                        // The special content JFM is handled as page 121 and skips the repeat
                        // check. Any other request is removed from the buffer so it is not parsed
                        // again on the next read.
                        if (checkcontent != "JFM")
                        {
                            m_buffer = m_buffer.Replace("<FIRML>" + checkcontent + "</FIRML>", "");
                            in_progress = true;
                            // Position 1 supplies the high byte and position 0 the low byte, so a
                            // request holding values 0x02 and 0x01 asks for page 1*256+2 = 258.
                            page_number = System.Convert.ToInt32(BytesToString.ASC(checkcontent, 1)) * 256 + System.Convert.ToInt32(BytesToString.ASC(checkcontent, 0));
                            // A request for the same page as the previous one is dropped without a
                            // reply.
                            if (page_number == lastvaluesent)
                            {
                                Console.WriteLine("RENEEDED SENT!!!!!!!");
                                return;
                            }
                            lastvaluesent = page_number;
                        }
                        else
                        {
                            page_number = 121;
                        }
                        Console.WriteLine("Bootloader in progress : " + page_number);
                        // The last valid page is ceil(length/512)-1. For a 1000-byte image,
                        // (999+512)/512 = 2, so pages 0 and 1 are served and page 2 ends the
                        // transfer.
                        if (page_number <= Convert.ToInt32((firmware.GetUpperBound(0) + 512) / 512) - 1)
                        {

                            // Progress counts the requested page as complete. With 1000 bytes,
                            // page 0 gives 512*100/1000 = 51 and page 1 gives 102, so the value
                            // can pass 100 on a short last page.
                            Percentagestate = (((page_number * 512) + 512) * 100) / (firmware.GetUpperBound(0) + 1);
                            if (UpdateProgressEvent != null)
                                UpdateProgressEvent(Percentagestate);
                            // A full 512-byte page remains, so the reply is padded with spaces to
                            // 0x201 characters. For 1000 bytes, page 0 takes this branch because
                            // 1000 >= 512.
                            if ((firmware.GetUpperBound(0) + 1) >= ((page_number * 512) + 512))
                            {
                                string tosend = BytesToString.chr(firmware, page_number * 512, 512);
                                // Padding turns 512 characters into 513, which is one character
                                // more than the page holds.
                                tosend = tosend.PadRight(0x201);


                                Console.WriteLine("Packet Length : " + tosend.Length);
                                Console.WriteLine("Bootloader sending : " + page_number);
                                try
                                {
                                    m_socket.Send("<FIRML>" + checkcontent + tosend + "</FIRML>");
                                }
                                catch (Exception)
                                {

                                }
                            }
                            else
                            {
                                // The last partial page (page 1 for a 1000-byte image, since 1000
                                // < 1024) is padded with NUL characters, and send errors here are
                                // not caught.
                                string tosend = BytesToString.chr(firmware, page_number * 512, 512);
                                Console.WriteLine("Bootloader sending : " + page_number);
                                m_socket.Send("<FIRML>" + checkcontent + tosend.PadRight(0x201, '\0') + "</FIRML>");
                            }

                        }
                        else
                        {
                            // A request past the last page ends the transfer: the end node echoes
                            // the request, success is set, and in_progress is cleared first, so a
                            // later disconnect does not raise FinishedEvent a second time.
                            Percentagestate = 100;
                            m_socket.Send("<FIRME>" + checkcontent + "</FIRME>");
                            success = true;
                            in_progress = false;
                            if (FinishedEvent != null)
                                FinishedEvent(success);
                        }
                    }


                };

                m_socket.DisconnectedEvent += delegate
                {
                    // FinishedEvent is raised here only when a transfer was under way and not
                    // finished, so a dropped connection reports the current success value,
                    // normally false.
                    if (in_progress == true)
                    {
                        if (FinishedEvent != null)
                            FinishedEvent(success);
                    }
                    in_progress = false;
                    m_socket.Disconnect();
                    m_socket.Dispose();
                    m_socket = null;
                };


            }

            try
            {
                // Re-arms the accept so another device can connect while this one is being served;
                // if Dispose has stopped the listener, the exception is swallowed.
                tl_device.BeginAcceptTcpClient(new AsyncCallback(AssociateDevice), null);
            }
            catch (Exception) { }
            // Fallback handshake: if the device has not sent its handshake, the timer sends the
            // acknowledgement on its own two seconds after accept.
            System.Timers.Timer t = new System.Timers.Timer(2000);
            int count = 0;
            t.AutoReset = true;
            t.Elapsed += delegate{
            {
                // The first tick that finds started false sends the acknowledgement and sets
                // started. The next tick, or a first tick after the device's own handshake, stops
                // the timer, so the timer sends at most one acknowledgement.
                if (count++ < 5 && !started)
                {
                    started = true;
                    m_socket.Send("<ACKCM>UNIID</ACKCM>");
                    if (RequestStartedEvent != null)
                        RequestStartedEvent();
                }
                else
                {
                    t.Stop();
                }
            }
            };
            t.Start();
            
        }
    }
}
