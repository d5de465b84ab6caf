/*
 * Keeps one remote peer's address, port and socket type, and turns the text that peer sends into
 * actions on the shared device registry. Callers append received text with AddData, which
 * refreshes the activity time and runs TreatDatas. TreatDatas pulls tagged messages out of the
 * buffer and either answers through the parent Connector's SendToSocket or adds and feeds Device
 * entries. SendToClient sends outgoing data the same way, optionally wrapped in a PACKT envelope.
 * isAlive and isLinkTo let the owner find stale clients and match a client to an endpoint.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;


namespace DradaLix
{
        public class Client
    {
        public delegate void Disposed();
        public event Disposed DisposedEvent;
        public enum SocketType { UDP, TCP }
        private string m_ip = "";

        public string IP
        {
            get { return m_ip; }
            
        }
        private int m_port = 10020;

        public int Port
        {
            get { return m_port; }
            
        }
        private SocketType m_type;

        public SocketType Typer
        {
            get { return m_type; }
           
        }
        /// <summary>
        /// Only stores its arguments. parent is the Connector that every reply and outgoing packet
        /// goes through, and fromServer is read later by the ERRCI handling in TreatDatas.
        /// </summary>
        public Client(Connector parent, string ip, int port, SocketType type, bool fromServer)
        {
            m_ip = ip;
            m_port = port;
            m_type = type;
            m_isFromServer = fromServer;
            m_parent = parent;
        }
        Connector m_parent;
        private string m_Buffer = "";
        /// <summary>
        /// Only AddData refreshes this, so sending does not count as activity for isAlive.
        /// </summary>
        private DateTime LastActivity = DateTime.UtcNow;//!<  timeout tracker.
        /// <summary>
        /// Counted in seconds. isAlive sets it to 20 before every check, so whatever a caller
        /// assigns here is replaced there.
        /// </summary>
        public int TimeOut = 10; //!<  timeout delay.
        bool m_isFromServer = false;

        public bool isFromServer
        {
            get { return m_isFromServer; }
            
        }
        public string m_backbuffer = "";
        /// <summary>
        /// Both branches send to this client's own IP and Port through the parent Connector. To is
        /// read only when emtoopack is true, to fill in the destination id.
        /// </summary>
        public void SendToClient(string data, Device To, bool emtoopack)
        {
            string toSendMessage = data;
            byte[] datab = System.Text.Encoding.Default.GetBytes(data);
            if (data.Length >= 5 && data.Substring(0, 5) == "SPACK")
            {
                int i_len = datab[8] + datab[9] * 256;
            }
            // With parent id "A", destination id "B" and data "x", the text sent is
            // <PACKT><SRCCN>A</SRCCN><DESCN>B</DESCN><DATAS>x</DATAS></PACKT>.
            if (emtoopack)
            {
                toSendMessage = "<PACKT><SRCCN>" + m_parent.CommonID + "</SRCCN><DESCN>" + To.CommonID + "</DESCN><DATAS>" + data + "</DATAS></PACKT>";
                m_parent.SendToSocket(toSendMessage, IP, Port);
            }
            else
            {
                m_parent.SendToSocket(toSendMessage, IP, Port);
            }
        }
        /// <summary>
        /// Appends rather than replaces, so a message split across several reads is handled once
        /// its closing tag has arrived.
        /// </summary>
        public void AddData(string data)
        {
            m_Buffer += data;
            LastActivity = DateTime.UtcNow;
            TreatDatas();
        }
        /// <summary>
        /// With LastActivity 25 s ago, 25 &gt; 20, so DisposedEvent fires and false is returned.
        /// Nothing resets LastActivity here, so every later call repeats that until AddData runs
        /// again.
        /// </summary>
        public bool isAlive()
        {
            TimeOut = 20;
            if (DateTime.UtcNow.Subtract(LastActivity).TotalSeconds > TimeOut)
            {
#pragma warning disable
                if (DisposedEvent != null)
                    DisposedEvent();
#pragma warning restore

                return false;
            }
            return true;

        }
        /// <summary>
        /// All three of type, ip and port must match exactly; any single difference returns false.
        /// </summary>
        public bool isLinkTo(string ip, int port, SocketType type)
        {
            if (type != m_type)
                return false;
            if (ip != m_ip)
                return false;
            if (port != m_port)
                return false;
            return true;
        }
        /// <summary>
        /// Each pass tries each tag once, in the order BONJR, ISTHR, PINGS, ACKCM, BRDCS, PACKT,
        /// BCSTP. grab_node is given the buffer by ref, and a pass that finds content in a handled
        /// tag sets t_repeat, so several queued messages are worked through in one call.
        /// </summary>
        public void TreatDatas()
        {
            string t_node = "";
            Boolean t_repeat = true;
            while (t_repeat)
            {
                t_repeat = false;

                #region BONJR
                t_node = Translators.Xml_Parser.grab_node("BONJR", ref m_Buffer);
                if (t_node.Length > 0)
                {
                    t_repeat = true;
                    // "0" asks for this side's identity, which is answered with a BONJR holding
                    // the parent's CommonID. Any other value is a peer id: an unknown one is
                    // registered with this client, and a known one gets an empty Add_Datas with
                    // this client.
                    if (t_node == "0")
                    {
                        m_parent.SendToSocket("<BONJR>" + m_parent.CommonID + "</BONJR>", this.IP, this.Port);
                    }
                    else
                    {
                        Device t_dev = Devices.GetDevice(t_node);
                        if (t_dev == null)
                        {
                            Devices.AddDevice(new DradaLix.Device(this, t_node));
                        }
                        else
                            t_dev.Add_Datas("", this);

                    }

                }
                #endregion
                #region ISTHR
                t_node = Translators.Xml_Parser.grab_node("ISTHR", ref m_Buffer);
                // Only content longer than 5 characters is handled. Shorter ISTHR content is
                // neither registered nor counted toward another pass.
                if (t_node.Length > 0 && t_node.Length > 5 && t_node.Substring(0, 5) != "ERRCI")
                {
                    t_repeat = true;
                    Device t_dev = Devices.GetDevice(t_node);
                    if (t_dev == null)
                        Devices.AddDevice(new DradaLix.Device(this, t_node));
                    else
                        t_dev.Add_Datas("", this);
                }
                else if (t_node.Length > 0 && t_node.Length > 5 && t_node.Substring(0, 5) == "ERRCI")
                {
                    // Content in the form ERRCI|id names a device by the text after the first '|'.
                    // Its server client is removed only when that device's Fclient came from the
                    // server side. This branch leaves t_repeat unchanged.
                    Device t_dev = Devices.GetList().Find(d => { return d.CommonID == t_node.Split('|')[1]; });
                    if (t_dev != null && t_dev.Fclient != null && t_dev.Fclient.isFromServer == true)
                        t_dev.RemoveServerClient();
                }
                #endregion
                #region PINGS
                t_node = Translators.Xml_Parser.grab_node("PINGS", ref m_Buffer);
                if (t_node.Length > 0)
                {
                    t_repeat = true;
                    // "1" is answered with <PINGS>0</PINGS> and "2" with this side's UNIID. Any
                    // other value gets no reply but still causes another pass.
                    if (t_node == "1")
                    {
                        m_parent.SendToSocket("<PINGS>0</PINGS>", this.IP, this.Port);
                    }
                    else if (t_node == "2")
                    {
                        m_parent.SendToSocket("<UNIID>" + m_parent.CommonID + "</UNIID>", this.IP, this.Port);
                    }
                }
                #endregion
                #region ACKCM
                // ACKCM and BRDCS content is taken out and discarded. Finding it only causes
                // another pass.
                t_node = Translators.Xml_Parser.grab_node("ACKCM", ref m_Buffer);
                if (t_node.Length > 0)
                {
                    t_repeat = true;

                }
                #endregion
                #region BRDCS
                t_node = Translators.Xml_Parser.grab_node("BRDCS", ref m_Buffer);
                if (t_node.Length > 0)
                {
                    t_repeat = true;

                }
                #endregion
                #region PACKT
                t_node = Translators.Xml_Parser.grab_node("PACKT", ref m_Buffer);
                if (t_node.Length > 0)
                {
                    t_repeat = true;
                    string id = Translators.Xml_Parser.grab_node("SRCCN", ref t_node);
                    Device t_dev = Devices.GetDevice(id);
                    // When the source id is unknown, the device is only registered, and the DATAS
                    // or DATAB carried by this same packet is not passed on.
                    if (t_dev == null)
                        Devices.AddDevice(new DradaLix.Device(this, id));
                    else
                    {
                        string msg_node = Translators.Xml_Parser.grab_node("DATAS", ref t_node);
                        string msg_nodeb = Translators.Xml_Parser.grab_node("DATAB", ref t_node);
                        if (msg_node.Length > 0)
                            t_dev.Add_Datas("<DATAS>" + msg_node + "</DATAS>", this);
                        if (msg_nodeb.Length > 0)
                            t_dev.Add_Datas("<DATAB>" + msg_nodeb + "</DATAB>", this);
                    }

                }
                #endregion
                #region BCSTP
                t_node = Translators.Xml_Parser.grab_node("BCSTP", ref m_Buffer);
                if (t_node.Length > 0)
                {
                    t_repeat = true;
                    string id = Translators.Xml_Parser.grab_node("SRCCN", ref t_node);
                    Device t_dev = Devices.GetDevice(id);
                    
                    if (t_dev == null)
                        Devices.AddDevice(new DradaLix.Device(this, id));
                    else
                    {
                        // Unlike PACKT, DATAB is forwarded even when empty, as an empty
                        // <DATAB></DATAB> pair.
                        string msg_nodeb = Translators.Xml_Parser.grab_node("DATAB", ref t_node);
                        t_dev.Add_Datas("<DATAB>" + msg_nodeb + "</DATAB>", this);
                    }
                }
                #endregion
            }
            // Text still left after the loop is kept for later reads. Once it passes 10000
            // characters, it is logged and dropped so the buffer cannot keep growing.
            if (m_Buffer.Length > 10000)
            {
                Console.WriteLine("Untreated in Buffer Client : " + m_Buffer);
                m_Buffer = "";
            }
        }




    }
}
