/*
 * Wraps data-layer records (display values, diagram data, error and event entries) into ModuleItem
 * subclasses that the diagnostic views bind to, and each item works out its display fields once,
 * in its constructor. Chart items turn a DAODisplayValue's DiagrammData series into pie points
 * with a brush list, or into up to two labelled column series. Error and event items build a help
 * message and pick a color from the error type. The live-data item creates one legend entry per
 * series and keeps its unit text in step with changes to linked live parameters. Every constructor
 * catches any exception and passes it to INTError.ErrEintrag, so a failure leaves a partly filled
 * item and does not throw to the caller.
 */
using System;
using INTspector5MAUI.Helpers;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Holds one DAODisplayValue for an image block and derives a help context from its long
    /// translation key.
    /// </summary>
    public sealed class DiagnosticImageItem : ModuleItem
    {
        public DAODisplayValue DisplayValue
        {
            get => _displayValue;
            // Only the constructor assigns this. When the value compares equal with ==, the setter
            // returns before OnPropertyChanged, so assigning the same value again signals nothing.
            private set
            {
                try
                {
                    if (_displayValue == value)
                    {
                        return;
                    }

                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticImageItem), e);
                }
            }
        }
        private DAODisplayValue _displayValue;

        /// <summary>
        /// Built anew on each read and not cached. It returns null when DisplayValue is null or its
        /// key is blank, while the constructor tests with IsNullOrEmpty, so a whitespace-only key
        /// leaves IsHelpVisible as it was but still yields null here.
        /// </summary>
        public HelpContext HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang))
                    return null;

                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        public DiagnosticImageItem(DAODisplayValue daoDisplayValue)
        {
            try
            {
                // A null argument is stored without complaint. The key read on the next line then
                // throws, the exception is logged at the catch below, and IsHelpVisible keeps its
                // inherited value.
                DisplayValue = daoDisplayValue;

                if (string.IsNullOrEmpty(DisplayValue.Uebersetzungs_ID_lang))
                {
                    IsHelpVisible = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticImageItem), e);
            }
        }

        /// <summary>
        /// Combined with the class name to label log entries, giving the full type name followed by
        /// a dot and the short class name.
        /// </summary>
        private static readonly string TAG = typeof(DiagnosticImageItem).FullName;
    }

    /// <summary>
    /// Same shape and rules as DiagnosticImageItem, used for a relative filling-height block: one
    /// display value, a help context built on demand, and help hidden when the long key is empty.
    /// </summary>
    public sealed class DiagnosticRelativeFillingHeightItem : ModuleItem
    {
        public DAODisplayValue DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value)
                    {
                        return;
                    }

                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticRelativeFillingHeightItem), e);
                }
            }
        }
        private DAODisplayValue _displayValue;

        public HelpContext HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang))
                    return null;

                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        public DiagnosticRelativeFillingHeightItem(DAODisplayValue dAODisplayValue)
        {
            try
            {
                DisplayValue = dAODisplayValue;

                if (string.IsNullOrEmpty(DisplayValue.Uebersetzungs_ID_lang))
                {
                    IsHelpVisible = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticRelativeFillingHeightItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticRelativeFillingHeightItem).FullName;
    }

    /// <summary>
    /// Turns the series in DisplayValue.DiagrammData into a flat list of pie points, each labelled
    /// with its series' legend text, plus a brush list chosen by TelVal.
    /// </summary>
    public sealed class DiagnosticCircularChartItem : ModuleItem
    {
        public DAODisplayValue DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value)
                    {
                        return;
                    }

                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticCircularChartItem), e);
                }
            }
        }
        private DAODisplayValue _displayValue;

        public HelpContext HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang))
                    return null;

                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        /// <summary>
        /// Receives the points of every series that is not skipped, in series order and then point
        /// order.
        /// </summary>
        public ObservableCollectionUpdate<DiagrammValues> PieItems { get; } = [];
        /// <summary>
        /// Brush palette in a fixed order; its length depends only on TelVal.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Microsoft.Maui.Controls.Brush> Colors { get; } = [];

        public DiagnosticCircularChartItem(DAODisplayValue data)
        {
            try
            {
                DisplayValue = data;

                // Index into legendenText that runs in step with the werte series. It must advance
                // for skipped series too, or later series would take the wrong label.
                int i = 0;
                foreach (ObservableCollectionUpdate<DiagrammValues> item in data.DiagrammData.werte)
                {
                    // A legend text of "#" drops the whole series. With legendenText ["A","#","B"]
                    // and three series, the points of series 0 get X = "A", series 1 adds nothing,
                    // and series 2 gets X = "B". If legendenText has fewer entries than werte,
                    // indexing throws, the exception is logged, and Colors and the help check
                    // below are skipped.
                    if (data.DiagrammData.legendenText[i] != "#")
                    {
                        foreach (DiagrammValues div in item)
                        {
                            // Writes the label into the DiagrammValues objects themselves, so the
                            // same instances inside data.DiagrammData.werte carry it too.
                            div.X = data.DiagrammData.legendenText[i];
                            PieItems.Add(div);
                        }
                    }
                    i++;
                }

                // TelVal 11 gives two brushes, 12 gives three, and any other value gives four.
                // This runs after the point loop, so an exception in that loop leaves Colors
                // empty.
                switch (data.TelVal)
                {
                    case 11:
                        Colors.Add(UIResources.PieChartBetriebszeitNormal);
                        Colors.Add(UIResources.PieChartBetriebszeitStill);
                        break;
                    case 12:
                        Colors.Add(UIResources.PieChartBetriebszeitNormal);
                        Colors.Add(UIResources.PieChartBetriebszeitWarm);
                        Colors.Add(UIResources.PieChartBetriebszeitKritisch);
                        break;
                    default:
                        Colors.Add(UIResources.PieChartBetriebszeitNormal);
                        Colors.Add(UIResources.PieChartBetriebszeitWarm);
                        Colors.Add(UIResources.PieChartBetriebszeitKritisch);
                        Colors.Add(UIResources.PieChartBetriebszeitStill);
                        break;
                }

                if (string.IsNullOrEmpty(data.Uebersetzungs_ID_lang))
                {
                    IsHelpVisible = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticCircularChartItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticCircularChartItem).FullName;
    }

    /// <summary>
    /// Maps at most the first two DiagrammData series onto two column series with labels, check
    /// states, visibility flags and fixed fills.
    /// </summary>
    public sealed class DiagnosticColumnChartItem : ModuleItem
    {
        public DAODisplayValue DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value)
                    {
                        return;
                    }

                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticColumnChartItem), e);
                }
            }
        }
        private DAODisplayValue _displayValue;

        /// <summary>
        /// Visibility is kept apart from the check state. Setting it never changes Series1Checked;
        /// only the reverse link exists.
        /// </summary>
        public bool Series1Visible
        {
            get => _series1Visible;
            set
            {
                try
                {
                    if (_series1Visible == value)
                    {
                        return;
                    }

                    _series1Visible = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticColumnChartItem), e);
                }
            }
        }
        private bool _series1Visible;

        public bool Series2Visible
        {
            get => _series2Visible;
            set
            {
                try
                {
                    if (_series2Visible == value)
                    {
                        return;
                    }

                    _series2Visible = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticColumnChartItem), e);
                }
            }
        }
        private bool _series2Visible;

        public bool Series1Checked
        {
            get => _series1Checked;
            set
            {
                try
                {
                    if (_series1Checked == value)
                    {
                        return;
                    }

                    _series1Checked = value;
                    // Setting the check also sets visibility, so toggling the check shows or hides
                    // the series. Visibility is signalled before the check state itself.
                    Series1Visible = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticColumnChartItem), e);
                }
            }
        }
        private bool _series1Checked;

        public bool Series2Checked
        {
            get => _series2Checked;
            set
            {
                try
                {
                    if (_series2Checked == value)
                    {
                        return;
                    }

                    _series2Checked = value;
                    Series2Visible = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticColumnChartItem), e);
                }
            }
        }
        private bool _series2Checked;

        /// <summary>
        /// Both labels stay "" unless the constructor finds a matching series.
        /// </summary>
        public string Series1Label { get; private set; } = "";
        public string Series2Label { get; private set; } = "";

        /// <summary>
        /// Default fills and colors from UIResources. The private setters are never called here, so
        /// these stay as initialised.
        /// </summary>
        public Microsoft.Maui.Controls.Brush Series1Fill { get; private set; } = UIResources.ColumnChartGruen;
        public Microsoft.Maui.Controls.Brush Series2Fill { get; private set; } = UIResources.ColumnChartRot;
        public Microsoft.Maui.Graphics.Color Series1Color { get; private set; } = UIResources.ColumnChartGruen;
        public Microsoft.Maui.Graphics.Color Series2Color { get; private set; } = UIResources.ColumnChartRot;

        public System.Collections.ObjectModel.ObservableCollection<Microsoft.Maui.Controls.Brush> Colors { get; } = [];
        /// <summary>
        /// Plain auto-property with no change signal. It becomes true only when a second series
        /// exists.
        /// </summary>
        public bool Series2LegendVisible { get; private set; } = false;

        public HelpContext HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang))
                    return null;

                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        public DiagnosticColumnChartItem(DAODisplayValue data)
        {
            try
            {
                DisplayValue = data;

                int i = 0;
                foreach (var item in data.DiagrammData.werte)
                {
                    // Only indices 0 and 1 are used, so a third or later series is counted but not
                    // shown. With three series, the labels come from legendenText[0] and [1]. A
                    // shorter legendenText throws here, the exception is logged, and the rest of
                    // the setup, including the help check, is skipped.
                    switch (i)
                    {
                        case 0:
                            Series1Label = data.DiagrammData.legendenText[i];
                            Series1Checked = true;
                            Series1Visible = true;
                            break;

                        case 1:
                            Series2Label = data.DiagrammData.legendenText[i];
                            Series2Checked = true;
                            Series2Visible = true;
                            Series2LegendVisible = true;
                            break;

                        default:
                            break;
                    }

                    i++;
                }

                if (string.IsNullOrEmpty(data.Uebersetzungs_ID_lang))
                {
                    IsHelpVisible = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticColumnChartItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticColumnChartItem).FullName;
    }

    /// <summary>
    /// Presents one DAOError in a relative-time list: time difference, short message, a color from
    /// the error type, and a help context that carries the composed long message.
    /// </summary>
    public sealed class DiagnosticErrorLogItem : ModuleItem
    {
        public string TimeDiff { get; private set; }
        public string ErrorMessageShort { get; private set; }
        public Microsoft.Maui.Graphics.Color ErrorColor { get; private set; }

        private HelpContext _helpContextItem;
        public HelpContext HelpContextItem
        {
            get => _helpContextItem;
            set
            {
                // This setter, unlike the other setters in this file, has no try/catch, and it
                // compares by ==.
                if (value == _helpContextItem)
                    return;

                _helpContextItem = value;
                OnPropertyChanged();
            }
        }

        public DiagnosticErrorLogItem(DAOError error)
        {
            try
            {
                TimeDiff = error.TimeDiff;
                ErrorMessageShort = error.ErrorMessageShort;

                // The message is built piece by piece, and each empty part is left out. Error code
                // "E1" with long text "Overheat" and no other fields gives "E1 Overheat". A
                // non-empty TimeAbsolut, FreierWert or Zeitverhalten each adds one CRLF-separated
                // line, and the time line is prefixed with the localized "b_EstimatedTime" text.
                string errorMessage = "";
                if (!string.IsNullOrEmpty(error.ErrorCode))// add error code
                    errorMessage = $"{error.ErrorCode} ";
                // The null-conditional ToString makes a null value count as empty, so a missing
                // part adds nothing.
                if (!string.IsNullOrEmpty(error.ErrorMessageLong?.ToString()))// add long error text
                    errorMessage += error.ErrorMessageLong;
                if (!string.IsNullOrEmpty(error.TimeAbsolut?.ToString())) // add error estimated time if not null
                    errorMessage += "\r\n" + App.mDataCentral.GetLocalizedString("b_EstimatedTime") + " " + error.TimeAbsolut;
                if (!string.IsNullOrEmpty(error.FreierWert?.ToString()))// add free uses value if not null
                    errorMessage += "\r\n" + error.FreierWert;
                if (!string.IsNullOrEmpty(error.Zeitverhalten))// add time fix if not null
                    errorMessage += "\r\n" + error.Zeitverhalten;

                // The composed message goes in as the first HelpContext argument, with null format
                // and unit.
                HelpContextItem = new HelpContext(errorMessage, null, null);

                // INTINFO and INTSTATE each have their own color. Every other type, including
                // unknown values, falls to the default color.
                switch (error.ErrorType)
                {
                    case (int)ErrorTyp.INTINFO:
                        ErrorColor = Microsoft.Maui.Graphics.Color.FromArgb("009600");
                        break;
                    case (int)ErrorTyp.INTSTATE:
                        ErrorColor = Microsoft.Maui.Graphics.Color.FromArgb("f09600");
                        break;
                    default:
                        ErrorColor = Microsoft.Maui.Graphics.Color.FromArgb("df0029");
                        break;
                }

                // Reads TranslationKey back from the HelpContext just built, so whether help is
                // hidden depends on how HelpContext fills that key from its arguments.
                if (string.IsNullOrEmpty(HelpContextItem.TranslationKey))
                {
                    IsHelpVisible = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticErrorLogItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticErrorLogItem).FullName;
    }

    /// <summary>
    /// Same message building as DiagnosticErrorLogItem, but for a list with absolute times: it
    /// shows TimeAbsolut instead of TimeDiff and uses a different color for INTINFO.
    /// </summary>
    public sealed class DiagnosticErrorLogKontItem : ModuleItem
    {
        public string TimeAbsolut { get; private set; }
        public string ErrorMessageShort { get; private set; }
        public Microsoft.Maui.Graphics.Color ErrorColor { get; private set; }

        private HelpContext _helpContextItem;
        public HelpContext HelpContextItem
        {
            get => _helpContextItem;
            set
            {
                if (value == _helpContextItem)
                    return;

                _helpContextItem = value;
                OnPropertyChanged();
            }
        }

        public DiagnosticErrorLogKontItem(DAOError error)
        {
            try
            {
                // The same TimeAbsolut value is shown in the row and also appended to the help
                // message below.
                TimeAbsolut = error.TimeAbsolut;
                ErrorMessageShort = error.ErrorMessageShort;

                string errorMessage = "";
                if (!string.IsNullOrEmpty(error.ErrorCode))// add error code
                    errorMessage = $"{error.ErrorCode} ";
                if (!string.IsNullOrEmpty(error.ErrorMessageLong?.ToString()))// add long error text
                    errorMessage += error.ErrorMessageLong;
                if (!string.IsNullOrEmpty(error.TimeAbsolut?.ToString())) // add error estimated time if not null
                    errorMessage += "\r\n" + App.mDataCentral.GetLocalizedString("b_EstimatedTime") + " " + error.TimeAbsolut;
                if (!string.IsNullOrEmpty(error.FreierWert?.ToString()))// add free uses value if not null
                    errorMessage += "\r\n" + error.FreierWert;
                if (!string.IsNullOrEmpty(error.Zeitverhalten))// add time fix if not null
                    errorMessage += "\r\n" + error.Zeitverhalten;

                HelpContextItem = new HelpContext(errorMessage, null, null);

                switch (error.ErrorType)
                {
                    case (int)ErrorTyp.INTINFO:
                        ErrorColor = Microsoft.Maui.Graphics.Color.FromArgb("475156");
                        break;
                    case (int)ErrorTyp.INTSTATE:
                        ErrorColor = Microsoft.Maui.Graphics.Color.FromArgb("f09600");
                        break;
                    default:
                        ErrorColor = Microsoft.Maui.Graphics.Color.FromArgb("df0029");
                        break;
                }

                if (string.IsNullOrEmpty(HelpContextItem.TranslationKey))
                {
                    IsHelpVisible = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticErrorLogKontItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticErrorLogKontItem).FullName;
    }

    /// <summary>
    /// Presents one PYFFehlerSpeicher entry: index, timestamp, translated error-number text and a
    /// type color, and it keeps the source record for later use.
    /// </summary>
    public sealed class DiagnosticEventLogItem : ModuleItem
    {
        public string AnzeigeIndex { get; private set; }
        public string StrZeitstempel { get; private set; }
        public string FehlernummerText { get; private set; }
        public Microsoft.Maui.Graphics.Color ErrorTypeColor { get; private set; }
        /// <summary>
        /// The source record is kept as given, so consumers can reach fields not copied into the
        /// other properties.
        /// </summary>
        public XamarinDatalayerPCL.DAO.DAOPYF.PYFFehlerSpeicher ErrorItem { get; private set; }

        public DiagnosticEventLogItem(XamarinDatalayerPCL.DAO.DAOPYF.PYFFehlerSpeicher item)
        {
            try
            {
                ErrorItem = item;
                AnzeigeIndex = item.AnzeigeIndex;
                StrZeitstempel = item.StrZeitstempel;

                // The text is looked up by the active device's DP_ID and the entry's Fehlernummer
                // as an int. If the conversion or lookup throws, the color switch below is skipped
                // as well, and ErrorTypeColor keeps its default value.
                var check = App.mDataCentral.diagnosticDB.GetFehlerlisteObj(App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.DP_ID, Convert.ToInt32(item.Fehlernummer));
                // When no list entry matches, FehlernummerText stays null and help visibility is
                // left unchanged.
                if (check != null)
                {
                    // The display text comes from Uebersetzungs_ID, while help visibility depends
                    // on the separate Uebersetzungs_ID_lang.
                    FehlernummerText = App.mDataCentral.GetLocalizedString(check.Uebersetzungs_ID);
                    if (string.IsNullOrEmpty(check.Uebersetzungs_ID_lang))
                    {
                        IsHelpVisible = false;
                    }
                }

                switch (item.ErrorType)
                {
                    case (int)ErrorTyp.INTINFO:
                        ErrorTypeColor = Microsoft.Maui.Graphics.Color.FromArgb("475156");
                        break;
                    case (int)ErrorTyp.INTSTATE:
                        ErrorTypeColor = Microsoft.Maui.Graphics.Color.FromArgb("f09600");
                        break;
                    default:
                        ErrorTypeColor = Microsoft.Maui.Graphics.Color.FromArgb("df0029");
                        break;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticEventLogItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticEventLogItem).FullName;
    }

    /// <summary>
    /// Builds the legend for a live-data diagram. Each series gets a color, a unit text and a
    /// primary or secondary axis slot. Series linked to a live parameter refresh their unit text
    /// and digital flag whenever that parameter's Value changes.
    /// </summary>
    public sealed class DiagnosticLiveDataItem : ModuleItem
    {
        /// <summary>
        /// A series whose Einheit_ID equals this value is flagged IsDigital and listed on the
        /// secondary axis.
        /// </summary>
        private const int DigitalUnitId = 23;

        /// <summary>
        /// Comma-separated, 1-based numbers of the non-digital series, for example "(1), (3)".
        /// </summary>
        public string yAxisPrimary
        {
            get => _yAxisPrimary;
            private set
            {
                try
                {
                    if (_yAxisPrimary == value)
                        return;

                    _yAxisPrimary = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }

        public string yAxisSecondary
        {
            get => _yAxisSecondary;
            private set
            {
                try
                {
                    if (_yAxisSecondary == value)
                        return;

                    _yAxisSecondary = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }

        /// <summary>
        /// Twenty colors, picked by series index modulo the length, so a 21st series (index 20)
        /// reuses the first color.
        /// </summary>
        internal static readonly Microsoft.Maui.Graphics.Color[] liveColors = [
            Microsoft.Maui.Graphics.Colors.LightSkyBlue,
        Microsoft.Maui.Graphics.Colors.Firebrick,
        Microsoft.Maui.Graphics.Colors.Gold,
        Microsoft.Maui.Graphics.Colors.ForestGreen,
        Microsoft.Maui.Graphics.Colors.DarkBlue,
        Microsoft.Maui.Graphics.Colors.PaleVioletRed,
        Microsoft.Maui.Graphics.Colors.Purple,
        Microsoft.Maui.Graphics.Colors.Sienna,
        Microsoft.Maui.Graphics.Colors.Orange,
        Microsoft.Maui.Graphics.Colors.LightSeaGreen,
        Microsoft.Maui.Graphics.Colors.Red,
        Microsoft.Maui.Graphics.Colors.Green,
        Microsoft.Maui.Graphics.Colors.Blue,
        Microsoft.Maui.Graphics.Colors.BlueViolet,
        Microsoft.Maui.Graphics.Colors.Brown,
        Microsoft.Maui.Graphics.Colors.CadetBlue,
        Microsoft.Maui.Graphics.Colors.Crimson,
        Microsoft.Maui.Graphics.Colors.ForestGreen,
        Microsoft.Maui.Graphics.Colors.DarkOrange,
        Microsoft.Maui.Graphics.Colors.Lime];

        /// <summary>
        /// One entry per werte series, in series order.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LegendItem> LegendItems { get; } = [];

        /// <summary>
        /// The constructor appends to these backing fields directly and assigns the trimmed result
        /// through the properties only at the end.
        /// </summary>
        private string _yAxisPrimary = "";
        private string _yAxisSecondary = "";

        public DiagnosticLiveDataItem(DiagrammData data)
        {
            try
            {
                // The exception thrown here is caught by this constructor's own catch and logged.
                // The item keeps its defaults, with an empty legend and the start text, and the
                // slider text is left unset.
                if (data == null)
                    throw new ArgumentNullException(nameof(data));

                // sliderValue is already 1, so this setter returns early and does not build
                // SliderText. That is why SliderText is set explicitly a few lines below.
                SliderValue = 1;

                StartButtonText = App.mDataCentral.GetLocalizedString("b_LiveDiagnoseStartButton");

                // zeichnet das Gerät schon auf (Seite verlassen und wieder geöffnet), zeigt der Block die laufende Aufzeichnung
                if (App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive)
                {
                    StartButtonText = App.mDataCentral.GetLocalizedString("b_LiveDiagnoseStopButton");
                    SliderEnabled = false;
                    IsVisibleClean = true;
                }
                SliderText = $"{SliderValue} {App.mDataCentral.GetLocalizedString("b_Zeitbasis")}";
                // The axis strings are reset before the loop appends to them.
                _yAxisPrimary = "";
                _yAxisSecondary = "";
                LegendItems.Clear();

                for (int i = 0; i < data.werte.Length; i++)
                {
                    var values = data.werte[i];

                    // Both lookups guard against an Einheit_ID array shorter than werte. A missing
                    // entry counts as unit 0, which means not digital and unit text "--".
                    bool isDigital = data.Einheit_ID.Length > i && data.Einheit_ID[i] == DigitalUnitId;
                    int unitId = data.Einheit_ID.Length > i ? data.Einheit_ID[i] : 0;

                    // Index is 1-based to match the axis labels. Only the first three series start
                    // checked, and the color index wraps around the palette.
                    var li = new LegendItem
                    {
                        Index = i + 1,
                        BaseLegendText = BuildLegendName(data, i),
                        LegendChecked = i < 3,
                        LegendColor = liveColors[i % liveColors.Length],
                        IsDigital = isDigital,
                        Values = values,
                        UnitText = "--"
                    };

                    // Each series goes to exactly one axis. With units [x, 23, y] for three
                    // series, primary becomes "(1), (3), " and secondary "(2), " before trimming.
                    if (isDigital)
                    {
                        _yAxisSecondary += $"({i + 1}), ";
                    }
                    else
                    {
                        _yAxisPrimary += $"({i + 1}), ";
                    }

                    SetUnitTextFromUnitId(li, unitId);

                    // When Parameter_ID is null, the lifted comparison yields false, so the series
                    // takes the else branch and keeps its static unit.
                    if (data.Parameter_ID?.Length > i && data.Parameter_ID[i] != null) //wenn Parameter ID gesetzt
                    {
                        // Converted through Int64 and then cast to int to match ParameterID. A
                        // value that cannot be converted throws, and the whole constructor stops
                        // at the outer catch.
                        var paraValue = Convert.ToInt64(data.Parameter_ID[i]);

                        // FindIndex returns -1 when no live parameter has this ID. The series then
                        // gets no subscription and keeps the unit set above.
                        int id = App.mDataCentral.cC.LiveParameters.FindIndex(p => p.ParameterID == (int)paraValue);
                        if (id >= 0)
                        {
                            var daoPara = App.mDataCentral.cC.LiveParameters[id];

                            // The lambda would otherwise capture the loop variable i itself, which
                            // equals werte.Length by the time events arrive, so each handler needs
                            // its own copy.
                            int capturedIndex = i;

                            // Subscribes to the shared live parameter for the lifetime of that
                            // parameter object. Each series with a matching ID adds its own
                            // handler.
                            daoPara.PropertyChanged += (s, e) =>
                            {
                                try
                                {
                                    // An empty or null property name means all properties changed,
                                    // so that case is handled like a Value change.
                                    if (e.PropertyName == nameof(XamarinDatalayerPCL.DAO.DAOLiveParameter.Value) || string.IsNullOrEmpty(e.PropertyName))
                                    {
                                        // The update is posted to the main thread, so the legend
                                        // change runs there whichever thread raised the event.
                                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                                        {
                                            try
                                            {
                                                // Reads data.Einheit_ID at event time, so the unit
                                                // in effect at that moment is used, not the one from
                                                // construction.
                                                int currentUnitId = data.Einheit_ID.Length > capturedIndex ? data.Einheit_ID[capturedIndex] : 0;
                                                li.IsDigital = currentUnitId == DigitalUnitId;
                                                SetUnitTextFromUnitId(li, currentUnitId);
                                            }
                                            catch (Exception ex2)
                                            {
                                                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), ex2);
                                            }
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), ex);
                                }
                            };

                            // Sicherstellen, dass beim Start mit aktuellem Wert gerechnet wird:
                            int currentUnitIdAtInit = data.Einheit_ID.Length > i ? data.Einheit_ID[i] : 0;
                            SetUnitTextFromUnitId(li, currentUnitIdAtInit);
                        }
                    }
                    else
                    {
                        SetUnitTextFromUnitId(li, unitId);
                    }

                    LegendItems.Add(li);
                }

                // The backing field still holds the untrimmed text, so for any non-empty list the
                // trimmed value differs and a change is signalled. With no series, both are "" and
                // nothing is signalled.
                yAxisPrimary = TrimAxis(_yAxisPrimary);
                yAxisSecondary = TrimAxis(_yAxisSecondary);
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
            }
        }

        /// <summary>
        /// Returns the legend text at index i, or "" when the array is too short or the entry is
        /// null.
        /// </summary>
        private static string BuildLegendName(DiagrammData data, int i)
        {
            try
            {
                return (data.legendenText.Length > i && data.legendenText[i] != null) ? data.legendenText[i] : "";
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(BuildLegendName), e);
                return "";
            }
        }

        /// <summary>
        /// Unit 0 becomes "--" without a lookup, and so does a blank lookup result. If the lookup
        /// throws, the exception is logged and li.UnitText keeps its previous value.
        /// </summary>
        private static void SetUnitTextFromUnitId(LegendItem li, int unitId)
        {
            try
            {
                if (unitId == 0)
                {
                    li.UnitText = "--";
                    return;
                }

                string unitText = App.mDataCentral.IdUnitToUnitText(unitId, App.mDataCentral.GetActualDevice());
                li.UnitText = string.IsNullOrWhiteSpace(unitText) ? "--" : unitText;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(SetUnitTextFromUnitId), e);
            }
        }

        /// <summary>
        /// "(1), (3), " trims to "(1), (3),", drops trailing commas, and trims again to "(1), (3)".
        /// Blank input gives "".
        /// </summary>
        private static string TrimAxis(string s)
        {
            try
            {
                return string.IsNullOrWhiteSpace(s) ? "" : s.Trim().TrimEnd(',').Trim();
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(TrimAxis), e);
                return "";
            }
        }

        /// <summary>
        /// Each real change rebuilds SliderText from the new value and the localized "b_Zeitbasis"
        /// text.
        /// </summary>
        public int SliderValue
        {
            get => sliderValue;
            set
            {
                try
                {
                    if (value == sliderValue)
                        return;

                    sliderValue = value;
                    OnPropertyChanged();
                    SliderText = $"{SliderValue} {App.mDataCentral.GetLocalizedString("b_Zeitbasis")}";
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }
        private int sliderValue = 1;

        public string SliderText
        {
            get => sliderText;
            private set
            {
                try
                {
                    if (value == sliderText)
                        return;

                    sliderText = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }
        private string sliderText = "";

        /// <summary>
        /// Starts true. Here it is set to false only by the constructor, when the device is already
        /// recording.
        /// </summary>
        public bool SliderEnabled
        {
            get => sliderEnabled;
            set
            {
                try
                {
                    if (value == sliderEnabled)
                        return;

                    sliderEnabled = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }
        private bool sliderEnabled = true;

        public bool IsVisibleClean
        {
            get => isVisibleClean;
            set
            {
                try
                {
                    if (value == isVisibleClean)
                        return;

                    isVisibleClean = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }
        private bool isVisibleClean = false;

        public string StartButtonText
        {
            get => startButtonText;
            set
            {
                try
                {
                    if (value == startButtonText)
                        return;

                    startButtonText = value;
                    OnPropertyChanged();
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataItem), e);
                }
            }
        }
        private string startButtonText = "";

        private static readonly string TAG = typeof(DiagnosticLiveDataItem).FullName;
    }
}
