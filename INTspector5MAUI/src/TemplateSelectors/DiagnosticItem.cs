/*
 * Wraps DAODisplayValue records and plain name/value pairs in ModuleItem view models, and
 * ItemTemplateSelector picks a template for each one by its type. Several classes only hold a
 * DisplayValue set once in the constructor and expose a HelpContext built from its
 * Uebersetzungs_ID_lang. ValueItem mirrors a named property of another INotifyPropertyChanged
 * object through reflection. DiagnosticDropDownItem passes selection changes of its DisplayValue
 * to App.mDataCentral, and DiagnosticCommandButtonItem sends a mode telegram on press and release
 * and repeats it on a timer while held. Errors in setters, constructors and handlers are logged
 * through INTError.ErrEintrag and not rethrown, so a failed constructor leaves a partly set up
 * item.
 */
using INTspector5MAUI.TemplateSelectors;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;


namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Holds one DisplayValue for its template, has no help context and keeps IsHelpVisible at the
	/// base default of true.
	/// </summary>
	public sealed class DiagnosticOverviewStatusVerweis : ModuleItem
	{
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticOverviewStatus";

        private DAODisplayValue? _displayValue;
		public DAODisplayValue? DisplayValue
		{
			get => _displayValue;
			private set
			{
                try
                {
                    // The check uses ==, so assigning the same value again raises no
                    // PropertyChanged. Only the constructor calls this private setter, and nothing
                    // can have subscribed yet, so that first notification reaches no one.
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
                }
            }
		}

		/// <summary>
		/// A null argument is accepted and simply leaves DisplayValue null, because nothing else in
		/// this class reads it.
		/// </summary>
		public DiagnosticOverviewStatusVerweis(DAODisplayValue daoDisplayValue)
		{ 
            try
            {
                DisplayValue = daoDisplayValue;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
            }
        }
    }

	/// <summary>
	/// Same shape as DiagnosticOverviewStatusVerweis. The separate type is what lets
	/// ItemTemplateSelector give it DiagnosticOverviewVerweisTemplate.
	/// </summary>
	public sealed class DiagnosticOverviewVerweis : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticOverviewVerweis";

        private DAODisplayValue? _displayValue;
        public DAODisplayValue? DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
                }
            }
        }

        public DiagnosticOverviewVerweis(DAODisplayValue daoDisplayValue)
        {
            try
            {
                DisplayValue = daoDisplayValue;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
            }
        }
    }

	/// <summary>
	/// Name/value row whose Value is either set directly or kept in step with a named public
	/// property of another INotifyPropertyChanged object.
	/// </summary>
	public sealed class ValueItem : ModuleItem
	{
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ValueItem";

        /// <summary>
        /// Starts as an empty string rather than null, which matches what UpdateValue writes when
        /// nothing can be read.
        /// </summary>
        private string _value = "";
        private readonly INotifyPropertyChanged? _binding;
        private readonly string? _property;
        private readonly PropertyChangedEventHandler? _handler;

        /// <summary>
        /// Plain auto property with no change notification, so renaming an item later does not
        /// reach a bound view.
        /// </summary>
        public string Name { get; set; }

        public string Value
        {
            get => _value;
            set
            {
                try
                {
                    // String == compares content, so assigning "5" twice raises PropertyChanged
                    // only once.
                    if (_value == value) return;
                    _value = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".ValueItem", ex);
                }
            }
        }

        /// <summary>
        /// Konstruktor für ValueItem
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public ValueItem(string name, string value)
        {
            try
            {
            Name = name;
            Value = value;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ValueItem", ex);
            }
        }

        /// <summary>
        /// Konstruktor für ValueItem mit der Verknüpfung zu Properties
        /// </summary>
        /// <param name="name"></param>
        /// <param name="binding"></param>
        /// <param name="property"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public ValueItem(string name, INotifyPropertyChanged binding, string property)
        {
            try
            {
            Name = name;
            // A null binding or property throws here, but the catch below logs it and the
            // constructor returns normally with no handler attached and Value left empty. Dispose
            // checks for exactly that state.
            _binding = binding ?? throw new ArgumentNullException(nameof(binding));
            _property = property ?? throw new ArgumentNullException(nameof(property));

            // Initialwert sofort setzen
            UpdateValue();
            // Eventhandler für Veränderung des Wertes installieren
            _handler = (s, e) =>
            {
                try
                {
                    // A null or empty PropertyName is the INotifyPropertyChanged signal that all
                    // properties may have changed, so it refreshes too. Changes to other named
                    // properties are ignored.
                    if (e.PropertyName == _property || string.IsNullOrEmpty(e.PropertyName))
                        UpdateValue();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".ValueItem", ex);
                }
            };
            // From here the source holds a reference to this item through _handler until Dispose
            // removes it.
            _binding.PropertyChanged += _handler;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ValueItem", ex);
            }
        }

        private void UpdateValue()
        {
            try
            {
            // Looks up a public instance property by name on the runtime type of _binding. A
            // missing binding, a missing property or a null property value all end as an empty
            // string. Example: a property returning the int 42 gives Value "42".
            var obj = _binding?.GetType().GetProperty(_property, BindingFlags.Public | BindingFlags.Instance)?.GetValue(_binding);
            Value = obj?.ToString() ?? "";
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ValueItem", ex);
            }
        }

        /// <summary>
        /// Unsubscribes before the base Dispose. Both fields are null for items built with the
        /// plain name/value constructor, and _handler is also null when the binding constructor
        /// failed early, so the check skips removal then.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_binding != null && _handler != null)
                _binding.PropertyChanged -= _handler;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Dispose", ex);
            }
            base.Dispose();
        }
    }

	/// <summary>
	/// Display value row with a loading flag and optional help. Help is hidden when the
	/// DisplayValue has no Uebersetzungs_ID_lang.
	/// </summary>
	public sealed class DiagnosticValueItem : ModuleItem
	{
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticValueItem";

        private DAODisplayValue? _displayValue;
		public DAODisplayValue? DisplayValue
		{
			get => _displayValue;
			private set
			{
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
                }
            }
		}

        /// <summary>
        /// Starts false, and nothing in this class sets it, so callers toggle it while a value is
        /// being fetched.
        /// </summary>
        private bool _isValueLoading;
        public bool IsValueLoading
        {
            get => _isValueLoading;
            set
            {
                try
                {
                    if (_isValueLoading == value) return;
                    _isValueLoading = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
                }
            }
        }

        /// <summary>
        /// Built anew on each read from the current DisplayValue, and null when
        /// Uebersetzungs_ID_lang is null, empty or whitespace. Passing that check also proves
        /// DisplayValue is not null, which lets the next line dereference it.
        /// </summary>
        public HelpContext? HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang)) return null;
                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        public DiagnosticValueItem(DAODisplayValue daoDisplayValue)
        {
            try
            {
            DisplayValue = daoDisplayValue;

            // IsHelpVisible has no change notification, so it has to be settled here, before any
            // binding reads it.
            if (string.IsNullOrEmpty(daoDisplayValue.Uebersetzungs_ID_lang))
                IsHelpVisible = false; // ❓ nicht anzeigen
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticValueItem", ex);
            }
        }
    }

	/// <summary>
	/// Display value row that adds an icon chosen from its display type.
	/// </summary>
	public sealed class DiagnosticValueImageItem : ModuleItem
	{
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticValueImageItem";

        private DAODisplayValue? _displayValue;

        /// <summary>
        /// Plain auto property filled in the constructor from anzeigeTyp. Image derives its file
        /// name from it on every read.
        /// </summary>
        public EnumDisplayTyp DisplayTyp { get; set; }

        public ImageSource? Image
        {
            get
            {
                // Maps the display type to an image file name, with several time-related types
                // sharing svg_clock.png. Any other value, including an integer with no matching
                // enum member, gives null. A non-null string becomes an ImageSource through MAUI's
                // implicit conversion from a file name.
                string? src = DisplayTyp switch
                {
                    EnumDisplayTyp.hiddenWarning => "svg_red_circle.png",
                    EnumDisplayTyp.issentinelActive => "svg_info_yellow.png",
                    EnumDisplayTyp.issentinelError => "svg_info_grey.png",
                    EnumDisplayTyp.isvalveError => "svg_stop.png",
                    EnumDisplayTyp.isvalveErrorTime => "svg_clock.png",
                    EnumDisplayTyp.ValveErrorTime => "svg_clock.png",
                    EnumDisplayTyp.IsDatumZeit => "svg_clock.png",
                    EnumDisplayTyp.IsLastMaintenanceTime => "svg_clock.png",
                    EnumDisplayTyp.IsLastControlcheckTime => "svg_clock.png",
                    EnumDisplayTyp.IsOperatingHours => "svg_counter.png",
                    _ => null
                };

                return src != null ? src : null;
            }
        }

        public DAODisplayValue? DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticValueImageItem", ex);
                }
            }
        }

        public HelpContext? HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang)) return null;
                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        public DiagnosticValueImageItem(DAODisplayValue daoDisplayValue)
        {
            try
            {
            DisplayValue = daoDisplayValue;
            // Casts the raw anzeigeTyp number without a range check, so an undefined number falls
            // through to the default branch in Image.
            DisplayTyp = (EnumDisplayTyp)daoDisplayValue.anzeigeTyp;

            if (string.IsNullOrEmpty(daoDisplayValue.Uebersetzungs_ID_lang))
                IsHelpVisible = false; // ❓ nicht anzeigen
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticValueImageItem", ex);
            }
        }
    }

	/// <summary>
	/// Status row for a display value, with the same help rules as DiagnosticValueItem.
	/// </summary>
	public sealed class DiagnosticStatusItem : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticStatusItem";

        private DAODisplayValue? _displayValue;
		public DAODisplayValue? DisplayValue
		{
			get => _displayValue;
			private set
			{
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticStatusItem", ex);
                }
            }
		}

		public DiagnosticStatusItem(DAODisplayValue dAODisplayValue)
		{
            try
            {
			    DisplayValue = dAODisplayValue;

                // Reads the property, so a null argument leaves DisplayValue null and throws here.
                // The catch logs that.
                if (string.IsNullOrEmpty(DisplayValue.Uebersetzungs_ID_lang))
                    IsHelpVisible = false; // ❓ nicht anzeigen
            }
			catch (Exception ex)
			{
                INTError.ErrEintrag(TAG + ".DiagnosticStatusItem", ex);
			}
        }

        public HelpContext? HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang)) return null;
                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }
    }

	/// <summary>
	/// Drop-down row that pushes selection changes on its DisplayValue to App.mDataCentral.
	/// </summary>
	public sealed class DiagnosticDropDownItem : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticDropDownItem";

        private DAODisplayValue? _displayValue;
        public DAODisplayValue? DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticDropDownItem", ex);
                }
            }
        }

        public HelpContext? HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang)) return null;
                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        /// <summary>
        /// Kept in a field so Dispose removes exactly the delegate that was added.
        /// </summary>
        private readonly PropertyChangedEventHandler _handler;

        public DiagnosticDropDownItem(DAODisplayValue dAODisplayValue)
        {
            try
            {
                DisplayValue = dAODisplayValue;

                if (string.IsNullOrEmpty(DisplayValue.Uebersetzungs_ID_lang))
                    IsHelpVisible = false; // ❓ nicht anzeigen

                // Using += on the still-null delegate field just assigns this lambda.
                _handler += (s, e) =>
                {
                    try
                    {
                        // Reacts only to AuswahlListeSelectedIndex. s is the object raising the
                        // event, here the DisplayValue, cast back with as.
                        if (e.PropertyName == "AuswahlListeSelectedIndex")
                        {
                            var displayValue = s as DAODisplayValue;
                            // Passes the new index, the list's AuswahlListeID and the current
                            // device to SetSensorTyp, then calls GetValueFromTelegramm with 0 and
                            // the same DisplayValue. When AuswahlListeID is 3, it also sends a
                            // KOMMANDO_LIVEDATA live command carrying the selected index. Any
                            // exception is logged and the selection stays as set.
                            App.mDataCentral.SetSensorTyp(displayValue.AuswahlListeSelectedIndex, displayValue.AuswahlListeID, App.mDataCentral.GetActualDevice());
                            App.mDataCentral.cC.GetValueFromTelegramm(0, displayValue);
                            if (displayValue.AuswahlListeID == 3)
                                App.mDataCentral.cC.sendLiveCommand(XamarinDatalayerPCL.Misc.Helpers.KOMMANDO.KOMMANDO_LIVEDATA, displayValue.AuswahlListeSelectedIndex, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DiagnosticDropDownItem", ex);
                    }
                };

                // Subscribed last, so a failure earlier in the constructor leaves no subscription
                // behind.
                DisplayValue.PropertyChanged += _handler;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticDropDownItem", ex);
            }
        }

        /// <summary>
        /// Removes the selection handler so the DisplayValue stops calling into this item.
        /// base.Dispose sits outside the try and runs even if the removal throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                DisplayValue.PropertyChanged -= _handler;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Dispose", ex);
            }
            base.Dispose();
        }
    }

	/// <summary>
	/// Hold-to-activate button. Pressing sets VentilMode 1 and sends it, the timer resends mode 1
	/// every three seconds while the button is held, and releasing sets 0 and sends it once.
	/// </summary>
	public sealed class DiagnosticCommandButtonItem : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticCommandButtonItem";

        private DAODisplayValue? _displayValue;
        public DAODisplayValue? DisplayValue
        {
            get => _displayValue;
            private set
            {
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
                }
            }
        }

        /// <summary>
        /// Button caption, filled by UpdateButtonText from the localized b_ManualMode or b_AutoMode
        /// string.
        /// </summary>
        private string? _value;
        public string? Value
        {
            get => _value;
            private set
            {
                try
                {
                    if (_value == value) return;
                    _value = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
                }
            }
        }

        private int _ventilMode;

        /// <summary>
        /// Each real change updates the caption and starts or stops the resend timer. Assigning the
        /// current value does nothing, not even those updates.
        /// </summary>
        public int VentilMode
        {
            get => _ventilMode;
            private set
            {
                try
                {
                    if (_ventilMode == value) return;
                    _ventilMode = value;
                    OnPropertyChanged();
                    UpdateButtonText();
                    UpdateTimer();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
                }
            }
        }

        public System.Windows.Input.ICommand ButtonPressedCommand { get; }
        public System.Windows.Input.ICommand ButtonReleasedCommand { get; }

        /// <summary>
        /// Created from the application dispatcher, so Tick is raised through that dispatcher.
        /// </summary>
        private readonly Microsoft.Maui.Dispatching.IDispatcherTimer _sendVentilModeTimer;
        /// <summary>
        /// Stops OnTimerTick from starting a send while a previous tick's send is still running.
        /// </summary>
        private bool _sending;

        public HelpContext? HelpContextItem
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayValue?.Uebersetzungs_ID_lang)) return null;
                return new HelpContext(DisplayValue.Uebersetzungs_ID_lang, DisplayValue.Formatierung, DisplayValue.Einheit);
            }
        }

        public DiagnosticCommandButtonItem(DAODisplayValue dAODisplayValue)
        {
            try
            {
                DisplayValue = dAODisplayValue;

                // Assigns IsHelpVisible in both directions, with the same outcome as the other
                // items: hidden only when the translation ID is null or empty.
                IsHelpVisible = !string.IsNullOrEmpty(DisplayValue.Uebersetzungs_ID_lang);

                // Needs a running MAUI Application. Without one, the constructor ends in the catch
                // with no timer and no commands.
                _sendVentilModeTimer = Microsoft.Maui.Controls.Application.Current!.Dispatcher.CreateTimer();
                _sendVentilModeTimer.Interval = TimeSpan.FromSeconds(3);
                _sendVentilModeTimer.Tick += (_, _) =>
                {
                    OnTimerTick();
                };

                // Initial
                VentilMode = 0;

                ButtonPressedCommand = new Microsoft.Maui.Controls.Command(OnPressed);
                ButtonReleasedCommand = new Microsoft.Maui.Controls.Command(OnReleased);
                // Needed because VentilMode = 0 above equals the field's default, so the setter
                // returned early and never filled the caption.
                UpdateButtonText();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
            }
        }

        /// <summary>
        /// Setting VentilMode first starts the timer, and the immediate send then runs on the
        /// thread pool. Example: a press sends mode 1 at once, then again at about 3 s, 6 s and so
        /// on until release.
        /// </summary>
        private void OnPressed()
        {
            try
            {
                VentilMode = 1;
                _ = SendVentilModeFireAndForget(1);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
            }
        }

        /// <summary>
        /// Setting VentilMode to 0 stops the timer before the final mode 0 is sent, so no later
        /// tick resends 1.
        /// </summary>
        private void OnReleased()
        {
            try
            {
                VentilMode = 0;
                _ = SendVentilModeFireAndForget(0);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
            }
        }

        private void UpdateButtonText()
        {
            try
            {
                Value = VentilMode == 1
                    ? App.mDataCentral.GetLocalizedString("b_ManualMode")
                    : App.mDataCentral.GetLocalizedString("b_AutoMode");
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
            }
        }

        private void UpdateTimer()
        {
            try
            {
                // Checking IsRunning means repeated calls neither restart a running timer nor stop
                // a stopped one.
                if (VentilMode == 1)
                {
                    if (!_sendVentilModeTimer.IsRunning)
                        _sendVentilModeTimer.Start();
                }
                else
                {
                    if (_sendVentilModeTimer.IsRunning)
                        _sendVentilModeTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticCommandButtonItem", ex);
            }
        }

        private void OnTimerTick()
        {
            // If the mode has already dropped back, the tick stops its own timer instead of
            // sending.
            if (VentilMode != 1)
            {
                _sendVentilModeTimer.Stop();
                return;
            }

            if (_sending) return;

            _sending = true;
            try
            {
                SendVentilModeInternal(1);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnTimerTick", ex);
            }
            finally
            {
                _sending = false;
            }
        }

        /// <summary>
        /// Task.Run moves the send off the calling thread. Exceptions are caught and logged inside
        /// the task, so the discarded Task never ends faulted.
        /// </summary>
        private Task SendVentilModeFireAndForget(int mode)
        {
            return Task.Run(() =>
            {
                try
                {
                    SendVentilModeInternal(mode);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".SendVentilModeFireAndForget", ex);
                }
            });
        }

        /// <summary>
        /// Any mode other than 1 is sent as 0. The result goes through CompleteSendString, and
        /// sendDataAsync is called without awaiting its task.
        /// </summary>
        private void SendVentilModeInternal(int mode)
        {
            try
            {
                var ventil = mode == 1 ? 1 : 0;
                // KENNUNG is followed by three hex fields: 5 as two digits, the mode as four
                // digits and 0 as four digits. Example: mode 1 gives KENNUNG + "05" + "0001" +
                // "0000".
                string str = App.mDataCentral.cC.KENNUNG + string.Format("{0:X2}", 5)
                    + string.Format("{0:X4}", ventil) + string.Format("{0:X4}", 0);
                str = App.mDataCentral.cC.CompleteSendString(str);
               DataCentral.comm.sendDataAsync(str);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SendVentilModeInternal", ex);
            }
        }

        /// <summary>
        /// Only halts the resend timer; VentilMode stays as it is and nothing is sent. A button
        /// left in mode 1 then gets no repeats until VentilMode next changes.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_sendVentilModeTimer.IsRunning)
                    _sendVentilModeTimer.Stop();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Stop", ex);
            }
        }
    }

	/// <summary>
	/// Text row that only carries its DisplayValue. It has no help context and keeps IsHelpVisible
	/// true.
	/// </summary>
	public sealed class DiagnosticTextItem : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticTextItem";

        private DAODisplayValue? _displayValue;
		public DAODisplayValue? DisplayValue
		{
			get => _displayValue;
			private set
			{
                try
                {
                    if (_displayValue == value) return;
                    _displayValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DiagnosticTextItem", ex);
                }
            }
		}

		public DiagnosticTextItem(DAODisplayValue daoDisplayValue)
		{
            try
            {
			DisplayValue = daoDisplayValue;
            }
			catch (Exception ex)
			{
				INTError.ErrEintrag(TAG + ".DiagnosticTextItem", ex);
			}
        }
    }

}
