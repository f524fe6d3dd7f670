/*
 * Builds a full-screen contact page. It has a Kopfzeile header with setup and back buttons, a row
 * with a disabled phone button and an e-mail button, a full-width web button below that, and a
 * text block. set_size_padding runs first because createLayout uses the sizes it computes, and it
 * also sizes the header. All buttons go through butt_Click, which switches on buttAction to start
 * the setup or web activity, open an e-mail chooser, or close the page. OnDestroy unhooks those
 * handlers and disposes the three body buttons.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using Android.Util;

namespace A550
{
	#pragma warning disable CS0672


    [Activity(Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
	public class Activity_service : Activity
	{
		/// <summary>
		/// Owns the header views; createKopfzeile must run before butt_setup and butt_zurueck are
		/// used.
		/// </summary>
		Kopfzeile kopfzeile = new Kopfzeile();

		myButton[] butt = new myButton[3];

		TextManager textMan = TextManager.getTextManager();

		LinearLayout layout;
		LinearLayout layout_oben;
		LinearLayout layout_body;

		LinearLayout layout_body_oben;

		LinearLayout LL_spalte_H;
		LinearLayout LL_spalte_V;

		TextView TB;

		string requsiten;

		/// <summary>
		/// Gap in pixels between buttons, at least 2; set in set_size_padding.
		/// </summary>
		int spalte;
		int butt_Height;
		int butt_Width;

		int padding_vertical;

		float buttTextHeight;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			requsiten = textMan.GetString("str_ElneroZentrale");

			SetContentView(createLayout());
		}

		protected override void OnRestart()
		{
			base.OnRestart();


			// Re-enables the setup button that butt_Click disabled before starting Activity_setup,
			// so it works again after returning.
			kopfzeile.butt_setup.Enabled = true;
		}

		protected override void OnDestroy()
		{
			deactivate();
			base.OnDestroy();
		}

		void deactivate()
		{
			kopfzeile.butt_setup.Click -= butt_Click;
			kopfzeile.butt_zurueck.Click -= butt_Click;

			// Only the three body buttons are disposed; the header buttons are just unhooked.
			for (int i = 0; i < butt.Length; i++)
			{
				butt[i].Click -= butt_Click;
				butt[i].Dispose();
			}
		}

		public LinearLayout createLayout() //es werden zwei Zeilen eingefügt
		{			
			set_size_padding();
			layout = new LinearLayout(this);
			layout.Orientation = Orientation.Vertical;
			layout.SetBackgroundColor(Color.Rgb(242, 242, 242));

			layout_oben = kopfzeile.createKopfzeile(this);

			kopfzeile.butt_setup.Click += butt_Click;
			kopfzeile.butt_zurueck.Click += butt_Click;

			kopfzeile.Text = textMan.GetString("str_header_Kontakt");

			layout.AddView(layout_oben);

			layout_body = new LinearLayout(this);
			layout_body.Orientation = Orientation.Vertical;
			// Indents the body on both sides by the header button width.
			layout_body.SetPadding(kopfzeile.header_ButtWidth, padding_vertical, kopfzeile.header_ButtWidth, 0);

			layout_body_oben = new LinearLayout(this);
			layout_body_oben.Orientation = Orientation.Horizontal;
			layout_body_oben.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, butt_Height);

			butt[0] = new myButton(this, eButtAction.TELEFON);
			// The phone button is created disabled, and its case in butt_Click does nothing.
			butt[0].Enabled = false;


			butt[1] = new myButton(this, eButtAction.EMAIL);

			butt[2] = new myButton(this, eButtAction.WEBSEITE);


			for (int i = 0; i < butt.Length; i++)
			{
				// The first two buttons share the upper row at butt_Width each; the third spans
				// the full width below at butt_Height.
				if (i < 2)
					butt[i].LayoutParameters = new ViewGroup.LayoutParams(butt_Width, ViewGroup.LayoutParams.MatchParent);
				else
					butt[i].LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, butt_Height);


				butt[i].SetTextSize(ComplexUnitType.Px, buttTextHeight);
				butt[i].Click += butt_Click;
			}

			// Vertical spacer, spalte pixels wide, between the phone and e-mail buttons.
			LL_spalte_V = new LinearLayout(this);
			LL_spalte_V.LayoutParameters = new ViewGroup.LayoutParams(spalte, butt_Height);

			layout_body_oben.AddView(butt[0]);
			layout_body_oben.AddView(LL_spalte_V);
			layout_body_oben.AddView(butt[1]);

			layout_body.AddView(layout_body_oben);

			// Horizontal spacer, spalte pixels high, between the upper row and the web button.
			LL_spalte_H = new LinearLayout(this);
			LL_spalte_H.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, spalte);

			layout_body.AddView(LL_spalte_H);
			layout_body.AddView(butt[2]);

			TB = new TextView(this);
			TB.Text = requsiten;
			TB.SetTextSize(ComplexUnitType.Px, buttTextHeight);
			TB.SetTextColor(Color.Black);

			TB.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);

			TB.SetPadding(0, padding_vertical, 0, 0);

			layout_body.AddView(TB);
			layout.AddView(layout_body);


			return layout;
		}

		public void butt_Click(object sender, System.EventArgs e)
		{
			myButton butt = sender as myButton;
			if (butt != null)
			{
				switch (butt.buttAction)
				{
					case eButtAction.SETUP:
						// Disabling guards against a double tap starting Activity_setup twice.
						kopfzeile.butt_setup.Enabled = false;
						StartActivity(typeof(Activity_setup));
						break;


					case eButtAction.BACK:
						// Same guard for Back; the page closes, so the button is not re-enabled.
						kopfzeile.butt_zurueck.Enabled = false;
						Finish();
						break;



					case eButtAction.TELEFON:
						break;

					case eButtAction.WEBSEITE:
						StartActivity(typeof(Activity_WEB));

						break;

					case eButtAction.EMAIL:

						// Sends through ACTION_SEND with MIME type message/rfc822, a fixed
						// recipient and subject and an empty body. A chooser titled E-Mail lets
						// the user pick the mail app.
						var email = new Intent(Android.Content.Intent.ActionSend);
						email.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { "info@vendor.example" });
						email.PutExtra(Android.Content.Intent.ExtraSubject, "Galbeno A550 App");
						email.PutExtra(Android.Content.Intent.ExtraText, "");
						email.SetType("message/rfc822");

						this.StartActivity(Intent.CreateChooser(email, "E-Mail"));

						break;
				}
			}
		}

		void set_size_padding()
		{
			int screenWidth = S_Activity.displayWidth;
			int screenHeight = S_Activity.displayHeight;

			kopfzeile.setSize(screenWidth, screenHeight);

			// In portrait, e.g. 1080x1920: spalte = 3, butt_Height = 1920*126/830 = 291,
			// buttTextHeight = 1920/40 = 48 and padding_vertical = 83. The divisions are integer,
			// so the text height loses any fraction.
			if (screenWidth < screenHeight)
			{
				spalte = (int)(screenWidth * 0.003);

				if (spalte < 2)
					spalte = 2;

				butt_Height = screenHeight * 126 / 830;
				buttTextHeight = screenHeight / 40;
				padding_vertical = screenHeight * 36 / 830;
			}
			else
			{
				butt_Height = screenHeight * 126 / 830;
				// Landscape takes the gap from the height and the text size from width/35, again
				// with integer division.
				spalte = (int)(screenHeight * 0.004);

				if (spalte < 2)
					spalte = 2;

				buttTextHeight = screenWidth / 35;
				padding_vertical = screenHeight * 36 / 830;
			}

			// Each upper button gets half the width left after the gap, minus one header button
			// width. With a width of 1080 and a 3 px gap, that is 538 minus that width.
			butt_Width = (screenWidth - spalte) / 2 - kopfzeile.header_ButtWidth;

		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
		}
	}
}
