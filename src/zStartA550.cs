/*
 * Builds and runs the start screen: a white logo band above a grey panel that holds a connect
 * button, a row of two buttons and a version line, all sized from the display dimensions. The
 * constructor takes the shared configuration and its sonde, then activate sets the content view
 * and subscribes to Bt1 events; deactivate and Dispose undo that. Bt1 events are stored in a
 * static field and replayed on the UI thread to enable or disable the connect button. A timer tick
 * polls the sonde until a data transfer ends, then reads the result, optionally saves it to a file
 * and switches to the instrument info state.
 */
namespace A550
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Runtime;

	using Android.App;
	using Android.Content;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using Android.OS;
	using Android.Graphics;

	using static A550.ZIV;
	using BT;


	class zStartA550 : Interface_Z, IDisposable
	{
		/// <summary>
		/// Cached delegate to the parameterless sondeEventHandler overload, handed to RunOnUiThread
		/// on every Bt1 event.
		/// </summary>
		private Action sondeEventHandler_action;
		/// <summary>
		/// Carries the event kind from the Bt1 callback to the UI-thread run; being static it is
		/// shared by all instances, holds only the latest event and is reset to None once handled.
		/// </summary>
		private static SondeEvents sondeEventHandler_sondeEvent;


		internal S_Activity s_activity;
		private Context context;

		private LinearLayout layout;
		private LinearLayout L_MITTE;
		private LinearLayout layout_mitte;
		private LinearLayout layout_LOGO;

		private TextView TB_Logo_ELNERO;
		private TextView TB_text_MESS_APP;


		internal myButton[] butt_oben;
		internal myButton butt_connect_mit_alten;
		internal myButton butt_service_support;
		internal myButton butt_set_kurzanleitung;

		private TextView TB_version;


		private Konfiguration konfig_A600;
		private GA_550 sonde;

		private int LL_width;
		private int spalte, logo_layout_height, logo_layoutAPP_height, logo_height, logo_width, logo_x, logo_y, logo_messAPP_x, logo_messAPP_y;
		private int button_padding_seite, button_height, button_width;
		private int layout_mitte_padding_oben, layout_mitte_padding_seite;
		private int butt_padding_unten;
		private int padding_unten;
		private float  font1_height, font2_height;


		/// <summary>
		/// S_Activity.konfig_A600 must already be set. Because activate runs here, constructing the
		/// object immediately replaces the activity's view and subscribes to Bt1.
		/// </summary>
		public zStartA550(S_Activity startActivity)
		{
			this.s_activity = startActivity;
			this.context = startActivity;

			this.konfig_A600 = S_Activity.konfig_A600;
			this.sonde = konfig_A600.sonde;

			initialize();
			activate();
		}

		/// <summary>
		/// Relies on activate having run, since butt_oben and the views are created only in
		/// createLayout; deactivate goes first so no handler fires on a disposed view.
		/// </summary>
		public void Dispose()
		{
			deactivate();

			for (int i = 0; i < butt_oben.Length; i++) butt_oben[i].Dispose();
			TB_Logo_ELNERO.Dispose();
			TB_text_MESS_APP.Dispose();
			TB_version.Dispose();

			layout_LOGO.Dispose();
			layout_mitte.Dispose();
			L_MITTE.Dispose();
			layout.Dispose();
		}


		public void initialize()
		{
		}

		public void activate()
		{
			// The layout must exist before subscribing, because the event handler reads
			// butt_connect_mit_alten.
			s_activity.SetContentView(createLayout());

			sondeEventHandler_action = sondeEventHandler;
			// deactivate removes an equal delegate built from the same method and target, which is
			// how the unsubscribe matches this one.
			sonde.Bt1.sondeEvent += new SondeEventHandler(sondeEventHandler);
		}

		private LinearLayout createLayout()
		{
			// Every size used below is read from fields set here, so this call must come first.
			set_size_padding();

			layout = new LinearLayout(context);
			layout.Orientation = Android.Widget.Orientation.Horizontal;

			L_MITTE = new LinearLayout(context);
			L_MITTE.Orientation = Orientation.Vertical;
			L_MITTE.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent,ViewGroup.LayoutParams.FillParent);

			// Both branches add the same views in the same order.
			if (S_Activity.Landscape_Mod)
			{
				L_MITTE.AddView(createlayout_LOGO());
				L_MITTE.AddView(createLayout_mitte());
				layout.AddView(L_MITTE);
			}
			else
			{
				L_MITTE.AddView(createlayout_LOGO());
				L_MITTE.AddView(createLayout_mitte());
				layout.AddView(L_MITTE);
			}

			return layout;
		}

		/// <summary>
		/// Stacks a spacer of height logo_y, a row with a spacer of width logo_x beside the logo
		/// box, and the app text; the logo is a TextView background, so it fills the logo_width by
		/// logo_height box.
		/// </summary>
		private LinearLayout createlayout_LOGO()
		{
			layout_LOGO = new LinearLayout(context);
			layout_LOGO.Orientation = Orientation.Vertical;
			layout_LOGO.SetHorizontalGravity(GravityFlags.CenterHorizontal);
			layout_LOGO.SetBackgroundColor(Android.Graphics.Color.White);
			layout_LOGO.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, logo_layout_height);


			LinearLayout L_oben = new LinearLayout(context);
			L_oben.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, logo_y);//Höhe
			layout_LOGO.AddView(L_oben);


			LinearLayout L_ELNERO_Logo = new LinearLayout(context);
			L_ELNERO_Logo.Orientation = Orientation.Horizontal;
			L_ELNERO_Logo.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent,ViewGroup.LayoutParams.WrapContent);

			LinearLayout L_aussen = new LinearLayout(context);
			L_aussen.LayoutParameters = new ViewGroup.LayoutParams(logo_x, logo_height);//Absolute Breite
			L_ELNERO_Logo.AddView(L_aussen);


			LinearLayout L_ELNERO_Logo_gross = new LinearLayout(context);
			L_ELNERO_Logo_gross.LayoutParameters = new ViewGroup.LayoutParams(logo_width, logo_height);//Absolute Breite und Hoehe

			TB_Logo_ELNERO = new TextView(context);
			TB_Logo_ELNERO.SetBackgroundResource(Resource.Drawable.WLogo);
			L_ELNERO_Logo_gross.AddView(TB_Logo_ELNERO);

			L_ELNERO_Logo.AddView(L_ELNERO_Logo_gross);
			layout_LOGO.AddView(L_ELNERO_Logo);


			TB_text_MESS_APP = new TextView(context);
			TB_text_MESS_APP.SetTypeface(Fonts.Helvetica, TypefaceStyle.Normal);
			TB_text_MESS_APP.SetTextSize(ComplexUnitType.Px, font1_height);
			TB_text_MESS_APP.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			TB_text_MESS_APP.SetPadding(logo_messAPP_x, logo_messAPP_y, 0, 0);
			TB_text_MESS_APP.Text = " A 550 App DE";
			TB_text_MESS_APP.SetTextColor(Android.Graphics.Color.Argb(255, 177, 178, 181));
			layout_LOGO.AddView(TB_text_MESS_APP);

			return layout_LOGO;
		}

		private LinearLayout createLayout_mitte()
		{
			layout_mitte  = new LinearLayout(context);
			layout_mitte.Orientation = Android.Widget.Orientation.Vertical;
			layout_mitte.SetBackgroundColor(new	Android.Graphics.Color(242,242,242));
			layout_mitte.LayoutParameters = new LinearLayout.LayoutParams(LL_width, LinearLayout.LayoutParams.FillParent);
			layout_mitte.SetPadding(layout_mitte_padding_seite, layout_mitte_padding_oben, layout_mitte_padding_seite, 0);

			// Creates the three buttons, which must exist before their layout parameters are set.
			createButtOben();
			butt_connect_mit_alten.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, button_height);
			layout_mitte.AddView(butt_connect_mit_alten);

			LinearLayout V_Trenner1 = new LinearLayout(context);
			LinearLayout V_Trenner2 = new LinearLayout(context);
			// V_Trenner1 is a 4-pixel horizontal gap under the connect button; V_Trenner2 is a
			// 4-pixel vertical gap between the two lower buttons.
			V_Trenner1.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, 4);
			V_Trenner2.LayoutParameters = new ViewGroup.LayoutParams(4, ViewGroup.LayoutParams.FillParent);

			layout_mitte.AddView(V_Trenner1);

			LinearLayout H_Trenner = new LinearLayout(context);
			H_Trenner.Orientation = Android.Widget.Orientation.Horizontal;
			H_Trenner.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, button_height, 1);

			// Weight 0 keeps both lower buttons at the fixed button_width instead of sharing
			// leftover space.
			butt_service_support.LayoutParameters = new LinearLayout.LayoutParams(button_width, button_height, 0.0f);
			butt_set_kurzanleitung.LayoutParameters = new LinearLayout.LayoutParams(button_width, button_height, 0.0f);
			H_Trenner.AddView(butt_service_support);
			H_Trenner.AddView(V_Trenner2);
			H_Trenner.AddView(butt_set_kurzanleitung);

			layout_mitte.AddView(H_Trenner);


			LinearLayout V_Trenner3 = new LinearLayout(context);
			V_Trenner3.Orientation = Android.Widget.Orientation.Horizontal;
			// Row of height padding_unten that shows the version text right-aligned and vertically
			// centred.
			V_Trenner3.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, padding_unten);

			TB_version = new TextView(context);
			TB_version.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
			TB_version.Gravity = Android.Views.GravityFlags.Right | Android.Views.GravityFlags.CenterVertical;
			TB_version.Text = konfig_A600.textMan.GetString("str_Version") + s_activity.str_VersonsNr;

			V_Trenner3.AddView(TB_version);
			layout_mitte.AddView(V_Trenner3);
			return layout_mitte;
		}

		/// <summary>
		/// butt_oben and the three named fields refer to the same button objects, so the loop
		/// styles all of them and deactivate can unhook them through the array.
		/// </summary>
		private void createButtOben()
		{
			butt_oben = new myButton[3];
			butt_oben[0] = butt_connect_mit_alten = new myButton(context, eButtAction.CONNECT_MIT_ALTEN);
			butt_oben[1] = butt_service_support = new myButton(context, eButtAction.SERVICE_AND_SUPPORT);
			butt_oben[2] = butt_set_kurzanleitung = new myButton(context, eButtAction.KURZANLEITUNG);

			for (int i = 0; i < butt_oben.Length; i++)
			{
				butt_oben[i].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
				butt_oben[i].SetTextSize(ComplexUnitType.Px, font2_height);
				butt_oben[i].SetPadding(spalte, spalte, spalte, spalte);
				// This second call overrides the previous one, so the buttons end up with no
				// padding.
				butt_oben[i].SetPadding(0, 0, 0, 0);
				butt_oben[i].Click += butt_Click;
			}

			// If Bt1 is already connecting when the screen is built, the connect button starts
			// disabled.
			if (sonde.Bt1.state == BT_USB_State.CONNECTING)
				butt_connect_mit_alten.Enabled = false;
		}

		/// <summary>
		/// Treats the display as landscape when width exceeds height; most sizes are fixed
		/// fractions of the display height in integer arithmetic, so results are truncated.
		/// Example, landscape 1920x1080: logo_height = 1080*19/195 = 105, logo_width = 105*225/50 =
		/// 472, button_height = 1080*43/195 = 238, font1_height = 105*48/82 = 61.
		/// </summary>
		private void set_size_padding()
		{
			int dW = S_Activity.displayWidth;
			int dH = S_Activity.displayHeight;
			if (dW > dH)
			{
				spalte = (int)(dH * 0.004);
				if (spalte < 2) { spalte = 2; }

				LL_width = dW;
				logo_layout_height = dH *  80 / 195;
				logo_layoutAPP_height = dH * 8 / 195;
				logo_height = dH * 19 / 195;
				logo_width = logo_height * 225 / 50;

				logo_x = 0;
				logo_y = dH * 25 / 195;

				logo_messAPP_x = 0;
				logo_messAPP_y = dH * 7 / 195;


				layout_mitte_padding_oben = dH * 10 / 195;

				button_padding_seite =  dW * 18 / 285;
				button_height = dH * 43 / 195;
				layout_mitte_padding_seite = dW * 18 / 285;

				font1_height = logo_height * 48 / 82;
				// TextHeight first gets the unscaled value (1080/56.1 = 19.25 in the example) but
				// is overwritten at the end with the final scaled size.
				konfig_A600.TextHeight = font2_height = (float)(dH / 56.1);
				font2_height *= (float)15 / 10;


				butt_padding_unten = dH * 6 / 640;
				padding_unten = dH * 15 / 195;
			}
			else
			{
				LL_width = dW;
				spalte = (int)(dW * 0.003);
				if (spalte < 2) { spalte = 2; }

				logo_layout_height = dH * 234 / 750;
				logo_layoutAPP_height = dH * 108 / 750;
				logo_height = dH * 50 / 750;
				// Portrait example 1080x1920: spalte = 3, logo_height = 128, logo_width = 576,
				// button_height = 291, font1_height = 75.
				logo_width = dH * 225 / 750;

				logo_x = 0;
				logo_y = dH * 75 / 750;

				logo_messAPP_x = 0;
				logo_messAPP_y = dH * 12 / 750;

				layout_mitte_padding_oben = dH * 30 / 750;

				button_padding_seite = dH * 48 / 750;
				button_height = dH * 114 / 750;
				layout_mitte_padding_seite = dH * 48 / 750;

				font1_height = (int)(dH / 25.6);
				konfig_A600.TextHeight = font2_height = (float)(dW / 56.1);
				font2_height *= (float)12 / 10;

				butt_padding_unten = dH * 14 / 640;
				padding_unten = dH * 59 / 750;
			}


			// Half the width left after spalte, minus the side padding. Landscape 1920x1080:
			// spalte = 4, button_padding_seite = 121, so (1916/2) - 121 = 837.
			button_width = ((dW - spalte) / 2) - button_padding_seite;
			// Doubles the font size after the per-orientation factor, e.g. 19.25 * 1.5 * 2 = 57.75
			// in landscape, and stores that final value in the configuration.
			konfig_A600.TextHeight= font2_height = 2 * font2_height;
		}

		/// <summary>
		/// Also called from the service button, after which clicks and Bt1 events no longer reach
		/// this screen.
		/// </summary>
		public void deactivate()
		{
			for (int i = 0; i < butt_oben.Length; i++)
				butt_oben[i].Click -= butt_Click;

			sonde.Bt1.sondeEvent -= new SondeEventHandler(sondeEventHandler);
		}

		public void setZustandVorheriges()
		{
			s_activity.Finish();
		}

		private ZIV_Daten.SingleStart singleStart = null;
		public void timerTickAction(object sender, EventArgs e)
		{
			// Keeps a private copy that is replaced whenever Konfiguration.singleStart no longer
			// equals it.
			if (!Konfiguration.singleStart.Equals(singleStart))
				singleStart = new ZIV_Daten.SingleStart(Konfiguration.singleStart);

			// Until the transfer has started, each tick asks the sonde again for a single
			// measurement.
			if (!sonde.ziv_Daten.b_datentransfer_gestartet)
			{
				sonde.send_einzelmessung_abfrage();
			}
			else
			{
				if (sonde.ziv_Daten.b_datentransfer_beendtet)
				{
					// Clearing the flag before reading makes the finish branch run once per
					// completed transfer.
					sonde.ziv_Daten.b_datentransfer_beendtet = false;
					read_data();
					S_Activity.connecting_from_WebInterface = false;
					s_activity.setZustand(Zustand.INSTRUMENT_INFO);
				}
			}
		}

		private void read_data()
		{
			// Creates an empty customer so the Fireplace lookup below has an object to read.
			if (sonde.ziv_Daten.customer_act == null)
				sonde.ziv_Daten.customer_act = new ZIV_Daten.CustomerType();

			ZIV_Daten.FireplaceType fireplace = sonde.ziv_Daten.customer_act.Fireplace;
			StringBuilder daten = new StringBuilder();

			if (sonde.ziv_Daten.instrument != null)
				daten.Append(sonde.ziv_Daten.instrument.getText());

			if (fireplace != null)
			{
				if (fireplace.Fuel != null)
					daten.Append(fireplace.Fuel.getText_BS());

				if (fireplace.Fuel != null)
				{
					AggregateType aggregate = fireplace.Fuel.Aggregate;
					// Oil/gas measurement text is added only for gas or liquid fuel; solid
					// measurement text is added whenever fuel is present.
					if (fireplace.OilGasMeasurement != null && ( (aggregate == AggregateType.AGGR_GAS) || (aggregate == AggregateType.AGGR_LIQUID) ))
						daten.Append(fireplace.OilGasMeasurement.getText_BS());

					if (fireplace.SolidMeasurement != null)
						daten.Append(fireplace.SolidMeasurement.getText_BS());
				}

				if (fireplace.HeatingCheck != null)
					daten.Append(fireplace.HeatingCheck.getText_BS());

				// Marks the single measurement finished only when a fireplace exists.
				sonde.ziv_Daten.b_einzelmessung_beendtet = true;

				if (!string.IsNullOrEmpty(Konfiguration.writeDirectoryFertl))
				{
					string writeDirectoryFertl = Konfiguration.writeDirectoryFertl;
					// The path is cleared before writing, so each configured path produces one
					// export; an existing file is deleted, the result saved there, and fertl
					// started with that path.
					Konfiguration.writeDirectoryFertl = string.Empty;

					if (System.IO.File.Exists(writeDirectoryFertl))
						System.IO.File.Delete(writeDirectoryFertl);

					sonde.ziv_Daten.getSingleResult().Save(writeDirectoryFertl);
					s_activity.fertl.startFertl(writeDirectoryFertl);
				}
			}
		}

		public void butt_Click(object sender, EventArgs e)
		{

			myButton butt = sender as myButton;
			if (butt != null)
			{
				switch (butt.buttAction)
				{
					case eButtAction.CONNECT_MIT_ALTEN:
						connect(); break;

					case eButtAction.SERVICE_AND_SUPPORT:
						// Unhooks this screen and disables the button before starting
						// Activity_service, so another tap cannot start it again.
						deactivate();
						butt_service_support.Enabled = false;
						s_activity.StartActivity(typeof(Activity_service));
						break;

					case eButtAction.KURZANLEITUNG: s_activity.setZustand(Zustand.ANLEITUNG); break;
				}
			}
		}
		/// <summary>
		/// Bt1 callback: stores the event and posts the UI-thread overload, since that overload
		/// touches views.
		/// </summary>
		private void sondeEventHandler(object sender, SondeEventArgs seA)
		{
			if (seA != null)
			{
				sondeEventHandler_sondeEvent = seA.sondeEvent;
				s_activity.RunOnUiThread(sondeEventHandler_action);
			}
		}
		/// <summary>
		/// Runs on the UI thread. The Handle checks skip buttons whose native view is gone; a
		/// disconnect also stops the activity timer, and a disconnect or open error re-enables the
		/// connect button.
		/// </summary>
		private void sondeEventHandler()
		{
			switch (sondeEventHandler_sondeEvent)
			{
				case SondeEvents.SondeConnecting: if (butt_connect_mit_alten.Handle != IntPtr.Zero) { s_activity.RunOnUiThread(butt_connect_mit_alten_disabled); } break;
				case SondeEvents.SondeConnected: break;
				case SondeEvents.SondeDisconnected:
					s_activity.timer.Enabled = false;
					if (butt_connect_mit_alten.Handle != IntPtr.Zero) this.butt_connect_mit_alten.Enabled = true;
					break;
				case SondeEvents.OpenError: if (butt_connect_mit_alten.Handle != IntPtr.Zero) this.butt_connect_mit_alten.Enabled = true; break;
				case SondeEvents.SondeNeuDaten: break;
				case SondeEvents.SondeKonfigGelesen: break;
			}
			sondeEventHandler_sondeEvent = BT.SondeEvents.None;
		}

		private void connect()
		{
			// Passes the configured repeat flag for single starts to the activity's connect.
			s_activity.connect(Konfiguration.singleStart_wiederholen);
		}
		internal void select()
		{
			s_activity.select();
		}

		private void portNr_eingabe_Click(object sender, EventArgs e)
		{
			Intent myIntent = new Intent(s_activity, typeof(ActivityEingabe));
			s_activity.StartActivity(myIntent);
		}


		private void butt_connect_mit_alten_disabled()
		{
			this.butt_connect_mit_alten.Enabled = false;
			// Forces a redraw so the disabled state shows at once.
			this.butt_connect_mit_alten.Invalidate();
		}
	}
}
