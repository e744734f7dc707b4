/*
 * Partial ParameterView control that exposes a title, a list of bits, a help command and a command
 * parameter as bindable properties, so a page can supply them through XAML bindings. It also lets
 * callers push a StatusEventArgs to subscribers of ItemSelectedStatus via InvokeStatus.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using CommunityToolkit.Maui.Behaviors;

namespace INTspector5MAUI.ContentViews
{
    public partial class ParameterView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
         propertyName: "Title",
         returnType: typeof(string),
         declaringType: typeof(ParameterView),
         defaultValue: default);
        public static readonly BindableProperty CmdParameterProperty = BindableProperty.Create(
         propertyName: "CmdParameter",
         returnType: typeof(object),
         declaringType: typeof(ModulCardView),
         defaultValue: default(object));
        public static readonly BindableProperty HelpCommandProperty = BindableProperty.Create(
         propertyName: "HelpCommand",
         returnType: typeof(System.Windows.Input.ICommand),
         declaringType: typeof(ModulCardView),
         defaultValue: default(System.Windows.Input.ICommand));
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelectedChanged;
        public static readonly BindableProperty BitsProperty = BindableProperty.Create(
         propertyName: "Bits",
         returnType: typeof(IList<Bit>),
         declaringType: typeof(ModulCardView),
         defaultValue: default);
        /// <summary>
        /// The wrappers read and write through GetValue/SetValue instead of backing fields, so
        /// values set by bindings and by code share one store and raise property-change
        /// notifications.
        /// </summary>
        public System.Windows.Input.ICommand HelpCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(HelpCommandProperty);
            set => SetValue(HelpCommandProperty, value);
        }
        public object CmdParameter
        {
            get => GetValue(CmdParameterProperty);
            set => SetValue(CmdParameterProperty, value);
        }
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        /// <summary>
        /// Bits stays null until it is bound or set, so readers must handle a missing list.
        /// </summary>
        public IList<Bit> Bits
        {
            get => (IList<Bit>)GetValue(BitsProperty);
            set => SetValue(BitsProperty, value);
        }

        public ParameterView()
        {
        }

        public event EventHandler<StatusEventArgs> ItemSelectedStatus;
        #region StatusEvent
        /// <summary>
        /// Raises ItemSelectedStatus synchronously on the calling thread, with this control as
        /// sender.
        /// </summary>
        public void InvokeStatus(StatusEventArgs e)
        {
            // With no subscribers the event is null; the check turns the call into a no-op instead
            // of a NullReferenceException.
            if (ItemSelectedStatus != null)
            {
                ItemSelectedStatus(this, e);
            }
        }
        #endregion
    }
}
