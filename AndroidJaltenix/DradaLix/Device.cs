using System;
using System.Collections.Generic;
using System.Linq;

namespace DradaLix
{
    public class Devices
    {
        static List<Device> m_list = new List<Device>();
        public delegate void DeviceRemoved(string CommonID);
        public delegate void DeviceAdded(Device DeviceAdded);
        static DateTime lastclear = DateTime.MinValue;

        public static event Devices.DeviceAdded DeviceAddedEvent;
        public static event Devices.DeviceRemoved DeviceRemovedEvent;

        public static void AddDevice(Device toadd)
        {
            if (DateTime.UtcNow.Subtract(lastclear).TotalSeconds < 15) { return; }
            lock (m_list)
            {
                m_list.RemoveAll(t => t == null || t.CommonID == toadd.CommonID);
                m_list.Add(toadd);
            }
            toadd.DisposingEvent += (Device DeviceRemoved) =>
                                    { 
                                        lock (m_list) { m_list.Remove(DeviceRemoved); }
                                        if (DeviceRemovedEvent != null && GetDevice(DeviceRemoved.CommonID) == null) { DeviceRemovedEvent(DeviceRemoved.CommonID); }
                                    };
            if (DeviceAddedEvent != null) { DeviceAddedEvent(toadd); }
        }

        public static void PermutateDevice(Device Source, Device Permutation)
        {
            lock (m_list)
            {
                m_list.RemoveAll(r => r == null || r.CommonID == Source.CommonID);
                m_list.Add(Permutation);
            }
            Permutation.DisposingEvent += (Device DeviceRemoved) =>
                                    { 
                                        lock (m_list) { m_list.Remove(DeviceRemoved); }
                                        if (DeviceRemovedEvent != null && GetDevice(DeviceRemoved.CommonID) == null) { DeviceRemovedEvent(DeviceRemoved.CommonID); }
                                    };
        }

        public static List<Device> GetList() { return m_list; }

        public static void ClearList() 
        {
            lastclear = DateTime.UtcNow;
            lock (m_list) { m_list.Clear(); }
        }

        public static Device GetDevice(string CommonID)
        {
            lock (m_list) { return m_list.Find(d => d.CommonID == CommonID); }
        }
    }

    public class Device
    {
        public string CommonID = "";
        public bool BroadcasterNode = false;
        protected List<Client> m_clients = new List<Client>();
        protected DateTime m_lastactivity = DateTime.UtcNow;
        protected string m_buffer = "";
        public delegate void Disposing(Device DeviceRemoved);
        public event Device.Disposing DisposingEvent;

        public void RemoveServerClient() { m_clients.RemoveAll(da => da.isFromServer); }

        bool Disposed = false;

        public void Dispose()
        {
            if (Disposed) { return; }
            Disposed = true;
            m_clients.Clear();
            if (DisposingEvent != null) { DisposingEvent(this); }
        }

        public Client Fclient
        {
            get
            {
                new List<Client>(m_clients).ForEach(da => { if (da == null || !da.isAlive()) { m_clients.Remove(da); } });
                if (m_clients.Exists(da => !da.isFromServer && da.isAlive())) { return m_clients.Find(da => !da.isFromServer && da.isAlive()); }
                else if (m_clients.Exists(da => da.isAlive())) { return m_clients.Find(da => da.isAlive()); }
                Dispose();
                return null;
            }
        }

        protected Device() { }
        public Device(Client source, string id)
        {
            Console.WriteLine("New Device Found : " + id + " is from server : " + source.isFromServer.ToString());
            this.CommonID = id;
            this.m_clients.Add(source);
            source.DisposedEvent += delegate () { m_clients.Remove(source); if (Fclient == null) { this.Dispose(); } };

        }

        public void Add_Datas(string datas, Client source)
        {
            if (!m_clients.Exists(r => r.isLinkTo(source.IP,source.Port,source.Typer)))
            {
                this.m_clients.Add(source);
                source.DisposedEvent += delegate () { m_clients.Remove(source); if (Fclient == null) { this.Dispose(); } };
            }
            this.m_buffer += datas;
            this.TreatData();
        }

        public virtual void TreatData() { }
    }

}
