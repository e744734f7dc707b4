// Stand-in for Microsoft.Maui.Controls.BindableObject: values of bindable properties, bindings and the
// inherited BindingContext.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Controls
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public bool HasDefault;
            public bool FromStyle;
            public BindingBase Binding;
            public BindingExpressionBase Expression;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new();
        object inheritedBindingContext;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (bindable, oldValue, newValue) => bindable.BindingContextChangedCore());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        /// <summary>
        /// Every object gets the one UI dispatcher here, while MAUI gives an object the dispatcher
        /// that was available when it was created.
        /// </summary>
        public IDispatcher Dispatcher => Microsoft.Maui.Dispatching.Dispatcher.UI;

        // A change that comes from another thread reaches an element on screen through the UI thread; an element
        // that is not shown (a view model's view under test) takes it at once.
        internal void RunForChange(Action action)
        {
            if (this is Element element && element.IsShown && Dispatcher.IsDispatchRequired) Dispatcher.Dispatch(action);
            else action();
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            lock (slots)
            {
                if (slots.TryGetValue(property, out var slot) && (slot.IsSet || slot.HasDefault)) return slot.Value;
            }
            if (property == BindingContextProperty) return inheritedBindingContext;
            if (property.DefaultValueCreator != null)
            {
                object value = property.DefaultValueCreator(this);
                lock (slots)
                {
                    var slot = GetSlot(property);
                    if (!slot.IsSet && !slot.HasDefault) { slot.Value = value; slot.HasDefault = true; }
                    return slot.Value;
                }
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value) => SetValueCore(property, value, fromBinding: false);

        public bool IsSet(BindableProperty property)
        {
            lock (slots) return slots.TryGetValue(property, out var slot) && slot.IsSet;
        }

        public void ClearValue(BindableProperty property)
        {
            object old = GetValue(property);
            lock (slots)
            {
                if (!slots.TryGetValue(property, out var slot) || !slot.IsSet) return;
                slot.IsSet = false;
                slot.FromStyle = false;
                slot.Value = null;
            }
            object now = GetValue(property);
            if (!SameValue(property, old, now))
                RaiseChanged(property, old, now, fromBinding: false);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            RemoveBinding(targetProperty);
            var expression = binding.CreateExpression(this, targetProperty);
            lock (slots)
            {
                var slot = GetSlot(targetProperty);
                slot.Binding = binding;
                slot.Expression = expression;
            }
            expression.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            BindingExpressionBase expression;
            lock (slots)
            {
                if (!slots.TryGetValue(property, out var slot) || slot.Binding == null) return;
                expression = slot.Expression;
                slot.Binding = null;
                slot.Expression = null;
            }
            expression?.Unapply();
        }

        public BindingBase GetBinding(BindableProperty property)
        {
            lock (slots) return slots.TryGetValue(property, out var slot) ? slot.Binding : null;
        }

        public void ApplyBindings() => ApplyBindings(relativeOnly: false);

        internal void ApplyBindings(bool relativeOnly)
        {
            List<BindingExpressionBase> expressions;
            lock (slots)
                expressions = slots.Values.Where(s => s.Expression != null).Select(s => s.Expression).ToList();
            foreach (var expression in expressions)
                if (!relativeOnly || expression.DependsOnTree)
                    expression.Apply();
        }

        internal void SetValueFromBinding(BindableProperty property, object value) => SetValueCore(property, value, fromBinding: true);

        // A style's value gives way to a value set on the object itself.
        internal void SetValueFromStyle(BindableProperty property, object value)
        {
            lock (slots)
            {
                if (slots.TryGetValue(property, out var slot) && ((slot.IsSet && !slot.FromStyle) || slot.Binding != null)) return;
            }
            SetValueCore(property, value, fromBinding: true);
            lock (slots) GetSlot(property).FromStyle = true;
        }

        internal void SetBindingFromStyle(BindableProperty property, BindingBase binding)
        {
            lock (slots)
            {
                if (slots.TryGetValue(property, out var slot) && ((slot.IsSet && !slot.FromStyle) || slot.Binding != null)) return;
            }
            SetBinding(property, binding);
            lock (slots) GetSlot(property).FromStyle = true;
        }

        internal void ClearStyleValue(BindableProperty property)
        {
            bool fromStyle;
            lock (slots) fromStyle = slots.TryGetValue(property, out var slot) && slot.FromStyle;
            if (!fromStyle) return;
            RemoveBinding(property);
            ClearValue(property);
        }

        // What a trigger's setter replaces while it is active, and puts back afterwards.
        internal sealed class Snapshot
        {
            public bool IsSet;
            public object Value;
            public BindingBase Binding;
            public bool FromStyle;
        }

        internal Snapshot Capture(BindableProperty property)
        {
            lock (slots)
            {
                if (!slots.TryGetValue(property, out var slot)) return new Snapshot();
                return new Snapshot { IsSet = slot.IsSet, Value = slot.Value, Binding = slot.Binding, FromStyle = slot.FromStyle };
            }
        }

        internal void Restore(BindableProperty property, Snapshot snapshot)
        {
            RemoveBinding(property);
            if (snapshot.Binding != null) SetBinding(property, snapshot.Binding);
            else if (snapshot.IsSet) SetValueCore(property, snapshot.Value, fromBinding: true);
            else ClearValue(property);
            lock (slots) GetSlot(property).FromStyle = snapshot.FromStyle;
        }

        // The BindingContext that the element tree hands down; a value set on this object itself wins.
        internal void SetInheritedBindingContext(object value)
        {
            object old = inheritedBindingContext;
            if (ReferenceEquals(old, value)) return;
            BindingExpressionBase expression = null;
            bool isSet;
            lock (slots)
            {
                isSet = slots.TryGetValue(BindingContextProperty, out var slot) && slot.IsSet;
                expression = slot?.Expression;
            }
            if (isSet)
            {
                inheritedBindingContext = value;
                expression?.Apply();
                return;
            }
            OnPropertyChanging(nameof(BindingContext));
            inheritedBindingContext = value;
            OnPropertyChanged(nameof(BindingContext));
            BindingContextChangedCore();
        }

        internal object InheritedBindingContext => inheritedBindingContext;

        void SetValueCore(BindableProperty property, object value, bool fromBinding)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (!property.ReturnType.IsInstanceOfType(value) && !ValueConversion.TryConvert(value, property.ReturnType, out value))
                throw new ArgumentException($"Value is not of type {property.ReturnType} for {property}.");
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            if (property.CoerceValue != null)
                value = property.CoerceValue(this, value);

            BindingExpressionBase expression = null;
            if (!fromBinding)
            {
                lock (slots)
                {
                    if (slots.TryGetValue(property, out var s) && s.Binding != null)
                    {
                        var mode = s.Expression.Mode;
                        if (mode == BindingMode.OneWay || mode == BindingMode.OneTime)
                        {
                            expression = s.Expression;
                            s.Binding = null;
                            s.Expression = null;
                        }
                    }
                }
                expression?.Unapply();
                expression = null;
            }

            object old = GetValue(property);
            if (SameValue(property, old, value))
            {
                lock (slots) { var slot = GetSlot(property); slot.Value = value; slot.IsSet = true; if (!fromBinding) slot.FromStyle = false; }
                return;
            }
            OnPropertyChanging(property.PropertyName);
            property.PropertyChanging?.Invoke(this, old, value);
            lock (slots)
            {
                var slot = GetSlot(property);
                slot.Value = value;
                slot.IsSet = true;
                if (!fromBinding) slot.FromStyle = false;
                expression = slot.Expression;
            }
            if (!fromBinding && expression != null)
                expression.TargetChanged();
            RaiseChanged(property, old, value, fromBinding);
        }

        void RaiseChanged(BindableProperty property, object old, object value, bool fromBinding)
        {
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
        }

        static bool SameValue(BindableProperty property, object a, object b)
        {
            // Reference types other than string count as equal only when they are the same object,
            // so a new but Equals-equal value still raises PropertyChanged; MAUI compares with
            // Equals for every property but BindingContext.
            if (property == BindingContextProperty || (a != null && !a.GetType().IsValueType && !(a is string)))
                return ReferenceEquals(a, b);
            return Equals(a, b);
        }

        Slot GetSlot(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var slot))
                slots[property] = slot = new Slot();
            return slot;
        }

        void BindingContextChangedCore()
        {
            ApplyBindings(relativeOnly: false);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        public static void SetInheritedBindingContext(BindableObject bindable, object value) => bindable.SetInheritedBindingContext(value);
    }
}
