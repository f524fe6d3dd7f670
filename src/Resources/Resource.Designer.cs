#pragma warning disable 1591

namespace A550 {
	
	/// <summary>Automatically generated wrapper class for accessing <see cref="T:Resource"/> XML resources.</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040000
			public const int myRotate = 2130968576;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int a550_512px_messapp = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int a550_ziv_schnittstelle = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int back = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int copy = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int done = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int external_send = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int graphic = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int Icon = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int save = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int setting = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int start = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int stop = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int values = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int Elnero_logo_pur = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int WLogo = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int back_btn_w = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int stop_btn_w = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int setup = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int send = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int grafik = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int messwerte = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int fach_selected = 2130837525;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f060004
			public const int button_scan = 2131099652;
			
			// aapt resource value: 0x7f060003
			public const int new_devices = 2131099651;
			
			// aapt resource value: 0x7f060001
			public const int paired_devices = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int title_new_devices = 2131099650;
			
			// aapt resource value: 0x7f060000
			public const int title_paired_devices = 2131099648;
			
			// aapt resource value: 0x7f060005
			public const int videoView1 = 2131099653;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int device_list = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int device_name = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int Main = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int tree_listV = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int task_device_view = 2130903044;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f050000
			public const int app_name = 2131034112;
			
			// aapt resource value: 0x7f050007
			public const int button_scan = 2131034119;
			
			// aapt resource value: 0x7f050004
			public const int none_found = 2131034116;
			
			// aapt resource value: 0x7f050003
			public const int none_paired = 2131034115;
			
			// aapt resource value: 0x7f050001
			public const int scanning = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int select_device = 2131034114;
			
			// aapt resource value: 0x7f050006
			public const int title_other_devices = 2131034118;
			
			// aapt resource value: 0x7f050005
			public const int title_paired_devices = 2131034117;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
