/*
 * Shows a dialog for picking a Bluetooth device. Bonded devices are listed at once, and a button
 * starts discovery, whose results arrive through the nested Receiver. Both lists hold rows of the
 * form name, newline, address. Tapping a row cancels discovery and finishes the activity. If the
 * row splits into exactly two lines with a valid address, the result is Ok with the split row in
 * the EXTRA_DEVICE_ADDRESS extra; otherwise the Canceled result set in OnCreate stays. OnDestroy
 * stops discovery and unregisters the receiver.
 */
using System;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace A550
{
    /// <summary>
    /// Orientation changes are listed in ConfigurationChanges, so the activity is not recreated on
    /// rotation. The registered receiver and the filled adapters therefore stay in place.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Dialog", ConfigurationChanges = (ConfigChanges.NavigationHidden | ConfigChanges.Orientation))]
	public class DeviceListActivity : Activity{
        
        //=========================================================================================
		public const string EXTRA_DEVICE_ADDRESS = "device_address";
        TextManager textMan = TextManager.getTextManager();

        /// <summary>
        /// Counts live instances: it is raised in every OnCreate and lowered in OnDestroy, but
        /// never below zero.
        /// </summary>
        public static int count = 0;


        private BluetoothAdapter btAdapter;
		/// <summary>
		/// Static so the nested Receiver can add rows without holding this activity's fields. Each
		/// OnCreate replaces both adapters.
		/// </summary>
		private static ArrayAdapter<string>pairedDevicesArrayAdapter;
        private static ArrayAdapter<string>newDevicesArrayAdapter;
        private DeviceListActivity.Receiver receiver;
        
        private LinearLayout layout;
        private LinearLayout layout_paired_devices;
        private LinearLayout layout_new_devices;

        private TextView TB_paired_devices;
        private ListView LV_paired_devices;


        private TextView TB_new_devices;
        private ListView LV_new_devices;

        private Button butt_scan ;

        //=========================================================================================
        private LinearLayout createLayout()
        {
            
            // Create our View
            layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);


            // header title
            Title = textMan.GetString("str_title_waehlen");
            TitleColor = Color.White;
            //===================================================================================================
            layout_paired_devices = new LinearLayout(this);
            layout_paired_devices.Orientation = Orientation.Vertical;
            // Weights 2 and 1 give the paired section twice the share of spare vertical space that
            // the new-devices section gets.
            layout_paired_devices.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 2);

            TB_paired_devices = new TextView(this);
            TB_paired_devices.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            TB_paired_devices.Text = "Bereits gekoppelte Geräte";
            // Both headings start hidden. The paired heading appears only when bonded devices
            // exist, and the other appears when discovery starts.
            TB_paired_devices.Visibility = ViewStates.Gone;
            TB_paired_devices.SetBackgroundColor(Color.Rgb(102, 102, 102));
            TB_paired_devices.SetTextColor(Color.White);
            TB_paired_devices.SetPadding(10, 0, 0, 0);
            layout_paired_devices.AddView(TB_paired_devices);

            LV_paired_devices = new ListView(this);
            LV_paired_devices.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // StackFromBottom makes each list fill from its bottom edge upward.
            LV_paired_devices.StackFromBottom = true;
            layout_paired_devices.AddView(LV_paired_devices);
            
            layout.AddView(layout_paired_devices);


            
            //===================================================================================================
            layout_new_devices = new LinearLayout(this);
            layout_new_devices.Orientation = Orientation.Vertical;
            layout_new_devices.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1);

            TB_new_devices = new TextView(this);
            TB_new_devices.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 0);
            TB_new_devices.Text = "Andere Geräte";
            TB_new_devices.Visibility = ViewStates.Gone;
            TB_new_devices.SetBackgroundColor(Color.Rgb(102, 102, 102));
            TB_new_devices.SetTextColor(Color.White);
            TB_new_devices.SetPadding(10, 0, 0, 0);
            layout_new_devices.AddView(TB_new_devices);

            LV_new_devices = new ListView(this);
            LV_new_devices.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1);
            LV_new_devices.StackFromBottom = true;
            layout_new_devices.AddView(LV_new_devices);
            
            butt_scan = new Button(this);
            butt_scan.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 0);
            butt_scan.Text = "Weitere Geräte suchen";
            layout_new_devices.AddView(butt_scan);

            layout.AddView(layout_new_devices);

            return layout;

        }
        //=========================================================================================
        protected override void OnCreate(Bundle bundle)
        {
            count++;
            
            base.OnCreate(bundle);

            // This has to be requested before SetContentView. It enables the indeterminate
            // progress indicator that DoDiscovery turns on and the Receiver turns off.
            RequestWindowFeature(WindowFeatures.IndeterminateProgress);
            

            SetContentView(createLayout());

            // Set result CANCELED in case the user backs out
            SetResult(Android.App.Result.Canceled);

            // Initialize the button to perform device discovery
            butt_scan.Click += (sender, e) =>
            {
                // The button hides itself after starting discovery, and nothing here shows it
                // again, so it can start one scan per instance.
                DoDiscovery();
                (sender as View).Visibility = ViewStates.Gone;
            };

            // Initialize array adapters. One for already paired devices and
            // one for newly discovered devices
            pairedDevicesArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.task_device_view);
            newDevicesArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.task_device_view);

            // Find and set up the ListView for paired devices
            
            LV_paired_devices.Adapter = pairedDevicesArrayAdapter;
            LV_new_devices.Adapter = newDevicesArrayAdapter;

            // Both lists share one click handler, which parses the text of the tapped row.
            LV_paired_devices.ItemClick += DeviceListClick;
            LV_new_devices.ItemClick  += DeviceListClick;

            // Register for broadcasts when a device is discovered
            receiver = new DeviceListActivity.Receiver(this);
            // The same receiver is registered under two filters. The single UnregisterReceiver
            // call in OnDestroy removes both registrations.
            IntentFilter filter = new IntentFilter(BluetoothDevice.ActionFound);
            this.RegisterReceiver(receiver, filter);

            // Register for broadcasts when discovery has finished
            filter = new IntentFilter(BluetoothAdapter.ActionDiscoveryFinished);
            this.RegisterReceiver(receiver, filter);

            // Get the local Bluetooth adapter
            btAdapter = BluetoothAdapter.DefaultAdapter;

            // Get a set of currently paired devices
            var pairedDevices = btAdapter.BondedDevices;

            // If there are paired devices, add each one to the ArrayAdapter
            if (pairedDevices.Count > 0)
            {
                TB_paired_devices.Visibility = ViewStates.Visible;

                foreach (var device in pairedDevices)
                    pairedDevicesArrayAdapter.Add(device.Name + "\n" + device.Address);
            }
            else
            {
                // This placeholder has no newline, so tapping it splits into one part and the
                // activity finishes with the Canceled result.
                String noDevices = this.Resources.GetText(Resource.String.none_paired);
                pairedDevicesArrayAdapter.Add(noDevices);
            }
        }
        //=========================================================================================
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Make sure we're not doing discovery anymore
            if (btAdapter != null && btAdapter.IsDiscovering)
            {
                btAdapter.CancelDiscovery();
            }
            // Unregister broadcast listeners
            this.UnregisterReceiver(receiver);
            
            if (count > 0) count--;

        }
        //=========================================================================================
        void DoDiscovery()
        {
            // The progress indicator and the scanning title stay until the Receiver handles
            // ActionDiscoveryFinished.
            this.SetProgressBarIndeterminateVisibility(true);
            SetTitle(Resource.String.scanning);
            TB_new_devices.Visibility = ViewStates.Visible;

            // If we're already discovering, stop it
            if (btAdapter.IsDiscovering)
            {
                // Cancelling first restarts a scan that is already running. StartDiscovery returns
                // at once, and each device found arrives as an ActionFound broadcast.
                btAdapter.CancelDiscovery();
            }

            // Request discover from BluetoothAdapter
            btAdapter.StartDiscovery();
        }
        //=========================================================================================
        void DeviceListClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Cancel discovery because it's costly and we're about to connect
            if (btAdapter.IsDiscovering) btAdapter.CancelDiscovery();

            // Get the device name and MAC address, one per line in the View
            string info = (e.View as TextView).Text.ToString();
            // A normal row splits into name and address. Placeholder rows, and names that contain
            // a newline, do not give exactly two parts, so no Ok result is set for them.
            string[] item = info.Split(new char[] { '\n' });

            // Create the result Intent and include the MAC address
            if (item != null && item.Length == 2)
                // Make sure it's a valid device address
                if (BluetoothAdapter.CheckBluetoothAddress(item[1]))
                {
                    Intent intent = new Intent();
                    // The extra holds the whole two-element array, with the name first and the
                    // address second.
                    intent.PutExtra(DeviceListActivity.EXTRA_DEVICE_ADDRESS, item);
                    // Set result and finish this Activity
                    SetResult(Android.App.Result.Ok, intent);
                }
            // Finish runs for every tap, whether or not an Ok result was set.
            Finish();
        }
    

        

        //=========================================================================================	
        public class Receiver : BroadcastReceiver{
		
            /// <summary>
            /// Kept to reset the title and the progress indicator. The lists are reached through
            /// the static adapters instead.
            /// </summary>
            private Activity _activity;
            
            public Receiver(Activity activity)
            {
                _activity = activity;
            }
			
            // BroadcastReceiver
		    public override void OnReceive (Context context, Intent intent)
            {
               
                string action = intent.Action;
                
                if (BluetoothDevice.ActionFound == action) 
                {
                    BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra (BluetoothDevice.ExtraDevice);


                    // Bonded devices are skipped because OnCreate already put them in the paired
                    // list.
                    if (device.BondState != Bond.Bonded)
                    {
                        newDevicesArrayAdapter.Add(device.Name + "\n" + device.Address);
                    }
                } 
                else
                {
                    if (BluetoothAdapter.ActionDiscoveryFinished == action) 
                    {
                        // Discovery has ended, so the progress indicator is hidden and the title
                        // changes back from the scanning text.
                        _activity.SetProgressBarIndeterminateVisibility(false);
                        _activity.SetTitle(Resource.String.select_device);
                        // An empty list gets a placeholder row, which DeviceListClick treats as no
                        // selection.
                        if (newDevicesArrayAdapter.Count == 0)
                        {
                            String noDevices = _activity.Resources.GetText(Resource.String.none_found).ToString();
                            newDevicesArrayAdapter.Add(noDevices);
                        }
                    }
                }
            } // OnReceive()
        } //class Receiver : BroadcastReceiver{
    } //public class DeviceListActivity : Activity{
}
