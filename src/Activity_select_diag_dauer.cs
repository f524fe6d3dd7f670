/*
 * Shows a dialog with four radio buttons and a Cancel/OK row for choosing a diagram value count
 * stored in S_Activity.konfig_A600.diagramm_wertanzahl. OnCreate builds the view through
 * createLayout, which first calls activate to load the current value into dauer and the four
 * option labels into s_dauer_Arr. RB_Click keeps one option checked and copies its matching
 * dauer_Arr entry into dauer. OK writes dauer back to the configuration before Finish, while
 * Cancel closes without writing. Finish clears the static b_activ flag and unhooks the radio
 * handlers.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;

using Android.Content.PM;
using Android.Util;

namespace A550
{
	#pragma warning disable CS0672


    [Activity(Theme = "@android:style/Theme.Dialog")] 
	public class Activity_select_diag_dauer : Activity
	{
		TextManager textMan = TextManager.getTextManager();

		float textHeight = S_Activity.konfig_A600.TextHeight;

		 myButton[] butt = new myButton[2];
		
		int dauer;

		/// <summary>
		/// Values that RB_Click writes into dauer; index i matches RB[i] and s_dauer_Arr[i]. If the
		/// stored value is not in this list, no option starts checked, and OK then writes that
		/// value back unchanged.
		/// </summary>
		int[] dauer_Arr = new int[] { 61, 301, 601, 901 };
		
		RadioButton[] RB = new RadioButton[4];
		
		string[] s_dauer_Arr;

		LinearLayout layout;
		LinearLayout layout_body;
		LinearLayout layout_butt;
		ScrollView scrollView;
		myButton butt_abbruch;
		myButton butt_ok;
		
		/// <summary>
		/// Static, so every instance shares it; activate sets it and Finish clears it.
		/// </summary>
		static bool b_activ = false;
		
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			this.Title = textMan.GetString("str_title_Grafik_dauer_waehlen");
			SetContentView(createLayout());
		}

		public override void Finish()
		{
			b_activ = false;

			// RB is filled only in createLayout, so this loop expects OnCreate to have completed.
			for (int i = 0; i < RB.Length; i++)
				RB[i].Click -= RB_Click;

			base.Finish();
		}
		
		LinearLayout createLayout()
		{
			Rect ScreenSize = new Rect();
			S_Activity.display.GetRectSize(ScreenSize);
			int screenWidth = ScreenSize.Width();
			int screenHeight = ScreenSize.Height();

			int screenMinWidth = 0;
			int butt_Height, butt_Width, dy;
			int textSizePix;

			if (screenWidth > screenHeight)
			{
				screenMinWidth = ScreenSize.Height();
			}
			else
			{
				screenMinWidth = ScreenSize.Width();
			}

			if (screenWidth > screenHeight)
			{
				butt_Height = ScreenSize.Height() / 14;
			}
			else
			{
				butt_Height = ScreenSize.Height() / 20;
			}
			butt_Width = butt_Height * 7 / 2;
			dy = butt_Height / 20;
			if (dy == 0)
				dy = 1;
			// The button row height and the button font size derive from the shorter screen side.
			// With 1080 px, textSizePix = 102, maxTextWidth = 359 and maxTextHeight =
			// Math.Round(51.84) = 52.
			textSizePix = (int)(screenMinWidth * 0.095);


			int maxTextWidth = (int)(screenMinWidth * 0.333);
			int maxTextHeight = (int)Math.Round(screenMinWidth * 0.048, 0);

			// Must run before the radio loop, which reads dauer and s_dauer_Arr.
			activate();
			layout = new LinearLayout(this);
			layout.Orientation = Orientation.Vertical;
			layout.SetBackgroundColor(Color.White);

			scrollView = new ScrollView(this);
			scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			layout_body = new LinearLayout(this);
			layout_body.Orientation = Orientation.Vertical;
			layout_body.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			for (int i = 0; i < RB.Length; i++)
			{
				RB[i] = new RadioButton(this);
				// Preselects the option equal to the stored value; at most one matches because the
				// array values differ.
				RB[i].Checked = dauer_Arr[i] == dauer;

				RB[i].Typeface = Fonts.OpenSans_Bold;

				RB[i].SetTextSize(ComplexUnitType.Px, textHeight);
				// The label string must split into at least four lines, or this index throws.
				RB[i].Text = s_dauer_Arr[i];
				RB[i].LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				RB[i].SetBackgroundColor(Color.White);
				RB[i].SetTextColor(Color.Black);
				// The buttons are not in a RadioGroup, so RB_Click has to enforce the single
				// selection.
				RB[i].Click += RB_Click;
				layout_body.AddView(RB[i]);
			}

			layout_butt = new LinearLayout(this);
			layout_butt.Orientation = Orientation.Horizontal;
			layout_butt.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, textSizePix);
			layout_butt.SetPadding(2, 2, 2, 2);
			butt[0] = butt_abbruch = new myButton(this, eButtAction.ABBRUCH);
			butt[1] = butt_ok = new myButton(this, eButtAction.OK);

			LinearLayout[] LL_spalte = new LinearLayout[1];

			for (int i = 0; i < butt.Length; i++)
			{
				butt[i].Click += butt_Click;
				// Weight 1 on both buttons shares the row width between them; maxTextWidth only
				// serves as their base width.
				butt[i].LayoutParameters = new LinearLayout.LayoutParams(maxTextWidth, textSizePix, 1);
				butt[i].SetTextSize(ComplexUnitType.Px, maxTextHeight);
				layout_butt.AddView(butt[i]);

				// Adds a 2 px spacer only after the first button, so it sits between Cancel and
				// OK.
				if (i < 1)
				{
					LL_spalte[i] = new LinearLayout(this);
					LL_spalte[i].LayoutParameters = new ViewGroup.LayoutParams(2, ViewGroup.LayoutParams.MatchParent);
					layout_butt.AddView(LL_spalte[i]);
				}
			}

			layout_body.AddView(layout_butt);

			scrollView.AddView(layout_body);
			layout.AddView(scrollView);

			return layout;
		}

		void activate()
		{
			if (!b_activ)
			{
				b_activ = true;
				dauer = 5;
			}


			// dauer starts from the stored configuration value each time the layout is built, so
			// an earlier unconfirmed selection is not carried over.
			dauer = S_Activity.konfig_A600.diagramm_wertanzahl;
			string[] changeLineSplit = new string[] { "\r\n" };
			// Splits only on CRLF; lines separated by a bare LF stay in one entry.
			s_dauer_Arr = textMan.GetString("str_diagDauerArray").Split(changeLineSplit, System.StringSplitOptions.None);
		}

		void butt_Click(object sender, System.EventArgs e)
		{
			myButton butt = sender as myButton;
			if (butt != null)
			{
				switch (butt.buttAction)
				{
					case eButtAction.OK:
						{
						    // Only this path persists the selection; Cancel closes with the
						    // configuration unchanged.
						    S_Activity.konfig_A600.diagramm_wertanzahl = dauer;
						    Finish();
						}
						break;

					case eButtAction.ABBRUCH:
						{
							Finish();
						}
						break;
				}
			}
		}

		void RB_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < RB.Length; i++)
			{
				if (sender == RB[i])
				{
					// Checks the clicked button, unchecks the others and records the matching
					// value.
					RB[i].Checked = true;
					dauer = dauer_Arr[i];
				}
				else
				{
					RB[i].Checked = false;
				}
			}
		}
	}
}
