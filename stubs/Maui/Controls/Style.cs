// Stand-in for Microsoft.Maui.Controls.Style and Setter: setters applied to the elements that use the style.
namespace Microsoft.Maui.Controls
{
    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType) => TargetType = targetType;

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();

        // The setters of the style and the styles it is based on, the style's own last.
        internal IEnumerable<Setter> AllSetters()
        {
            var chain = new List<Style>();
            for (var s = this; s != null && !chain.Contains(s); s = s.BasedOn) chain.Insert(0, s);
            return chain.SelectMany(s => s.Setters);
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        // A style's setter: values set on the element itself win.
        internal void ApplyFromStyle(BindableObject target)
        {
            if (Property == null) return;
            if (Value is BindingBase binding) target.SetBindingFromStyle(Property, binding);
            else target.SetValueFromStyle(Property, Value);
        }

        internal void UnapplyFromStyle(BindableObject target)
        {
            if (Property != null) target.ClearStyleValue(Property);
        }

        // A trigger's setter: wins while the trigger is active.
        internal void Apply(BindableObject target)
        {
            if (Property == null) return;
            if (Value is BindingBase binding) target.SetBinding(Property, binding);
            else target.SetValue(Property, Value);
        }
    }
}
