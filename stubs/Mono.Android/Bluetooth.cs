// Stand-in for the Android platform (Mono.Android): Android.Bluetooth over loopback TCP. The phone's settings
// (PhoneHost.Geraete) name each device and the loopback port where its probe stand-in listens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Android.Bluetooth
{
    public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13 }
    public enum ScanMode { None = 20, Connectable = 21, ConnectableDiscoverable = 23 }
    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        static readonly BluetoothAdapter adapter = new BluetoothAdapter();

        public static BluetoothAdapter DefaultAdapter { get { return adapter; } }

        /// <summary>
        /// These always report an enabled adapter in this stub, and Enable changes nothing, unlike
        /// Android, where they follow the radio.
        /// </summary>
        public bool IsEnabled { get { return true; } }
        public State State { get { return State.On; } }
        public ScanMode ScanMode { get { return ScanMode.ConnectableDiscoverable; } }
        public bool IsDiscovering { get; private set; }
        public bool Enable() { return true; }

        public ICollection<BluetoothDevice> BondedDevices
        {
            get { return PhoneHost.Geraete.FindAll(g => g.Gekoppelt).ConvertAll(g => new BluetoothDevice(g)); }
        }

        public BluetoothDevice GetRemoteDevice(string address)
        {
            var g = PhoneHost.Geraete.Find(d => string.Equals(d.Adresse, address, StringComparison.OrdinalIgnoreCase));
            // Any string gives a device here, and an unknown one's Connect throws; Android's
            // GetRemoteDevice throws at once for a malformed address.
            return new BluetoothDevice(g ?? new PhoneHost.Geraet { Name = address, Adresse = address, Port = -1 });
        }

        public static bool CheckBluetoothAddress(string address)
        {
            return address != null && System.Text.RegularExpressions.Regex.IsMatch(address, "^[0-9A-F]{2}(:[0-9A-F]{2}){5}$");
        }

        public bool StartDiscovery()
        {
            IsDiscovering = true;
            PhoneHost.AufUiThreadSpaeter(() =>
            {
                foreach (var g in PhoneHost.Geraete)
                {
                    var i = new Android.Content.Intent(BluetoothDevice.ActionFound);
                    i.Extras[BluetoothDevice.ExtraDevice] = new BluetoothDevice(g);
                    PhoneHost.Senden(i);
                }
                IsDiscovering = false;
                PhoneHost.Senden(new Android.Content.Intent(ActionDiscoveryFinished));
            });
            return true;
        }

        public bool CancelDiscovery()
        {
            IsDiscovering = false;
            return true;
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        readonly PhoneHost.Geraet geraet;

        internal BluetoothDevice(PhoneHost.Geraet geraet) { this.geraet = geraet; }

        public string Name { get { return geraet.Name; } }
        public string Address { get { return geraet.Adresse; } }
        public Bond BondState { get { return geraet.Gekoppelt ? Bond.Bonded : Bond.None; } }

        /// <summary>
        /// The UUID is ignored in this stub.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) { return new BluetoothSocket(geraet); }
    }

    public sealed class BluetoothSocket : Java.Lang.Object
    {
        readonly PhoneHost.Geraet geraet;
        TcpClient tcp;

        internal BluetoothSocket(PhoneHost.Geraet geraet) { this.geraet = geraet; }

        public Stream InputStream { get { return tcp.GetStream(); } }
        public Stream OutputStream { get { return tcp.GetStream(); } }

        public void Connect()
        {
            if (geraet.Port <= 0)
                throw new Java.IO.IOException("read failed, socket might closed or timeout");
            try
            {
                tcp = new TcpClient();
                tcp.Connect(System.Net.IPAddress.Loopback, geraet.Port);
            }
            catch (SocketException e)
            {
                throw new Java.IO.IOException(e.Message);
            }
        }

        public void Close()
        {
            if (tcp != null) tcp.Close();
        }
    }
}

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly string text;
        UUID(string text) { this.text = text; }
        public static UUID FromString(string uuid) { return new UUID(Guid.Parse(uuid).ToString()); }
        public override string ToString() { return text; }
    }
}

namespace Java.IO
{
    // wie in Mono.Android: eine Java-Ausnahme, keine System.IO.IOException
    public class IOException : Exception
    {
        public IOException(string message) : base(message) { }
    }
}
