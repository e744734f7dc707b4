// Stand-in for CommunityToolkit.Maui.Behaviors.EventToCommandBehavior: an event of the view runs a command.
using System.Reflection;
using System.Windows.Input;

namespace CommunityToolkit.Maui.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
            propertyChanged: (b, o, n) => ((EventToCommandBehavior)b).Subscribe());
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        VisualElement view;
        EventInfo eventInfo;
        Delegate handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        // The behavior takes the view's BindingContext, so that its bindings see what the view sees.
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            SetInheritedBindingContext(bindable.BindingContext);
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            Subscribe();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e) => SetInheritedBindingContext(view?.BindingContext);

        void Subscribe()
        {
            Unsubscribe();
            if (view == null || string.IsNullOrEmpty(EventName)) return;
            eventInfo = view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: Couldn't resolve the event.", nameof(EventName));
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnTriggerHandled));
            handler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(view, handler);
        }

        void Unsubscribe()
        {
            if (eventInfo != null && handler != null && view != null) eventInfo.RemoveEventHandler(view, handler);
            eventInfo = null;
            handler = null;
        }

        /// <summary>
        /// Unlike the toolkit's behavior, this stub has no EventArgsConverter, so the event's
        /// arguments never reach the command; only CommandParameter is passed, null when unset.
        /// </summary>
        void OnTriggerHandled(object sender = null, object eventArgs = null)
        {
            var parameter = CommandParameter;
            var command = Command;
            if (command?.CanExecute(parameter) ?? false) command.Execute(parameter);
        }
    }
}
