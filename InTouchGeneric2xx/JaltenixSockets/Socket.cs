/*
 * Keeps a static registry of live sockets and one shared one-second timer that expires them. Each
 * subclass calls contruct, which adds the instance to CurrentSocketsList and creates and starts
 * the timer if none exists. On each tick the timer copies the registry and calls TimeOutCheck on
 * every socket, then removes those that return true. Dispose stops and releases the timer once the
 * registry is empty, then raises DisconnectEvent. The protected *Void helpers raise the matching
 * event only when it has subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using System.Timers;

namespace JaltenixSockets
{
    public class Socket
    {
        /// <summary>
        /// Shared by every instance. It is created by the first contruct call and torn down in
        /// Dispose when CurrentSocketsList is empty.
        /// </summary>
        protected static System.Timers.Timer validator = null;

        public enum SocketType
        {
            UDP, TCP
        }

        public delegate void NewIncommingClient(IPEndPoint From, Socket source);
        public event NewIncommingClient NewIncommingClientEvent;

        public delegate void Disconnected(Socket client, bool byTimeout, bool byError);
        public event Disconnected DisconnectEvent;

        public delegate void DatasReceived(byte[] Message, IPEndPoint From, Socket source);
        public event DatasReceived DatasReceivedEvent;

        public delegate void DisconnectClient(IPEndPoint From, Socket source);
        public event DisconnectClient DisconnectClientEvent;

        public delegate void ConnectedToHost(IPEndPoint Host, Socket source);
        public event ConnectedToHost ConnectedToHostEvent;

        /// <summary>
        /// Each instance gets a fresh GUID string, and Equals compares instances by this value.
        /// </summary>
        public String UniqueID = System.Guid.NewGuid().ToString();

        /// <summary>
        /// UTC time of the last receive. Subclasses compare it with timeout, which is in minutes.
        /// </summary>
        protected DateTime lastactivity = DateTime.UtcNow;
        protected double timeout = 4;

        /// <summary>
        /// Holds the registered sockets, and is also the lock that guards both this list and the
        /// creation or removal of validator.
        /// </summary>
        public static List<Socket> CurrentSocketsList = new List<Socket>();

        public SocketType TypeOfSocket;

        public virtual int Port
        {
            get
            {
                return -1;
            }
        }
        public virtual string IP
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Returning true tells validator_Elapsed to drop this socket from the registry. The base
        /// class never expires.
        /// </summary>
        public virtual bool TimeOutCheck()
        {
            return false;
        }

        protected virtual void ConnectedToHostVoid(IPEndPoint from, Socket source)
        {
            if (ConnectedToHostEvent != null)
                ConnectedToHostEvent(from, source);
        }
        protected virtual void DisconnectClientVoid(IPEndPoint from, Socket source)
        {
            if (DisconnectClientEvent != null)
                DisconnectClientEvent(from, source);
        }
        protected virtual void NewIncommingClientVoid(IPEndPoint from, Socket source)
        {
            if (NewIncommingClientEvent != null)
                NewIncommingClientEvent(from, source);
        }
        protected virtual void DataReceivedVoid(byte[] Message, IPEndPoint from, Socket source)
        {
            if (DatasReceivedEvent != null)
                DatasReceivedEvent(Message, from, source);
        }
        /// <summary>
        /// Does not remove this instance from CurrentSocketsList. Entries leave the list only in
        /// validator_Elapsed, after their TimeOutCheck returns true.
        /// </summary>
        public virtual void Dispose(bool byTimeout, bool byError)
        {
            lock (CurrentSocketsList)
            {
                if (CurrentSocketsList.Count == 0 && validator != null)
                {
                    validator.Stop();
                    validator.Dispose();
                    validator = null;
                }
            }
            if (DisconnectEvent != null)
                DisconnectEvent(this, byTimeout, byError);



        }

        /// <summary>
        /// Must run once per instance so that the instance is registered and checked by the timer.
        /// </summary>
        protected virtual void contruct(double itimeout)
        {
            timeout = itimeout;
            lock (CurrentSocketsList)
            {
                if (validator == null)
                {
                    validator = new System.Timers.Timer(1000);
                    validator.Elapsed += new System.Timers.ElapsedEventHandler(validator_Elapsed);
                    validator.Start();
                }
                CurrentSocketsList.Add(this);
            }
        }

        /// <summary>
        /// Works on a snapshot taken under the lock, so TimeOutCheck and its event handlers run
        /// without holding CurrentSocketsList. Each removal takes the lock again on its own.
        /// </summary>
        void validator_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
          
                List<Socket> sockets;
                lock (CurrentSocketsList)
                    sockets = CurrentSocketsList.ToList();
                sockets.FindAll((d) => d.TimeOutCheck()).ForEach((d) => { lock (CurrentSocketsList) CurrentSocketsList.Remove(d); });
 
        }
        /// <summary>
        /// Casts obj to Socket and compares UniqueID values.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((Socket)obj).UniqueID == UniqueID;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
