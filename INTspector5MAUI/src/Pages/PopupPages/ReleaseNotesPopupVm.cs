/*
 * Builds the data behind a release-notes view with four sections (features, bugs, UI, DB), each
 * holding numbered, localized lines and a flag that shows the section only when it has lines. The
 * constructor fills all sections once from the passed entry lists, takes the caller's button
 * collection, and wires ButtonCommand to the caller's close callback. Setters raise
 * PropertyChanged only when the stored value actually changes, so bindings are not refreshed
 * needlessly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using INTspector5MAUI.Pages.PopupPages;
using Microsoft.Maui.Controls;
using Mopups.Pages;

namespace INTspector5MAUI.Pages.PopupPages
{

    public sealed class ReleaseNotesPopupVm : INotifyPropertyChanged
    {

        public string Title { get; }

        // Listen

        public ObservableCollection<string> Features { get; } = new();
        /// <summary>
        /// These collections are filled only in the constructor; bound views see each Add because
        /// they are observable.
        /// </summary>
        public ObservableCollection<string> Bugs { get; } = new();
        public ObservableCollection<string> UI { get; } = new();
        public ObservableCollection<string> DB { get; } = new();

        /// <summary>
        /// Starts false and is set true only by the constructor when Features received at least one
        /// line; the three other flags follow the same rule for their sections.
        /// </summary>
        public bool IsVisibleFeatures
        {
            get => _isVisibleFeatures;
            set
            {
                if (value == _isVisibleFeatures) return;
                _isVisibleFeatures = value;
                OnPropertyChanged(nameof(IsVisibleFeatures));
            }
        }
        private bool _isVisibleFeatures = false;

        public bool IsVisibleBugs
        {
            get => _isVisibleBugs;
            set
            {
                if (value == _isVisibleBugs) return;
                _isVisibleBugs = value;
                OnPropertyChanged(nameof(IsVisibleBugs));
            }
        }
        private bool _isVisibleBugs = false;

        public bool IsVisibleUI
        {
            get => _isVisibleUI;
            set
            {
                if (value == _isVisibleUI) return;
                _isVisibleUI = value;
                OnPropertyChanged(nameof(IsVisibleUI));
            }
        }
        private bool _isVisibleUI = false;

        public bool IsVisibleDB
        {
            get => _isVisibleDB;
            set
            {
                if (value == _isVisibleDB) return;
                _isVisibleDB = value;
                OnPropertyChanged(nameof(IsVisibleDB));
            }
        }
        private bool _isVisibleDB = false;

        /// <summary>
        /// Defaults to one column; no code here changes it, so any other value has to come from
        /// outside.
        /// </summary>
        private int _columns = 1;

        public int Columns
        {
            get => _columns;
            set
            {
                if (_columns == value)
                    return;

                _columns = value;
                OnPropertyChanged(nameof(Columns));
            }
        }

        public ICommand ButtonCommand { get; }

        // Buttons (unten)
        private ObservableCollection<ButtonItem> _buttons = new();
        /// <summary>
        /// Equality is by reference, so assigning the same instance raises nothing, while a null is
        /// turned into an empty collection so bindings never receive null.
        /// </summary>
        public ObservableCollection<ButtonItem> Buttons
        {
            get => _buttons;
            set
            {
                if (_buttons == value) return;
                _buttons = value ?? new ObservableCollection<ButtonItem>();
                OnPropertyChanged();
            }
        }

        public ReleaseNotesPopupVm(
            PopupPage popup,
            string title,
            IEnumerable<XamarinDatalayerPCL.DAO.DAOReleaseNotesEntry>? features,
            IEnumerable<XamarinDatalayerPCL.DAO.DAOReleaseNotesEntry>? bugs,
            IEnumerable<XamarinDatalayerPCL.DAO.DAOReleaseNotesEntry>? uis,
            IEnumerable<XamarinDatalayerPCL.DAO.DAOReleaseNotesEntry>? dbs,
            ObservableCollection<ButtonItem> buttons,
            Func<string, Task> closeWithResultAsync)
        {
            Title = title;

            // The counter advances only for entries with a non-null Key, so skipped entries leave
            // no gap: keys A, null, B become "1. " plus text for A and "2. " plus text for B. A
            // null list leaves the section empty and hidden.
            if (features != null)
            {
                int i = 1;
                foreach (var item in features)
                {
                    if (item?.Key != null)
                    {
                        Features.Add(i.ToString() + ". " + App.mDataCentral.GetLocalizedString(item.Key));
                        i++;
                    }
                }

                // A list containing only null entries or null keys still adds nothing, so the
                // section stays hidden.
                if (Features.Count > 0)
                    IsVisibleFeatures = true;
            }

            if (bugs != null)
            {
                int i = 1;
                foreach (var item in bugs)
                {
                    if (item?.Key != null)
                    {
                        Bugs.Add(i.ToString() + ". " + App.mDataCentral.GetLocalizedString(item.Key));
                        i++;
                    }
                }
                if (Bugs.Count > 0)
                    IsVisibleBugs = true;
            }

            if (uis != null)
            {
                int i = 1;
                foreach (var item in uis)
                {
                    if (item?.Key != null)
                    {
                        UI.Add(i.ToString() + ". " + App.mDataCentral.GetLocalizedString(item.Key));
                        i++;
                    }
                }
                if (UI.Count > 0)
                    IsVisibleUI = true;
            }

            if (dbs != null)
            {
                int i = 1;
                foreach (var item in dbs)
                {
                    if (item?.Key != null)
                    {
                        DB.Add(i.ToString() + ". " + App.mDataCentral.GetLocalizedString(item.Key));
                        i++;
                    }
                }
                if (DB.Count > 0)
                    IsVisibleDB = true;
            }

            // Goes through the setter, which raises PropertyChanged for Buttons during
            // construction.
            Buttons = buttons ?? new ObservableCollection<ButtonItem>();

            // The command parameter is passed through unchanged as the result key, so each button
            // must supply the string the caller expects.
            ButtonCommand = new Command<string>(async key =>
            {
                await closeWithResultAsync(key);
            });
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Called without an argument, CallerMemberName supplies the calling member's name, as the
        /// Buttons setter relies on; the other setters pass names explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string? name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
