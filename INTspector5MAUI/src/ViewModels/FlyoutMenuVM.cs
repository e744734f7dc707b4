/*
 * Builds the app menu and opens the chosen page. The constructor adds five entries with localized
 * titles, each keyed by the name of an EnumPages member. It wires MenuTappedCommand to
 * OnMenuTapped. OnMenuTapped closes the flyout, turns the key back into an EnumPages value and
 * pushes the matching page, or shows the release notes popup. Every step logs exceptions instead
 * of throwing.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.Pages.Updater;
using INTspector5MAUI.TemplateSelectors;
using Mopups.Services;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Das Menü der App: die Einstiege Geräteauswahl, Demodaten, Datenverwaltung, Updater und Versionshinweise
    /// </summary>
    public class FlyoutMenuVM : BaseVM
    {
        private static readonly string TAG = "INTspector5MAUI.ViewModels.FlyoutMenuVM";

        private bool _IsVisibleListView = true;
        /// <summary>
        /// Die Einträge sind nur auf den Seiten sichtbar, die das Menü zulassen (Startseite und Auswahlseiten)
        /// </summary>
        public bool IsVisibleListView
        {
            // Changes go through SetProperty so the bound list view can follow them.
            get { return this._IsVisibleListView; }
            set
            {
                try { SetProperty(ref this._IsVisibleListView, value); }
                catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".IsVisibleListView", ex); }
            }
        }

        /// <summary>
        /// Einträge des Menüs; Key ist der Name der Seite (EnumPages)
        /// </summary>
        public ObservableCollection<ButtonOverviewItem> MenuItems { get; } = new ObservableCollection<ButtonOverviewItem>();

        public ICommand MenuTappedCommand { get; }

        public FlyoutMenuVM()
        {
            try
            {
                this.Title = "INTspector5";

                // Keys are made with nameof so Enum.Parse in OnMenuTapped maps them back. Renaming
                // an EnumPages member therefore changes both sides together.
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_DeviceSelection"), Key = nameof(EnumPages.DeviceSelection) });
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_DemodataSelection"), Key = nameof(EnumPages.DemodataSelection) });
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_DataManagement"), Key = nameof(EnumPages.Datamanagement) });
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_Updater"), Key = nameof(EnumPages.UpdaterStartPage) });
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_ReleaseNotes"), Key = nameof(EnumPages.ReleaseNotes) });

                // The command expects a string parameter, and it must be one of the keys set
                // above.
                this.MenuTappedCommand = new Command<string>(this.OnMenuTapped);
            }
            catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".FlyoutMenuVM", ex); }
        }

        /// <summary>
        /// Because this is async void, nothing can await it or see its exceptions. The catch below
        /// is the only place errors surface.
        /// </summary>
        private async void OnMenuTapped(string key)
        {
            try
            {
                // The flyout is closed only when the main page is a FlyoutPage. Other main pages
                // are left alone.
                if (Application.Current.MainPage is FlyoutPage flyoutPage)
                {
                    flyoutPage.IsPresented = false;
                }

                // Enum.Parse throws for a null or unknown key. That exception is caught and
                // logged, and no page is opened. A known member with no case here does nothing.
                switch (Enum.Parse<EnumPages>(key))
                {
                    case EnumPages.DeviceSelection:
                        await App.Navigation.PushAsync(new DeviceSelection());
                        break;
                    case EnumPages.DemodataSelection:
                        // The stored variant preference decides which demo data page is pushed.
                        // DRASATOR gets its own page.
                        if (Preferences.Get(App.keyVariante, App.VarianteDefault) == Variante.DRASATOR)
                        {
                            await App.Navigation.PushAsync(new DemodataSelectionDRASATOR());
                        }
                        else
                        {
                            await App.Navigation.PushAsync(new DemodataSelection());
                        }
                        break;
                    case EnumPages.Datamanagement:
                        // The menu opens data management with three open options (kdd, kpd, kpf).
                        // The second argument is null.
                        List<EnumDatamanagementOpenShow> listOpen =
                            [
                                EnumDatamanagementOpenShow.kdd,
                                EnumDatamanagementOpenShow.kpd,
                                EnumDatamanagementOpenShow.kpf
                            ];
                        await App.Navigation.PushAsync(new DatamanagementFile(listOpen, null));
                        break;
                    case EnumPages.UpdaterStartPage:
                        await App.Navigation.PushAsync(new UpdaterStartSeite());
                        break;
                    case EnumPages.ReleaseNotes:
                        await this.ShowReleaseNotes();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".OnMenuTapped", ex); }
        }

        /// <summary>
        /// Zeigt die Versionshinweise der App-Version aus der Datenbank, nach ihrem Typ gruppiert
        /// (1 = neue Funktionen, 2 = Fehlerbehebungen, 3 = Oberfläche, 4 = Datenbank)
        /// </summary>
        private async Task ShowReleaseNotes()
        {
            try
            {
                int variante = Preferences.Get(App.keyVariante, App.VarianteDefault);
                // Version.ToString(3) throws if the assembly version has fewer than three defined
                // parts. The catch below then logs it and no popup is shown.
                string version = typeof(App).Assembly.GetName().Version.ToString(3);
                DiagnosticDatabase db = App.mDataCentral.diagnosticDB;

                // A single OK button with key "1" is the popup's only action.
                ObservableCollection<ButtonItem> buttons = [new ButtonItem { Text = App.mDataCentral.GetLocalizedString("b_OK"), Key = "1" }];
                // The popup gets four note lists, one database query for each type 1 to 4, in the
                // order of its parameters.
                var popup = new ReleaseNotesPopup(App.mDataCentral.GetLocalizedString("b_ReleaseNotes") + " " + version,
                                                  db.GetAllReleaseNotesTypes(variante, version, 1),
                                                  db.GetAllReleaseNotesTypes(variante, version, 2),
                                                  db.GetAllReleaseNotesTypes(variante, version, 3),
                                                  db.GetAllReleaseNotesTypes(variante, version, 4),
                                                  buttons);
                await MopupService.Instance.PushAsync(popup);
            }
            catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".ShowReleaseNotes", ex); }
        }
    }
}
