/*
 * Draws a custom Android button whose caption, optional picture and colour set all follow from one
 * eButtAction value. The constructor only stores the value, so applying it is deferred.
 * OnSizeChanged raises a flag, and the next OnDraw calls OnSizeChangedEvent. That method runs
 * setButtAction when the stored action differs from the last applied one, then raises SizeChanged.
 * setButtAction looks up the caption through TextManager and the picture from resources, builds a
 * Platzierung layout once the width is known, and picks the colours that OnDraw uses for the fill.
 */
using System;
using System.Linq;
using System.Text;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace A550
{
	public class myButton : Android.Widget.Button
	{
		/// <summary>
		/// Raised from OnDraw rather than from OnSizeChanged, after any pending action change has
		/// been applied.
		/// </summary>
		public EventHandler SizeChanged;

		/// <summary>
		/// Setting a value equal to the stored one does nothing; any other value is applied at once
		/// through setButtAction.
		/// </summary>
		public eButtAction buttAction
		{
			get { return buttAct_pr; }
			set
			{
				if (buttAct_pr == value)
					return;
				setButtAction(value);
			}
		}

		protected eButtAction buttAct_pr;						// Property
		/// <summary>
		/// Last action actually applied by setButtAction. Starting at KEINE makes the first draw
		/// after sizing apply the constructor's action, unless that action is KEINE itself.
		/// </summary>
		protected eButtAction buttAct_temp = eButtAction.KEINE;
		/// <summary>
		/// Set in OnSizeChanged and cleared in OnDraw, so the size follow-up work runs during
		/// drawing.
		/// </summary>
		private bool b_sizeChanged = false;
	 
		protected BitmapDrawable bild = null;

		/// <summary>
		/// Picture and text positions for buttons with a picture; set to null by OnSizeChanged when
		/// there is no picture.
		/// </summary>
		private Platzierung platzierung = null;

		/// <summary>
		/// Index 0 is used while pressed, 1 while disabled, 2 otherwise; setButtAction overwrites
		/// all three entries.
		/// </summary>
		public Color[] background_color = { 
														 Color.Rgb(0, 114, 188),			// Blau
														 Color.Rgb(135, 135, 135),			// grau	ugeclickt
														 Color.Rgb(61, 137, 201)			// dunkelblau
													};
		/// <summary>
		/// Fully transparent black means no override. Any other value is used for one pressed draw
		/// and then reset, so a transparent colour cannot serve as an override.
		/// </summary>
		public Color background_color_pressed = Color.Argb(0, 0, 0, 0); // Buttons funktioniert wenn gesetzt
		public Color textColor = Color.Rgb(255, 255, 255);

		/// <summary>
		/// Only stores the action; caption, picture and colours are set later by setButtAction.
		/// </summary>
		public myButton(Context context, eButtAction buttAct) : base(context)
		{
			buttAct_pr = buttAct;
		}

		/// <summary>
		/// Platzierung für Buttons mit einem Bild und mit einem Text
		/// </summary>
		public class Platzierung
		{
			public int X_bild;					// Koordinaten der Bilds
			public int bild_quadratSeite;		// maximale Seite der Bilds, die Proportionen bleiben dabei erhalten
			private float textHeight;			// maximale Höhe des Textes
			/// <summary>
			/// Y_arr[0] is the picture top. With text, Y_arr[1] is the picture bottom and the
			/// caption baseline is drawn midway between Y_arr[2] and Y_arr[3].
			/// </summary>
			public int[] Y_arr = new int[4];	// Koordinaten, vertikale
			public Platzierung(int W, int H, string text)
			{
				setWerte(W, H, text);
			}

			/// <summary>
			/// Every position is a fraction of the height H, computed by integer
			/// multiply-then-divide, so the results are truncated.
			/// </summary>
			public void setWerte(int W, int H, string text)
			{
				// Without text the picture is larger and only Y_arr[0] is written. For H = 254 and
				// W = 200 the side is 104 and the picture sits at X 48, Y 75.
				if (String.IsNullOrEmpty(text))
				{
					Y_arr[0] = 75 * H / 254;
					bild_quadratSeite = 104 * H / 254;
					X_bild = (W - bild_quadratSeite) / 2;
				}
				else
				{
					// For H = 424 and W = 300 this gives Y_arr 85, 218, 323, 385, a picture side
					// of 133 at X 83, and a caption baseline at 354.
					Y_arr[0] = 85 * H / 424;
					Y_arr[1] = 218 * H / 424;
					Y_arr[2] = 323 * H / 424;
					Y_arr[3] = 385 * H / 424;

					bild_quadratSeite = Y_arr[1] - Y_arr[0];
					X_bild = (W - bild_quadratSeite) / 2;

					textHeight = H * 62f / 424f * 1.4f;
				}
			}
		} // class Platzierung
		
		/// <summary>
		/// Maps an action to its localized caption. MESS_ABBRUCH uses a fixed two-line string, and
		/// any action not listed yields an empty string, which OnDraw and setButtAction treat as a
		/// textless button.
		/// </summary>
		internal static string get_button_text(eButtAction buttAct)
		{
			TextManager tm = TextManager.getTextManager();
			string res = string.Empty;
			switch (buttAct)
			{
				case eButtAction.OK:
					res = tm.GetString("str_butt_OK");
					break;;
				case eButtAction.ABBRUCH:
					res = tm.GetString("str_butt_ABBR");
					break;;
				case eButtAction.DEFAULT:
					res = tm.GetString("str_butt_DEFAULT");
					break;;
				case eButtAction.DATEN:
					res = tm.GetString("str_butt_daten");
					break;;
				case eButtAction.EMPF:
					res = tm.GetString("str_butt_empf");
					break;;
				case eButtAction.GRAFI:
					res = tm.GetString("str_butt_grafik");
					break;;
				case eButtAction.GRDIA:
					res = tm.GetString("str_butt_grdia");
					break;;
				case eButtAction.KONFI:
					res = tm.GetString("str_butt_konfi");
					break;;
				case eButtAction.KUNDE:
					res = tm.GetString("str_butt_kunde");
					break;;
				case eButtAction.LOGEN:
					res = tm.GetString("str_butt_logen");
					break;;
				case eButtAction.MESSEN:
					res = tm.GetString("str_butt_messen");
					break;;
				// The embedded line break sends this caption through the multi-line branch of
				// OnDraw.
				case eButtAction.MESS_ABBRUCH:
					res = "EINZELMESSUNG\r\nABBRUCH";
					break;;
				case eButtAction.PD_0:
					res = tm.GetString("str_butt_PD_0");
					break;;
				case eButtAction.PMP0:
					res = tm.GetString("str_butt_PMP0");
					break;;
				case eButtAction.PMP1:
					res = tm.GetString("str_butt_PMP1");
					break;;
				case eButtAction.PMP2:
					res = tm.GetString("str_butt_PMP2");
					break;;
				case eButtAction.SEND:
					res = tm.GetString("str_butt_send");
					break;;
				case eButtAction.STOP:
					res = tm.GetString("str_butt_stop");
					break;;
				case eButtAction.Test4Pa:
					res = tm.GetString("str_butt_4Pa_test");
					break;;
				case eButtAction.WEITER:
					res = tm.GetString("str_butt_weiter");
					break;;
				case eButtAction.ZURUECK:
					res = tm.GetString("str_butt_zurueck");
					break;;
				case eButtAction.CONNECT_MIT_ALTEN:
					res = tm.GetString("str_butt_connect_mit_alten");
					break;;
				case eButtAction.CONNECT_MIT_ANDEREN:
					res = tm.GetString("str_butt_connect_mit_anderen");
					break;;
				case eButtAction.DISCONNECT:
					res = tm.GetString("str_butt_dissconnect");
					break;;
				case eButtAction.EINZELL_MESSUNG:
					res = tm.GetString("str_butt_einzellmessung");
					break;;
				case eButtAction.ONLINE_MESSUNG:
					res = tm.GetString("str_butt_onlinemessund");
					break;;
				case eButtAction.KUNDENDATEN:
					res = tm.GetString("str_butt_kundendaten");
					break;;
				case eButtAction.SET_IN_HINTERGRUND:
					res = tm.GetString("str_butt_set_in_hintergrund");
					break;;
				case eButtAction.TEXT_NORM:
					res = tm.GetString("str_butt_text_norm");
					break;;
				case eButtAction.TEXT_XML:
					res = tm.GetString("str_butt_text_XML");
					break;;
				case eButtAction.SERVICE_AND_SUPPORT:
					res = tm.GetString("str_butt_Service_and_Support");
					break;;
				case eButtAction.KURZANLEITUNG:
					res = tm.GetString("str_butt_Kurzanleitung");
					break;;
				case eButtAction.COPY:
					res = tm.GetString("str_butt_copy");
					break;;
				case eButtAction.SAVE:
					res = tm.GetString("str_butt_save");
					break;;
				case eButtAction.MESSWERTE:
					res = tm.GetString("str_butt_messwerte");
					break;;
				case eButtAction.WEBSEITE:
					res = tm.GetString("str_butt_WEBSEITE");
					break;;
				case eButtAction.EMAIL:
					res = tm.GetString("str_butt_EMAIL");
					break;;
				case eButtAction.TELEFON:
					res = tm.GetString("str_butt_TELEFON");
					break;;
				// Both states share one caption; they differ only in the picture returned by
				// get_button_bild.
				case eButtAction.FACH:
				case eButtAction.FACH_SELECTED:
					res = tm.GetString("str_butt_FACH");
					break;
			}	//switch

			return res;
		}

		/// <summary>
		/// Returns the drawable for the listed actions and null for every other one; a null result
		/// makes the button draw as text only. The result is also null if the resource is not a
		/// BitmapDrawable.
		/// </summary>
		internal BitmapDrawable get_button_bild(eButtAction buttAct)
		{
			BitmapDrawable bild_db = null;
			switch (buttAct)
			{
				case eButtAction.WEITER:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.back_btn_w) as BitmapDrawable;
					break;
				case eButtAction.STOP:										
					bild_db = this.Resources.GetDrawable(Resource.Drawable.stop_btn_w) as BitmapDrawable;
					break;
				case eButtAction.COPY:							// Buttons
					bild_db = this.Resources.GetDrawable(Resource.Drawable.copy) as BitmapDrawable;
					break;
				case eButtAction.SAVE:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.save) as BitmapDrawable;
					break;
				case eButtAction.SETUP:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.setup) as BitmapDrawable;
					break;
				case eButtAction.SEND:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.send) as BitmapDrawable; 
					break;
				case eButtAction.BACK:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.back) as BitmapDrawable; 
					break;
				case eButtAction.GRAFI:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.grafik) as BitmapDrawable; 
					break;
				case eButtAction.MESSWERTE:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.messwerte) as BitmapDrawable; 
					break;
				case eButtAction.FACH_SELECTED:
					bild_db = this.Resources.GetDrawable(Resource.Drawable.fach_selected) as BitmapDrawable; 
					break;
			}	//switch
			return bild_db;
		} //get_button_bild

		/// <summary>
		/// Records the action as both stored and applied, loads picture and caption, builds the
		/// picture layout when the width is already known, and chooses the colour set.
		/// </summary>
		private void setButtAction(eButtAction buttAct)	// Methode setzt Parameter und von buttAction ab
		{
			buttAct_temp = buttAct_pr = buttAct; // wird hier gebraucht
			bild = get_button_bild(buttAct);
			this.Text = get_button_text(buttAct);

			// Before layout the width is zero; in that case OnSizeChanged builds the layout later.
			if (this.Width != 0)
			{
				if (bild != null)								// Buttons mit Bild
				{
					platzierung = new Platzierung(this.Width, this.Height, this.Text);
				}
				// Buttons ohne Bild, dafuer mit drei Zeilen Text 
			}

			this.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Bold);
			// Textless buttons swap the two blue shades, so the colours used when pressed and when
			// at rest are exchanged.
			if (String.IsNullOrEmpty(this.Text))
			{
				// Buttons ohne Text
				background_color[0] = Color.Rgb(61, 137, 201);
				background_color[1] = Color.Rgb(135, 135, 135);			// grau	ungeclickt
				background_color[2] = Color.Rgb(0, 114, 188);
				
			}
			else
			{
				background_color[0] = Color.Rgb(0, 114, 188);
				background_color[1] = Color.Rgb(135, 135, 135);
				background_color[2] = Color.Rgb(61, 137, 201);
			}
		} //setButtAction

		/// <summary>
		/// Applies an action that was stored but not yet applied, then notifies SizeChanged
		/// listeners.
		/// </summary>
		private void OnSizeChangedEvent()
		{
			if (buttAct_pr != buttAct_temp)				// falls buttAction schon geändert wurde
				setButtAction(buttAct_pr);
			if (SizeChanged != null)
				SizeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Keeps the Platzierung in step with the new size for picture buttons, while the flag
		/// defers the remaining work to OnDraw.
		/// </summary>
		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			this.b_sizeChanged = true;

			base.OnSizeChanged(w, h, oldw, oldh);

			if (bild != null)										// Buttons mit Bild
			{
                    if (this.platzierung == null)
						platzierung = new Platzierung(w, h, this.Text);
					else
						platzierung.setWerte(w, h, this.Text);
				
			}
			else
				this.platzierung = null;

		} // OnSizeChanged

		protected override void OnDraw(Canvas canvas)
		{
			// Doing the follow-up here applies a pending action change right before the first
			// frame drawn at the new size.
			if (this.b_sizeChanged)
			{
				this.b_sizeChanged = false;
				this.OnSizeChangedEvent();
			}

			Color color;
			if (this.Pressed == true)
			{
				// A one-shot pressed colour takes precedence over background_color[0] and is
				// cleared after use.
				if (background_color_pressed != Color.Argb(0, 0, 0, 0))
				{
					color = background_color_pressed;
					background_color_pressed = Color.Argb(0, 0, 0, 0);
				}
				else
					color = background_color[0];
			}
			else if (this.Enabled == false)
				color = background_color[1];
			else
				color = background_color[2];

			canvas.DrawColor(color);

			Paint textP = new Paint(this.Paint);
			textP.SetARGB(textColor.A, textColor.R, textColor.G, textColor.B);
			if (this.bild != null && this.bild.Bitmap != null)
			{
				// Scales the picture to a square of side bild_quadratSeite on every draw.
				Bitmap btmap = Bitmap.CreateScaledBitmap(this.bild.Bitmap, platzierung.bild_quadratSeite, platzierung.bild_quadratSeite, false);
				canvas.DrawBitmap(btmap, this.platzierung.X_bild, this.platzierung.Y_arr[0], textP);
				if (!String.IsNullOrEmpty(this.Text))
				{
					textP.TextAlign = Paint.Align.Center;
					canvas.DrawText(this.Text, this.Width / 2, (platzierung.Y_arr[2] + platzierung.Y_arr[3]) / 2, textP);
				}
			}
			else
			{
				textP.TextAlign = Paint.Align.Center;
				// Captions containing CRLF are split and drawn as stacked lines spaced one text
				// size apart.
				if (this.Text.Contains("\r\n"))
				{
					string[] txt_arr = { "\r\n" };
					string[] str_arr = this.Text.Split(txt_arr, StringSplitOptions.None);
					int i, ypos;
					int sizeText = (int)textP.TextSize;
					// Centres the block of lines. For Height 100, text size 20 and two lines, (100
					// + 17 - 20) is truncated to 97 and halved to 48, so the baselines land at 48
					// and 68.
					ypos = (int)(this.Height + sizeText * 0.85 - sizeText * (str_arr.Length - 1)) / 2;
					for (i = 0; i < str_arr.Length; i++)
						canvas.DrawText(str_arr[i], this.Width / 2, ypos + i * sizeText, textP);
				}
				else
					canvas.DrawText(this.Text, this.Width / 2, (int)(this.Height + textP.TextSize * 0.85) / 2, textP);
			}
		} //OnDraw

	} //class myButton
} //namespace
