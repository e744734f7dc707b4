/*
 * Shows a popup with a title, one checkbox per given string and accept/cancel buttons, and reports
 * the outcome through a TaskCompletionSource the caller supplies and awaits. The constructor
 * builds the whole view once and binds a list of CheckboxItem objects to the checkbox rows through
 * a two-way binding. The accept button, the cancel button, a background tap and an unhandled back
 * press each read every item's IsChecked value in list order and complete the task, with Accepted
 * true only for accept. TrySetResult lets only the first of these take effect.
 */
using INTspector5MAUI.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages.PopupPages
{
    /// <summary>
    /// Kontrollkästchen popup page.
    /// </summary>
    public class PopupInfoboxCheckBox : Mopups.Pages.PopupPage
    {
        /// <summary>
        /// Prefix for the location recorded in error log entries.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.Pages.PopupInfoboxCheckBox";

        //******************** TaskCompletionSource *********************
        private readonly TaskCompletionSource<PopupCheckboxResult> _tcs;

        //****************** Memberalbiable-Liste *********************
        private readonly ObservableCollection<CheckboxItem> _items;

        //************************ Konstruktor ************************
        public PopupInfoboxCheckBox(TaskCompletionSource<PopupCheckboxResult> taskCompletion,
           string title, List<string> checkBoxes,
           string accept, string cancel)
        {
            // Any exception during construction is logged and swallowed. The page can then lack
            // content, and _tcs or _items can stay null, for example when checkBoxes is null and
            // Select throws.
            try
            {
                // The caller keeps this and awaits its Task. Completion happens once, and later
                // TrySetResult calls return false.
                _tcs = taskCompletion;

                // Initialisiere die Checkbox-Items
                _items = new ObservableCollection<CheckboxItem>(
                   checkBoxes.Select(s => new CheckboxItem { Text = s, IsChecked = false }));

                // Gesamthintergrund transparent
                Background = Colors.Transparent;

                // MainDisplayInfo is in pixels, so dividing by density gives device-independent
                // units. For example, 2400 px at density 3 gives 800, so maxHeight becomes 640.
                double appHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
                double appWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;

                // Width takes 90% of the screen but never more than 600. At 411 units wide it is
                // about 370; on a 1920 unit desktop it is 600.
                double maxWidth = Math.Min(appWidth * 0.9, 600);
                double maxHeight = appHeight * 0.8;

                // The same maximum sizes are set on the grid, border and scroll view so that no
                // layer grows past the screen share.
                var root = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10),
                    MinimumWidthRequest = 250,
                    MaximumWidthRequest = maxWidth,
                    MaximumHeightRequest = maxHeight
                };

                var border = new Border
                {
                    Stroke = UIResources.CustomerColor,
                    StrokeThickness = 2,
                    StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(16) },
                    Padding = new Thickness(16),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    MaximumWidthRequest = maxWidth,
                    MaximumHeightRequest = maxHeight
                };
                // SetAppTheme uses the first colour in the light theme and the second in the dark
                // theme.
                border.SetAppTheme(VisualElement.BackgroundColorProperty,
                    Color.FromArgb("e8eff2"), Color.FromArgb("141A1E"));

                // Lets a long list of checkboxes scroll inside maxHeight instead of overflowing.
                var scrollView = new ScrollView
                {
                    Margin = new Thickness(10),
                    Orientation = ScrollOrientation.Vertical,
                    MaximumHeightRequest = maxHeight,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Start
                };

                var stack = new VerticalStackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Fill,
                    Spacing = 10
                };

                // Titel
                var titleLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelBold"],
                    Text = title,
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                // Liste mit Checkbox-Items
                var itemsView = new VerticalStackLayout
                {
                    Spacing = 6,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Start
                };
                // BindableLayout creates one template instance per item and sets that item as its
                // BindingContext.
                BindableLayout.SetItemsSource(itemsView, _items);
                BindableLayout.SetItemTemplate(itemsView, CheckboxTemplate());

                stack.Add(titleLabel);
                stack.Add(itemsView);

                // Buttons
                var acceptBtn = new Button { CornerRadius = 12, Text = accept };
                acceptBtn.SetAppTheme(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);
                acceptBtn.SetAppTheme(Button.TextColorProperty, Color.FromArgb("636970"), Color.FromArgb("c9d4db"));
                acceptBtn.Clicked += (s, e) =>
                {
                    // The list index matches the index in checkBoxes, so states[i] belongs to
                    // checkBoxes[i].
                    var states = _items.Select(i => i.IsChecked).ToList();
                    _tcs.TrySetResult(new PopupCheckboxResult { Accepted = true, CheckedStates = states });
                };

                var cancelBtn = new Button { CornerRadius = 12, Text = cancel };
                cancelBtn.SetAppTheme(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);
                cancelBtn.SetAppTheme(Button.TextColorProperty, Color.FromArgb("636970"), Color.FromArgb("c9d4db"));
                cancelBtn.Clicked += (s, e) =>
                {
                    // Cancel also returns the current states, with Accepted false.
                    var states = _items.Select(i => i.IsChecked).ToList();
                    _tcs.TrySetResult(new PopupCheckboxResult { Accepted = false, CheckedStates = states });
                };

                // Buttons platformspezifisch
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    // There are three equal star columns, and the buttons sit in columns 1 and 2.
                    // The empty column 0 pushes them into the right two thirds.
                    var buttonGrid = new Grid { ColumnSpacing = 10, HorizontalOptions = LayoutOptions.Fill };
                    buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    buttonGrid.Add(acceptBtn, 1, 0);
                    buttonGrid.Add(cancelBtn, 2, 0);
                    stack.Add(buttonGrid);
                }
                else
                {
                    // On other platforms the buttons stretch full width and stack vertically, with
                    // accept above cancel.
                    acceptBtn.HorizontalOptions = LayoutOptions.Fill;
                    cancelBtn.HorizontalOptions = LayoutOptions.Fill;
                    stack.Add(acceptBtn);
                    stack.Add(cancelBtn);
                }

                // Nesting order: root grid, border, scroll view, stack.
                scrollView.Content = stack;
                border.Content = scrollView;
                root.Add(border, 0, 0);
                Content = root;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".PopupInfoboxCheckBox", e);
            }
        }

        // ********************** Schließen ohne Button **********************
        protected override bool OnBackgroundClicked()
        {
            // The base result says whether the popup closes on a background tap. Only a closing
            // tap counts as cancel.
            bool close = base.OnBackgroundClicked();
            if (close)
                SetCancelResult();
            return close;
        }

        protected override bool OnBackButtonPressed()
        {
            // A back press that the base does not handle is treated as cancel. The return value
            // passes through unchanged.
            bool handled = base.OnBackButtonPressed();
            if (!handled)
                SetCancelResult();
            return handled;
        }

        private void SetCancelResult()
        {
            // The null checks cover a constructor that failed before assigning the fields. An
            // empty state list is reported in that case.
            var states = _items?.Select(i => i.IsChecked).ToList() ?? new List<bool>();
            // Does nothing if a button has already completed the task.
            _tcs?.TrySetResult(new PopupCheckboxResult { Accepted = false, CheckedStates = states });
        }

        // ********************** Checkbox Template **********************
        private DataTemplate CheckboxTemplate()
        {
            // The factory runs once per item, so each row gets its own controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var checkbox = new CheckBox
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)Application.Current.Resources["CheckBox"]
                };
                // TwoWay writes taps back into CheckboxItem.IsChecked, which is the value the
                // button handlers read.
                checkbox.SetBinding(CheckBox.IsCheckedProperty,
                                    new Binding(nameof(CheckboxItem.IsChecked), BindingMode.TwoWay));

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)Application.Current.Resources["LabelRegular"],
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // Text uses the default one-way binding and is fixed after construction.
                label.SetBinding(Label.TextProperty,
                                         new Binding(nameof(CheckboxItem.Text)));

                grid.Add(checkbox, 0, 0);
                grid.Add(label, 1, 0);

                return grid;
            });
        }
    }

    // ************************ CheckboxItem ************************
    public class CheckboxItem : INotifyPropertyChanged
    {
        public string Text { get; set; } = string.Empty;

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Returning when the value is unchanged avoids a redundant PropertyChanged event,
                // so the two-way binding does not echo back and forth.
                if (_isChecked == value) return;
                _isChecked = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, here "IsChecked".
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    // Ergebnis aus PopupInfoboxCheckBox
    public sealed class PopupCheckboxResult
    {
        public bool Accepted { get; init; }
        /// <summary>
        /// Defaults to an empty list, so the value is not null when an initializer omits it.
        /// </summary>
        public List<bool> CheckedStates { get; init; } = new();
    }
}
