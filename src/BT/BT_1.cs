/*
 * Keeps one RFCOMM serial link to a Bluetooth device and reports what happens on it through two
 * events raised on the UI thread. Connect closes any current socket and hands the address to a
 * background thread. That thread connects, publishes the socket, then stays in a read loop that
 * passes each received chunk on as a READ event until the stream ends or fails. Every close bumps
 * a connection number under a lock, so an attempt that finishes after a newer Connect or a
 * disconnect throws its socket away instead of installing it. send_daten writes to whatever socket
 * is current, and only the read loop reports a lost link.
 */
using System;
using System.IO;
using System.Threading;

using Android.App;
using Android.Bluetooth;
using Android.Content;

namespace BT
{
    /// <summary>
    /// Bluetooth-Verbindung zur Sonde (serielle Schnittstelle, RFCOMM). Empfangene Bytes und
    /// Zustandsaenderungen werden auf dem UI-Thread gemeldet.
    /// </summary>
    public class BT_1
    {
        /// <summary>
        /// The well-known Serial Port Profile service UUID, used to open an RFCOMM channel to the
        /// device's serial service.
        /// </summary>
        static readonly Java.Util.UUID SPP_UUID = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        public string connectedDeviceAddresse;
        public string connectedDeviceName;
        public BluetoothAdapter btService = null;
        /// <summary>
        /// Connect sets CONNECTING, then the connect thread sets CONNECTED or OPEN_ERROR; the read
        /// loop sets DISCONNECTED when the link drops, and disconnect sets NONE.
        /// </summary>
        public BT_USB_State state = BT_USB_State.NONE;

        public event BT_USB_EventHandler BT_Event;
        public event SondeEventHandler sondeEvent;

        BluetoothSocket socket = null;
        int verbindungsNr = 0;      // disconnect und ein neuer Connect machen einen noch laufenden Verbindungsaufbau ungueltig
        readonly object sendeSperre = new object();
        /// <summary>
        /// Held while verbindungsNr and socket change together, so the staleness check in verbinden
        /// and the swap in schliessen cannot interleave.
        /// </summary>
        readonly object verbindungsSperre = new object();

        public bool Verbunden
        {
            get { return state == BT_USB_State.CONNECTED; }
        }

        public BT_1()
        {
        }

        public void Init()
        {
            btService = BluetoothAdapter.DefaultAdapter;
        }

