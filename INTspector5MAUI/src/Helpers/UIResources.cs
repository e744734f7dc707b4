/*
 * Provides the app-wide palette and a few size values as static read-only fields, mostly in Light
 * and Dark pairs, for backgrounds, headers, footers, input controls, buttons, tabs, charts,
 * switches and progress bars. A static constructor fills every field once, before the first access
 * to any member, from the customer variant stored in the app preferences. Because the fields are
 * readonly, the chosen palette stays fixed for the life of the process, so a changed preference
 * only takes effect after a restart. Inside each variant branch, the light entry and picker
 * backgrounds of the coloured variants also depend on whether the app runs on WinUI. Callers
 * choose the Light or Dark member themselves; nothing here reads the current theme.
 */
namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Globale Ressourcen für die UI (z.B. Kundenfarben, Tab- und Indikatorfarben).
    /// Die konkreten Farben werden abhängig von der in den Einstellungen gewählten Kundenversion gesetzt.
    /// </summary>
    static class UIResources
    {
        /// <summary>
        /// Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color BackgroundColorLight;

        /// <summary>
        /// Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color BackgroundColorDark;

        /// <summary>
        /// Texfarbe im Light-Theme.
        /// </summary>
        public static readonly Color TextColorLight;

        /// <summary>
        /// Texfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color TextColorDark;

        /// <summary>
        /// Trennlinien im Light-Theme.
        /// </summary>
        public static readonly Color SeparatorColorLight;

        /// <summary>
        /// Trennlinien im Dark-Theme.
        /// </summary>
        public static readonly Color SeparatorColorDark;

        /// <summary>
        /// Hintergrundfarben für die ungeraden Zeilen in der Messstellenuebersicht im Light-Theme.
        /// </summary>
        public static readonly Color BackgroundColorOddLight;

        /// <summary>
        /// Hintergrundfarben für die ungeraden Zeilen in der Messstellenuebersicht im Dark-Theme.
        /// </summary>
        public static readonly Color BackgroundColorOddDark;

        /// <summary>
        /// Transparent mit leichter sichtbarkeit.
        /// </summary>
        public static readonly Color BackgroundColorTransparent;
        /// <summary>
        /// Kundenfarbe (nicht in Light oder Dark).
        /// </summary>
        public static readonly Color CustomerColor;

        /// <summary>
        /// Kundenfarbe Light.
        /// </summary>
        public static readonly Color CustomerColorLight;

        /// <summary>
        /// Blinkfarbe Rot.
        /// </summary>
        public static readonly Color BlinkColorRed;

        /// <summary>
        /// Header-Hintergrundfarbe im Light.
        /// </summary>
        public static readonly Color HeaderBackgroundColorLight;

        /// <summary>
        /// Header-Hintergrundfarbe im Dark.
        /// </summary>
        public static readonly Color HeaderBackgroundColorDark;

        /// <summary>
        /// Header-Textfarbe im Light.
        /// </summary>
        public static readonly Color HeaderTextColorLight;

        /// <summary>
        /// Header-Textfarbe im Dark.
        /// </summary>
        public static readonly Color HeaderTextColorDark;

        /// <summary>
        /// Footer-Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color FooterBackgroundColorLight;

        /// <summary>
        /// Footer-Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color FooterBackgroundColorDark;

        /// <summary>
        /// Footer-Background-Farbe Light.
        /// </summary>
        public static readonly Color FooterFrameBackgroundColorLight;

        /// <summary>
        /// Footer-Background-Farbe Dark.
        /// </summary>
        public static readonly Color FooterFrameBackgroundColorDark;

        /// <summary>
        /// Footer-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color FooterTextColorLight;

        /// <summary>
        /// Footer-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color FooterTextColorDark;

        /// <summary>
        /// SearchBar-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SearchBarTextColorLight;

        /// <summary>
        /// SearchBar-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SearchBarTextColorDark;

        /// <summary>
        /// SearchBar-Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SearchBarBackgroundColorLight;

        /// <summary>
        /// SearchBar-Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SearchBarBackgroundColorDark;

        /// <summary>
        /// Platzhalterfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SearchBarPlaceholderColorLight;

        /// <summary>
        /// Platzhalterfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SearchBarPlaceholderColorDark;

        /// <summary>
        /// Entry-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color EntryTextColorLight;

        /// <summary>
        /// Entry-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color EntryTextColorDark;

        /// <summary>
        /// Entry-Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color EntryBackgroundColorLight;

        /// <summary>
        /// Entry-Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color EntryBackgroundColorDark;

        /// <summary>
        /// Picker-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color PickerTextColorLight;

        /// <summary>
        /// Picker-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color PickerTextColorDark;

        /// <summary>
        /// Picker-Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color PickerBackgroundColorLight;

        /// <summary>
        /// Picker-Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color PickerBackgroundColorDark;



        /// <summary>
        /// CheckBox-Color Light.
        /// </summary>
        public static readonly Color CheckBoxColorLight;

        /// <summary>
        /// CheckBox-Color Dark.
        /// </summary>
        public static readonly Color CheckBoxColorDark;

        /// <summary>
        /// Rahmenfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SfBorderColorLight;

        /// <summary>
        /// Rahmenfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SfBorderColorDark;

        /// <summary>
        /// Die Rahmeneckenradien aller Sf-Controls.
        /// </summary>
        public static readonly int BorderCornerRadius;

        /// <summary>
        /// Rahmenbreite aller Sf-Controls.
        /// </summary>
        public static readonly int BorderWidth;

        /// <summary>
        /// PopUp-Rahmenfarbe Light.
        /// </summary>
        public static readonly Color PopUpBorderColorLight;

        /// <summary>
        /// PopUp-Rahmenfarbe Dark.
        /// </summary>
        public static readonly Color PopUpBorderColorDark;

        /// <summary>
        /// ImageButton-Hintergrundfarbe Light.
        /// </summary>
        public static readonly Color ImageButtonBackgroundColorLight;

        /// <summary>
        /// ImageButton-Hintergrundfarbe Dark.
        /// </summary>
        public static readonly Color ImageButtoBackgroundColorDark;

        /// <summary>
        /// Frame-Eckenradius.
        /// </summary>
        public static readonly int FrameCornerRadius;

        /// <summary>
        /// Frame-Höhe.
        /// </summary>
        public static readonly GridLength FrameHeightRequest;

        /// <summary>
        /// ImageButton-Textfarbe Light.
        /// </summary>
        public static readonly Color ImageButtonTextColorLight;

        /// <summary>
        /// ImageButton-Textfarbe Dark.
        /// </summary>
        public static readonly Color ImageButtonTextColorDark;

        /// <summary>
        /// Button-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color ButtonTextColorLight;

        /// <summary>
        /// Button-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color ButtonTextColorDark;

        /// <summary>
        /// Button-Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color ButtonBackgroundColorLight;

        /// <summary>
        /// Button-Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color ButtonBackgroundColorDark;

        /// <summary>
        /// Button-Eckenradius.
        /// </summary>
        public static readonly int ButtonArrowCornerRadius;

        /// <summary>
        /// TabView-Indikatorfarbe im Light-Theme (unter den einzelnen Tabs).
        /// </summary>
        public static readonly Color SfTabViewIndicatorColorLight;

        /// <summary>
        /// TabView-Indikatorfarbe im Dark-Theme (unter den einzelnen Tabs).
        /// </summary>
        public static readonly Color SfTabViewIndicatorColorDark;

        /// <summary>
        /// TabView-Schriftfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SfTabItemTitleFontColorLight;

        /// <summary>
        /// TabView-Schriftfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SfTabItemTitleFontColorDark;

        /// <summary>
        /// Auswahlfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SelectionFontColorLight;

        /// <summary>
        /// Auswahlfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SelectionFontColorDark;

        /// <summary>
        /// MaskedEntry-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SfMaskedEditTextColorLight;

        /// <summary>
        /// MaskedEntry-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SfMaskedEditTextColorDark;

        /// <summary>
        /// MaskedEntry-Rahmenfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SfMaskedEditBorderColorLight;

        /// <summary>
        /// MaskedEntry-Rahmenfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SfMaskedEditBorderColorDark;

        /// <summary>
        /// MaskedEntry-Hintergrundfarbe im Light-Theme.
        /// </summary>
        public static readonly Color SfMaskedEditBackgroundColorLight;

        /// <summary>
        /// MaskedEntry-Hintergrundfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color SfMaskedEditBackgroundColorDark;

        /// <summary>
        /// Diese Farben definieren die Segmentfarben des Betriebszeit-Pie-Charts.
        /// Normal
        /// </summary>
        public static readonly Color PieChartBetriebszeitNormal;

        /// <summary>
        /// Diese Farben definieren die Segmentfarben des Betriebszeit-Pie-Charts.
        /// Warnung
        /// </summary>
        public static readonly Color PieChartBetriebszeitWarm;


        /// <summary>
        /// Diese Farben definieren die Segmentfarben des Betriebszeit-Pie-Charts.
        /// Kritisch
        /// </summary>
        public static readonly Color PieChartBetriebszeitKritisch;

        /// <summary>
        /// Diese Farben definieren die Segmentfarben des Betriebszeit-Pie-Charts.
        /// Stillstand
        /// </summary>
        public static readonly Color PieChartBetriebszeitStill;
 
        /// <summary>
        /// Diese Farben definieren die Segmentfarben Charts.
        /// </summary>
        public static readonly Color ColumnChartGruen;

        /// <summary>
        /// Diese Farben definieren die Segmentfarben Charts.
        /// </summary>
        public static readonly Color ColumnChartRot;


        /// <summary>
        /// Diese Farben definieren die Segmentfarben Charts.
        /// </summary>
        public static readonly Color ColumnChartBlau;

        /// <summary>
        /// Diese Farben definieren die Segmentfarben Charts.
        /// </summary>
        public static readonly Color ColumnChartOrange;

        /// <summary>
        /// PopUp-Header-Textfarbe im Light-Theme.
        /// </summary>
        public static readonly Color PopUpHeaderTextColorLight;

        /// <summary>
        /// PopUp-Header-Textfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color PopUpHeaderTextColorDark;

        /// <summary>
        /// Die Einfärbung der Switche wenn sie "on" sind.
        /// </summary>
        public static readonly Color SwitchOnColorLight;

        /// <summary>
        /// Die Einfärbung der Switche wenn sie "on" sind.
        /// </summary>
        public static readonly Color SwitchOnColorDark;
        /// <summary>
        /// Die Einfärbung der Switch-Kreise wenn sie "on" sind oder "off".
        /// </summary>
        public static readonly Color SwitchThumbColorLight;


        /// <summary>
        /// Die Einfärbung der Switch-Kreise wenn sie "on" sind oder "off".
        /// </summary>
        public static readonly Color SwitchThumbColorDark;

        /// <summary>
        /// Die Einfärbung wenn die Controls deaktivert sind (nur Switch im Moment) Light.
        /// </summary>
        public static readonly Color IsEnabledColorLight;

        /// <summary>
        /// Die Einfärbung wenn die Controls deaktivert sind (nur Switch im Moment) Dark.
        /// </summary>
        public static readonly Color IsEnabledColorDark;

        /// <summary>
        /// Hintergrundfarbe ProgressBar-Light.
        /// </summary>
        public static readonly Color ProgressBarBackgroundColorLight;

        /// <summary>
        /// Hintergrundfarbe ProgressBar-Dark.
        /// </summary>
        public static readonly Color ProgressBarBackgroundColorDark;

        /// <summary>
        /// Fortschrittsbalkenfarbe ProgressBar-Light.
        /// </summary>
        public static readonly Color ProgressBarProgressColorLight;


        /// <summary>
        /// Fortschrittsbalkenfarbe ProgressBar-Dark.
        /// </summary>
        public static readonly Color ProgressBarProgressColorDark;


        /// <summary>
        /// TextInput-Rahmenfarbe im Light-Theme.
        /// </summary>
        public static readonly Color TextInputBorderColorLight;


        /// <summary>
        /// TextInput-Rahmenfarbe im Dark-Theme.
        /// </summary>
        public static readonly Color TextInputBorderColorDark;



        /// <summary>
        /// Runs exactly once, the first time any UIResources member is accessed. Static readonly
        /// fields can only be assigned in their initialisers or in this constructor, which is why
        /// the whole palette is built here rather than updated when a setting changes. An exception
        /// thrown in here would surface as a TypeInitializationException on every later access to
        /// the class, so each statement must stay free of failures.
        /// </summary>
        static UIResources()
        {
            // Reads the selected customer variant from the platform preference store. If nothing
            // has been saved under App.keyVariante yet, App.VarianteDefault is returned instead,
            // so a fresh installation gets that variant's palette. The value is read only here, so
            // later changes to the preference do not affect the colours already assigned.
            var variante = Preferences.Get(App.keyVariante, App.VarianteDefault);

            // Builds one complete palette per variant. Each branch writes the fields directly, so
            // the order of assignments inside a branch is irrelevant. A field added to the class
            // needs an assignment in each case, or it keeps its type's default value under that
            // variant.
            switch (variante)
            {
                // The red variant is built around D5072D for header, footer, tab indicator, popup
                // border, switch thumb, progress bar track and text input border. Text, Sf
                // borders, checkboxes, image buttons and buttons use the grey 475056, with white
                // or grey accents in the dark theme.
                case Variante.DRASATOR: // Rot auf Weiß
                    // CustomerColor and CustomerColorLight have no theme suffix, so consumers get
                    // the same value in both themes. Here CustomerColorLight is a pale tint,
                    // f7cdd5, of the full red D5072D.
                    CustomerColor = Color.FromArgb("D5072D"); // Rot
                    CustomerColorLight = Color.FromArgb("f7cdd5"); // Hellrot
                    // This variant reuses its customer red D5072D for blinking. The other coloured
                    // branches use the framework constant Colors.Red instead.
                    BlinkColorRed = Color.FromArgb("D5072D"); // Rot
                    // The light background is pure white. The dark background is 1f1f1f, a
                    // near-black, rather than the 000000 that only the Standard branch uses.
                    BackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    TextColorLight = Color.FromArgb("475056"); // Grau
                    TextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // Odd rows get exactly the normal background of the matching theme, here and
                    // in every other branch. As a result, alternating rows in the list are not
                    // visually distinguished by these values.
                    BackgroundColorOddLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // An eight-digit hex string is read with alpha first, then red, green and
                    // blue. D9 is 217 of 255, so this white is about 85 percent opaque. The
                    // Standard branch uses 00 instead, which makes the same white fully
                    // transparent.
                    BackgroundColorTransparent = Color.FromArgb("D9FFFFFF"); // Transparent
                    // Sf control borders use the text grey in the light theme and the lighter
                    // B8AFA9 in the dark theme. Those are the same two values the separators below
                    // receive.
                    SfBorderColorLight = Color.FromArgb("475056"); // Grau
                    SfBorderColorDark = Color.FromArgb("B8AFA9"); // Border Hell
                    // The header keeps the customer red in both themes, and white text is set for
                    // both. So only the body of the page changes when the user switches theme.
                    HeaderBackgroundColorLight = Color.FromArgb("D5072D"); // Rot
                    HeaderBackgroundColorDark = Color.FromArgb("D5072D"); // Rot
                    HeaderTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    HeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // All four footer background values (the footer and its frame, in the light
                    // and dark themes) are the same red, with white text on top. Under this
                    // variant, a frame placed on the footer therefore does not stand out from it.
                    FooterBackgroundColorLight = Color.FromArgb("D5072D"); // Rot
                    FooterBackgroundColorDark = Color.FromArgb("D5072D"); // Rot
                    FooterFrameBackgroundColorLight = Color.FromArgb("D5072D"); // Rot
                    FooterFrameBackgroundColorDark = Color.FromArgb("D5072D"); // Rot
                    FooterTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    FooterTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The separators match the Sf border colours: 475056 on light and B8AFA9 on
                    // dark.
                    SeparatorColorLight = Color.FromArgb("475056"); // Dunkelgrau
                    SeparatorColorDark = Color.FromArgb("B8AFA9"); // Hellgrau
                    // In the light theme, text and placeholder share the grey 475056 on white, and
                    // in the dark theme both are white on grey a9a9a9. So the placeholder looks
                    // the same as typed text in either theme.
                    SearchBarTextColorLight = Color.FromArgb("475056"); // Grau
                    SearchBarTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    SearchBarPlaceholderColorLight = Color.FromArgb("475056"); // Grau
                    SearchBarPlaceholderColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The dark entry text is white, like the other dark text colours in this
                    // branch.
                    EntryTextColorLight = Color.FromArgb("475056"); // Grau
                    EntryTextColorDark = Color.FromArgb("FFFFFF");
                    // DeviceInfo.Platform is evaluated while the palette is built, so the same
                    // variant yields different light entry backgrounds per platform: white FFFFFF
                    // on WinUI, and grey a9a9a9 on every other platform. Since this runs once, the
                    // result is fixed for the process.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        EntryBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        EntryBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    // The dark entry background is set outside the platform check, so it is the
                    // light grey D3D3D3 on every platform.
                    EntryBackgroundColorDark = Color.FromArgb("D3D3D3"); // Hellgrau
                    PickerTextColorLight = Color.FromArgb("475056"); // Grau
                    PickerTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The picker repeats the entry's platform split. On WinUI the light background
                    // is white, and elsewhere it is grey a9a9a9.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        PickerBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        PickerBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    // The dark picker background is grey a9a9a9 on all platforms. That equals the
                    // non-WinUI light value, so on those platforms the picker background does not
                    // change with the theme.
                    PickerBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // Checkboxes in this variant use the text grey in the light theme and a9a9a9
                    // in the dark theme, not the customer red.
                    CheckBoxColorLight = Color.FromArgb("475056"); // Grau
                    CheckBoxColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // A corner radius of 0 and a width of 1 give square borders one unit wide.
                    // Every branch assigns these same two values, so changing them here affects
                    // only the red variant.
                    BorderCornerRadius = 0;
                    BorderWidth = 1;
                    // The masked edit mirrors the plain text colours: grey 475056 on white in the
                    // light theme, white on 1F1F1F in the dark theme. Its border is grey 475056 in
                    // both themes.
                    SfMaskedEditTextColorLight = Color.FromArgb("475056"); // Grau
                    SfMaskedEditTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBorderColorLight = Color.FromArgb("475056"); // Grau
                    SfMaskedEditBorderColorDark = Color.FromArgb("475056"); // Grau
                    SfMaskedEditBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBackgroundColorDark = Color.FromArgb("1F1F1F"); // Schwarz
                    // Image buttons share the grey 475056 in both themes, with white text set a
                    // few lines below.
                    ImageButtonBackgroundColorLight = Color.FromArgb("475056"); // Grau
                    ImageButtoBackgroundColorDark = Color.FromArgb("475056"); // Grau
                    // FrameHeightRequest is a GridLength. The literal 250 converts implicitly to
                    // an absolute length of 250 device-independent units, not a star or auto size.
                    // Every branch uses 0 and 250 for these two values.
                    FrameCornerRadius = 0;
                    FrameHeightRequest = 250;
                    // Image button text is white in both themes, for contrast with the grey button
                    // background.
                    ImageButtonTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ImageButtonTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // Regular buttons match the image buttons here: grey 475056 background with
                    // white text in both themes.
                    ButtonBackgroundColorLight = Color.FromArgb("475056"); // Grau
                    ButtonBackgroundColorDark = Color.FromArgb("475056"); // Grau
                    ButtonTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ButtonTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // ButtonArrowCornerRadius is 0 in every branch, so these buttons have square
                    // corners.
                    ButtonArrowCornerRadius = 0;
                    // The indicator under the active tab uses the customer red in both themes.
                    SfTabViewIndicatorColorLight = Color.FromArgb("D5072D"); // Rot
                    SfTabViewIndicatorColorDark = Color.FromArgb("D5072D"); // Rot
                    // Tab titles follow the normal text colours: grey on light, white on dark.
                    SfTabItemTitleFontColorLight = Color.FromArgb("475056"); // Grau
                    SfTabItemTitleFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The selection font colour is white in both themes, in every branch.
                    SelectionFontColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The four operating time segments (normal, warning, critical, standstill) use
                    // the same values in every branch: green 009600, orange F09600, red DF0029 and
                    // grey 949E9E. Only the customer colours differ between variants.
                    PieChartBetriebszeitNormal = Color.FromArgb("009600"); // Grün
                    PieChartBetriebszeitWarm = Color.FromArgb("F09600"); // Orange
                    PieChartBetriebszeitKritisch = Color.FromArgb("DF0029"); // Rot
                    PieChartBetriebszeitStill = Color.FromArgb("949E9E"); // Grau
                    // The column chart fields receive the pie chart values in the same order. So
                    // here ColumnChartRot holds the orange F09600, ColumnChartBlau holds the red
                    // DF0029 and ColumnChartOrange holds the grey 949E9E; a chart gets these
                    // values regardless of the field names.
                    ColumnChartGruen = Color.FromArgb("009600"); // Grün
                    ColumnChartRot = Color.FromArgb("F09600"); // Orange
                    ColumnChartBlau = Color.FromArgb("DF0029"); // Rot
                    ColumnChartOrange = Color.FromArgb("949E9E"); // Grau
                    // Popups are framed in the customer red in both themes, while their header
                    // text follows the normal text colours.
                    PopUpBorderColorLight = Color.FromArgb("D5072D"); // Rot
                    PopUpBorderColorDark = Color.FromArgb("D5072D"); // Rot
                    PopUpHeaderTextColorLight = Color.FromArgb("475056"); // Grau
                    PopUpHeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The switch track when on is grey 475056 in both themes. The thumb carries
                    // the customer red in both themes.
                    SwitchOnColorLight = Color.FromArgb("475056"); // Grau
                    SwitchOnColorDark = Color.FromArgb("475056"); // Grau
                    SwitchThumbColorLight = Color.FromArgb("D5072D"); // Rot
                    SwitchThumbColorDark = Color.FromArgb("D5072D"); // Rot
                    // The colours for disabled controls are the same in every branch: D3D3D3 on
                    // light and A9A9A9 on dark.
                    IsEnabledColorLight = Color.FromArgb("D3D3D3"); // Hellgrau
                    IsEnabledColorDark = Color.FromArgb("A9A9A9"); // Dunkelgrau
                    // The progress bar reverses the usual roles. The track is the customer red,
                    // and the fill is white on light and 1f1f1f on dark, which equals the page
                    // background of each theme in every branch.
                    ProgressBarBackgroundColorLight = Color.FromArgb("D5072D"); // Rot
                    ProgressBarBackgroundColorDark = Color.FromArgb("D5072D"); // Rot
                    ProgressBarProgressColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ProgressBarProgressColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Text input borders use the customer red in both themes.
                    TextInputBorderColorLight = Color.FromArgb("D5072D"); // Rot
                    TextInputBorderColorDark = Color.FromArgb("D5072D"); // Rot
                    // Each case ends with break because C# does not allow control to fall through
                    // from one non-empty case into the next.
                    break;

                // The blue variant is built around 3155A4. Unlike the red branch, it also gives
                // checkboxes, image buttons and buttons the customer blue, and uses the lighter
                // grey BABAB3 for light separators.
                case Variante.JALLANIA: // Blau auf Weiß
                    CustomerColor = Color.FromArgb("3155A4"); // Blau
                    // CustomerColorLight is the same pale blue 96B3CF as in the STERLING branch,
                    // even though the two full customer blues differ (hex parsing ignores letter
                    // case).
                    CustomerColorLight = Color.FromArgb("96B3CF");
                    // Colors.Red is the predefined pure red from the graphics library, so blinking
                    // here does not follow the customer colour.
                    BlinkColorRed = Colors.Red; // Rot
                    BackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    TextColorLight = Color.FromArgb("475056"); // Grau
                    TextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddDark = Color.FromArgb("1f1f1f"); // Schwarz
                    BackgroundColorTransparent = Color.FromArgb("D9FFFFFF"); // Transparent
                    // The header and footer below take the customer blue in both themes, with
                    // white text.
                    HeaderBackgroundColorLight = Color.FromArgb("3155A4"); // Blau
                    HeaderBackgroundColorDark = Color.FromArgb("3155A4"); // Blau
                    HeaderTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    HeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    FooterBackgroundColorLight = Color.FromArgb("3155A4"); // Blau
                    FooterBackgroundColorDark = Color.FromArgb("3155A4"); // Blau
                    FooterFrameBackgroundColorLight = Color.FromArgb("3155A4"); // Blau
                    FooterFrameBackgroundColorDark = Color.FromArgb("3155A4"); // Blau
                    FooterTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    FooterTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // Light separators use BABAB3, lighter than the 475056 used in the red and
                    // green-blue branches. Dark separators keep B8AFA9.
                    SeparatorColorLight = Color.FromArgb("BABAB3"); // Grau
                    SeparatorColorDark = Color.FromArgb("B8AFA9"); // Hellgrau
                    // The search bar matches the red variant: grey text and placeholder on white
                    // in the light theme, white on a9a9a9 in the dark theme.
                    SearchBarTextColorLight = Color.FromArgb("475056"); // Grau
                    SearchBarTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    SearchBarPlaceholderColorLight = Color.FromArgb("475056"); // Grau
                    SearchBarPlaceholderColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    EntryTextColorLight = Color.FromArgb("475056"); // Grau
                    EntryTextColorDark = Color.FromArgb("FFFFFF");
                    
                    // This is the same platform split as in the other coloured variants: on WinUI
                    // the light entry background is white, elsewhere grey a9a9a9.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        EntryBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        EntryBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    EntryBackgroundColorDark = Color.FromArgb("D3D3D3"); // Hellgrau
                    PickerTextColorLight = Color.FromArgb("475056"); // Grau
                    PickerTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The picker repeats the entry's platform rule. The dark value below applies
                    // on all platforms.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        PickerBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        PickerBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    PickerBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // Checkboxes use the customer blue in the light theme and the neutral a9a9a9
                    // in the dark theme.
                    CheckBoxColorLight = Color.FromArgb("3155A4"); // Blau
                    CheckBoxColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // Sf borders remain grey 475056 on light and B8AFA9 on dark, as in the red
                    // branch, even though buttons here switch to blue.
                    SfBorderColorLight = Color.FromArgb("475056");
                    SfBorderColorDark = Color.FromArgb("B8AFA9");
                    BorderCornerRadius = 0;
                    BorderWidth = 1;
                    // The masked edit uses the same neutral colours as in the red branch, so only
                    // the customer colour differs between these two variants for this control.
                    SfMaskedEditTextColorLight = Color.FromArgb("475056"); // Grau
                    SfMaskedEditTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBorderColorLight = Color.FromArgb("475056"); // Grau
                    SfMaskedEditBorderColorDark = Color.FromArgb("475056"); // Grau
                    SfMaskedEditBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Image buttons and regular buttons both use the customer blue with white text
                    // in both themes, replacing the grey of the red branch.
                    ImageButtonBackgroundColorLight = Color.FromArgb("3155A4");
                    ImageButtoBackgroundColorDark = Color.FromArgb("3155A4");
                    FrameCornerRadius = 0;
                    FrameHeightRequest = 250;
                    ImageButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ImageButtonTextColorDark = Color.FromArgb("FFFFFF");
                    ButtonBackgroundColorLight = Color.FromArgb("3155A4");
                    ButtonBackgroundColorDark = Color.FromArgb("3155A4");
                    ButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ButtonTextColorDark = Color.FromArgb("FFFFFF");
                    ButtonArrowCornerRadius = 0;
                    // The tab indicator is customer blue in both themes, and the titles follow the
                    // normal text colours.
                    SfTabViewIndicatorColorLight = Color.FromArgb("3155A4");
                    SfTabViewIndicatorColorDark = Color.FromArgb("3155A4");
                    SfTabItemTitleFontColorLight = Color.FromArgb("475056"); // Grau
                    SfTabItemTitleFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The pie chart segment values match every other branch.
                    PieChartBetriebszeitNormal = Color.FromArgb("009600"); // Grün
                    PieChartBetriebszeitWarm = Color.FromArgb("F09600"); // Orange
                    PieChartBetriebszeitKritisch = Color.FromArgb("DF0029"); // Rot
                    PieChartBetriebszeitStill = Color.FromArgb("949E9E"); // Grau
                    // This branch assigns the column chart fields differently from all the others.
                    // ColumnChartRot gets the red DF0029 and ColumnChartBlau the yellow FABB00, so
                    // the same chart looks different here than under the other variants.
                    ColumnChartGruen = Color.FromArgb("009600"); // Grün
                    ColumnChartRot = Color.FromArgb("DF0029"); // Rot
                    ColumnChartBlau = Color.FromArgb("FABB00"); // Gelb
                    ColumnChartOrange = Color.FromArgb("949E9E"); // Grau
                    // Popup borders are customer blue, while the popup header text is grey on
                    // light and white on dark.
                    PopUpBorderColorLight = Color.FromArgb("3155A4"); // Blau
                    PopUpBorderColorDark = Color.FromArgb("3155A4"); // Blau
                    PopUpHeaderTextColorLight = Color.FromArgb("475056"); // Grau
                    PopUpHeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The switch track when on is grey 475056 in both themes, and the thumb is the
                    // customer blue.
                    SwitchOnColorLight = Color.FromArgb("475056"); // Grau
                    SwitchOnColorDark = Color.FromArgb("475056"); // Grau
                    SwitchThumbColorLight = Color.FromArgb("3155A4"); // Blau
                    SwitchThumbColorDark = Color.FromArgb("3155A4"); // Blau
                    IsEnabledColorLight = Color.FromArgb("D3D3D3"); // Hellgrau
                    IsEnabledColorDark = Color.FromArgb("A9A9A9"); // Dunkelgrau
                    // The progress track is the customer blue, and the fill equals the page
                    // background of each theme.
                    ProgressBarBackgroundColorLight = Color.FromArgb("3155A4"); // Blau
                    ProgressBarBackgroundColorDark = Color.FromArgb("3155A4"); // Blau
                    ProgressBarProgressColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ProgressBarProgressColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Text input borders use the customer blue in both themes.
                    TextInputBorderColorLight = Color.FromArgb("3155A4"); // Blau
                    TextInputBorderColorDark = Color.FromArgb("3155A4"); // Blau
                    break;

                // The second blue variant is built around 336699. Besides blue buttons and
                // checkboxes, it also draws the light Sf border in the customer blue and gives the
                // switch track the light grey B8AFA9.
                case Variante.STERLING: // blau auf Weiß
                    CustomerColor = Color.FromArgb("336699"); // Blau
                    // This is the same pale tint 96b3cf as in the JALLANIA branch.
                    CustomerColorLight = Color.FromArgb("96b3cf");
                    // Blinking uses the framework's pure red here as well, not the customer
                    // colour.
                    BlinkColorRed = Colors.Red; // Rot
                    BackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    TextColorLight = Color.FromArgb("475056"); // Grau
                    TextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddDark = Color.FromArgb("1f1f1f"); // Schwarz
                    BackgroundColorTransparent = Color.FromArgb("D9FFFFFF"); // Transparent
                    // The header and all footer background values use 336699 in both themes, with
                    // white text.
                    HeaderBackgroundColorLight = Color.FromArgb("336699"); // Blau
                    HeaderBackgroundColorDark = Color.FromArgb("336699"); // Blau
                    HeaderTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    HeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    FooterBackgroundColorLight = Color.FromArgb("336699"); // Blau
                    FooterBackgroundColorDark = Color.FromArgb("336699"); // Blau
                    FooterFrameBackgroundColorLight = Color.FromArgb("336699"); // Blau
                    FooterFrameBackgroundColorDark = Color.FromArgb("336699"); // Blau
                    FooterTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    FooterTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // Separators return to 475056 on light, unlike the BABAB3 of the JALLANIA
                    // branch.
                    SeparatorColorLight = Color.FromArgb("475056"); // Grau
                    SeparatorColorDark = Color.FromArgb("B8AFA9"); // Hellgrau
                    // The search bar colours are identical to those of the red and first blue
                    // variants.
                    SearchBarTextColorLight = Color.FromArgb("475056"); // Grau
                    SearchBarTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    SearchBarPlaceholderColorLight = Color.FromArgb("475056"); // Grau
                    SearchBarPlaceholderColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    EntryTextColorLight = Color.FromArgb("475056"); // Grau
                    EntryTextColorDark = Color.FromArgb("FFFFFF");

                    // On WinUI the light entry background is white; on every other platform it is
                    // grey a9a9a9. The dark value below ignores the platform.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                       
                        EntryBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else {
                        EntryBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    EntryBackgroundColorDark = Color.FromArgb("D3D3D3"); // Hellgrau
                    PickerTextColorLight = Color.FromArgb("475056"); // Grau
                    PickerTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    
                    // The picker follows the same platform rule as the entry directly above it.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        PickerBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        PickerBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }      
                    PickerBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // Checkboxes are blue on light and neutral a9a9a9 on dark.
                    CheckBoxColorLight = Color.FromArgb("336699"); // Blau
                    CheckBoxColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // This is the only coloured branch that uses the customer colour for the light
                    // Sf border. The dark border stays B8AFA9.
                    SfBorderColorLight = Color.FromArgb("336699");
                    SfBorderColorDark = Color.FromArgb("B8AFA9");
                    BorderCornerRadius = 0;
                    BorderWidth = 1;
                    // The masked edit keeps the neutral grey, white and 1f1f1f values shared with
                    // the JALLANIA branch.
                    SfMaskedEditTextColorLight = Color.FromArgb("475056"); // Grau
                    SfMaskedEditTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBorderColorLight = Color.FromArgb("475056"); // Grau
                    SfMaskedEditBorderColorDark = Color.FromArgb("475056"); // Grau
                    SfMaskedEditBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Image buttons use the customer blue with white text in both themes.
                    ImageButtonBackgroundColorLight = Color.FromArgb("336699");
                    ImageButtoBackgroundColorDark = Color.FromArgb("336699");
                    FrameCornerRadius = 0;
                    FrameHeightRequest = 250;
                    ImageButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ImageButtonTextColorDark = Color.FromArgb("FFFFFF");
                    // Buttons match the image buttons: blue background, white text in both themes.
                    ButtonBackgroundColorLight = Color.FromArgb("336699"); // Blau
                    ButtonBackgroundColorDark = Color.FromArgb("336699"); // Blau
                    ButtonTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ButtonTextColorDark = Color.FromArgb("FFFFFF"); 
                    ButtonArrowCornerRadius = 0;
                    // The tab indicator is customer blue; titles are grey on light and white on
                    // dark.
                    SfTabViewIndicatorColorLight = Color.FromArgb("336699");
                    SfTabViewIndicatorColorDark = Color.FromArgb("336699");
                    SfTabItemTitleFontColorLight = Color.FromArgb("475056"); // Grau
                    SfTabItemTitleFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The pie chart segment values are unchanged from the other branches.
                    PieChartBetriebszeitNormal = Color.FromArgb("009600"); // Grün
                    PieChartBetriebszeitWarm = Color.FromArgb("F09600"); // Orange
                    PieChartBetriebszeitKritisch = Color.FromArgb("DF0029"); // Rot
                    PieChartBetriebszeitStill = Color.FromArgb("949E9E"); // Grau
                    // The column chart values match the red variant: ColumnChartRot receives
                    // orange, ColumnChartBlau receives red.
                    ColumnChartGruen = Color.FromArgb("009600"); // Grün
                    ColumnChartRot = Color.FromArgb("F09600"); // Orange
                    ColumnChartBlau = Color.FromArgb("DF0029"); // Rot
                    ColumnChartOrange = Color.FromArgb("949E9E"); // Grau
                    // Popup borders use 336699, and the header text follows the normal text
                    // colours.
                    PopUpBorderColorLight = Color.FromArgb("336699"); // Blau
                    PopUpBorderColorDark = Color.FromArgb("336699"); // Blau
                    PopUpHeaderTextColorLight = Color.FromArgb("475056"); // Grau
                    PopUpHeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The switch track when on is the light grey B8AFA9 here, instead of the
                    // darker 475056 of the red and first blue branches. The thumb is customer
                    // blue.
                    SwitchOnColorLight = Color.FromArgb("B8AFA9"); // Hellgrau
                    SwitchOnColorDark = Color.FromArgb("B8AFA9"); // Hellgrau
                    SwitchThumbColorLight = Color.FromArgb("336699"); // Blau
                    SwitchThumbColorDark = Color.FromArgb("336699"); // Blau
                    IsEnabledColorLight = Color.FromArgb("D3D3D3"); // Hellgrau
                    IsEnabledColorDark = Color.FromArgb("A9A9A9"); // Dunkelgrau
                    // The progress track is customer blue, and the fill again equals the page
                    // background of each theme.
                    ProgressBarBackgroundColorLight = Color.FromArgb("336699"); // Blau
                    ProgressBarBackgroundColorDark = Color.FromArgb("336699"); // Blau
                    ProgressBarProgressColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ProgressBarProgressColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Text input borders use the customer blue in both themes.
                    TextInputBorderColorLight = Color.FromArgb("336699"); // Blau
                    TextInputBorderColorDark = Color.FromArgb("336699"); // Blau
                    break;

                // The green variant is built around 007167. In place of the 475056 grey used by
                // the other coloured branches, it uses the grey 626C6E for text, Sf borders,
                // separators, checkboxes, image buttons and buttons.
                case Variante.HDPure: // Grün auf Weiß
                    CustomerColor = Color.FromArgb("007167"); // Grün
                    // CustomerColorLight is the pale green 7DB5B1, a tint of the full customer
                    // green 007167.
                    CustomerColorLight = Color.FromArgb("7DB5B1");
                    BlinkColorRed = Colors.Red; // Rot
                    BackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Light text uses 626C6E; dark text stays white as in every coloured branch.
                    TextColorLight = Color.FromArgb("626C6E"); // Grau
                    TextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddDark = Color.FromArgb("1f1f1f"); // Schwarz
                    BackgroundColorTransparent = Color.FromArgb("D9FFFFFF"); // Transparent
                    // The light Sf border uses the text grey 626C6E, and the dark border keeps the
                    // shared B8AFA9.
                    SfBorderColorLight = Color.FromArgb("626C6E");
                    SfBorderColorDark = Color.FromArgb("B8AFA9");
                    // The header and footer backgrounds use the customer green in both themes,
                    // with white text.
                    HeaderBackgroundColorLight = Color.FromArgb("007167"); // Grün
                    HeaderBackgroundColorDark = Color.FromArgb("007167"); // Grün
                    HeaderTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    HeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    FooterBackgroundColorLight = Color.FromArgb("007167"); // Grün
                    FooterBackgroundColorDark = Color.FromArgb("007167"); // Grün
                    FooterFrameBackgroundColorLight = Color.FromArgb("007167"); // Grün
                    FooterFrameBackgroundColorDark = Color.FromArgb("007167"); // Grün
                    FooterTextColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    FooterTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // Separators use 626C6E on light and B8AFA9 on dark, matching the Sf borders
                    // of this branch.
                    SeparatorColorLight = Color.FromArgb("626C6E"); // Grau
                    SeparatorColorDark = Color.FromArgb("B8AFA9"); // Hellgrau
                    // The search bar uses the green variant's grey for text and placeholder on
                    // light; dark remains white on a9a9a9.
                    SearchBarTextColorLight = Color.FromArgb("626C6E"); // Grau
                    SearchBarTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SearchBarBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    SearchBarPlaceholderColorLight = Color.FromArgb("626C6E"); // Grau
                    SearchBarPlaceholderColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    EntryTextColorLight = Color.FromArgb("626C6E"); // Grau
                    EntryTextColorDark = Color.FromArgb("FFFFFF");
                    // This is the same WinUI split for the light entry background as in the other
                    // coloured branches: white on WinUI, grey a9a9a9 elsewhere.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        EntryBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        EntryBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    EntryBackgroundColorDark = Color.FromArgb("D3D3D3"); // Hellgrau
                    PickerTextColorLight = Color.FromArgb("626C6E"); // Grau
                    PickerTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The picker follows the same platform rule; its dark background is a9a9a9 on
                    // all platforms.
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        PickerBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    }
                    else
                    {
                        PickerBackgroundColorLight = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    }
                    PickerBackgroundColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    // Checkboxes use grey 626C6E on light, not the customer green.
                    CheckBoxColorLight = Color.FromArgb("626C6E"); // Grau
                    CheckBoxColorDark = Color.FromArgb("a9a9a9"); // Dunkelgrau
                    BorderCornerRadius = 0;
                    BorderWidth = 1;
                    // The masked edit uses 626C6E for text on light and for its border in both
                    // themes. The backgrounds are white and 1f1f1f.
                    SfMaskedEditTextColorLight = Color.FromArgb("626C6E"); // Grau
                    SfMaskedEditTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBorderColorLight = Color.FromArgb("626C6E"); // Grau
                    SfMaskedEditBorderColorDark = Color.FromArgb("626C6E"); // Grau
                    SfMaskedEditBackgroundColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SfMaskedEditBackgroundColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Image buttons and buttons are grey 626C6E with white text in both themes, as
                    // in the red variant but with this branch's grey.
                    ImageButtonBackgroundColorLight = Color.FromArgb("626C6E");
                    ImageButtoBackgroundColorDark = Color.FromArgb("626C6E");
                    FrameCornerRadius = 0;
                    FrameHeightRequest = 250;
                    ImageButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ImageButtonTextColorDark = Color.FromArgb("FFFFFF");
                    ButtonBackgroundColorLight = Color.FromArgb("626C6E");
                    ButtonBackgroundColorDark = Color.FromArgb("626C6E");
                    ButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ButtonTextColorDark = Color.FromArgb("FFFFFF");
                    ButtonArrowCornerRadius = 0;
                    // The tab indicator carries the customer green; titles are grey on light and
                    // white on dark.
                    SfTabViewIndicatorColorLight = Color.FromArgb("007167"); // Grün
                    SfTabViewIndicatorColorDark = Color.FromArgb("007167"); // Grün
                    SfTabItemTitleFontColorLight = Color.FromArgb("626C6E"); // Grau
                    SfTabItemTitleFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    SelectionFontColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The pie chart segment values are the same as in every other branch.
                    PieChartBetriebszeitNormal = Color.FromArgb("009600"); // Grün
                    PieChartBetriebszeitWarm = Color.FromArgb("F09600"); // Orange
                    PieChartBetriebszeitKritisch = Color.FromArgb("DF0029"); // Rot
                    PieChartBetriebszeitStill = Color.FromArgb("949E9E"); // Grau
                    // The column chart values match the red and STERLING variants.
                    ColumnChartGruen = Color.FromArgb("009600"); // Grün
                    ColumnChartRot = Color.FromArgb("F09600"); // Orange
                    ColumnChartBlau = Color.FromArgb("DF0029"); // Rot
                    ColumnChartOrange = Color.FromArgb("949E9E"); // Grau
                    // Popup borders are customer green, and the header text follows the normal
                    // text colours.
                    PopUpBorderColorLight = Color.FromArgb("007167"); // Grün
                    PopUpBorderColorDark = Color.FromArgb("007167"); // Grün
                    PopUpHeaderTextColorLight = Color.FromArgb("626C6E"); // Grau
                    PopUpHeaderTextColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // The switch track when on is grey 626C6E in both themes, and the thumb is the
                    // customer green.
                    SwitchOnColorLight = Color.FromArgb("626C6E"); // Grau
                    SwitchOnColorDark = Color.FromArgb("626C6E"); // Grau
                    SwitchThumbColorLight = Color.FromArgb("007167"); // Grün
                    SwitchThumbColorDark = Color.FromArgb("007167"); // Grün
                    IsEnabledColorLight = Color.FromArgb("D3D3D3"); // Hellgrau
                    IsEnabledColorDark = Color.FromArgb("A9A9A9"); // Dunkelgrau
                    // The progress track is the customer green, and the fill equals the page
                    // background of each theme.
                    ProgressBarBackgroundColorLight = Color.FromArgb("007167"); // Grün
                    ProgressBarBackgroundColorDark = Color.FromArgb("007167"); // Grün
                    ProgressBarProgressColorLight = Color.FromArgb("FFFFFF"); // Weiß
                    ProgressBarProgressColorDark = Color.FromArgb("1f1f1f"); // Schwarz
                    // Text input borders use the customer green in both themes.
                    TextInputBorderColorLight = Color.FromArgb("007167"); // Grün
                    TextInputBorderColorDark = Color.FromArgb("007167"); // Grün
                    break;

                // The Standard palette uses pure white and black, with blue 0069b4 for header,
                // footer, buttons, checkboxes, tab indicator, switches and progress bar. Lighter
                // blue 0096b4 fills the input backgrounds, and orange f39200 is used for Sf
                // borders and popups. This branch assigns input backgrounds without the WinUI
                // split used by the other branches.
                case Variante.Standard: // Schwarze 
                    BackgroundColorLight = Color.FromArgb("FFFFFF");
                    BackgroundColorDark = Color.FromArgb("000000");
                    TextColorLight = Color.FromArgb("000000");
                    TextColorDark = Color.FromArgb("FFFFFF");
                    BackgroundColorOddLight = Color.FromArgb("FFFFFF"); // Weiß
                    BackgroundColorOddDark = Color.FromArgb("000000"); // Schwarz
                    // Alpha 00 makes this white fully transparent, whereas the coloured variants
                    // use D9 for a mostly opaque white.
                    BackgroundColorTransparent = Color.FromArgb("00FFFFFF"); // Transparent
                    HeaderBackgroundColorLight = Color.FromArgb("0069b4");
                    HeaderBackgroundColorDark = Color.FromArgb("0069b4");
                    HeaderTextColorLight = Color.FromArgb("FFFFFF");
                    HeaderTextColorDark = Color.FromArgb("FFFFFF");
                    FooterBackgroundColorLight = Color.FromArgb("0069b4");
                    FooterBackgroundColorDark = Color.FromArgb("0069b4");
                    FooterFrameBackgroundColorLight = Color.FromArgb("0069b4");
                    FooterFrameBackgroundColorDark = Color.FromArgb("0069b4");
                    FooterTextColorLight = Color.FromArgb("FFFFFF");
                    FooterTextColorDark = Color.FromArgb("FFFFFF");
                    // Separators are black on light and white on dark, the reverse of the page
                    // background.
                    SeparatorColorLight = Color.FromArgb("000000"); // Schwarz
                    SeparatorColorDark = Color.FromArgb("FFFFFF"); // Weiß
                    // Search bar text and placeholder are black in both themes on the 0096b4
                    // background. Entry, picker and masked edit text on that same background is
                    // white.
                    SearchBarTextColorLight = Color.FromArgb("000000");
                    SearchBarTextColorDark = Color.FromArgb("000000");
                    SearchBarBackgroundColorLight = Color.FromArgb("0096b4");
                    SearchBarBackgroundColorDark = Color.FromArgb("0096b4");
                    SearchBarPlaceholderColorLight = Color.FromArgb("000000");
                    SearchBarPlaceholderColorDark = Color.FromArgb("000000");
                    EntryTextColorLight = Color.FromArgb("FFFFFF");
                    EntryTextColorDark = Color.FromArgb("FFFFFF");
                    // Entry and picker backgrounds are 0096b4 in both themes and on every
                    // platform.
                    EntryBackgroundColorLight = Color.FromArgb("0096b4");
                    EntryBackgroundColorDark = Color.FromArgb("0096b4");
                    PickerTextColorLight = Color.FromArgb("FFFFFF");
                    PickerTextColorDark = Color.FromArgb("FFFFFF");
                    PickerBackgroundColorLight = Color.FromArgb("0096b4");
                    PickerBackgroundColorDark = Color.FromArgb("0096b4");
                    // Checkboxes use the header blue 0069b4 in both themes.
                    CheckBoxColorLight = Color.FromArgb("0069b4");
                    CheckBoxColorDark = Color.FromArgb("0069b4");
                    // Sf borders are orange f39200 in both themes, a colour this branch otherwise
                    // uses only for popups.
                    SfBorderColorLight = Color.FromArgb("f39200");
                    SfBorderColorDark = Color.FromArgb("f39200");
                    BorderCornerRadius = 0;
                    BorderWidth = 1;
                    // The masked edit has white text on 0096b4, with a 475056 grey border in both
                    // themes.
                    SfMaskedEditTextColorLight = Color.FromArgb("FFFFFF");
                    SfMaskedEditTextColorDark = Color.FromArgb("FFFFFF");
                    SfMaskedEditBorderColorLight = Color.FromArgb("475056");
                    SfMaskedEditBorderColorDark = Color.FromArgb("475056");
                    SfMaskedEditBackgroundColorLight = Color.FromArgb("0096b4");
                    SfMaskedEditBackgroundColorDark = Color.FromArgb("0096b4");
                    // Image buttons and buttons both use blue 0069b4 with white text in both
                    // themes.
                    ImageButtonBackgroundColorLight = Color.FromArgb("0069b4");
                    ImageButtoBackgroundColorDark = Color.FromArgb("0069b4");
                    FrameCornerRadius = 0;
                    FrameHeightRequest = 250;
                    ImageButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ImageButtonTextColorDark = Color.FromArgb("FFFFFF");
                    ButtonTextColorLight = Color.FromArgb("FFFFFF");
                    ButtonTextColorDark = Color.FromArgb("FFFFFF");
                    ButtonBackgroundColorLight = Color.FromArgb("0069b4");
                    ButtonBackgroundColorDark = Color.FromArgb("0069b4");
                    ButtonArrowCornerRadius = 0;
                    // The tab indicator is blue. Titles are white in both themes, unlike the
                    // coloured variants, which use grey titles on light.
                    SfTabViewIndicatorColorLight = Color.FromArgb("0069b4");
                    SfTabViewIndicatorColorDark = Color.FromArgb("0069b4");
                    SfTabItemTitleFontColorLight = Color.FromArgb("FFFFFF");
                    SfTabItemTitleFontColorDark = Color.FromArgb("FFFFFF");
                    SelectionFontColorLight = Color.FromArgb("FFFFFF");
                    SelectionFontColorDark = Color.FromArgb("FFFFFF");
                    // The pie chart segment values match every other branch.
                    PieChartBetriebszeitNormal = Color.FromArgb("009600"); // Grün
                    PieChartBetriebszeitWarm = Color.FromArgb("F09600"); // Orange
                    PieChartBetriebszeitKritisch = Color.FromArgb("DF0029"); // Rot
                    PieChartBetriebszeitStill = Color.FromArgb("949E9E"); // Grau
                    // The column chart values match the red, STERLING and green variants.
                    ColumnChartGruen = Color.FromArgb("009600"); // Grün
                    ColumnChartRot = Color.FromArgb("F09600"); // Orange
                    ColumnChartBlau = Color.FromArgb("DF0029"); // Rot
                    ColumnChartOrange = Color.FromArgb("949E9E"); // Grau
                    // Popups use orange f39200 for both the border and the header text, in both
                    // themes.
                    PopUpBorderColorLight = Color.FromArgb("f39200");
                    PopUpBorderColorDark = Color.FromArgb("f39200");
                    PopUpHeaderTextColorLight = Color.FromArgb("f39200");
                    PopUpHeaderTextColorDark = Color.FromArgb("f39200");
                    // The switch track when on is blue 0069b4. The thumb is black on light and
                    // white on dark, so here the thumb colour changes with the theme.
                    SwitchOnColorLight = Color.FromArgb("0069b4");
                    SwitchOnColorDark = Color.FromArgb("0069b4");
                    SwitchThumbColorLight = Color.FromArgb("000000");
                    SwitchThumbColorDark = Color.FromArgb("FFFFFF");
                    // Disabled controls use the same two greys as every other branch.
                    IsEnabledColorLight = Color.FromArgb("D3D3D3"); // Hellgrau
                    IsEnabledColorDark = Color.FromArgb("A9A9A9"); // Dunkelgrau
                    // The progress track is blue 0069b4. The fill is white on light and black on
                    // dark, equal to this branch's page backgrounds.
                    ProgressBarBackgroundColorLight = Color.FromArgb("0069b4");
                    ProgressBarBackgroundColorDark = Color.FromArgb("0069b4");
                    ProgressBarProgressColorLight = Color.FromArgb("FFFFFF");
                    ProgressBarProgressColorDark = Color.FromArgb("000000");
                    // The break ends the Standard branch.
                    break;
            }
        }
    }
}
