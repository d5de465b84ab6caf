/*
 * Finds older devices on the network and uploads firmware to them over HTTP. A UDP socket bound at
 * construction receives replies to a periodic probe sent by send_tag. Each sender is checked by
 * fetching its root web page, and matches are reported through an event. Upload switches a device
 * into firmware mode, posts the image in 256-byte chunks, and then requests a reset, reporting
 * progress and the outcome through events.
 */
using System;
using System.Net;
using System.Timers;
using System.Net.Sockets; 
using Translators;
using Jaltenix.Sockets;

namespace SoldaVan
{
	/// <summary>
	/// Old in touch.
	/// </summary>
	public class OldInTouch
	{
		/// <summary>
		/// Starting at the minimum date makes the first send_tag call probe immediately.
		/// </summary>
		public DateTime LastCheck = DateTime.MinValue;

		public UdpClient UDPSOCKET = new UdpClient();
        
		public bool UpdateInProgress=false;
		public int Percentagestate;
		public OldInTouch(EndPoint localendpoint)
		{
			UDPSOCKET.Client.Bind(localendpoint);
			// Receiving starts as soon as the socket is bound, so replies arriving before the
			// first probe are still handled.
			UDPSOCKET.BeginReceive(data_incomming, null);

		}

		public delegate void OldIntouchFound(string ip);
		/// <summary>
		/// Occurs when old intouch found event.
		/// </summary>
		public event OldIntouchFound OldIntouchFoundEvent;
		public delegate void UpdateDone(bool success);
		/// <summary>
		/// Occurs when update done event.
		/// </summary>
		public event UpdateDone UpdateDoneEvent;
		public delegate void UpdateProgress(int percentage);
		/// <summary>
		/// Occurs when update progress event.
		/// </summary>
		public event UpdateProgress UpdateProgressEvent;


		/// <summary>
		/// Completes an asynchronous UDP send.
		/// </summary>
		public void t_UDPSendDone(IAsyncResult rs)
        {
            try
            {
                UDPSOCKET.EndSend(rs);

            }
            catch (Exception)
            {
        }  
		}

		/// <summary>
		/// Sends the tag.
		/// </summary>
		public void send_tag()
		{
			// During an upload, no probe is sent and the clock is pushed forward, so probing
			// resumes 30 seconds after the upload ends.
			if (UpdateInProgress)
			{
				LastCheck = DateTime.UtcNow;
				return;
			}
			if (DateTime.UtcNow.Subtract(LastCheck).TotalSeconds > 30 && !UpdateInProgress)
			{
				LastCheck = DateTime.UtcNow;
                // Sends only the first 32 bytes of the encoded probe text; completion is handled
                // by t_UDPSendDone, which ignores errors.
                UDPSOCKET.BeginSend(Translators.BytesToString.ASC("Alloasdasdasdasdsadasddfsdfdsfsdfsdfsgsgsdgsdg"), 32, "224.0.0.251", 53, new AsyncCallback(t_UDPSendDone), UDPSOCKET);

			}
		}

		/// <summary>
		/// Datas the incomming.
		/// </summary>
		/// <param name="ar">Ar.</param>
		public void data_incomming(IAsyncResult ar)
		{
			IPEndPoint tmp_IPENDPOINT = new IPEndPoint(IPAddress.Any, 0);
          
			UDPSOCKET.EndReceive(ar, ref tmp_IPENDPOINT);
			// Receiving is re-armed before the slow HTTP check, so further datagrams are not held
			// up by it.
			UDPSOCKET.BeginReceive(data_incomming, null);
			
			TcpClient TCPSOCK=new TcpClient();
			try{
				// The sender must accept a TCP connection on port 80 and serve its root page; any
				// failure means the sender is not one of these devices.
				TCPSOCK.Connect(tmp_IPENDPOINT.Address.ToString(), 80);
				string content=new WebClient().DownloadString("http://" +tmp_IPENDPOINT.Address.ToString());
				
				// The marker must appear after position 0, so a page that begins with it is not
				// reported.
				if (content.ToLower().IndexOf("gecko.gif")>0)
				{
					if (OldIntouchFoundEvent!=null)
						OldIntouchFoundEvent(tmp_IPENDPOINT.Address.ToString());
				}
			}
			catch (Exception)
			{
				//not old inTouch			
			}
			
			
			
		}

