/*
 * Base of all page view models. It provides the title, INotifyPropertyChanged through SetProperty,
 * and the four title-bar commands (home, help, about, data management), each bound to a virtual
 * handler a page may override. The constructor uses reflection on the runtime type to enable the
 * help and data-management buttons only when the derived view model overrides those handlers. A
 * page that offers files overrides the parameterless TappedDatamanagement and passes its open and
 * save lists to the protected overload, which asks the user or pushes the file page directly.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.Pages;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Basis der ViewModels der Seiten: Titel, PropertyChanged und die Schaltflächen der Titelleiste
    /// (Startseite, Hilfe, Info, Datenverwaltung)
    /// </summary>
    public class BaseVM : INotifyPropertyChanged, IViewModel
    {
        /// <summary>
        /// Prefix for the error log entries of this class.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.ViewModels.BaseVM";

        #region Eigenschaften
        private string _Title = "";
        public string Title
        {
            get { return this._Title; }
            set { SetProperty(ref this._Title, value); }
        }

        private bool _IsEnbTappedHome = true;
        public bool IsEnbTappedHome
        {
            get { return this._IsEnbTappedHome; }
            set { SetProperty(ref this._IsEnbTappedHome, value); }
        }
        public Command CmdTappedHome { get; set; }

        private bool _IsEnbTappedHelp = true;
        public bool IsEnbTappedHelp
        {
            get { return this._IsEnbTappedHelp; }
            set { SetProperty(ref this._IsEnbTappedHelp, value); }
        }
        public Command CmdTappedHelp { get; set; }

        private bool _IsEnbTappedAbout = false;
        public bool IsEnbTappedAbout
        {
            get { return this._IsEnbTappedAbout; }
            set { SetProperty(ref this._IsEnbTappedAbout, value); }
        }
        public Command CmdTappedAbout { get; set; }

        private bool _IsEnbTappedDatamanagement = true;
        public bool IsEnbTappedDatamanagement
        {
            get { return this._IsEnbTappedDatamanagement; }
            set { SetProperty(ref this._IsEnbTappedDatamanagement, value); }
        }
        public Command CmdTappedDatamanagement { get; set; }
        #endregion

        public BaseVM()
        {
            try
            {
                // Each command calls a virtual handler, so taps run the derived view model's
                // override.
                this.CmdTappedHome = new Command(this.TappedHome);
                // The command always passes null, and the base TappedHelp returns on null. Help
                // therefore only shows text when an override supplies its own key.
                this.CmdTappedHelp = new Command(() => this.TappedHelp(null));
                this.CmdTappedAbout = new Command(this.TappedAbout);
                this.CmdTappedDatamanagement = new Command(this.TappedDatamanagement);

                // ? und 🖫 zeigt die Titelleiste nur, wo das ViewModel der Seite sie behandelt
                this.IsEnbTappedHelp = this.IsHandled(nameof(TappedHelp), typeof(string));
                // An empty type list selects the parameterless overload, not the protected
                // overload with the two lists of the same name. Without it, two candidates would
                // match.
                this.IsEnbTappedDatamanagement = this.IsHandled(nameof(TappedDatamanagement));
            }
            catch (Exception ex) { INTError.ErrEintrag(BaseVM.TAG + ".BaseVM", ex); }
        }

        #region Titelleiste
        /// <summary>
        /// Zurück zur Startseite
        /// </summary>
        protected virtual async void TappedHome()
        {
            try
            {
                // Every page above the root is removed from the navigation stack.
                await App.Navigation.PopToRootAsync();
            }
            catch (Exception ex) { INTError.ErrEintrag(BaseVM.TAG + ".TappedHome", ex); }
        }

        /// <summary>
        /// Zeigt den Hilfetext mit dem Schlüssel hText
        /// </summary>
        protected virtual async void TappedHelp(string hText)
        {
            try
            {
                // A null key shows nothing.
                if (hText == null)
                {
                    return;
                }

                await PopupHelper.PopUpInfobox(
                    App.mDataCentral.GetLocalizedString("b_Help"),
                    App.mDataCentral.GetLocalizedString(hText),
                    App.mDataCentral.GetLocalizedString("b_OK"));
            }
            catch (Exception ex) { INTError.ErrEintrag(BaseVM.TAG + ".TappedHelp", ex); }
        }

        /// <summary>
        /// Empty by default, and IsEnbTappedAbout starts false.
        /// </summary>
        protected virtual void TappedAbout()
        {
        }

        /// <summary>
        /// Datenverwaltung der Seite; die Seiten geben an, was sich öffnen und speichern lässt
        /// </summary>
        protected virtual void TappedDatamanagement()
        {
        }

        /// <summary>
        /// Öffnet die Datenverwaltung zum Öffnen (listOpen) oder Speichern (listSave) von Dateien;
        /// bietet die Seite beides an, wählt der Benutzer
        /// </summary>
        protected async void TappedDatamanagement(List<EnumDatamanagementOpenShow> listOpen, List<EnumDatamanagementSaveShow> listSave, PickedFileHandler onPicked = null)
        {
            try
            {
                // A null or empty list counts as "not offered".
                bool isOpen = listOpen != null && listOpen.Count > 0;
                bool isSave = listSave != null && listSave.Count > 0;

                if (isOpen && isSave)
                {
                    string textOpen = App.mDataCentral.GetLocalizedString("b_Open");
                    string textSave = App.mDataCentral.GetLocalizedString("b_Save");
                    // The action sheet is shown on the topmost page. Cancel or dismissing gives an
                    // answer equal to neither text, so both flags turn false below and nothing
                    // opens.
                    string answer = await App.Navigation.NavigationStack.Last().DisplayActionSheet(
                        App.mDataCentral.GetLocalizedString("b_DataManagement"),
                        App.mDataCentral.GetLocalizedString("b_Cancel"),
                        null,
                        textOpen,
                        textSave);

                    isOpen = answer == textOpen;
                    isSave = answer == textSave;
                }

                if (isOpen)
                {
                    // Only the open path hands on the onPicked callback. The save page gets just
                    // its list.
                    await App.Navigation.PushAsync(new DatamanagementFile(listOpen, onPicked));
                }
                else if (isSave)
                {
                    await App.Navigation.PushAsync(new DatamanagementFile(listSave));
                }
            }
            catch (Exception ex) { INTError.ErrEintrag(BaseVM.TAG + ".TappedDatamanagement", ex); }
        }

        /// <summary>
        /// true, wenn das ViewModel die Methode name der Titelleiste überschreibt
        /// </summary>
        private bool IsHandled(string name, params Type[] parameters)
        {
            // GetMethod searches the runtime type, so this works from the base constructor. It
            // returns the most-derived protected override, whose DeclaringType is BaseVM only when
            // nothing overrides it. A null result also compares unequal and yields true.
            return this.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, parameters, null)?.DeclaringType != typeof(BaseVM);
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns true only when the value changed and PropertyChanged was raised, so callers can
        /// react to a real change.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            try
            {
                // Exceptions thrown by a subscriber are logged here instead of reaching the
                // property setter.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception ex) { INTError.ErrEintrag(BaseVM.TAG + ".OnPropertyChanged", ex); }
        }
        #endregion
    }
}
