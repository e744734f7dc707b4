// Stand-in for Microsoft.Maui.Controls.TriggerBase, Trigger and DataTrigger: setters applied while a
// condition holds.
using static Microsoft.Maui.Controls.BindableObject;

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// This TriggerBase has no EnterActions or ExitActions, so only its setters take effect. MAUI's
    /// TriggerBase also runs those actions when the condition starts or stops holding.
    /// </summary>
    public abstract class TriggerBase : BindableObject, IAttachedObject
    {
        readonly Dictionary<BindableObject, TriggerState> attached = new();

        protected TriggerBase(Type targetType) => TargetType = targetType;

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal abstract TriggerState CreateState(BindableObject target);

        void IAttachedObject.AttachTo(BindableObject bindable)
        {
            if (attached.ContainsKey(bindable)) return;
            var state = CreateState(bindable);
            attached[bindable] = state;
            state.Attach();
        }

        void IAttachedObject.DetachFrom(BindableObject bindable)
        {
            if (attached.Remove(bindable, out var state)) state.Detach();
        }

        internal abstract class TriggerState
        {
            protected readonly TriggerBase Trigger;
            protected readonly BindableObject Target;
            bool active;
            readonly Dictionary<BindableProperty, Snapshot> saved = new();

            protected TriggerState(TriggerBase trigger, BindableObject target)
            {
                Trigger = trigger;
                Target = target;
            }

            public abstract void Attach();
            public abstract void Detach();

            protected void Evaluate(bool condition)
            {
                if (condition == active) return;
                active = condition;
                if (condition)
                {
                    foreach (var setter in Trigger.Setters)
                    {
                        if (setter.Property == null) continue;
                        if (!saved.ContainsKey(setter.Property)) saved[setter.Property] = Target.Capture(setter.Property);
                        setter.Apply(Target);
                    }
                }
                else
                {
                    foreach (var pair in saved) Target.Restore(pair.Key, pair.Value);
                    saved.Clear();
                }
            }

            protected void Deactivate() => Evaluate(false);
        }

        // Compares a bound or read value with a trigger's Value as MAUI does: converted to the value's type.
        internal static bool Matches(object value, object expected)
        {
            if (Equals(value, expected)) return true;
            if (value == null || expected == null) return false;
            if (ValueConversion.TryConvert(expected, value.GetType(), out var converted) && Equals(value, converted)) return true;
            return string.Equals(value.ToString(), expected.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Trigger : TriggerBase
    {
        public Trigger(Type targetType) : base(targetType) { }

        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal override TriggerState CreateState(BindableObject target) => new State(this, target);

        sealed class State : TriggerState
        {
            public State(Trigger trigger, BindableObject target) : base(trigger, target) { }

            Trigger T => (Trigger)Trigger;

            public override void Attach()
            {
                Target.PropertyChanged += OnChanged;
                Check();
            }

            public override void Detach()
            {
                Target.PropertyChanged -= OnChanged;
                Deactivate();
            }

            void OnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (T.Property != null && e.PropertyName == T.Property.PropertyName) Check();
            }

            void Check() => Evaluate(T.Property != null && Matches(Target.GetValue(T.Property), T.Value));
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class DataTrigger : TriggerBase
    {
        public DataTrigger(Type targetType) : base(targetType) { }

        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override TriggerState CreateState(BindableObject target) => new State(this, target);

        sealed class State : TriggerState
        {
            readonly Probe probe = new();

            public State(DataTrigger trigger, BindableObject target) : base(trigger, target) { }

            DataTrigger T => (DataTrigger)Trigger;

            public override void Attach()
            {
                probe.Changed = Check;
                probe.Owner = Target as Element;
                probe.SetInheritedBindingContext(Target.BindingContext);
                Target.BindingContextChanged += OnContextChanged;
                if (T.Binding != null) probe.SetBinding(Probe.ValueProperty, T.Binding);
                Check();
            }

            public override void Detach()
            {
                Target.BindingContextChanged -= OnContextChanged;
                probe.RemoveBinding(Probe.ValueProperty);
                Deactivate();
            }

            void OnContextChanged(object sender, EventArgs e) => probe.SetInheritedBindingContext(Target.BindingContext);

            void Check() => Evaluate(Matches(probe.GetValue(Probe.ValueProperty), T.Value));
        }

        // Holds the bound value of a DataTrigger for one element.
        sealed class Probe : Element
        {
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(Probe), null,
                propertyChanged: (b, o, n) => ((Probe)b).Changed?.Invoke());

            public Action Changed;

            public Element Owner
            {
                set => Parent = value;
            }
        }
    }
}