		/// <summary>
		/// Upload the specified Firmware.
		/// </summary>
		/// <param name="IP">IP.</param>
		/// <param name="Firmware_Filename">Firmware_ filename.</param>
		public bool Upload(string IP, string Firmware_Filename)
		{
			// Blocks the caller until the whole transfer is done; the flag also suppresses probing
			// meanwhile.
			UpdateInProgress=true;
            byte[] firmware = null;
			WebClient that_client=new WebClient();
			string response="";
			try{
				response=that_client.DownloadString ("http://"+IP+"/WriteValue.xml?format");
			}catch (Exception){}
			// The device must confirm the format request with this text at a position after 0;
			// otherwise nothing is uploaded and false is reported.
			if (response.IndexOf("Add_Task_Command_is_success")>0)
			{
                string directory= System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location.ToString());
                // Only the assembly folder and the documents folder are searched, unlike the TCP
                // loader's fallback to the name as given.
                if (!System.IO.File.Exists(directory + "/" + Firmware_Filename))
                {
                    //trying the public
                    directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    if (System.IO.File.Exists(directory + "/" + Firmware_Filename))
                    {
                        firmware = System.IO.File.ReadAllBytes(directory + "/" + Firmware_Filename);
                    }
                }
                else
                    firmware = System.IO.File.ReadAllBytes(directory + "/" + Firmware_Filename);
                if (firmware == null)
                {
                    UpdateInProgress=false;
                    if (UpdateDoneEvent!=null)
                        UpdateDoneEvent(false);
                    return(false);
                }

                int usableDataSize = firmware.GetUpperBound(0)+1;
                for (int offset=0;offset<usableDataSize;offset+=256)
				{
                    // Progress is taken before each chunk. For a 600-byte image the offsets are 0,
                    // 256 and 512, giving 0, 42 and 85; the final chunk is 88 bytes.
                    Percentagestate = (offset * 100) / usableDataSize;
                    if (UpdateProgressEvent!=null)
                        UpdateProgressEvent(Percentagestate);
                    that_client = new WebClient();
					that_client.Headers["Filename"] = "Firmware.bin";
                    that_client.Headers["Offset"] = offset.ToString();
                    that_client.Headers["Filesize"] = usableDataSize.ToString();
					byte[] data=new byte[Math.Min(256, usableDataSize-offset)];
					for (int i=0;i<data.Length;i++) data[i]=firmware[offset+i];
					byte[] resp=new byte[1];
					try{

                        resp = that_client.UploadData("http://" + IP + "/PutFile.xml", data);
					}catch (Exception){
						UpdateInProgress=false;
						if (UpdateDoneEvent!=null)
							UpdateDoneEvent(false);
						return(false);
					}
					// Any exception or a reply containing failure ends the upload with false;
					// chunks already sent are not rolled back.
					if (BytesToString.CHR(resp).ToLower().IndexOf("failure")>-1)
					{	
						UpdateInProgress=false;
						if (UpdateDoneEvent!=null)
							UpdateDoneEvent(false);					
						return(false);
					}

				};
				try{
                    // The reset request is fired asynchronously and not awaited, so success is
                    // reported without waiting for the device to confirm it.
                    that_client.DownloadStringAsync(new Uri("http://" + IP + "/WriteValue.xml?reset"));
                   		}catch(Exception){}
				UpdateInProgress=false;
				if (UpdateDoneEvent!=null)
					UpdateDoneEvent(true);	
				return(true);
			}
			UpdateInProgress=false;
			if (UpdateDoneEvent!=null)
				UpdateDoneEvent(false);	
			return(false);


		}		

	}
}
