/*
 * Wraps one TCP connection, opened outbound, accepted by its own one-shot listener, or accepted
 * from an outside TcpListener. On port 9908 the connection runs over SslStream. Each connection
 * keeps one asynchronous read chain going (BeginRead → DataReceived → BeginRead), which adds text
 * to a buffer that callers drain through the Buffer property after ReceivedDataEvent. A one-shot
 * Timer re-armed every second runs Ticker_Event. It disposes the object when nothing has been
 * received within the inactivity timeout or when the client is no longer connected. Dispose is the
 * single teardown path, and it raises DisconnectedEvent once.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.IO;




namespace Jaltenix.Sockets
{
    public class Socket_Timeout
    {
        public delegate void Disconnected();
        public delegate void Received_Data();
        public delegate void Connected();
        public delegate void Tick();
        #region Local
        public event Disconnected DisconnectedEvent;
        public event Received_Data ReceivedDataEvent;
        public event Connected ConnectedEvent;
        public event Tick TickEvent;
        private const int m_ClockCycleMS = 1000;
        /// <summary>
        /// Used as is only for outbound connects. The accepting paths replace it with the TcpClient
        /// that the listener returns.
        /// </summary>
        private TcpClient m_client = new TcpClient(AddressFamily.InterNetwork);
        private System.Threading.Timer m_clock;
        private string m_buffer = "";
        private int m_port = 0;
        /// <summary>
        /// This 8-minute default never survives construction. Every constructor overwrites it, and
        /// the short constructors pass 10000 ms.
        /// </summary>
        private int m_timeoutms = 8 * 60 * 1000;
        /// <summary>
        /// Reading is destructive. It returns everything received since the previous read and
        /// empties the buffer, so a second read right after returns "".
        /// </summary>
        public string Buffer
        {
            get
            {
                string t_result = m_buffer;
                m_buffer = "";
                return t_result;
            }
        } //! get data buffer.
        public int Port
        {
            get { return m_port; }
        }
        /// <summary>
        /// Ticker_Event checks only this one for the timeout. l_send is set on send and connect but
        /// is not compared against anything.
        /// </summary>
        private DateTime l_receive = DateTime.UtcNow;//!< timeout tracker "received"
        private DateTime l_send = DateTime.UtcNow;  //!< timeout tracker "sent".
        private byte[] b_receive = new byte[10000]; //!<  dummy buffer for receive callback.
        private byte[] b_send = new byte[10000];   //!< dummy buffer for send callback.
        public int InactivityTimeOut
        {
            get
            {
                return m_timeoutms;
            }
            set
            {
                m_timeoutms = value;
            }
        }
        /// <summary>
        /// Sent bytes are counted from the byte arrays passed to Send(byte[]), and received bytes
        /// from each EndRead.
        /// </summary>
        private long m_SendBytes = 0;
        private long m_RecvBytes = 0;
        public long TotalRecvBytes
        {
            get { return m_RecvBytes; }
        }
        public long TotalSentBytes
        {
            get { return m_SendBytes; }
        }
        private TcpListener m_listener; //!< listener in case of jaltenix.listenner is selected
        public string RemoteIP = "";    //! for future certificate verification.
        Stream m_stream;               //! encrypted stream either SSL or TLS.
        /// <summary>
        /// Set on the first Dispose. It makes later Dispose calls no-ops, stops SocketIncomming
        /// from accepting, and stops the ticker from re-arming.
        /// </summary>
        bool m_isDisposed = false;

        #endregion

        #region Parent

        /// <summary>
        /// Stops the timer and listener first so no further tick or accept starts teardown again.
        /// It then closes the stream, closes the client if it is still connected, and raises
        /// DisconnectedEvent.
        /// </summary>
        public void Dispose()
        {
            if (m_isDisposed)
                return;
            m_isDisposed = true;
            if (m_clock != null)
            {
                m_clock.Dispose();
                m_clock = null;
            }
            if (m_listener != null)
            {
                m_listener.Stop();
                m_listener = null;
            }



            if (m_stream != null) { m_stream.Close(); m_stream.Dispose(); }
            if (m_client != null && m_client.Connected == true) m_client.Close();



            #region Callback
#pragma warning disable
            // The handler list is cleared after it is raised, so subscribers hear about the
            // disconnect only once.
            if (DisconnectedEvent != null) { DisconnectedEvent(); DisconnectedEvent = null; }
#pragma warning restore
            #endregion

        }

        /// <summary>
        /// Both short constructors use a 10000 ms inactivity timeout.
        /// </summary>
        public Socket_Timeout(string ToIP, int port)
            : this(ToIP, port, 10000) { }
        public Socket_Timeout(int listenport)
            : this(listenport, 10000) { }

        #endregion
        #region protocol
        /// <summary>
        /// The ticker is started before the connect is issued, so a connect that never completes is
        /// still torn down once the timeout passes. IPAddress.Parse accepts only a literal address,
        /// not a host name.
        /// </summary>
        public Socket_Timeout(string ToIP, int port, int InactivityTimeOut)
        {
            RemoteIP = ToIP;
            m_timeoutms = InactivityTimeOut;
            m_port = port;
            if (m_clock == null)
                m_clock = new System.Threading.Timer(new TimerCallback(Ticker_Event),
                    null, m_ClockCycleMS, 0);
            m_client.ReceiveTimeout = int.MaxValue;
            m_client.SendTimeout = int.MaxValue;
            m_client.BeginConnect(IPAddress.Parse(ToIP), port, SocketConnected, null);

        }
        /// <summary>
        /// Creates a listenning socket.
        /// </summary>
        /// <param name="listenport"></param>
        /// <param name="InactivityTimeOut"></param>
        public Socket_Timeout(int listenport, int InactivityTimeOut)
        {
            try
            {

                // No timer is started here. SocketIncomming starts it when a client arrives, so a
                // listener that is only waiting is not timed out. Start(0) asks for a backlog of
                // 0.
                m_timeoutms = InactivityTimeOut;
                m_port = listenport;
                m_listener = new System.Net.Sockets.TcpListener(IPAddress.Any, m_port);
                m_listener.Start(0);
                m_listener.BeginAcceptTcpClient(SocketIncomming, null);

            }
            catch (Exception ex) { throw ex; }

        }
        /// <summary>
        /// Creates a "client" socket for when Jaltenix.Connect issues a callback delegate 
        /// on an Jaltenix.Listen callback.
        /// </summary>
        /// <param name="ar"></param>
        private void SocketConnected(IAsyncResult ar)
        {
            // Runs when the outbound connect completes. EndConnect is reached only when the
            // underlying socket reports connected. Otherwise, and also when no socket exists, the
            // object is disposed.
            l_receive = DateTime.UtcNow;
            l_send = DateTime.UtcNow;
            if (m_client.Client != null)
            {
                m_client.SendBufferSize = 1460;
                if (m_client.Client.Connected)
                {
                    m_client.EndConnect(ar);
                    //prepare streams
                    if (m_port == 9908)
                    {
                        // Port 9908 selects TLS as client. The server certificate must pass
                        // CertificateValidationCallback, and if authentication throws, the object
                        // is disposed before any read or ConnectedEvent.
                        m_stream = new SslStream(m_client.GetStream(), false, CertificateValidationCallback);
                        try
                        {
                            ((SslStream)m_stream).AuthenticateAsClient("*.hub.example");
                        }
                        catch
                        {
                            Dispose();
                            return;
                        }
                    }
                    else
                    {
                        m_stream = m_client.GetStream();
                    }
                    m_stream.ReadTimeout = int.MaxValue;
                    m_stream.WriteTimeout = int.MaxValue;


                    //start read chain
                    if (m_stream.CanRead)
                        m_stream.BeginRead(b_receive, 0, m_ClockCycleMS, DataReceived, null);
                    #region Callback
#pragma warning disable
                    // Raised only after the read chain has been started, so data can already be
                    // arriving when subscribers run.
                    if (ConnectedEvent != null) { ConnectedEvent(); }
#pragma warning restore
                    #endregion
                }
                else { Dispose(); return; }

            }
            else Dispose();
        }
        /// <summary>
        /// Creates a "Client Socket" for the foreign client.
        /// </summary>
        /// <param name="ar"></param>
        /// <param name="tl"></param>
        public Socket_Timeout(System.IAsyncResult ar, System.Net.Sockets.TcpListener tl)
        {
            //on assure la compatibilité avec le serveur SSL
            try
            {
                // Takes a pending accept from an outside listener. Any exception in this
                // constructor is swallowed, which leaves the object only partly set up.
                l_receive = DateTime.UtcNow;
                l_send = DateTime.UtcNow;
                if (m_clock != null) { m_clock.Dispose(); };
                m_clock = new System.Threading.Timer(new TimerCallback(Ticker_Event),
                null, m_ClockCycleMS, 0);
                m_client = tl.EndAcceptTcpClient(ar);
                m_client.ReceiveTimeout = int.MaxValue;
                m_client.SendTimeout = int.MaxValue;
                m_client.Client.DontFragment = true;
                m_client.SendBufferSize = 1460;
                // This overrides the int.MaxValue set just above, so sends on this socket time out
                // after 1000 ms.
                m_client.SendTimeout = m_ClockCycleMS;
                RemoteIP = ((IPEndPoint)m_client.Client.RemoteEndPoint).Address.ToString();

                if (m_port == 9908)
                {
                    m_stream = new SslStream(m_client.GetStream());
                    try
                    {
                        ((SslStream)m_stream).AuthenticateAsServer(getServerCert(), false, System.Security.Authentication.SslProtocols.None, false);
                    }
                    catch
                    {

                        Dispose();
#pragma warning disable
                        return;
#pragma warning restore
                    }
                }
                else
                {
                    m_stream = m_client.GetStream();
                }
                m_stream.ReadTimeout = int.MaxValue;
                m_stream.WriteTimeout = int.MaxValue;

                if (m_stream.CanRead)
                    m_stream.BeginRead(b_receive, 0, m_ClockCycleMS, DataReceived, null);
                #region Callback
#pragma warning disable
                if (ConnectedEvent != null) { ConnectedEvent(); }
#pragma warning restore
                #endregion

            }
            catch (Exception)
            {
            }


        }
        public Socket_Timeout(System.IAsyncResult ar, System.Net.Sockets.TcpListener tl, bool SSL_Secured)
        {
            //on assure la compatibilité avec le serveur SSL
            l_receive = DateTime.UtcNow;
            l_send = DateTime.UtcNow;
            // With SSL_Secured, m_port becomes 9908, and that is what routes this connection into
            // the SslStream branch below.
            if (SSL_Secured)
                m_port = 9908;
            if (m_clock == null)
                m_clock = new System.Threading.Timer(new TimerCallback(Ticker_Event),
                null, m_ClockCycleMS, 0);
            m_client = tl.EndAcceptTcpClient(ar);
            m_client.ReceiveTimeout = int.MaxValue;
            m_client.SendTimeout = int.MaxValue;
            RemoteIP = ((IPEndPoint)m_client.Client.RemoteEndPoint).Address.ToString();

            if (m_port == 9908)
            {
                // getServerCert is called inside the try, so finding no certificate also ends in
                // Dispose rather than an exception leaving the constructor.
                m_stream = new SslStream(m_client.GetStream());
                try
                {
                    ((SslStream)m_stream).AuthenticateAsServer(getServerCert(), false, System.Security.Authentication.SslProtocols.None, false);

                }
                catch
                {

                    Dispose();
#pragma warning disable
                    return;
#pragma warning restore

                }
            }
            else
            {
                m_stream = m_client.GetStream();
            }
            m_stream.ReadTimeout = int.MaxValue;
            m_stream.WriteTimeout = int.MaxValue;


            if (m_stream.CanRead)
                m_stream.BeginRead(b_receive, 0, m_ClockCycleMS, DataReceived, null);
            #region Callback
#pragma warning disable
            if (ConnectedEvent != null) { ConnectedEvent(); }
#pragma warning restore
            #endregion


        }


        /// <summary>
        /// Accepts exactly one client. The listener is stopped right after, so this object serves a
        /// single connection and later connection attempts are not accepted.
        /// </summary>
        private void SocketIncomming(IAsyncResult ar)
        {
            if (m_isDisposed)
                return;
            l_receive = DateTime.UtcNow;
            l_send = DateTime.UtcNow;
            if (m_clock == null)
                m_clock = new System.Threading.Timer(new TimerCallback(Ticker_Event),
                null, m_ClockCycleMS, 0);

            m_client = m_listener.EndAcceptTcpClient(ar);
            m_client.ReceiveTimeout = int.MaxValue;
            m_client.SendTimeout = int.MaxValue;
            m_client.SendBufferSize = 1460;
            m_listener.Stop();
            RemoteIP = ((IPEndPoint)m_client.Client.RemoteEndPoint).Address.ToString();

            if (m_port == 9908)
            {
                m_stream = new SslStream(m_client.GetStream());
                try
                {
                    ((SslStream)m_stream).AuthenticateAsServer(getServerCert(), false, System.Security.Authentication.SslProtocols.None, false);

                }
                catch
                {

                    Dispose();
#pragma warning disable
                    return;
#pragma warning restore

                }
            }
            else
            {
                m_stream = m_client.GetStream();
            }
            m_stream.ReadTimeout = int.MaxValue;
            m_stream.WriteTimeout = int.MaxValue;


            if (m_stream.CanRead)
                m_stream.BeginRead(b_receive, 0, m_ClockCycleMS, DataReceived, null);
            #region Callback
#pragma warning disable
            if (ConnectedEvent != null) { ConnectedEvent(); }
#pragma warning restore
            #endregion

        }


        /// <summary>
        /// A count of 0 means the peer closed, and the object is disposed. That includes the case
        /// where the stream cannot read, because i_len then stays 0. Any exception ends the read
        /// chain silently.
        /// </summary>
        private void DataReceived(System.IAsyncResult ar)
        {
            try
            {
                Int32 i_len = 0;
                if (m_stream.CanRead)
                    i_len = m_stream.EndRead(ar);
                byte[] t_dl = new byte[i_len];
                Console.WriteLine(t_dl.Length);
                Array.Copy(b_receive, t_dl, i_len);

                if (i_len == 0) { /*ok we got disconnected*/
                    Dispose(); return;
                }
                m_buffer += Translators.BytesToString.CHR(t_dl);
                Console.WriteLine(m_buffer.Length);
                l_receive = DateTime.UtcNow;
                m_RecvBytes += i_len;
                #region Callback