        /// <summary>
        /// Starts a connection without blocking the caller: schliessen first ends any current
        /// reader and advances verbindungsNr, and the new thread remembers the value after that
        /// increment. Example: with verbindungsNr at 3, schliessen makes it 4 and the thread gets
        /// 4; a disconnect before the socket connects makes it 5, so the thread sees 4 != 5 and
        /// drops its socket.
        /// </summary>
        public void Connect(string address)
        {
            if (btService == null)
                Init();
            schliessen();

            state = BT_USB_State.CONNECTING;
            melden(SondeEvents.SondeConnecting);

            int nr = verbindungsNr;
            Thread t = new Thread(() => verbinden(address, nr));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Runs on the thread started by Connect; the blocking s.Connect happens outside
        /// verbindungsSperre, so a disconnect is never held up by a slow connect.
        /// </summary>
        void verbinden(string address, int nr)
        {
            BluetoothSocket s = null;
            try
            {
                BluetoothDevice device = btService.GetRemoteDevice(address);
                // Stops any running device search before connecting.
                btService.CancelDiscovery();
                s = device.CreateRfcommSocketToServiceRecord(SPP_UUID);
                s.Connect();

                lock (verbindungsSperre)
                {
                    // A newer Connect or a disconnect happened while this attempt was connecting,
                    // so its socket is closed and nothing is reported; the newer call does its own
                    // reporting.
                    if (nr != verbindungsNr)
                    {
                        s.Close();
                        return;
                    }
                    socket = s;
                    connectedDeviceAddresse = address;
                    connectedDeviceName = device.Name;
                    state = BT_USB_State.CONNECTED;
                    melden(SondeEvents.SondeConnected);
                }
            }
            catch (Exception)
            {
                // A failure of an outdated attempt stays silent so it cannot overwrite the state
                // set by the newer call.
                if (nr != verbindungsNr)
                    return;
                state = BT_USB_State.OPEN_ERROR;
                melden(SondeEvents.OpenError);
                return;
            }
            // lesen runs on this same thread and returns only when the link ends, so the thread
            // lives as long as the connection.
            lesen(s);
        }

        /// <summary>
        /// Loops on blocking reads. A read of 0 or less (end of stream) ends the loop, and so does
        /// an exception, for example because schliessen closed the socket.
        /// </summary>
        void lesen(BluetoothSocket s)
        {
            byte[] puffer = new byte[1024];
            try
            {
                Stream ein = s.InputStream;
                int n;
                while ((n = ein.Read(puffer, 0, puffer.Length)) > 0)
                {
                    // Each chunk gets its own array because puffer is refilled by the next Read
                    // before the queued UI action runs; with 300 bytes read, daten holds exactly
                    // those 300.
                    byte[] daten = new byte[n];
                    Array.Copy(puffer, daten, n);
                    aufUiThread(() =>
                    {
                        if (BT_Event != null)
                            BT_Event(this, new BT_USB_EventArgs(BT_Events.READ, daten));
                    });
                }
            }
            catch (Exception)
            {
            }

            // Verbindung verloren (nicht durch disconnect beendet)
            if (socket == s)
            {
                // schliessen has already swapped socket out on a deliberate close, so only a lost
                // link gets here; clearing the field first makes send_daten stop writing to this
                // socket.
                socket = null;
                s.Close();
                state = BT_USB_State.DISCONNECTED;
                melden(SondeEvents.SondeDisconnected);
            }
        }

        /// <summary>
        /// Reports SondeDisconnected even when nothing was connected or a connect was still
        /// pending; the final state is NONE, unlike DISCONNECTED for a lost link.
        /// </summary>
        public void disconnect()
        {
            schliessen();
            state = BT_USB_State.NONE;
            melden(SondeEvents.SondeDisconnected);
        }

        /// <summary>
        /// Increments verbindungsNr even when no socket is open, which is what invalidates a
        /// connect still in progress. The close itself happens outside the lock and makes the
        /// reader's blocking Read return or throw.
        /// </summary>
        void schliessen()
        {
            BluetoothSocket s;
            lock (verbindungsSperre)
            {
                verbindungsNr++;
                s = socket;
                socket = null;
            }
            if (s != null)
                s.Close();
        }

        public void send_daten(byte[] daten)
        {
            // The field is read once so a concurrent schliessen cannot set it to null between the
            // check and the write; with no socket the bytes are dropped silently.
            BluetoothSocket s = socket;
            if (s == null)
                return;
            try
            {
                // Serialises writes from different threads so two messages never interleave on the
                // stream.
                lock (sendeSperre)
                {
                    s.OutputStream.Write(daten, 0, daten.Length);
                    s.OutputStream.Flush();
                }
            }
            catch (Exception)
            {
                // der Lese-Thread meldet den Verbindungsverlust
            }
        }

        public void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case 1:         // Sonde aus der Geraeteliste gewaehlt
                    if (resultCode == Result.Ok && data != null)
                    {
                        // The extra is expected to hold the device name at index 0 and the address
                        // at index 1; both go into the configuration before connecting.
                        string[] item = data.GetStringArrayExtra(A550.DeviceListActivity.EXTRA_DEVICE_ADDRESS);
                        A550.S_Activity.konfig_A600.btSondenName = connectedDeviceName = item[0];
                        A550.S_Activity.konfig_A600.btSondenAddresse = connectedDeviceAddresse = item[1];
                        Connect(item[1]);
                    }
                    break;
                case 2:         // Bluetooth eingeschaltet
                    if (resultCode == Result.Ok)
                        Init();
                    break;
            }
        }

        /// <summary>
        /// The null check runs on the UI thread when the action executes, so only handlers attached
        /// by then receive the event.
        /// </summary>
        void melden(SondeEvents ereignis)
        {
            aufUiThread(() =>
            {
                if (sondeEvent != null)
                    sondeEvent(this, new SondeEventArgs(ereignis));
            });
        }

        void aufUiThread(Action action)
        {
            // A550.Konfiguration.s_activity must be set before any connect or read, as every event
            // goes through it.
            A550.Konfiguration.s_activity.RunOnUiThread(action);
        }
    }
}
