/*
 * Wraps a UdpClient in one of two modes. As a listener it binds a fixed port, joins a multicast
 * group and tracks each remote endpoint's last activity, raising new-client and disconnect-client
 * events. As a client it binds an ephemeral port and disposes itself after a period of inactivity.
 * Receiving is a chain of BeginReceive callbacks that contruct starts. Each callback re-arms the
 * receive before it dispatches the datagram. The base class timer calls TimeOutCheck once per
 * second, and that drives both the sweep of stale clients and the client's self-expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace JaltenixSockets
{
    public class UDPSocket : Socket
    {
        
        UdpClient udpclient = null;
        bool islistener = false;

        /// <summary>
        /// Counts timer ticks in listener mode. The test uses the value before the increment, so
        /// the 17th tick (old value 16) triggers a sweep and resets the count. At one tick per
        /// second that is about every 17 seconds.
        /// </summary>
        public int checkoutcounter = 0;
        /// <summary>
        /// One entry per remote endpoint seen by a listener. LastActivity is refreshed on each
        /// datagram from that endpoint.
        /// </summary>
        class ClientActivity
        {
            public IPEndPoint clientEndpoint;
            public DateTime LastActivity = DateTime.UtcNow;
            public ClientActivity(IPEndPoint ce)
            {
                clientEndpoint = ce;
            }
        }
        List<ClientActivity> ClientActivityList = new List<ClientActivity>();

        /// <summary>
        /// Listener constructor. contruct runs on a separate thread after 500 ms, so registration
        /// with the timer and the first BeginReceive happen after the constructor has returned.
        /// </summary>
        public UDPSocket(int port, double InactivityTimeInMinutes)
        {
            islistener = true;
            udpclient = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            udpclient.JoinMulticastGroup(IPAddress.Parse("239.255.255.250"));
            // Multicast datagrams sent by this socket are not delivered back to it.
            udpclient.MulticastLoopback = false;
            new Thread(()=>
                {
                    Thread.Sleep(500);
                    contruct(InactivityTimeInMinutes);
                }).Start();
        }
        /// <summary>
        /// Binding to port 0 lets the OS choose a free port, which Port and IP then report.
        /// asListener selects which branch TimeOutCheck uses.
        /// </summary>
        public UDPSocket(double InactivityTimeOutInMinutes, bool asListener)
        {
            islistener = asListener;
            udpclient = new UdpClient();
            udpclient.Client.Bind(new IPEndPoint(IPAddress.Any, 0));
            contruct(InactivityTimeOutInMinutes);
        }
        public override int Port
        {
            get
            {
                return int.Parse(udpclient.Client.LocalEndPoint.ToString().Split(':')[1]);
            }
        }

        public override string IP
        {
            get
            {
                return udpclient.Client.LocalEndPoint.ToString().Split(':')[0];
            }
        }

        /// <summary>
        /// The base call registers the socket and starts the timer. Only after that is the first
        /// receive started, with the callback re-arming itself from then on.
        /// </summary>
        protected override void contruct(double itimeout)
        {
            base.contruct(itimeout);
            this.TypeOfSocket = SocketType.UDP;
            timeout = itimeout;
            udpclient.BeginReceive(DataIncomming, udpclient);
        }

        /// <summary>
        /// Does nothing if udpclient is null. Send errors are swallowed, so the caller gets no
        /// failure signal.
        /// </summary>
        public virtual void Send(byte[] datas, IPEndPoint To)
        {

            try
            {
                if (udpclient != null)
                    udpclient.Send(datas, datas.Length, To);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The text is encoded with Encoding.Default, so the receiver must decode it with the same
        /// code page.
        /// </summary>
        public virtual void Send(string datas, IPEndPoint To)
        {
            try
            {
                Send(Encoding.Default.GetBytes(datas), To);
            }
            catch
            {
            }
        }
        public virtual void Send(string datas, string IP, int Port)
        {
            try
            {
                Send(Encoding.Default.GetBytes(datas), IP, Port);
            }
            catch
            { }
        }
        /// <summary>
        /// IPAddress.Parse throws on malformed text. This overload has no catch, so the exception
        /// reaches the caller, while the string overload above swallows it.
        /// </summary>
        public virtual void Send(byte[] datas, string IP, int Port)
        {
            Send(datas, new IPEndPoint(System.Net.IPAddress.Parse(IP), Port));
        }

        protected void DataIncomming(IAsyncResult ar)
        {
            try
            {
                if (udpclient.Client == null)
                    return;

                // Set as soon as the callback runs, before EndReceive succeeds. A failed receive
                // therefore still counts as activity.
                lastactivity = DateTime.UtcNow;


                IPEndPoint clientEndPoint = new IPEndPoint(IPAddress.Any, 0);

                byte[] datas = null;
                try
                {
                    // Fills clientEndPoint with the sender's address. On failure datas stays null
                    // and the datagram is dropped after re-arming.
                    datas = udpclient.EndReceive(ar, ref clientEndPoint);
                }
                catch
                {
                }
                try
                {
                    // Re-arming before dispatch keeps the receive loop alive while handlers run.
                    // If it cannot be re-armed, the socket is disposed with byError set.
                    udpclient.BeginReceive(DataIncomming, null);
                }
                catch
                {
                    Dispose(false, true);
                }

               
                if (datas == null)
                    return;

                // Fires before the activity bookkeeping. For the first datagram from a sender,
                // DatasReceivedEvent is raised before NewIncommingClientEvent.
                DataReceivedVoid(datas, clientEndPoint, this);

                lock (ClientActivityList)
                {
                    // Endpoints are matched by their "address:port" string.
                    ClientActivity activity = ClientActivityList.Find((d) => d != null && (d.clientEndpoint).ToString() == clientEndPoint.ToString());
                    if (activity != null)
                    {
                        // A sender that returns after a gap longer than timeout is announced as
                        // new again. For example, with timeout 4 and a gap of 5 minutes,
                        // NewIncommingClientEvent fires even though its entry still exists.
                        if (DateTime.UtcNow.Subtract(activity.LastActivity).TotalMinutes > timeout)
                        {
                            NewIncommingClientVoid(clientEndPoint, this);
                        }
                        activity.LastActivity = DateTime.UtcNow;
                    }
                    else
                    {
                        ClientActivityList.Add(new ClientActivity(clientEndPoint));
                        NewIncommingClientVoid(clientEndPoint, this);
                    }
                }
            }
            catch
            {
            }
        }

        public override bool TimeOutCheck()
        {
            if (islistener)
            {
                if (checkoutcounter++ > 15)
                {
                    checkoutcounter = 0;
                    lock (ClientActivityList)
                        ClientActivityList.ToList().ForEach((d) =>
                        {
                            if (DateTime.UtcNow.Subtract(d.LastActivity).TotalMinutes > timeout)
                            {
                                ClientActivityList.Remove(d);
                                DisconnectClientVoid(d.clientEndpoint, this);
                            }
                        });

                }

                return false;
            }
            else
            {
                if (DateTime.UtcNow.Subtract(lastactivity).TotalMinutes > timeout)
                {
                    DisconnectClientVoid( new IPEndPoint(0,0), this);
                    this.Dispose(true, false);
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// The base Dispose runs first and raises DisconnectEvent, then the UdpClient is closed.
        /// Any exception from either step is swallowed.
        /// </summary>
        public override void Dispose(bool byTimeout,bool byError)
        {
            try
            {
                base.Dispose(byTimeout, byError);
                udpclient.Close();
            }
            catch
            { }

        }
    }

}
