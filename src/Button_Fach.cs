/*
 * Draws a compartment button: a state colour fill, its caption followed by the index number, and,
 * for FACH_SELECTED only, a picture near the right edge. Unlike myButton, the constructor applies
 * the action at once and OnSizeChanged raises SizeChanged directly. A textHeight of NaN marks the
 * layout as not yet computed, and OnDraw computes it on demand, so the text position is known even
 * for buttons without a picture.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace A550
{
	public class myButton_Fach : Android.Widget.Button
	{
		public EventHandler SizeChanged;

		/// <summary>
		/// Number appended to the caption when drawing.
		/// </summary>
		public int index;

		internal eButtAction buttAct_pr;						// Property
		internal eButtAction buttAct_temp;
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
		// Platzierung
		int x_bild, y_bild, bild_quadratSeite, x_text, y_text;

		float textHeight;		// defaultwert Nan
		/// <summary>
		/// Index 0 is used while pressed, 1 while disabled, 2 otherwise.
		/// </summary>
		internal Color[] background_color;
		/// <summary>
		/// One-shot pressed colour; transparent black means none, and OnDraw resets it after one
		/// use.
		/// </summary>
		internal Color background_color_pressed;
		public Color textColor;
	 
		protected BitmapDrawable bild;
		 
		public myButton_Fach(Context context, eButtAction buttAct) : base(context)
		{
			background_color = new Color[] { Color.Rgb(114, 114, 114),			// grau
										   Color.Rgb(135, 135, 135),			// grau Button ist nicht von dem Hintergrund sichtbar 
										   Color.Rgb(217, 217, 217) };			// hellere grau heisst etwas gewaehlt
			background_color_pressed = Color.Argb(0, 0, 0, 0);
			textColor = Color.Rgb(255, 255, 255);
			textHeight = Single.NaN;
			setButtAction(buttAct);
			}
	
		private void setButtAction(eButtAction buttAct)	// Methode setzt Parameter und von buttAction ab
		{
			buttAct_temp = buttAct_pr = buttAct; // wird hier gebraucht
			bild = get_button_bild(buttAct);
			this.Text = myButton.get_button_text(buttAct);

			if (this.Width != 0)
			{
				if (bild != null)								// Buttons mit Bild
				{
					setPlatzierung(this.Width, this.Height, Text);
				}
			}
			this.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Bold);
		} //setButtAction
		
		private void OnSizeChangedEvent()
		{
			if (buttAct_pr != buttAct_temp)				// falls buttAction schon geändert wurde
				setButtAction(buttAct_pr);
			if (SizeChanged != null)
				SizeChanged(this, EventArgs.Empty);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			if (bild != null)										// Buttons mit Bild
				setPlatzierung(w, h, this.Text);
			else
				textHeight = Single.NaN;
			OnSizeChangedEvent();
		}

		internal BitmapDrawable get_button_bild(eButtAction buttAct)
		{
			BitmapDrawable bild = null;
			switch (buttAct)
			{
				case eButtAction.FACH_SELECTED:
					bild = this.Resources.GetDrawable(Resource.Drawable.fach_selected) as BitmapDrawable; 
					break;
			}	//switch
			return bild;
		} //get_button_bild

		
		protected override void OnDraw(Canvas canvas)
		{
			Color color;
			if (this.Pressed == true)
			{
				if (background_color_pressed != Color.Argb(0, 0, 0, 0) )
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
			textP.SetARGB(this.textColor.A, this.textColor.R, this.textColor.G, this.textColor.B);
			if (float.IsNaN(textHeight)) // Hoeheitext 
			{
				this.setPlatzierung(this.Width, this.Height, this.Text);
			}
			
			// Replaces the y_text from setPlatzierung so the baseline sits centred for the current
			// text size.
			y_text = (int)(textP.TextSize + (this.Height - textP.TextSize) / 2f);
			// Indexes below 10 get a separating space: caption T with index 3 gives "T 3", and
			// with index 12 gives "T12".
			canvas.DrawText(this.Text + ((index < 10) ? " " : "")+index.ToString(), this.x_text, this.y_text, textP);
			
			if (this.bild != null && this.bild.Bitmap != null)
			{
				Bitmap btmap = Bitmap.CreateScaledBitmap(this.bild.Bitmap, bild_quadratSeite, bild_quadratSeite, false);
				canvas.DrawBitmap(btmap, this.x_bild, this.y_bild, textP);
			}
		} //OnDraw

		/// <summary>
		/// The picture side is the smaller of 70% of the height and 21% of the width. For W 400 and
		/// H 100 it is 70, placed at X 400 - 77 = 323 and Y round(15.6) = 16, with the text
		/// starting at X 20.
		/// </summary>
		private void setPlatzierung(int W, int H, string text)
		{   
			this.textHeight = H * 62f / 424f * 1.4f;
			x_text = (int)Math.Round(H * 0.2, 0); // text position links
			y_text = (H - (int)textHeight) / 2; //TextHeigt
			double d = H * 0.7;
			double e = W * 0.21;			
			this.bild_quadratSeite = (int)Math.Round(d < e ? d : e, 0);
			this.x_bild = W - this.bild_quadratSeite * 10 / 9;
			this.y_bild =(int) Math.Round((H - this.bild_quadratSeite) * 0.52, 0);
		} //setPlatzierung

	} //class myButton_Fach
} //namespace
