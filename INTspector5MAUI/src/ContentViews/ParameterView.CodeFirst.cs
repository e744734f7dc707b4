using Microsoft.Maui.Controls;
using tar = INTspector5MAUI.Models;
using INTspector5MAUI.Services;
using INTspector5MAUI.Converters;
using System.ComponentModel;

#if WINDOWS
using Microsoft.UI.Xaml.Data;
#endif


namespace INTspector5MAUI.ContentViews
{
#if WINDOWS
    public partial class ParameterView : ContentView, INotifyPropertyChanged
#else
    public partial class ParameterView : ContentView
#endif
    {

        public new event PropertyChangedEventHandler PropertyChanged
        {
            add => base.PropertyChanged += value;
            remove => base.PropertyChanged -= value;
        }

        protected new void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }


        public ParameterView()
        {
            DateFormats = new string[] { "MM/dd/yyyy", "dd.MM.yyyy", "yyyy-MM-dd", "dd-MM-yyyy" };
            _isBindingContextLoaded = false;

            InitializeComponent();
        }

        public string[] DateFormats { get; set; }

        #region Nothing

        public static readonly BindableProperty NothingProperty =
            BindableProperty.Create(nameof(Nothing), typeof(object), typeof(ParameterView), string.Empty);
        public object Nothing
        {
            get => GetValue(NothingProperty);
            set => SetValue(NothingProperty, value);
        }

        #endregion

        #region DisplayParameter

        public static readonly BindableProperty DisplayParameterProperty =
            BindableProperty.Create(nameof(DisplayParameter), typeof(tar.Parameter), typeof(ParameterView),
                defaultValue:null, BindingMode.OneWayToSource,null, OnDisplayParameterChanged);

        public tar.Parameter DisplayParameter
        {
            get => (tar.Parameter)GetValue(DisplayParameterProperty);
            set => SetValue(DisplayParameterProperty, value);
        }

        static void OnDisplayParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null) return;
            var control = (ParameterView)bindable;
            var param = (tar.Parameter)newValue;

            if (param.PostHandler)
                control.BindingContext = control;
            else
                control.Content = CreateTemplate(control.DisplayParameter);
        }

        #endregion

        #region CmdHelp

        public static readonly BindableProperty CmdHelpProperty =
            BindableProperty.Create(nameof(CmdHelp), typeof(string), typeof(ParameterView), string.Empty);

        public string CmdHelp
        {
            get => (string)GetValue(CmdHelpProperty);
            set => SetValue(CmdHelpProperty, value);
        }

        #endregion

        public static Label CreateTitleLabel(string title)
        {
            return new Label()
            {
                Text = title,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["RentadexCoolGrey"],
                Padding = new Thickness(0, 0, 0, 5)
            };
        }

        public static Grid CreateTitleHelpGrid(string title, string command, string para)
        {
            var baseGrid = new Grid {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var label = new Label()
            {
                Text = title,
                FontSize = 14,
                TextColor = (Color)Application.Current.Resources["RentadexCoolGrey"]
            };

            var labelHelp = new Label()
            {
                Text = ">",
                FontSize = 30,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment= TextAlignment.End,
                Padding = new Thickness(20, 0, 10, 0),
                TextColor = (Color)Application.Current.Resources["RentadexCoolGrey"]
            };

            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            Grid.SetRow(labelHelp, 0);
            Grid.SetColumn(labelHelp, 1);
            labelHelp.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command<string>(cmd => { }),

                CommandParameter = command
            });

            baseGrid.Children.Add(label);
            baseGrid.Children.Add(labelHelp);
            return baseGrid;
        }

        public static Picker PickerControl;

        public static Border CreateTemplate(tar.Parameter d)
        {
            var rootBorder = new Border { Style = (Style)Application.Current.Resources["ModuleCardStyle"] };
            rootBorder.SetAppTheme<Brush>(VisualElement.BackgroundProperty, Brush.White, Brush.Black);

            // Create grid for title label and parameter control
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Label labelTitle;

                labelTitle = CreateTitleLabel(d.Title);
                Grid.SetRow(labelTitle, 0);
                Grid.SetColumn(labelTitle, 0);
                grid.Children.Add(labelTitle);

            if (d.PickerItems != null)
            {
                PickerControl = new Picker
                {
                    Margin = new Thickness(20,0,0,0)
                };
                PickerControl.MinimumWidthRequest = 150;
                PickerControl.HorizontalTextAlignment = TextAlignment.End;

                PickerControl.ItemsSource = d.PickerItems;
                PickerControl.StyleId = "ParaPicker";
                Grid.SetRow(PickerControl, 1);
                Grid.SetColumn(PickerControl, 0);
                grid.Children.Add(PickerControl);

                var eventToCommand = new CommunityToolkit.Maui.Behaviors.EventToCommandBehavior
                {
                    EventName = "SelectedIndexChanged"
                };
                eventToCommand.SetBinding(CommunityToolkit.Maui.Behaviors.EventToCommandBehavior.CommandProperty,
                    new Binding("BindingContext.PickerSelectedIndexChangedCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentView))));
                eventToCommand.SetBinding(CommunityToolkit.Maui.Behaviors.EventToCommandBehavior.CommandParameterProperty,
                    new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentView))));
                PickerControl.Behaviors.Add(eventToCommand);
            }
            rootBorder.Content = grid;
            return rootBorder;
        }
    }
}
