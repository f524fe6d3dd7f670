/*
 * Hosts a dialog-style Android activity that edits one of four settings: the web port, the report
 * save folder, the report mail address with its attachment option, or six PDF header lines. The
 * static zustand selects which one. OnCreate builds the matching nested form, whose constructor
 * builds the view tree and sets it as content. OnStart restores the cursor, and OnDestroy calls
 * the form's deactivate, which saves the cursor into the static pos/zeile and unhooks events.
 * Edits go straight into static draft fields that start from Konfiguration; OK copies the draft
 * into Konfiguration, Abbruch reloads the draft from it, and both call Finish.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

#endregion

namespace A550
{
  #region ActivityEingabe

  /// <summary>
  /// Theme.Dialog makes the form float over the previous screen, and listing Orientation and
  /// KeyboardHidden in ConfigurationChanges declares that the activity handles those changes itself
  /// rather than through a restart.
  /// </summary>
  [Activity(Theme = "@android:style/Theme.Dialog", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
  public class ActivityEingabe : Activity
  {
    #region Konstruktor/Destruktor

    public ActivityEingabe() { }
    #endregion

    #region private Felder
    /// <summary>
    /// Shared configuration object taken from S_Activity; each form reads TextHeight from it to
    /// size fonts and padding.
    /// </summary>
    internal Konfiguration konfig_A600 = S_Activity.konfig_A600;
    private TextManager textMan = TextManager.getTextManager();

    #region Displaywerte
    /// <summary>
    /// Pixel sizes filled in by displayBerechnen; the forms here read buttHeight, buttWidth and
    /// buttTextHeight from them when they lay out their button rows.
    /// </summary>
    internal int W, H, width, height, spalte, buttHeight, buttWidth, buttTextHeight, LL_width;
    #endregion

    #region Zustände
    /// <summary>
    /// OnCreate creates the form for the current zustand in one of these four fields and leaves the
    /// other three null.
    /// </summary>
    private zWebPortEingabe webPortEingabe = null;
    private zSpeicherOrtEingabe speicherOrtEingabe = null;
    private zMailAddresseEingabe mailAddresseEingabe = null;
    private zKopfzeilenEingabe kopfzeilenEingabe = null;
    #endregion
    #endregion

    #region startup und shutdown

    /// <summary>
    /// The forms read pos and zeile while building their views, so the reset has to come before the
    /// switch creates the form.
    /// </summary>
    protected override void OnCreate(Bundle bundle)
    {
      // A null bundle means a fresh start, so the cursor column and header row are reset to 0.
      // When Android recreates the activity from saved state, the values written by the previous
      // instance's deactivate are kept and applied again.
      if (bundle == null)
        pos = zeile = 0;
      base.OnCreate(bundle);
      // Each form constructor calls SetContentView itself, so creating the object is all this
      // switch needs to do.
      switch (zustand)
      {
        case Zustand.EINGABE_WEB_PORT:          webPortEingabe = new zWebPortEingabe(this);         break;
        case Zustand.EINGABE_SREICHER_ORT:      speicherOrtEingabe = new zSpeicherOrtEingabe(this); break;
        case Zustand.EINGABE_EMAIL_ADDR:        mailAddresseEingabe = new zMailAddresseEingabe(this); break;
        case Zustand.EINGABE_PDF_KOPFZEILEN:    kopfzeilenEingabe = new zKopfzeilenEingabe(this); break;
      }
    }
    /// <summary>
    /// Runs after the views exist, so the saved cursor column can be applied. The header form
    /// applies it in createLayout instead, because it must also choose which of its six fields gets
    /// focus.
    /// </summary>
    protected override void OnStart()
    {
      base.OnStart();
      switch (zustand)
      {
        case Zustand.EINGABE_WEB_PORT:
          // Only the port form forces the soft keyboard open. ShowKeyboard focuses the field
          // first, and the selection is set after that.
          ShowKeyboard(webPortEingabe.webPortNr);
          webPortEingabe.webPortNr.SetSelection(pos);
          break;
        case Zustand.EINGABE_SREICHER_ORT:
          speicherOrtEingabe.saveOrdner.SetSelection(pos);
          break;
        case Zustand.EINGABE_EMAIL_ADDR:
          mailAddresseEingabe.mailAddresse.SetSelection(pos);
          break;
        case Zustand.EINGABE_PDF_KOPFZEILEN:
          break;
      }
    }
    /// <summary>
    /// deactivate must run before base.OnDestroy while the widgets still exist, because it reads
    /// SelectionStart into pos and removes the event handlers.
    /// </summary>
    protected override void OnDestroy()
    {
      switch (zustand)
      {
        // The null checks cover the case where the form for the current zustand was never created
        // in this instance.
        case Zustand.EINGABE_WEB_PORT:          if (webPortEingabe != null)     webPortEingabe.deactivate(); break;
        case Zustand.EINGABE_SREICHER_ORT:      if (speicherOrtEingabe != null) speicherOrtEingabe.deactivate(); break;
        case Zustand.EINGABE_EMAIL_ADDR:        if (mailAddresseEingabe != null) mailAddresseEingabe.deactivate(); break;
        case Zustand.EINGABE_PDF_KOPFZEILEN:    if (kopfzeilenEingabe != null) kopfzeilenEingabe.deactivate(); break;
      }
      base.OnDestroy();
    }
    /// <summary>
    /// Every OK and Abbruch handler ends here. Before closing, it hides the keyboard that OnStart
    /// forced open for the port form; the other forms never call ShowKeyboard.
    /// </summary>
    public override void Finish()
    {
      switch (ActivityEingabe.zustand)
      {
        case Zustand.EINGABE_WEB_PORT:
          HideKeyboard(webPortEingabe.webPortNr);
          break;
        case Zustand.EINGABE_SREICHER_ORT:
          break;
        case Zustand.EINGABE_EMAIL_ADDR:
          break;
        case Zustand.EINGABE_PDF_KOPFZEILEN:
          break;
      }
      base.Finish();
    }
    #endregion

    #region private Methoden
    /// <summary>
    /// Works out the layout sizes from the shorter side of the display. For example, portrait
    /// 720x1280 gives height=1280/20=64, LL_width=720, width=64*7/2=224 and spalte=64/20=3.
    /// </summary>
    private void displayBerechnen()
    {
      Android.Graphics.Rect sz = new Android.Graphics.Rect();         // Rect-Objekt für Displaygröße
      S_Activity.display.GetRectSize(sz);     // Displaygröße besorgen

      W = sz.Width();
      H = sz.Height();
      // In landscape the row height comes from H/14 instead of H/20. LL_width always takes the
      // shorter side: 1280x720 gives height=720/14=51 and LL_width=720.
      if (W > H)
      {
        height = (sz.Height() / 14);
        LL_width = H;
      }
      else
      {
        height = (sz.Height() / 20);
        LL_width = W;
      }
      // Integer arithmetic: height 51 gives 51*7=357, then 357/2=178.
      width = (height * 7 / 2);
      spalte = height / 20;     //-- Randbreite für Spalteneinteilung
      // Keeps the column margin at least 1 pixel on very small heights, for example height 15
      // gives 15/20=0.
      if (spalte == 0)
        spalte = 1;
      // With LL_width=720 the casts truncate: 68.4 becomes buttHeight=68 and 239.76 becomes
      // buttWidth=239. buttTextHeight rounds 34.56 to 35.
      buttHeight = (int) (LL_width * 0.095);      // Höhe der Buttons
      buttWidth = (int) (LL_width * 0.333);
      buttTextHeight = (int) (Math.Round( LL_width * 0.048, 0));   // Schrifthöhe
    }
    /// <summary>
    /// The field takes focus first because the soft keyboard serves the focused view. Both calls
    /// use forced flags so the keyboard appears without the user tapping the field.
    /// </summary>
    public void ShowKeyboard(View pView)
    {
      pView.RequestFocus();
      InputMethodManager peInputMethodManager = Application.GetSystemService(Context.InputMethodService) as InputMethodManager;
      peInputMethodManager.ShowSoftInput(pView, ShowFlags.Forced);
      peInputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
    }
    /// <summary>
    /// The view's WindowToken identifies the window whose keyboard is closed, so the view must
    /// still be attached when this runs.
    /// </summary>
    public void HideKeyboard(View pView)
    {
      InputMethodManager peInputMethodManager = Application.GetSystemService(Context.InputMethodService) as InputMethodManager;
      peInputMethodManager.HideSoftInputFromWindow(pView.WindowToken, HideSoftInputFlags.None);
    }
    #endregion

    #region statische member
    /// <summary>
    /// Draft port number shared by all instances. A value of 0 means it has not been loaded yet,
    /// and zWebPortEingabe.initialize then copies Konfiguration.web_PortNr into it.
    /// </summary>
    public static int portNr;
    /// <summary>
    /// Saved cursor column. deactivate and the text handlers write it; OnStart or createLayout puts
    /// the cursor back there when the form is rebuilt.
    /// </summary>
    public static int pos;
    /// <summary>
    /// Index (0 to 5) of the header line that last had focus or was last edited; only
    /// zKopfzeilenEingabe uses it.
    /// </summary>
    public static int zeile;
    /// <summary>
    /// Selects which form OnCreate, OnStart, OnDestroy and Finish work with; it defaults to the web
    /// port form.
    /// </summary>
    public static Zustand zustand = Zustand.EINGABE_WEB_PORT;
    /// <summary>
    /// Static initializers copy these drafts from Konfiguration once, when the class is first used.
    /// Unconfirmed edits stay in them until OK writes them back or Abbruch reloads them.
    /// </summary>
    private static string s_path_save = Konfiguration.s_Speicherort;
    private static string s_mail_Addresse = Konfiguration.s_MailAdresse_Messungen;
    private static bool b_mailAnhang = Konfiguration.b_MailAnhang;
    /// <summary>
    /// Array.Clone gives a separate array, so typing into the header fields does not change the
    /// configuration until OK clones the draft back.
    /// </summary>
    private static string[] s_Kopfzeilen = (string[])S_Activity.konfig_A600.str_PDF_Kopfzeilen.Clone();
    #endregion
    #region private inner Classes
    #region inner Class: zWebPortEingabe
    /// <summary>
    /// Zustand: Eingabe der Webports
    /// </summary>
    private class zWebPortEingabe : Interface_Z, IDisposable
    {
      #region Layout
      /// <summary>
      /// LL is the root that createLayout returns: LL holds scrollView, scrollView holds layout,
      /// and layout stacks the prompt, the input row and the button row.
      /// </summary>
      private LinearLayout LL;
      private LinearLayout layout;
      private LinearLayout layout_eingabe;
      private LinearLayout layout_butt;
      private ScrollView scrollView;
      private TextView text_oben;
      public EditText webPortNr;
      /// <summary>
      /// butt holds the same two buttons as butt_abbruch and butt_ok, so Click can be attached and
      /// removed in one loop.
      /// </summary>
      private myButton[] butt = new myButton[2];
      private myButton butt_abbruch;
      private myButton butt_ok;
      #endregion

      #region private Felder
      private ActivityEingabe parentActivity;
      private Context context;
      /// <summary>
      /// True only while the field parses to a port in 49152..65535; it drives whether the OK
      /// button is enabled.
      /// </summary>
      private bool portNr_OK = false;
      private TextManager textMan = TextManager.getTextManager();
      #endregion

      #region Konstruktor/Destruktor
      /// <summary>
      /// initialize must run before activate, because createLayout writes portNr into the field.
      /// </summary>
      public zWebPortEingabe(ActivityEingabe parentActivity)
      {
        this.parentActivity = parentActivity;
        this.context = parentActivity;
        initialize();
        activate();
      }
      public void initialize()
      {
        // When reopened after an Abbruch, portNr already holds the configured port, and an OK
        // leaves the draft equal to the configuration.
        if (ActivityEingabe.portNr == 0)                  // Web-Port-Neister aus Konfiguration übernehmen
          ActivityEingabe.portNr = Konfiguration.web_PortNr;
      }
      public void activate()
      {
        parentActivity.SetContentView(createLayout());    // Layout für die "EingabeActivity" erstellen
      }
      /// <summary>
      /// Saves the cursor for the next instance and detaches the handlers, so the detached widgets
      /// no longer write to the shared static fields.
      /// </summary>
      public void deactivate()
      {
        pos = webPortNr.SelectionStart;
        webPortNr.TextChanged         -= new EventHandler<Android.Text.TextChangedEventArgs>(webPortNr_TextChanged);
        for (int i = 0; i < butt.Length; i++)
          butt[i].Click               -= new EventHandler(butt_Click);
      }
      /// <summary>
      /// The port form has no previous state to return to and no timer work, so both interface
      /// methods do nothing.
      /// </summary>
      public void setZustandVorheriges()
      {
      }
      public void timerTickAction(object sender, EventArgs e)
      {
      }
      public void Dispose()
      {
        Dispose(true);
      }
      /// <summary>
      /// deactivate reads webPortNr and the buttons, so it has to run before they are disposed.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        deactivate();
        if (disposing)
        {
          text_oben.Dispose();
          webPortNr.Dispose();
          butt_abbruch.Dispose();
          butt_ok.Dispose();
          layout_butt.Dispose();
          layout_eingabe.Dispose();
          layout.Dispose();
          scrollView.Dispose();
          LL.Dispose();
        }
      }
      #endregion
      #region private Methoden
      /// <summary>
      /// Builds a fresh view tree on each call and stores every widget in a field, so deactivate
      /// and Dispose can reach them later.
      /// </summary>
      private LinearLayout createLayout()
      {
        // TextHeight is used as a pixel size, and the paddings below are multiples of it: h=20
        // gives 40 px left and right and 10 px top and bottom for the prompt.
        float h = parentActivity.konfig_A600.TextHeight;
        // The button sizes used further down come from this call, so it must run before the button
        // row is built.
        parentActivity.displayBerechnen();
        
        layout = new LinearLayout(context);
        layout.Orientation = Orientation.Vertical;
        layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        layout.SetBackgroundColor(Color.White);
        parentActivity.Title = textMan.GetString("str_title_WebPort_eingeben");
        parentActivity.TitleColor = Color.White;
        
        text_oben = new TextView(context);
        text_oben.Text = textMan.GetString("str_lab_WebPortEongabe");
        text_oben.SetTextColor(Color.Black);
        text_oben.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        text_oben.SetTextSize(ComplexUnitType.Px, h);
        text_oben.SetPadding((int) (2.0f * h), (int) (h / 2.0f), (int) (2.0f * h), (int) (h / 2.0f));
        text_oben.Gravity = GravityFlags.Center;
        layout.AddView(text_oben);
        
        layout_eingabe = new LinearLayout(context);
        layout_eingabe.Orientation = Orientation.Horizontal;
        layout_eingabe.SetPadding((int) (h), (int) (h / 2.0f), 0, (int) (h / 2.0f));
        layout_eingabe.SetGravity(GravityFlags.Center);
        layout_eingabe.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
        
        webPortNr = new EditText(context);
        webPortNr.Text = portNr.ToString();
        // ClassNumber makes the keyboard offer digits; the length limit and the range check are
        // done in webPortNr_TextChanged.
        webPortNr.InputType = InputTypes.ClassNumber;
        webPortNr.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        webPortNr.SetTextSize(ComplexUnitType.Px, h);
        // The handler is attached after the initial Text is assigned, so that assignment does not
        // run the handler while butt_ok is still null.
        webPortNr.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(webPortNr_TextChanged);
        layout_eingabe.AddView(webPortNr);
        layout.AddView(layout_eingabe);
        
        layout_butt = new LinearLayout(context);
        layout_butt.Orientation = Orientation.Horizontal;
        // The row height is buttHeight, derived from the shorter display side, so the buttons keep
        // the same height in both orientations.
        layout_butt.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, parentActivity.buttHeight);
        layout_butt.SetPadding(2, 2, 2, 2);
        butt[0] = butt_abbruch = new myButton(context, eButtAction.ABBRUCH);
        butt[1] = butt_ok = new myButton(context, eButtAction.OK);
        LinearLayout[] dumX = new LinearLayout[2];
        for (int i = 0; i < butt.Length; i++)
        {
          butt[i].Click += new EventHandler(butt_Click);
          // A width of 0 with the same weight of 3 on both buttons splits the row width evenly
          // between Abbruch and OK.
          butt[i].LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.FillParent, 3.0f);
          butt[i].SetTextSize(ComplexUnitType.Px, parentActivity.buttTextHeight);
          layout_butt.AddView(butt[i]);
          // Adds a 2-pixel spacer after each button as a gap.
          if (i < 2)
          {
            dumX[i] = new LinearLayout(context);
            dumX[i].LayoutParameters = new ViewGroup.LayoutParams(2, ViewGroup.LayoutParams.FillParent);
            layout_butt.AddView(dumX[i]);
          }
        }
        layout.AddView(layout_butt);
        
        // The ScrollView wrapper keeps the form reachable when the keyboard or a small landscape
        // display leaves less height than the content needs.
        scrollView = new ScrollView(context);
        scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        scrollView.AddView(layout);
        LL = new LinearLayout(context);
        LL.Orientation = Orientation.Vertical;
        LL.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        LL.AddView(scrollView);
        return LL;
      }
      #endregion
      #region Event-Behandlung
      /// <summary>
      /// Only myButton senders are handled; the button's buttAction decides between committing and
      /// discarding the draft.
      /// </summary>
      private void butt_Click(object sender, EventArgs e)
      {
        myButton b = sender as myButton;
        if (b !=  null)
        {
          switch (b.buttAction)
          {
            case eButtAction.OK:
              // The web service is stopped and started only when the port really changed, so an
              // unchanged OK does not interrupt running connections.
              if (Konfiguration.web_PortNr != ActivityEingabe.portNr)
              {
                Konfiguration.web_PortNr = ActivityEingabe.portNr;
                Konfiguration konfig = S_Activity.konfig_A600;
                konfig.webService.stopWebservice();
                konfig.webService.startWebservice();
              }
              parentActivity.Finish();
              break;
            case eButtAction.ABBRUCH:
              // Discards the draft so that the next opening shows the configured port again.
              ActivityEingabe.portNr = Konfiguration.web_PortNr;
              parentActivity.Finish();
              break;
            default: break;
          }
        }
      }
      private void webPortNr_Click(object sender, EventArgs e)
      {
        pos = webPortNr.SelectionStart;
      }
      /// <summary>
      /// Keeps the field to five digits and checks the port. For example, with "49152" and the
      /// cursor at 5, typing '3' gives "491523" with p=6. The code removes index 5, p becomes 5,
      /// which then resets to 0, so the text is back to "49152" and the cursor sits at the start.
      /// </summary>
      private void webPortNr_TextChanged(object sender, EventArgs e)
      {
        int p = webPortNr.SelectionStart;
        if (webPortNr.Text.Length > 5)
        {
          // The character just before the cursor is taken to be the one just typed, so it is
          // removed and the cursor is moved back one place.
          if (p > 0)
            webPortNr.Text = webPortNr.Text.Remove(--p, 1);     // zusätzliches (eben getipptes) Zeichen löschen
          // If the cursor would sit at the end of a full five-digit field, it jumps to the start
          // instead.
          if (p >= 5 )
            p = 0;
          webPortNr.SetSelection(p);
        }
        else if (p >= 5)
        {
          p = 0;
          webPortNr.SetSelection(p);
        }
        try
        {
          // Convert.ToInt32 throws on empty text, non-digits or overflow. The catch then marks the
          // entry invalid, and portNr keeps its last parsed value.
          ActivityEingabe.portNr = Convert.ToInt32(webPortNr.Text);
          // Only ports from 49152 to 65535, the dynamic/private range, are accepted. For example,
          // 8080 parses but leaves portNr_OK false.
          portNr_OK = ((ActivityEingabe.portNr >= 49152) && (ActivityEingabe.portNr <= 65535));
        }
        catch (Exception)
        {
          portNr_OK = false;
        }
        // Enabled is written only when it differs, which avoids a redundant view update on every
        // keystroke.
        if (butt_ok.Enabled != portNr_OK)
          butt_ok.Enabled = portNr_OK;

        // Stored so that a rebuilt form puts the cursor back at the adjusted position.
        pos = p;      // gemerkte Position für die Cursorrückführung aktualisieren
      }

      #endregion
      #region ende
      #endregion
    }
    #endregion

    #region inner Class: zSpeicherOrtEingabe
    /// <summary>
    /// Zustand: Eingabe des Speicherorts für Reports (PDF, XLS)
    /// </summary>
    private class zSpeicherOrtEingabe : Interface_Z, IDisposable
    {
      #region Layout
      /// <summary>
      /// The same view tree as the port form: LL, then scrollView, then layout with the prompt, the
      /// path field and the button row.
      /// </summary>
      private LinearLayout LL;
      private LinearLayout layout;
      private LinearLayout layout_eingabe;
      private LinearLayout layout_butt;
      private ScrollView scrollView;
      private TextView text_oben;
      public EditText saveOrdner;
      private myButton[] butt = new myButton[2];
      private myButton butt_abbruch;
      private myButton butt_ok;
      #endregion
      #region private Felder
      private ActivityEingabe parentActivity;
      private Context context;
      private TextManager textMan = TextManager.getTextManager();
      #endregion

      #region Konstruktor/Destruktor
      public zSpeicherOrtEingabe(ActivityEingabe parentActivity)
      {
        this.parentActivity = parentActivity;
        this.context = parentActivity;
        initialize();
        activate();
      }
      /// <summary>
      /// Nothing needs loading here: s_path_save starts from Konfiguration through its static
      /// initializer and keeps unconfirmed edits between openings.
      /// </summary>
      public void initialize()
      {
      }
      public void activate()
      {
        parentActivity.SetContentView(createLayout());    // Layout für die "EingabeActivity" erstellen
      }
      /// <summary>
      /// Saves the cursor into pos for OnStart of a later instance, then detaches the handlers.
      /// </summary>
      public void deactivate()
      {
        pos = saveOrdner.SelectionStart;
        for (int i = 0; i < butt.Length; i++)
          butt[i].Click -= new EventHandler(butt_Click);
        saveOrdner.TextChanged -= new EventHandler<Android.Text.TextChangedEventArgs>(saveOrdner_TextChanged);
      }
      public void setZustandVorheriges()
      {
      }
      public void timerTickAction(object sender, EventArgs e)
      {
      }
      public void Dispose()
      {
        Dispose(true);
      }
      /// <summary>
      /// deactivate reads saveOrdner and the buttons, so it runs before they are disposed.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        deactivate();
        if (disposing)
        {
          text_oben.Dispose();
          saveOrdner.Dispose();
          butt_abbruch.Dispose();
          butt_ok.Dispose();
          layout_butt.Dispose();
          layout_eingabe.Dispose();
          layout.Dispose();
          scrollView.Dispose();
          LL.Dispose();
        }
      }
      #endregion
      #region private Methoden
      /// <summary>
      /// Padding is half of h, rounded with .NET's default round-half-to-even. For example,
      /// TextHeight 10 gives h=9 and pa=Math.Round(4.5)=4.
      /// </summary>
      private LinearLayout createLayout()
      {
        float h = 0.9f * parentActivity.konfig_A600.TextHeight;
        int pa = (int) (Math.Round(h * 0.5, 0));
        parentActivity.displayBerechnen();

        layout = new LinearLayout(context);
        layout.Orientation = Orientation.Vertical;
        layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        layout.SetBackgroundColor(Color.White);
        parentActivity.Title = textMan.GetString("str_title_Speicherort_eingeben");
        parentActivity.TitleColor = Color.White;
        
        text_oben = new TextView(context);
        // The prompt is fixed at three lines, so a long localized text wraps there instead of
        // pushing the field down unevenly.
        text_oben.SetLines(3);
        text_oben.Text = textMan.GetString("str_lab_speicherort");
        text_oben.SetTextColor(Color.Black);
        text_oben.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        text_oben.SetTextSize(ComplexUnitType.Px, h);
        text_oben.SetPadding(pa, pa, pa, 0);
        text_oben.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
        layout.AddView(text_oben);
        
        layout_eingabe = new LinearLayout(context);
        layout_eingabe.Orientation = Orientation.Vertical;
        layout_eingabe.SetPadding(pa, pa, pa, pa);
        layout_eingabe.SetGravity(GravityFlags.Center);
        layout_eingabe.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);

        saveOrdner = new EditText(context);
        saveOrdner.InputType = InputTypes.ClassText;
        saveOrdner.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        saveOrdner.SetTextSize(ComplexUnitType.Px, h);
        saveOrdner.Text = s_path_save;
        // Attached after Text is set, so loading the draft does not count as an edit.
        saveOrdner.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(saveOrdner_TextChanged);
        layout_eingabe.AddView(saveOrdner);
        layout.AddView(layout_eingabe);
        
        layout_butt = new LinearLayout(context);
        layout_butt.Orientation = Orientation.Horizontal;
        layout_butt.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, parentActivity.buttHeight);
        layout_butt.SetPadding(2, 2, 2, 2);
        butt[0] = butt_abbruch = new myButton(context, eButtAction.ABBRUCH);
        butt[1] = butt_ok = new myButton(context, eButtAction.OK);
        LinearLayout[] dumX = new LinearLayout[2];
        for (int i = 0; i < butt.Length; i++)
        {
          butt[i].Click += new EventHandler(butt_Click);
          // Each button asks for buttWidth plus an equal weight of 3, so any extra row width is
          // shared evenly and both stay the same size.
          butt[i].LayoutParameters = new LinearLayout.LayoutParams(parentActivity.buttWidth, ViewGroup.LayoutParams.FillParent, 3.0f);
          butt[i].SetTextSize(ComplexUnitType.Px, parentActivity.buttTextHeight);
          layout_butt.AddView(butt[i]);
          if (i < 2)
          {
            dumX[i] = new LinearLayout(context);
            dumX[i].LayoutParameters = new ViewGroup.LayoutParams(2, ViewGroup.LayoutParams.FillParent);
            layout_butt.AddView(dumX[i]);
          }
        }
        layout.AddView(layout_butt);
        
        scrollView = new ScrollView(context);
        scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        scrollView.AddView(layout);
        LL = new LinearLayout(context);
        LL.Orientation = Orientation.Vertical;
        LL.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        LL.AddView(scrollView);
        return LL;
      }
      #endregion
      #region Event-Behandlung
      /// <summary>
      /// OK commits the draft path to Konfiguration without any check on its content; Abbruch
      /// reloads the draft from Konfiguration.
      /// </summary>
      private void butt_Click(object sender, EventArgs e)
      {
        myButton b = sender as myButton;
        if (b != null)
        {
          switch (b.buttAction)
          {
            case eButtAction.OK:
              Konfiguration.s_Speicherort = s_path_save;
              parentActivity.Finish();
              break;
            case eButtAction.ABBRUCH:
              s_path_save = Konfiguration.s_Speicherort;
              parentActivity.Finish();
              break;
            default: break;
          }
        }
      }
      /// <summary>
      /// Every keystroke goes straight into the static draft, so the typed path survives until OK
      /// or Abbruch.
      /// </summary>
      private void saveOrdner_TextChanged(object sender, EventArgs e)
      {
        s_path_save = saveOrdner.Text;
      }
      #endregion
    }
    #endregion

    #region inner Class: zMailAddresseEingabe
    /// <summary>
    /// Zustand: Eingabe der Mail-Adresse, an die der Report gesendet werden soll
    /// </summary>
    private class zMailAddresseEingabe : Interface_Z, IDisposable
    {
      #region Layout
      private LinearLayout LL;
      private LinearLayout layout;
      private LinearLayout layout_eingabe;
      private LinearLayout layout_butt;
      private ScrollView scrollView;
      private TextView text_oben;
      /// <summary>
      /// Checkbox bound to the draft b_mailAnhang; its label text comes from TextManager.
      /// </summary>
      private CheckBox CB_mail;
      public EditText mailAddresse;
      private myButton[] butt = new myButton[2];
      private myButton butt_abbruch;
      private myButton butt_ok;
      #endregion
      #region private Felder
      private ActivityEingabe parentActivity;
      private Context context;
      private TextManager textMan = TextManager.getTextManager();
      #endregion

      #region Konstruktor/Destruktor
      public zMailAddresseEingabe(ActivityEingabe parentActivity)
      {
        this.parentActivity = parentActivity;
        this.context = parentActivity;
        initialize();
        activate();
      }
      /// <summary>
      /// The drafts s_mail_Addresse and b_mailAnhang already start from Konfiguration through their
      /// static initializers, so there is nothing to load here.
      /// </summary>
      public void initialize()
      {
      }
      public void activate()
      {
        parentActivity.SetContentView(createLayout());    // Layout für die "EingabeActivity" erstellen
      }
      /// <summary>
      /// Saves the cursor of the address field and detaches all three handler types, so stale
      /// widgets stop updating the static drafts.
      /// </summary>
      public void deactivate()
      {
        pos = mailAddresse.SelectionStart;
        CB_mail.CheckedChange         -= new EventHandler<CompoundButton.CheckedChangeEventArgs>(CB_mail_CheckedChange);
        mailAddresse.TextChanged      -= new EventHandler<Android.Text.TextChangedEventArgs>(MailAddr_TextChanged);
        for (int i = 0; i < butt.Length; i++)
          butt[i].Click               -= new EventHandler(butt_Click);
      }
      public void setZustandVorheriges()
      {
      }
      public void timerTickAction(object sender, EventArgs e)
      {
      }
      public void Dispose()
      {
        Dispose(true);
      }
      /// <summary>
      /// deactivate touches CB_mail, mailAddresse and the buttons, so it runs before they are
      /// disposed.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        deactivate();
        if (disposing)
        {
          text_oben.Dispose();
          CB_mail.Dispose();
          mailAddresse.Dispose();
          butt_abbruch.Dispose();
          butt_ok.Dispose();
          layout_butt.Dispose();
          layout_eingabe.Dispose();
          layout.Dispose();
          scrollView.Dispose();
          LL.Dispose();
        }
      }
      #endregion
      #region private Methoden
      private LinearLayout createLayout()
      {
        float h = 0.9f * parentActivity.konfig_A600.TextHeight;
        // Sets a floor of 16 px on the font size before the padding is derived. For example,
        // TextHeight 10 gives 9, which is raised to 16, so pa=8.
        if (h < 16.0f)
          h = 16.0f;
        int pa = (int) (Math.Round(h * 0.5, 0));
        parentActivity.displayBerechnen();

        layout = new LinearLayout(context);
        layout.Orientation = Orientation.Vertical;
        layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        layout.SetBackgroundColor(Color.White);
        parentActivity.Title = textMan.GetString("str_title_E_Mail_Versandoptionen");
        parentActivity.TitleColor = Color.White;
        
        CB_mail = new CheckBox(context);
        CB_mail.Text = textMan.GetString("str_CB_Mail_Anhahang");
        CB_mail.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        CB_mail.SetTextColor(Color.Black);
        // The checkbox and its caption use 80% of the field's font size, so the address field
        // stands out.
        CB_mail.SetTextSize(ComplexUnitType.Px, h * 0.80f);
        // Checked is set before the handler is attached, so restoring the draft does not fire
        // CB_mail_CheckedChange.
        CB_mail.Checked = b_mailAnhang;
        CB_mail.CheckedChange += new EventHandler<CompoundButton.CheckedChangeEventArgs>(CB_mail_CheckedChange);
        layout.AddView(CB_mail);
        
        layout_eingabe = new LinearLayout(context);
        layout_eingabe.Orientation = Orientation.Vertical;
        layout_eingabe.SetPadding(pa, pa, pa, pa);
        layout_eingabe.SetGravity(GravityFlags.Center);
        layout_eingabe.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
        
        text_oben = new TextView(context);
        text_oben.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        text_oben.SetTextSize(ComplexUnitType.Px, h * 0.80f);
        text_oben.Text = textMan.GetString("str_lab_MailEingabeStandard");
        layout_eingabe.AddView(text_oben);
        
        mailAddresse = new EditText(context);
        // The e-mail variation asks the keyboard for an address layout; the text itself is not
        // validated here or on OK.
        mailAddresse.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
        mailAddresse.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
        mailAddresse.SetTextSize(ComplexUnitType.Px, h);
        mailAddresse.Text = s_mail_Addresse;
        mailAddresse.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(MailAddr_TextChanged);
        layout_eingabe.AddView(mailAddresse);
        layout.AddView(layout_eingabe);
        
        layout_butt = new LinearLayout(context);
        layout_butt.Orientation = Orientation.Horizontal;
        layout_butt.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, parentActivity.buttHeight);
        layout_butt.SetPadding(2, 2, 2, 2);
        butt[0] = butt_abbruch = new myButton(context, eButtAction.ABBRUCH);
        butt[1] = butt_ok = new myButton(context, eButtAction.OK);
        LinearLayout[] dumX = new LinearLayout[2];
        for (int i = 0; i < butt.Length; i++)
        {
          butt[i].Click += new EventHandler(butt_Click);
          butt[i].LayoutParameters = new LinearLayout.LayoutParams(parentActivity.buttWidth, ViewGroup.LayoutParams.FillParent, 3.0f);
          butt[i].SetTextSize(ComplexUnitType.Px, parentActivity.buttTextHeight);
          layout_butt.AddView(butt[i]);
          if (i < 2)
          {
            dumX[i] = new LinearLayout(context);
            dumX[i].LayoutParameters = new ViewGroup.LayoutParams(2, ViewGroup.LayoutParams.FillParent);
            layout_butt.AddView(dumX[i]);
          }
        }
        layout.AddView(layout_butt);
        
        scrollView = new ScrollView(context);
        scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        scrollView.AddView(layout);
        LL = new LinearLayout(context);
        LL.Orientation = Orientation.Vertical;
        LL.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        LL.AddView(scrollView);
        return LL;
      }
      #endregion
      #region Event-Behandlung
      /// <summary>
      /// Copies the checkbox state into the draft at once; it is committed only by OK.
      /// </summary>
      private void CB_mail_CheckedChange(object sender, EventArgs e)
      {
        b_mailAnhang = CB_mail.Checked;
      }
      private void mailAddresse_Click(object sender, EventArgs e)
      {
        pos = mailAddresse.SelectionStart;
      }
      /// <summary>
      /// Updates the draft and the saved cursor on every change, so a rebuilt form restores both.
      /// </summary>
      private void MailAddr_TextChanged(object sender, EventArgs e)
      {
        s_mail_Addresse = mailAddresse.Text;
        pos = mailAddresse.SelectionStart;
      }
      /// <summary>
      /// OK commits the address and the attachment flag together, and Abbruch reloads both, so the
      /// two values never get out of step.
      /// </summary>
      private void butt_Click(object sender, EventArgs e)
      {
        myButton b = sender as myButton;
        if (b != null)
        {
          switch (b.buttAction)
          {
            case eButtAction.OK:
              Konfiguration.s_MailAdresse_Messungen = s_mail_Addresse;
              Konfiguration.b_MailAnhang = b_mailAnhang;
              parentActivity.Finish();
              break;
            case eButtAction.ABBRUCH:
              s_mail_Addresse = Konfiguration.s_MailAdresse_Messungen;
              b_mailAnhang = Konfiguration.b_MailAnhang;
              parentActivity.Finish();
              break;
            default: break;
          }
        }
      }
      #endregion
      #region ende
      #endregion
    }
    #endregion

    #region inner Class: zKopfzeilenEingabe
    /// <summary>
    /// Zustand: Eingabe der Kopf- und Fußzeilen im PDF-Report
    /// </summary>
    private class zKopfzeilenEingabe : Interface_Z, IDisposable
    {
      #region Layout
      /// <summary>
      /// The same view tree as the other forms, except that the input column holds six EditText
      /// fields instead of one.
      /// </summary>
      private LinearLayout LL;
      private LinearLayout layout;
      private LinearLayout layout_eingabe;
      private LinearLayout layout_butt;
      private ScrollView scrollView;
      public EditText[] kopfZeilen;
      private myButton[] butt = new myButton[2];
      private myButton butt_abbruch;
      private myButton butt_ok;
      #endregion
      #region private Felder
      private ActivityEingabe parentActivity;
      private Context context;
      private TextManager textMan = TextManager.getTextManager();
      #endregion

      #region Konstruktor/Destruktor
      public zKopfzeilenEingabe(ActivityEingabe parentActivity)
      {
        this.parentActivity = parentActivity;
        this.context = parentActivity;
        initialize();
        activate();
      }
      public void initialize()
      {
      }
      public void activate()
      {
        parentActivity.SetContentView(createLayout());    // Layout für die "EingabeActivity" erstellen
      }
      /// <summary>
      /// Records which line has focus and where its cursor is, so createLayout of a later instance
      /// can focus the same line. If no line is focused, zeile and pos keep their last values.
      /// </summary>
      public void deactivate()
      {
        for (int i = 0; i < kopfZeilen.Length; i++)
        {
          if (kopfZeilen[i].IsFocused)
          {
            zeile = i;
            pos = kopfZeilen[i].SelectionStart;
          }
          kopfZeilen[i].TextChanged -= new EventHandler<Android.Text.TextChangedEventArgs>(kopfZeilen_TextChanged);
        }
        for(int i = 0; i < butt.Length; i++)
          butt[i].Click -= new EventHandler(butt_Click);
      }
      public void setZustandVorheriges()
      {
      }
      public void timerTickAction(object sender, EventArgs e)
      {
      }
      public void Dispose()
      {
        Dispose(true);
      }
      /// <summary>
      /// deactivate reads all six fields and the buttons, so it runs before any of them is
      /// disposed.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        deactivate();
        if (disposing)
        {
          for (int i = 0; i < kopfZeilen.Length; i++)
            kopfZeilen[i].Dispose();
          for(int i = 0; i < butt.Length; i++)
            butt[i].Dispose();
          butt_ok.Dispose();
          layout_butt.Dispose();
          layout_eingabe.Dispose();
          layout.Dispose();
          scrollView.Dispose();
          LL.Dispose();
        }
      }
      #endregion
      #region private Methoden
      /// <summary>
      /// Uses smaller text than the other forms so that six lines fit. For example, TextHeight 20
      /// gives h=12, then pa=6, and h is raised to 14.
      /// </summary>
      private LinearLayout createLayout()
      {
        float h = 0.6f * parentActivity.konfig_A600.TextHeight;
        // pa is computed before the 14 px floor is applied, so the padding follows the unclamped
        // size.
        int i, pa = (int)Math.Round(h * 0.5, 0);
        if (h < 14.0f)
          h = 14.0f;
        parentActivity.displayBerechnen();

        layout = new LinearLayout(context);
        layout.Orientation = Orientation.Vertical;
        layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        layout.SetBackgroundColor(Color.White);
        parentActivity.Title = textMan.GetString("str_title_Kopfzeilen_eingeben");
        parentActivity.TitleColor = Color.White;
        
        layout_eingabe = new LinearLayout(context);
        layout_eingabe.Orientation = Orientation.Vertical;
        layout_eingabe.SetPadding(pa, pa, pa, pa);
        layout_eingabe.SetGravity(GravityFlags.Center);
        layout_eingabe.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
        
        // The form always shows six fields, so the draft array is made at least six long before it
        // is indexed.
        kopfZeilen = new EditText[6];
        if (ActivityEingabe.s_Kopfzeilen == null)
          ActivityEingabe.s_Kopfzeilen = new string[6];
        else if (ActivityEingabe.s_Kopfzeilen.Length < 6)                 // in Konfiguration falsche Anzahl, daher neu initialisieren
        {
          // Copies the existing lines into a new six-slot array; the slots beyond the old length
          // stay null and show as empty fields.
          string[] zeilen = new string[6];
          for (i = 0; i < ActivityEingabe.s_Kopfzeilen.Length; i++)
            zeilen[i] = ActivityEingabe.s_Kopfzeilen[i];
          ActivityEingabe.s_Kopfzeilen = zeilen;
        }
        for (i = 0; i < kopfZeilen.Length; i++)
        {
          kopfZeilen[i] = new EditText(context);
          kopfZeilen[i].InputType = InputTypes.ClassText;
          kopfZeilen[i].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
          // The first line is drawn 1.4 times larger than the other five.
          kopfZeilen[i].SetTextSize(ComplexUnitType.Px, i == 0 ? h * 1.4f : h);
          // A null entry would otherwise be assigned to Text; it is mapped to an empty string.
          kopfZeilen[i].Text = string.IsNullOrEmpty(ActivityEingabe.s_Kopfzeilen[i]) ? string.Empty : ActivityEingabe.s_Kopfzeilen[i];
          if (i == zeile)
          {
            kopfZeilen[i].RequestFocus();
            kopfZeilen[i].SetSelection(pos);
          }
          // Attached after the text and selection are set, so loading the draft does not update
          // zeile or pos.
          kopfZeilen[i].TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(kopfZeilen_TextChanged);
          layout_eingabe.AddView(kopfZeilen[i]);
        }
        layout.AddView(layout_eingabe);
        
        layout_butt = new LinearLayout(context);
        layout_butt.Orientation = Orientation.Horizontal;
        layout_butt.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, parentActivity.buttHeight);
        layout_butt.SetPadding(2, 2, 2, 2);
        butt[0] = butt_abbruch = new myButton(context, eButtAction.ABBRUCH);
        butt[1] = butt_ok = new myButton(context, eButtAction.OK);
        LinearLayout[] dumX = new LinearLayout[2];
        for (i = 0; i < butt.Length; i++)
        {
          butt[i].Click += new EventHandler(butt_Click);
          butt[i].LayoutParameters = new LinearLayout.LayoutParams(parentActivity.buttWidth, ViewGroup.LayoutParams.FillParent, 3.0f);
          butt[i].SetTextSize(ComplexUnitType.Px, parentActivity.buttTextHeight);
          layout_butt.AddView(butt[i]);
          if (i < 2)
          {
            dumX[i] = new LinearLayout(context);
            dumX[i].LayoutParameters = new ViewGroup.LayoutParams(2, ViewGroup.LayoutParams.FillParent);
            layout_butt.AddView(dumX[i]);
          }
        }
        layout.AddView(layout_butt);
        
        scrollView = new ScrollView(context);
        scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        scrollView.AddView(layout);
        LL = new LinearLayout(context);
        LL.Orientation = Orientation.Vertical;
        LL.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
        LL.AddView(scrollView);
        return LL;
      }
      #endregion
      #region Event-Behandlung
      /// <summary>
      /// All six fields share this handler. The sender identifies the line, and its index, cursor
      /// and text go into zeile, pos and the draft.
      /// </summary>
      private void kopfZeilen_TextChanged(object sender, EventArgs e)
      {
        for (int i = 0; i < kopfZeilen.Length; i++)
          if (sender == kopfZeilen[i])
          {
            zeile = i;
            pos = kopfZeilen[i].SelectionStart;
            ActivityEingabe.s_Kopfzeilen[i] = kopfZeilen[i].Text;
            break;
          }
      }
      /// <summary>
      /// OK and Abbruch both clone the array, so the draft and the configuration never share the
      /// same array object.
      /// </summary>
      private void butt_Click(object sender, EventArgs e)
      {
        myButton b = sender as myButton;
        if (b != null)
        {
          switch (b.buttAction)
          {
            case eButtAction.OK:
              // Commits a copy of the draft, so later edits in another opening cannot change the
              // configuration without another OK.
              S_Activity.konfig_A600.str_PDF_Kopfzeilen = (string[])ActivityEingabe.s_Kopfzeilen.Clone();
              parentActivity.Finish();
              break;
            case eButtAction.ABBRUCH:
              // Discards the edits by copying the configuration back into the draft, so the next
              // opening shows the committed lines.
              ActivityEingabe.s_Kopfzeilen = (string[])S_Activity.konfig_A600.str_PDF_Kopfzeilen.Clone();
              parentActivity.Finish();
              break;
            default: break;
          }
        }
      }
      #endregion
      #region ende
      #endregion
    }
    #endregion
    #endregion
  }
  #endregion
}
