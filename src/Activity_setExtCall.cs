/*
 * Shows a dialog for a foreground/background choice stored in
 * Konfiguration.externAufruf_in_Vordergrund. OnCreate copies the stored value into a static
 * working copy only when b_activ is false. createLayout then builds two radio buttons, each
 * followed by a description text, and a Cancel/OK row. RB_Click updates the working copy; OK
 * writes it back to Konfiguration and Cancel discards it. Finish clears b_activ, so the next
 * opening reloads from Konfiguration.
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
	public class Activity_setExtCall : Activity
	{
		TextManager textMan = TextManager.getTextManager();

		float textHeight = S_Activity.konfig_A600.TextHeight;

		myButton[] butt = new myButton[2];

		/// <summary>
		/// Indexed by eRB; RB_Hinten and RB_Vorne refer to the same objects under their own names.
		/// </summary>
		RadioButton[] RB = new RadioButton[2];
		TextView[] TV = new TextView[2];

		RadioButton RB_Hinten; 
		RadioButton RB_Vorne;

		TextView TV_Hinten; 
		TextView TV_Vorne;

		LinearLayout layout;
		LinearLayout layout_butt;
		myButton butt_abbruch;
		myButton butt_ok;

		/// <summary>
		/// Static working copy. It keeps a pending choice if the activity is created again before
		/// Finish, because OnCreate then skips reloading.
		/// </summary>
		static bool externAufruf_in_Vordergrund;

		static bool b_activ = false;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			if (!b_activ)
			{
				b_activ = true;
				externAufruf_in_Vordergrund = Konfiguration.externAufruf_in_Vordergrund;
			}

			this.Title = textMan.GetString("str_title_Betriebsmodus_waehlen");
			SetContentView(createLayout());
		}

		public override void Finish()
		{
			b_activ = false;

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

			int butt_Height = 0;
			int butt_Width;
			int dy;

			if (screenWidth > screenHeight)
				butt_Height = ScreenSize.Height() / 14;
			else
				butt_Height = ScreenSize.Height() / 20;

			butt_Width = butt_Height * 7 / 2;
			dy = butt_Height / 20;

			if (dy == 0)
				dy = 1;


			layout = new LinearLayout(this);
			layout.Orientation = Orientation.Vertical;
			layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			layout.SetBackgroundColor(Color.White);

			RB[(int)eRB.Hinten] = RB_Hinten = new RadioButton(this);
			RB[(int)eRB.Vorne] = RB_Vorne = new RadioButton(this);

			RB_Hinten.Text = textMan.GetString("str_rb_Hintergrund");
			RB_Vorne.Text = textMan.GetString("str_rb_Vordergrund");

			TV[(int)eRB.Hinten] = TV_Hinten = new TextView(this);
			TV[(int)eRB.Vorne] = TV_Vorne = new TextView(this);

			TV_Hinten.Text = textMan.GetString("str_rb_Hintergrund_ext");
			TV_Vorne.Text = textMan.GetString("str_rb_Vordergrund_ext");

			// Exactly one button starts checked, taken from the working copy.
			RB_Hinten.Checked = !externAufruf_in_Vordergrund;
			RB_Vorne.Checked = externAufruf_in_Vordergrund;

			// Description text is 60% of the option text size, with a floor of 11 px. A textHeight
			// of 40 gives 24, and 15 gives 9, which is raised to 11.
			var BigTextHeight = 0.6f * textHeight;
			if (BigTextHeight < 11)
				BigTextHeight = 11;


			for (int i = 0; i < RB.Length; i++)
			{
				RB[i].Typeface = Fonts.OpenSans_Bold;

				RB[i].SetTextSize(ComplexUnitType.Px, textHeight);
				RB[i].LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				RB[i].SetBackgroundColor(Color.White);
				RB[i].SetTextColor(Color.Black);
				RB[i].Click += RB_Click;
				layout.AddView(RB[i]);

				TV[i].Typeface = Fonts.OpenSans_CondBold;
				TV[i].SetTextSize(ComplexUnitType.Px, BigTextHeight);
				// Left padding matches the radio button's padding. Bottom padding of textHeight
				// separates each description from the next option.
				TV[i].SetPadding(RB[i].PaddingLeft, 0, 0, (int)textHeight);
				TV[i].LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				TV[i].SetBackgroundColor(Color.White);
				TV[i].SetTextColor(Color.Black);
				layout.AddView(TV[i]);
			}

			layout_butt = new LinearLayout(this);
			layout_butt.Orientation = Orientation.Horizontal;
			layout_butt.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			layout_butt.SetPadding(2, 2, 2, 2);
			butt[0] = butt_abbruch = new myButton(this, eButtAction.ABBRUCH);
			butt[1] = butt_ok = new myButton(this, eButtAction.OK);

			LinearLayout[] LL_spalte = new LinearLayout[1];

			for (int i = 0; i < butt.Length; i++)
			{
				butt[i].Click += butt_Click;
				// Both buttons have weight 1 and share the row. butt_Width is their base width: a
				// portrait height of 1920 gives butt_Height 96 and butt_Width 336.
				butt[i].LayoutParameters = new LinearLayout.LayoutParams(butt_Width, butt_Height, 1);
				butt[i].SetTextSize(ComplexUnitType.Px, textHeight);
				layout_butt.AddView(butt[i]);

				// Adds a 2 px spacer only after the first button, between Cancel and OK.
				if (i < 1)
				{
					LL_spalte[i] = new LinearLayout(this);
					LL_spalte[i].LayoutParameters = new ViewGroup.LayoutParams(2, ViewGroup.LayoutParams.MatchParent);
					layout_butt.AddView(LL_spalte[i]);
				}
			}

			layout.AddView(layout_butt);

			return layout;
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
							// Only OK publishes the working copy; Cancel leaves the stored setting
							// as it was.
							Konfiguration.externAufruf_in_Vordergrund = externAufruf_in_Vordergrund;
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
			// The buttons sit directly in a LinearLayout, not a RadioGroup, so the single
			// selection is set here.
			for (int i = 0; i < RB.Length; i++)
				RB[i].Checked = (sender == RB[i]);

			// The working copy follows the foreground button.
			externAufruf_in_Vordergrund = RB_Vorne.Checked;

		}
	}
}
