/*
 * Runs the app's main screen, which ties a Bluetooth measuring probe, a web service and a set of
 * screen-state objects together. The first creation in a process builds the configuration, the
 * Bluetooth link, the probe, the web service, the file writer and one shared timer, and stores
 * them on the static konfig_A600. Later instances, such as those created after a rotation, reuse
 * those objects and only attach their own handlers. Probe events are posted to the UI thread, and
 * after a connect they decide which screen state comes next. setZustand swaps the active state
 * object and sends each timer tick to that state's timerTickAction.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Content = Android.Content;

using Debug = System.Diagnostics.Debug;
using Uri = Android.Net.Uri;
using File = Java.IO.File;
using Environment = Android.OS.Environment;

using A550;
using Android.Bluetooth;
using Android.Graphics;
using System.IO;
using Android.Graphics.Drawables;
using Android.Preferences;
using Android.Telephony;
using Android.Content.Res;

namespace A550
{	
    [Activity (Label = "A 550 App DE", MainLauncher = true, Icon = "@drawable/a550_512px_messapp",    //icon und logo
		Theme="@android:style/Theme.NoTitleBar.Fullscreen",          //kein application Titel, direkt Start, Hauptfenster FullScreen
        WindowSoftInputMode=SoftInput.StateHidden)]
    public class S_Activity : Activity
    {
        public readonly string str_VersonsNr = " 1.12";																													 
		/// <summary>
		/// bt is the raw Bluetooth link; sonde is the probe object built on top of it, and OnCreate
		/// sets sonde.Bt1 to that same link.
		/// </summary>
		public BT.BT_1 bt = null;
        public BT.GA_550 sonde = null;
        private BluetoothAdapter adap = BluetoothAdapter.DefaultAdapter;
        public TextManager textMan;
		/// <summary>
		/// Static, so it outlives a single activity instance; OnCreate builds the shared objects
		/// while it is null and reuses them from it otherwise.
		/// </summary>
		public static Konfiguration konfig_A600 = null;
        /// <summary>
        /// Set by connect(), copied into bringToFront_from_WebInterface by bringToFront, and
        /// cleared in timerTickAction once a data transfer has finished.
        /// </summary>
        internal static bool connecting_from_WebInterface = false;
		internal static bool bringToFront_from_WebInterface = false;
		/// <summary>
		/// When set, connect_2phase skips the device picker one time for a missing stored probe and
		/// then clears the flag.
		/// </summary>
		public static bool set_in_Hintergrund = false;
		/// <summary>
		/// Counts ticks of timer_BT_connect while the code waits for the adapter to switch on;
		/// polling stops at 500.
		/// </summary>
		private int timer_BT_connect_count = 0;

		/// <summary>
		/// Assigned in OnCreate, and the display properties below read it, so they need at least
		/// one OnCreate first.
		/// </summary>
		public static Display display;
		/// <summary>
		/// Rotation at the last OnCreate; OnDestroy compares against it to tell a rotation from a
		/// real shutdown.
		/// </summary>
		public static SurfaceOrientation display_orient;

        internal WebService webService = null;
        internal Fertl fertl = null;

        /// <summary>
        /// The same instance is kept on konfig_A600, so every activity instance drives one timer;
        /// each instance adds its own timer_Tick in OnCreate and removes it in OnDestroy.
        /// </summary>
        public Timer timer;
        private Timer timer_BT_connect;
        /// <summary>
        /// Called on every tick through timerTickAction_pr; setZustand points it at the active
        /// state's timerTickAction, or leaves it null on the start screen.
        /// </summary>
        public static EventHandler timerDelegate;
        /// <summary>
        /// Posted to the UI thread on each tick; it is created once and shared through konfig_A600.
        /// </summary>
        private Action timerAction;

        /// <summary>
        /// True from OnResume until OnPause; bringToFront and bringToHide act only according to
        /// this flag.
        /// </summary>
        public bool isForne;
        private string btSondenName_old;

        public static int displayHeight
        {
            // The size comes from GetRectSize, so it follows the current rotation rather than the
            // metrics read in OnCreate.
            get
            {
                var size = new Android.Graphics.Rect();
                display.GetRectSize(size);
                return size.Height();
            }
        }
        public static int displayWidth
        {
            get
            {
                var size = new Android.Graphics.Rect();
                display.GetRectSize(size);
                return size.Width();
            }
        }
        public static bool Landscape_Mod
        {
            // A square display, where width equals height, reports false.
            get
            {
                var size = new Android.Graphics.Rect();
                display.GetRectSize(size);
                return (size.Width() > size.Height());
            }
        }

        private static int instantCount_pr = 0;
        /// <summary>
        /// Raised in OnCreate and lowered in OnDestroy, so it counts instances that were created
        /// and not yet destroyed.
        /// </summary>
        public static int instantCount
        {
            get
            {
                return instantCount_pr;
            }
            private set
            {
                instantCount_pr = value;
            }
        }

        public static bool pause = false;

        /// <summary>
        /// Local copy of Konfiguration.singleStart, refreshed in timerTickAction whenever Cmp
        /// reports a difference.
        /// </summary>
        private ZIV_Daten.SingleStart singleStart = null;
        internal static BT.SondeEvents BT_State = BT.SondeEvents.None;
        
        public string ApplicationPath;

        /// <summary>
        /// Static, so the requested state survives recreation; OnResume applies it again through
        /// setZustand.
        /// </summary>
        private static Zustand act_zustand = Zustand.START;
        /// <summary>
        /// The state object that currently owns the screen; Finish and Zustand.ACTIVATE forward to
        /// it.
        /// </summary>
        private Interface_Z i_zustand = null;

        internal zStartA550 z_start = null;
        internal zInstrument z_instrument = null;
        internal zEinzelmessung z_einzelmessung = null;
        /// <summary>
        /// z_messung and z_diagramm are static, so a new instance reuses them, and setZustand
        /// rebinds their s_activity to that instance.
        /// </summary>
        internal static zMessung z_messung = null;
        internal static zDiagramm z_diagramm = null;
        internal zAnleitung z_anleitung = null;
        
        public event EventHandler eventEinzellmessung_beendet;

        // Activity-Entry:

        protected override void OnCreate(Bundle bundle)
        {
            instantCount++;
            base.OnCreate(bundle);
            Konfiguration.s_activity = this;

            var windowManager = this.GetSystemService(Context.WindowService).JavaCast<Android.Views.IWindowManager>();
            display = windowManager.DefaultDisplay;

            Android.Util.DisplayMetrics displayM = new Android.Util.DisplayMetrics();
            display.GetMetrics(displayM);
            int height_pxl = displayM.HeightPixels;
            int width_pxl = displayM.WidthPixels;
            display_orient = display.Rotation;

            // First creation in this process: build every shared object and park it on konfig_A600
            // for later instances.
            if (konfig_A600 == null)
            {
                ApplicationPath = Application.FilesDir.AbsolutePath;
                konfig_A600 = new Konfiguration(ApplicationPath);
                textMan = konfig_A600.textMan;
                btSondenName_old = konfig_A600.btSondenName;

                bt = new BT.BT_1();
                bt.connectedDeviceAddresse = konfig_A600.btSondenAddresse;
                bt.connectedDeviceName = konfig_A600.btSondenName;

                sonde = new BT.GA_550();
                sonde.Bt1 = bt;
                sonde.ziv_Daten = new ZIV_Daten();
                konfig_A600.sonde = sonde;
                // One Action is stored both on konfig_A600 and in the field that the event
                // overload of sondeEventHandler posts to the UI thread.
                konfig_A600.sondeEventHandler_action = sondeEventHandler_action = new Action(sondeEventHandler);
                // OnDestroy removes this subscription with a newly built delegate, which matches
                // because delegate equality compares target and method.
                sonde.Bt1.sondeEvent += new BT.SondeEventHandler(sondeEventHandler);
                
                webService = konfig_A600.webService = new WebService(this);
                fertl = konfig_A600.fertl = new Fertl(this);

                konfig_A600.timerAction = timerAction = new Action(timerTickAction_pr);
                timer = konfig_A600.timer = new Timer();
                // setZustand sets the interval again each time it switches state.
                timer.Interval = 100;
                timer.Tick += new EventHandler(timer_Tick);
            }
            else
            {
                // Recreated instance: take the shared objects from konfig_A600 and attach this
                // instance's handlers. The web service is rebuilt only if the last OnDestroy
                // released it.
                sonde = konfig_A600.sonde;
                konfig_A600.sondeEventHandler_action = sondeEventHandler_action = new Action(sondeEventHandler);
                bt = sonde.Bt1;
                sonde.Bt1.sondeEvent += new BT.SondeEventHandler(sondeEventHandler);

                fertl = konfig_A600.fertl;
                webService = konfig_A600.webService ?? (konfig_A600.webService = new WebService(this));
                timerAction = konfig_A600.timerAction;
                timer = konfig_A600.timer;
                timer.Tick += new EventHandler(timer_Tick);
            }

			// lucidaConsole serves as the marker that all four typefaces are loaded, so they are
			// created once per process.
			if (Fonts.lucidaConsole == null)
			{
				Fonts.Helvetica = Typeface.CreateFromAsset(Assets, "Fonts/Helvetica_LT_97_Black_Condensed_LTe50928.ttf");
				Fonts.lucidaConsole = Typeface.CreateFromAsset(Assets, "Fonts/lucon.ttf");
				Fonts.OpenSans_CondBold = Typeface.CreateFromAsset(Assets, "Fonts/OpenSans-CondBold.ttf");
				Fonts.OpenSans_Bold = Typeface.CreateFromAsset(Assets, "Fonts/OpenSans-Bold.ttf");
			}

			// Runs on every creation, also when the web service was reused.
			webService.startWebservice();
        }

        /// <summary>
        /// Lists files and subdirectories two levels below the app data directory and below
        /// external storage, and keeps the results only in locals.
        /// </summary>
        private void DirTest()
        {
            string[] dirs = new string[3];

            dirs[0] = Application.ApplicationInfo.DataDir; // root dir
            // The second and third slots hold the same path, so the loop walks external storage
            // twice.
            dirs[1] = dirs[2] = Environment.ExternalStorageDirectory.AbsolutePath;

            for (int j = 0; j < dirs.Length; j++)
            {
                if (Directory.Exists(dirs[j]))
                {
                    string[] files_dir = Directory.GetFiles(dirs[j]);
                    string[] dirs_dir = Directory.GetDirectories(dirs[j]);

                    for (int i = 0; i < dirs_dir.Length; i++)
                    {
                        string[] files_dir1 = Directory.GetFiles(dirs_dir[i]);
                        string[] dirs_dir1 = Directory.GetDirectories(dirs_dir[i]);

                        for (int k = 0; k < dirs_dir1.Length; k++)
                        {
                            string[] files_dir12 = Directory.GetFiles(dirs_dir1[k]);
                            string[] dirs_dir12 = Directory.GetDirectories(dirs_dir1[k]);
                        }
                    }
                }
            }

            string _path = Environment.GetExternalStoragePublicDirectory("*").AbsolutePath;
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }
        protected override void OnStart()
        {
            base.OnStart();
        }
        protected override void OnResume()
        {
            isForne = true;
            base.OnResume();

            // Bluetooth is initialised here only while bt.btService is still null.
            if (bt.btService == null)
                bt.Init();
            // Applies the saved state again, which builds or reactivates its screen and restarts
            // the timer.
            setZustand(act_zustand);
        }
        protected override void OnPause()
        {
            isForne = false;
            base.OnPause();
        }
        protected override void OnStop()
        {
            base.OnStop();
        }
        public override void Finish()
        {
            // The activity closes only from START; in any other state the current state object is
            // asked to return to its previous state.
            if (act_zustand == Zustand.START)
                base.Finish();
            else
                i_zustand.setZustandVorheriges();
        }
        protected override void OnDestroy()
        {
            instantCount--;
            // A destroy with the same rotation as at creation counts as the final shutdown. After
            // a rotation the next instance reuses the timer and the web service, so they are left
            // running.
            bool timer_andere_Activity_aktiv = display.Rotation == display_orient;
            timer.Tick -= new EventHandler(timer_Tick);
            sonde.Bt1.sondeEvent -= new BT.SondeEventHandler(sondeEventHandler);

            //wenn es die letzte Actvity war
            if (timer_andere_Activity_aktiv)
            {
                // Shutdown only: drop the probe link, stop the shared timer and release the web
                // service so that the next OnCreate builds a new one.
                if (sonde.Bt1.Verbunden) disconnect(); //beenden die Verbindung
                
                timer.Enabled = false;
                webService.Dispose();
                webService = konfig_A600.webService = null;
            }

            if (z_start != null)
            {
                z_start.Dispose();
                z_start = null;
            }

            // The configuration is written on every destroy, rotations included.
            konfig_A600.writeKonfiguration();
            base.OnDestroy();
        }
        private void activate()
        {
        }
        private void initialize()
        {
        }
        internal void deactivate()
        {
        }

        // BT SERVICE            
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            int i;

            switch (requestCode)
            {
                // Request 1 is the device picker started by select(); an OK result moves the link
                // to CONNECTING before bt handles the result.
                case 1:
                    if (resultCode == Result.Ok)
                        sonde.Bt1.state = BT.BT_USB_State.CONNECTING;
                    else
                        sonde.Bt1.state = BT.BT_USB_State.NONE;
                    bt.OnActivityResult(requestCode, resultCode, data);
                    break;
                case 2:
                    bt.OnActivityResult(requestCode, resultCode, data);
                    break;
                case (int)eAction_Activity.select_mrw:
                    if (data != null)
                    {
                        // Yields -1 when the extra is missing; the value is passed to the diagram
                        // unchecked.
                        i = data.GetIntExtra("NeueAdresse", -1);
                        if (z_diagramm != null)
                            z_diagramm.setParameterIndex(i);
                    }
                    break;
                case (int)eAction_Activity.create_copy:
                    if (data != null)
                    {
                        i = data.GetIntExtra("Speicherplatz", -1);
                        // Only places 0 to 9 are accepted and stored one slot higher. For example,
                        // Speicherplatz 0 fills copyStack[1] and 9 fills copyStack[10], while the
                        // -1 of a missing extra is ignored.
                        if (i >= 0 && i < 10)
                            Log_mrw.copyStack[(i + 1)] = Log_mrw.wert;
                    }
                    break;
                case (int)eAction_Activity.saveFormat:
                    // Runs only for a pending save request confirmed with OK, and the flag is
                    // cleared first so the request is handled once. The image comes from whichever
                    // screen is active, and the last argument is true only for the diagram.
                    if (konfig_A600.b_saveSendMesswerte && resultCode == Result.Ok)
                    {
                        konfig_A600.b_saveSendMesswerte = false;
                        if (i_zustand == z_messung)
                            Log_mrw.save_as_CSV_and_send(this, z_messung.layout.DrawingCache, sonde.ziv_Daten, false);
                        else if (i_zustand == z_diagramm)
                            Log_mrw.save_as_CSV_and_send(this, z_diagramm.layout.DrawingCache, sonde.ziv_Daten, true);
                    }
                    break;
            }
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            // Each tick is moved to the UI thread, where timerTickAction_pr calls whatever
            // timerDelegate holds at that moment.
            RunOnUiThread(timerAction);
        }
        private void timerTickAction_pr()
        {
            if (timerDelegate != null)
                timerDelegate(timer, EventArgs.Empty);
        }
        public void timerTickAction(object sender, EventArgs e)
        {
            // Cmp decides whether the shared request differs from the local copy; only then is a
            // new copy made.
            if (!Konfiguration.singleStart.Cmp(singleStart))
                singleStart = new ZIV_Daten.SingleStart(Konfiguration.singleStart);

            if (Konfiguration.externAufruf_in_Vordergrund && Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Start)
                setZustand(Zustand.EINZELMESSUNG);

            // Until the probe reports that the transfer has started, a query is sent on every
            // tick.
            if (!sonde.ziv_Daten.b_datentransfer_gestartet)
                sonde.send_einzelmessung_abfrage();
            else if (sonde.ziv_Daten.b_datentransfer_beendtet)
            {
                // The flag is reset before reading, so each finished transfer is read only once.
                sonde.ziv_Daten.b_datentransfer_beendtet = false;
                read_data();
                connecting_from_WebInterface = false;
                Konfiguration.bT_Datentransfer = BT_Datentransfer.OnlineMessung;
            }
        }
        internal void read_data()
        {
            // An empty customer is created when none exists, so the Fireplace read below has an
            // object to read from.
            if (sonde.ziv_Daten.customer_act == null)
                sonde.ziv_Daten.customer_act = new ZIV_Daten.CustomerType();
            ZIV_Daten.FireplaceType fireplace = sonde.ziv_Daten.customer_act.Fireplace;

            StringBuilder string_Builder = new StringBuilder();

            if (sonde.ziv_Daten.instrument != null)
                string_Builder.Append(sonde.ziv_Daten.instrument.getText());
            if (fireplace != null)
            {
                if (fireplace.Fuel != null)
                    string_Builder.Append(fireplace.Fuel.getText_BS());

                if (fireplace.Fuel != null)
                {
                    ZIV.AggregateType AGGR = fireplace.Fuel.Aggregate;
                    // Oil and gas results are added only for gas or liquid fuel; solid results are
                    // added whenever they are present.
                    if (fireplace.OilGasMeasurement != null && (AGGR == ZIV.AggregateType.AGGR_GAS || AGGR == ZIV.AggregateType.AGGR_LIQUID))
                        string_Builder.Append(fireplace.OilGasMeasurement.getText_BS());
                    if (fireplace.SolidMeasurement != null)
                        string_Builder.Append(fireplace.SolidMeasurement.getText_BS());
                }
                if (fireplace.HeatingCheck != null)
                    string_Builder.Append(fireplace.HeatingCheck.getText_BS());

                // The completion flag, the file write and the event happen only when a fireplace
                // exists.
                sonde.ziv_Daten.b_einzelmessung_beendtet = true;

				if (!String.IsNullOrEmpty(Konfiguration.writeDirectoryFertl))
				{
					// The path is taken and cleared before writing, so one request gives one file;
					// an existing file at that path is deleted first.
					string filename = Konfiguration.writeDirectoryFertl;
					Konfiguration.writeDirectoryFertl = string.Empty;

					if (System.IO.File.Exists(filename))
						System.IO.File.Delete(filename);

					sonde.ziv_Daten.getSingleResult().Save(filename);
					fertl.startFertl(filename);
				}

				if (eventEinzellmessung_beendet != null)
                    eventEinzellmessung_beendet(this, EventArgs.Empty);
            }
        }

        public void bringToFront()
        {
            // Does nothing while in the foreground; otherwise the activity class is relaunched
            // with NewTask and SingleTop, and a web-triggered connection is recorded.
            if (isForne)
                return;

            bringToFront_from_WebInterface = connecting_from_WebInterface;

            var context = this.ApplicationContext;
            var intent = new Intent(context, this.Class);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.SingleTop);
            context.StartActivity(intent);
        }
        public void bringToHide()
        {
            bringToFront_from_WebInterface = false;
            // The whole task goes to the back only while the activity is visible.
            if (isForne)
                MoveTaskToBack(true);
        }

        public void setZustand(Zustand Z)
        {
            setZustand(Z, true);
        }
        public void setZustand(Zustand Z, bool zustandSetzen)
        {
            // Makes Konfiguration.s_activity point to this instance when it is null or refers to
            // another activity handle.
            if (Konfiguration.s_activity == null || !Handle.Equals(Konfiguration.s_activity.Handle))
            {
                if(Konfiguration.s_activity != null)
                    Konfiguration.s_activity = null;
                Konfiguration.s_activity = this;
            }

            act_zustand = Z;
            // With zustandSetzen false, only the target is recorded; a later setZustand(), for
            // example from OnResume, applies it.
            if (zustandSetzen)
                RunOnUiThread(setZustand);
        }
        public void setZustand()
        {
            int ms = 100;
            
            // Stops ticking and unhooks the old handler before the old state is deactivated, so no
            // tick reaches a state in mid-switch.
            timer.Enabled = false;
            if (timerDelegate != null)
                timerDelegate = null;

            if (i_zustand != null)
                i_zustand.deactivate();

            switch (act_zustand)
            {
                case Zustand.START:
                    // Each state object is created on first use and reactivated on later visits.
                    if (z_start == null)
                        i_zustand = z_start = new zStartA550(this);
                    else
                    {
                        i_zustand = z_start;
                        i_zustand.activate();
                    }
                    break;
                case Zustand.INSTRUMENT_INFO:
                    pause = false;
                    // A zInstrument bound to another activity handle is replaced instead of being
                    // reused.
                    if (z_instrument == null || !Handle.Equals(z_instrument.s_activity.Handle))
                        i_zustand = z_instrument = new zInstrument(this);
                    else
                    {
                        z_instrument.s_activity = this;
                        i_zustand = z_instrument;
                        i_zustand.activate();
                    }
                    break;
                case Zustand.EINZELMESSUNG:
                    if (z_einzelmessung == null)
                        i_zustand = z_einzelmessung = new zEinzelmessung(this);
                    else
                    {
                        i_zustand = z_einzelmessung;
                        i_zustand.activate();
                    }
                    break;
                case Zustand.MESSUNG:
                    if (z_messung == null)
                        i_zustand = z_messung = new zMessung(this);
                    else
                    {
                        z_messung.s_activity = this;
                        i_zustand = z_messung;
                        i_zustand.activate();
                    }
                    break;
                case Zustand.GRAPHIC:
                    if (z_diagramm == null)
                        i_zustand = z_diagramm = new zDiagramm(this);
                    else
                    {
                        z_diagramm.s_activity = this;
                        i_zustand = z_diagramm;
                        i_zustand.activate();
                    }
                    break;
                case Zustand.ANLEITUNG:
                    if (z_anleitung == null)
                        i_zustand = z_anleitung = new zAnleitung(this);
                    else
                    {
                        i_zustand = z_anleitung;
                        i_zustand.activate();
                    }
                    break;
                case Zustand.ACTIVATE:
                    // Reactivates the current state without switching, so i_zustand must already
                    // be set.
                    i_zustand.activate();
                    break;
                case Zustand.CONNECT: // nicht gebraucht
                case Zustand.ONLINEMESSUNG:
                case Zustand.GRAPHIC_SELECT:
                default:
                    break;
            }

            timer.Interval = ms;
            // The start screen gets no tick handler, so the timer stays off there.
            if (i_zustand != null && i_zustand != z_start)
            {
                timerDelegate = new EventHandler(i_zustand.timerTickAction);
                timer.Enabled = true;
            }
        }

        internal void connect(bool fromWebInterface)        // Verbindungsaufbau
        {
            connecting_from_WebInterface = fromWebInterface;

            try
            {
                // If Bluetooth is off, it is switched on and then polled every 10 units until it
                // is on, giving up after 500 ticks; if it is already on, the second phase runs at
                // once.
                if (!adap.IsEnabled)
                {
                    adap.Enable();

                    timer_BT_connect = new Timer();
                    timer_BT_connect.Tick += timer_BT_connect_Tick;
                    timer_BT_connect.Interval = 10;
                    timer_BT_connect_count = 0;
                    timer_BT_connect.Enabled = true; 
                }
                else
                    connect_2phase();
            }
            catch (Exception ee)
            {
                // An exception raised while enabling or connecting stops here and is kept only in
                // locals, so the caller sees no error.
                string ss = ee.Message;
                string st = ee.ToString();
            }
        }
        private void timer_BT_connect_Tick(object sender, EventArgs e)
        {
            // The connection starts once the adapter reports On, and the poll timer is disposed
            // first.
            if (adap.State == Android.Bluetooth.State.On)
            {
                timer_BT_connect_dispose();
                
                connect_2phase();
            }

            if (++timer_BT_connect_count >= 500)
                timer_BT_connect_dispose();
        }
        private void timer_BT_connect_dispose()
        {
            timer_BT_connect.Enabled = false;
            timer_BT_connect.Tick -= timer_BT_connect_Tick;
            timer_BT_connect.Dispose();
        }
        private void connect_2phase()
        {
            if (adap.State != Android.Bluetooth.State.On)
                return;
            // With no stored probe address or name, the picker opens on the UI thread unless
            // set_in_Hintergrund suppresses it once; with both stored, the probe is connected at
            // the saved address.
            if (String.IsNullOrEmpty(konfig_A600.btSondenAddresse) || String.IsNullOrEmpty(konfig_A600.btSondenName))
            {

                if (set_in_Hintergrund)
                    set_in_Hintergrund = false;
                else
                    RunOnUiThread(select);
            }
            else
                sonde.Bt1.Connect(konfig_A600.btSondenAddresse);
        }
        internal void select()
        {
            BluetoothAdapter adap = BluetoothAdapter.DefaultAdapter;
            // After switching Bluetooth on, this waits up to 100 times 10 ms for a scan mode. If
            // the mode is still None, it returns without showing a picker.
            if (!adap.IsEnabled)
            {
                adap.Enable();
                for (int i = 0; i < 100; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (adap.ScanMode != ScanMode.None)
                    {
                        break;
                    }
                }
            }
            if (adap.ScanMode == ScanMode.None)
                return;
            bringToFront();
            // The picker starts with request 1 only while DeviceListActivity.count is 0, and its
            // result arrives in OnActivityResult.
            if (DeviceListActivity.count == 0)
            {
                Intent serverIntent = new Intent(this, typeof(DeviceListActivity));
                StartActivityForResult(serverIntent, 1);
            }
        }
        internal void disconnect()
        {
            // The state is reset first, so a later OpenError is no longer treated as part of a
            // connect attempt.
            BT_State = BT.SondeEvents.None;
            sonde.Bt1.disconnect();
        }

        private static BT.SondeEvents sondeEventHandler_sondeEvent;
        private Action sondeEventHandler_action;

        void sondeEventHandler(Object sender, BT.SondeEventArgs seA)
        {
            // Stores the event in a static field and posts the parameterless overload to the UI
            // thread, which handles the event and resets the field to None; null arguments are
            // ignored.
            if (seA != null)
            {
                sondeEventHandler_sondeEvent = seA.sondeEvent;
                RunOnUiThread(sondeEventHandler_action);
            }
        }
        void sondeEventHandler()
        {
            switch (sondeEventHandler_sondeEvent)
            {
                case BT.SondeEvents.SondeConnecting:
                    BT_State = BT.SondeEvents.SondeConnecting;
                    break;

                case BT.SondeEvents.SondeConnected:
                    setStateConnected();
                    break;

                case BT.SondeEvents.SondeDisconnected:
                    BT_State = BT.SondeEvents.SondeDisconnected;

                    // A disconnect stops the timer and goes back to START, but only if the start
                    // screen already exists.
                    timer.Enabled = false;
                    if (act_zustand != Zustand.START  &&  z_start != null)
                        setZustand(Zustand.START);
                    break;

                case BT.SondeEvents.OpenError:
                    // An open error is acted on only while a connect is in progress; the picker
                    // then reopens so that another probe can be chosen.
                    if (BT_State == BT.SondeEvents.SondeConnecting)
                    {
                        bringToFront();

                        BT_State = BT.SondeEvents.OpenError;
                        select();
                    }
                    break;

                case BT.SondeEvents.SondeNeuDaten:
                    break;
                case BT.SondeEvents.SondeKonfigGelesen:
                    break;

                default:
                    break;
            }
            sondeEventHandler_sondeEvent = BT.SondeEvents.None;
        }
        
        private void setStateConnected()
        {
            // Chooses the screen after a connect. A pending external single measurement opens
            // MESSUNG. A repeat request opens EINZELMESSUNG and sends the start command with the
            // fuel id. Any other case opens INSTRUMENT_INFO and asks for device info.
            bool isFinish = IsFinishing;
            
            BT_State = BT.SondeEvents.SondeConnected;
            if (Konfiguration.s_activity == null || !Handle.Equals(Konfiguration.s_activity.Handle))
            {
                if (Konfiguration.s_activity != null)
                    Konfiguration.s_activity = null;
                Konfiguration.s_activity = this;
            }

            if (Konfiguration.externAufruf_in_Vordergrund && Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Start)
            {
                // While the activity is finishing, only act_zustand is recorded; the bringToFront
                // call at the end relaunches the activity, and its OnResume applies that state.
                if (isFinish) 
                    act_zustand = Zustand.MESSUNG;
                else
                    setZustand(Zustand.MESSUNG);

                Konfiguration.bT_Datentransfer = BT_Datentransfer.OnlineMessung;
            }
            else if (Konfiguration.singleStart_wiederholen && !Konfiguration.externAufruf_in_Vordergrund)
            {
                Konfiguration.singleStart_wiederholen = false;
				Konfiguration.bT_Datentransfer = BT_Datentransfer.Einzellmessung;

				if (isFinish)
					act_zustand = Zustand.EINZELMESSUNG;
				else
					setZustand(Zustand.EINZELMESSUNG);

				if (bringToFront_from_WebInterface)
                    bringToHide();

                // Blocks the calling thread for 400 ms before the command is sent; when this is
                // reached from the posted event handler, that thread is the UI thread.
                System.Threading.Thread.Sleep(400);
                sonde.send_einzelmessungstart((int)Konfiguration.singleStart.fuelId);
			}
			else
            {
                Konfiguration.bT_Datentransfer = BT_Datentransfer.OnlineMessung;

                if (isFinish)
                    act_zustand = Zustand.INSTRUMENT_INFO;
                else
                    setZustand(Zustand.INSTRUMENT_INFO);

                System.Threading.Thread.Sleep(400);
                sonde.send_geraeteInfo_abfrage();
            }
            // The timer is restarted after every branch, including the finishing case in which no
            // screen was rebuilt.
            timer.Enabled = true;

            if (isFinish)
                bringToFront();
        }

		internal void writeFertl()
		{
			// The same one-shot file write as in read_data, but the result is the multipoint one
			// built from Log_mrw.copyStack.
			if (!String.IsNullOrEmpty(Konfiguration.writeDirectoryFertl))
			{
				string filename = Konfiguration.writeDirectoryFertl;
				Konfiguration.writeDirectoryFertl = string.Empty;

				if (System.IO.File.Exists(filename))
					System.IO.File.Delete(filename);

				sonde.ziv_Daten.getSingleResult_multipoint(Log_mrw.copyStack).Save(filename);
				fertl.startFertl(filename);
			}
		}

		private void test()
		{
		}
    }
}
