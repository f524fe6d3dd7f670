/*
 * Holds shared typefaces in static fields, each of which is null until code assigns it.
 */
namespace A550
{
  public static class Fonts
  {
    public static Android.Graphics.Typeface lucidaConsole;
    public static Android.Graphics.Typeface Helvetica;
    public static Android.Graphics.Typeface OpenSans_CondBold;
    public static Android.Graphics.Typeface OpenSans_Bold;
  }


}