#pragma warning disable
                // Raised before the next read is issued, so a handler that drains Buffer sees
                // everything received so far.
                if (ReceivedDataEvent != null) { ReceivedDataEvent(); }
#pragma warning restore
                #endregion
                // Re-arms the read chain. Without this call, no further data would ever be
                // received.
                m_stream.BeginRead(b_receive, 0, m_ClockCycleMS, DataReceived, null);

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Strings and char arrays both end up here. Translators.BytesToString.ASC converts the
        /// text to bytes and Send(byte[]) writes them.
        /// </summary>
        public void Send(string data)
        {
            Send(Translators.BytesToString.ASC(data));
        }
        public void Send(char[] data)
        {
            Send(new string(data));
        }
        /// <summary>
        /// Nothing is sent, and nothing is counted, while the client is not connected. Any write or
        /// flush error disposes the whole object.
        /// </summary>
        public void Send(byte[] data)
        {
            try
            {

                if (m_client.Connected)
                {
                    if (m_client.SendBufferSize != 1460)
                    {
                        m_client.SendBufferSize = 1460;
                    }

                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix. The
                    // writer is not disposed, so it does not close m_stream.
                    new BinaryWriter(m_stream).Write(data);

                    m_stream.Flush();
                    l_send = DateTime.UtcNow;
                    m_SendBytes += data.LongLength;

                }

            }
            catch (Exception)
            {
                Dispose();
            }
        }
        /// <summary>
        /// Disposes only while something is still open: a connected client, a listener or a running
        /// timer.
        /// </summary>
        public void Disconnect()
        {

            if ((m_client != null && m_client.Connected == true) || m_listener != null || m_clock != null)
                Dispose();

        }
        bool key = true;
        /// <summary>
        /// key keeps the check from running again while one is still in progress.
        /// </summary>
        protected void Ticker_Event(Object stateInfo)
        {
            if (key)
            {

                key = false;
                TimeSpan t_delay;
                t_delay = DateTime.UtcNow.Subtract(l_receive);
                if (m_clock != null)
                {
                    // With a 10000 ms timeout and the last receive 10.5 s ago, 10500 > 10000, so
                    // the object is disposed. At 9.5 s it survives unless the client has dropped.
                    if (t_delay.TotalMilliseconds > m_timeoutms)
                    {
                        Dispose();

                    }
                    else
                        if (m_client.Connected == false)
                        {
                            Dispose();

                        }
                }
                #region Callback
#pragma warning disable
                if (TickEvent != null)
                    TickEvent();
#pragma warning restore
                #endregion
                key = true;
            }
            // The timer is one-shot (period 0), so each tick schedules the next one 1000 ms ahead.
            // After Dispose it is no longer re-armed.
            if (m_clock != null && !m_isDisposed)
            {
                try { m_clock.Change(m_ClockCycleMS, 0); } catch (Exception) { }
            }
        }
        /// <summary>
        /// Accepts the server certificate only when there are no policy errors at all. Otherwise it
        /// logs the errors and refuses, which makes AuthenticateAsClient throw.
        /// </summary>
        private static bool CertificateValidationCallback(
        object sender,
        X509Certificate certificate,
        X509Chain chain,
        SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            else
            {

                Console.WriteLine("SSL Certificate Validation Error!");
                Console.WriteLine(sslPolicyErrors.ToString());


                return false;
            }
        }
        /// <summary>
        /// Looks in the LocalMachine personal store first and falls back to CurrentUser only when
        /// nothing is found. Only certificates that pass validation (validOnly true) are matched.
        /// </summary>
        private static X509Certificate getServerCert()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            X509CertificateCollection certCollect = store.Certificates.Find(X509FindType.FindBySubjectName, "*.hub.example", true);
            store.Close();
            if (certCollect.Count == 0)
            {
                store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                certCollect = store.Certificates.Find(X509FindType.FindBySubjectName, "*.hub.example", true);
                store.Close();
            }

            // When neither store has a match, indexing the empty collection throws. The accepting
            // callers catch that and dispose the object.
            return certCollect[0];
        }
        #endregion
    }

}
