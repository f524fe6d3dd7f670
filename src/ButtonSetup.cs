/*
 * Draws a setup-row button as a flat state colour with two texts. The view's own Text is drawn at
 * the left padding, and Text_2 is drawn in blue, right-aligned at the right padding. Both are
 * vertically placed from Text_2's measured height.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace A550
{
	public class myButtonSetup : Android.Widget.Button
	{
		private  eButtAction buttAct_pr;

		/// <summary>
		/// Index 0 is used while pressed, 1 while disabled, 2 otherwise.
		/// </summary>
		private Color[] background_color = { 
												Color.Rgb( 0, 114, 188),		// Blau Background
												Color.Rgb(80, 80, 80),			// grau	ugeclickt
												Color.Rgb(217,217,217)			// hellgrau
											};
		public string Text_2 = string.Empty;
		public bool b_2_Zeilig =  false;

		public myButtonSetup(Context context) : base(context)
		{
			
		}

		public myButtonSetup(Context context, eButtAction buttAct)  : base(context)
		{
			buttAct_pr = buttAct;
			
		}

		protected override void OnDraw(Canvas canvas)
		{
			int ypos;
			int hilfest = 0;
			if (this.Pressed == true)
				canvas.DrawColor(background_color[0]);
			else if (this.Enabled == false)
				canvas.DrawColor(background_color[1]);
			else
				canvas.DrawColor(background_color[2]);
			Paint p = new Paint(this.Paint);

			p.Color = Color.Rgb(61, 137, 201);// blau
			Rect bounds = new Rect();
			// Text_2 must not be null, since its Length is read here.
			p.GetTextBounds(Text_2, 0, Text_2.Length, bounds);
			ypos = (this.Height + bounds.Height()) / 2;
			// In two-line mode the texts move apart by 30% of ypos. For Height 100 and a Text_2 20
			// pixels high, ypos is 60, so Text_2 lands at 78 and Text at 42.
			if (b_2_Zeilig)
				hilfest = ypos * 3 / 10;
			canvas.DrawText(Text_2, this.Width - this.PaddingRight - bounds.Width(), ypos + hilfest, p);
			canvas.DrawText(this.Text, this.PaddingLeft, ypos - hilfest, this.Paint);
		}
	}
}
