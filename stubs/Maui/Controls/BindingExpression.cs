// Stand-in for the binding engine of Microsoft.Maui.Controls: a binding applied to one target property,
// following its path through INotifyPropertyChanged.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Controls
{
    internal abstract class BindingExpressionBase
    {
        protected readonly BindableObject Target;
        protected readonly BindableProperty Property;
        protected bool Applying;

        protected BindingExpressionBase(BindingBase binding, BindableObject target, BindableProperty property)
        {
            BindingBase = binding;
            Target = target;
            Property = property;
        }

        public BindingBase BindingBase { get; }

        public BindingMode Mode => BindingBase.Mode == BindingMode.Default ? Property.DefaultBindingMode : BindingBase.Mode;

        // Bindings whose source is found through the element tree are applied again when an element moves.
        public abstract bool DependsOnTree { get; }

        public abstract void Apply();
        public abstract void Unapply();

        // The target property was set by other means than this binding.
        public abstract void TargetChanged();

        protected void SetTarget(object value)
        {
            if (value == BindableProperty.UnsetValue) value = Property.DefaultValue;
            if (!ValueConversion.TryConvert(value, Property.ReturnType, out var converted)) return;
            Applying = true;
            try { Target.SetValueFromBinding(Property, converted); }
            finally { Applying = false; }
        }

        // The root object of a binding: its Source, a relative source, or the BindingContext.
        internal static bool ResolveSource(Binding binding, BindableObject target, BindableProperty property, out object root, out string prefix)
        {
            prefix = null;
            root = null;
            switch (binding.Source)
            {
                case RelativeBindingSource rel:
                    switch (rel.Mode)
                    {
                        case RelativeBindingSourceMode.Self:
                            root = target;
                            return true;
                        case RelativeBindingSourceMode.TemplatedParent:
                            root = (target as Element)?.TemplatedParent;
                            return root != null;
                        default:
                            bool contextMode = rel.Mode == RelativeBindingSourceMode.FindAncestorBindingContext
                                || (rel.AncestorType != null && !typeof(Element).IsAssignableFrom(rel.AncestorType));
                            int level = Math.Max(1, rel.AncestorLevel);
                            for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
                            {
                                object candidate = contextMode ? e.BindingContext : e;
                                if (rel.AncestorType == null || rel.AncestorType.IsInstanceOfType(candidate))
                                {
                                    if (--level > 0) continue;
                                    if (contextMode) { root = e; prefix = nameof(BindableObject.BindingContext); }
                                    else root = e;
                                    return true;
                                }
                            }
                            return false;
                    }
                case null:
                    root = property == BindableObject.BindingContextProperty ? target.InheritedBindingContext : target.BindingContext;
                    return true;
                default:
                    root = binding.Source;
                    return true;
            }
        }
    }

    internal sealed class BindingExpression : BindingExpressionBase
    {
        readonly Binding binding;
        readonly PathObserver observer;
        readonly PathObserver prefixed;
        PathObserver active;
        object root;
        bool resolved;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property) : base(binding, target, property)
        {
            this.binding = binding;
            observer = new PathObserver(binding.Path, OnSourceChanged);
            prefixed = new PathObserver(nameof(BindableObject.BindingContext) + "." + (binding.Path ?? "."), OnSourceChanged);
        }

        public override bool DependsOnTree => binding.Source is RelativeBindingSource;

        public override void Apply()
        {
            Unapply();
            resolved = ResolveSource(binding, Target, Property, out root, out var prefix);
            active = prefix != null ? prefixed : observer;
            if (!resolved) return;
            var mode = Mode;
            if (mode == BindingMode.OneWayToSource)
            {
                TargetChanged();
                return;
            }
            bool ok = active.Evaluate(root, subscribe: mode != BindingMode.OneTime, out var value);
            Push(ok, value);
        }

        public override void Unapply() => active?.Unsubscribe();

        void OnSourceChanged() => Target.RunForChange(Refresh);

        void Refresh()
        {
            if (!resolved || Target.GetBinding(Property) != binding) return;
            active.Unsubscribe();
            bool ok = active.Evaluate(root, subscribe: true, out var value);
            if (Mode != BindingMode.OneWayToSource) Push(ok, value);
        }

        void Push(bool ok, object value)
        {
            if (!ok)
            {
                SetTarget(binding.FallbackValue ?? Property.DefaultValue);
                return;
            }
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, Property.ReturnType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            // Without StringFormat, an UnsetValue returned by the converter passes on to SetTarget
            // and ends as the property's DefaultValue in this stub; MAUI uses FallbackValue for
            // it.
            if (value == Binding.DoNothing) return;
            SetTarget(binding.FormatValue(value));
        }

        public override void TargetChanged()
        {
            var mode = Mode;
            if (Applying || !resolved || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource)) return;
            object value = Target.GetValue(Property);
            if (!active.TryGetLeaf(root, out var owner, out var leafType)) return;
            if (binding.Converter != null)
                value = binding.Converter.ConvertBack(value, leafType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == Binding.DoNothing) return;
            active.SetLeaf(owner, value);
        }

        internal bool TryGetSourceLeaf(out object owner, out Type leafType)
        {
            owner = null; leafType = null;
            return resolved && active.TryGetLeaf(root, out owner, out leafType);
        }

        internal void SetSourceLeaf(object owner, object value) => active.SetLeaf(owner, value);
    }

    internal sealed class MultiBindingExpression : BindingExpressionBase
    {
        readonly MultiBinding multi;
        readonly List<(Binding binding, PathObserver observer, PathObserver prefixed)> parts = new();
        readonly List<(object root, PathObserver active, bool resolved)> state = new();

        public MultiBindingExpression(MultiBinding multi, BindableObject target, BindableProperty property) : base(multi, target, property)
        {
            this.multi = multi;
            foreach (var child in multi.Bindings.OfType<Binding>())
                parts.Add((child, new PathObserver(child.Path, OnSourceChanged),
                    new PathObserver(nameof(BindableObject.BindingContext) + "." + (child.Path ?? "."), OnSourceChanged)));
        }

        public override bool DependsOnTree => parts.Any(p => p.binding.Source is RelativeBindingSource);

        public override void Apply()
        {
            Unapply();
            state.Clear();
            foreach (var (binding, observer, prefixed) in parts)
            {
                bool resolved = ResolveSource(binding, Target, Property, out var root, out var prefix);
                state.Add((root, prefix != null ? prefixed : observer, resolved));
            }
            Refresh();
        }

        public override void Unapply()
        {
            foreach (var s in state) s.active.Unsubscribe();
        }

        void OnSourceChanged() => Target.RunForChange(Refresh);

        void Refresh()
        {
            if (state.Count != parts.Count || Target.GetBinding(Property) != multi) return;
            var mode = Mode;
            var values = new object[parts.Count];
            for (int i = 0; i < parts.Count; i++)
            {
                var (root, active, resolved) = state[i];
                var child = parts[i].binding;
                active.Unsubscribe();
                if (resolved && active.Evaluate(root, subscribe: mode != BindingMode.OneTime, out var value))
                {
                    if (child.Converter != null)
                        value = child.Converter.Convert(value, typeof(object), child.ConverterParameter, CultureInfo.CurrentUICulture);
                    values[i] = child.FormatValue(value);
                }
                else values[i] = child.FallbackValue ?? BindableProperty.UnsetValue;
            }
            if (mode == BindingMode.OneWayToSource) return;
            object result;
            if (multi.Converter != null)
            {
                result = multi.Converter.Convert(values, Property.ReturnType, multi.ConverterParameter, CultureInfo.CurrentUICulture);
                if (result == Binding.DoNothing) return;
                result = multi.FormatValue(result);
            }
            else if (multi.StringFormat != null)
                result = string.Format(CultureInfo.CurrentCulture, multi.StringFormat, values);
            else
                result = multi.FallbackValue ?? Property.DefaultValue;
            if (result == BindableProperty.UnsetValue) result = multi.FallbackValue ?? Property.DefaultValue;
            SetTarget(result);
        }

        public override void TargetChanged()
        {
            var mode = Mode;
            if (Applying || multi.Converter == null || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource)) return;
            var owners = new object[parts.Count];
            var types = new Type[parts.Count];
            var ok = new bool[parts.Count];
            for (int i = 0; i < parts.Count && i < state.Count; i++)
                ok[i] = state[i].resolved && state[i].active.TryGetLeaf(state[i].root, out owners[i], out types[i]);
            var values = multi.Converter.ConvertBack(Target.GetValue(Property), types, multi.ConverterParameter, CultureInfo.CurrentUICulture);
            if (values == null) return;
            for (int i = 0; i < values.Length && i < parts.Count; i++)
            {
                if (!ok[i] || values[i] == Binding.DoNothing || values[i] == BindableProperty.UnsetValue) continue;
                var child = parts[i].binding;
                object value = values[i];
                if (child.Converter != null)
                    value = child.Converter.ConvertBack(value, types[i], child.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == Binding.DoNothing) continue;
                state[i].active.SetLeaf(owners[i], value);
            }
        }
    }

    // A binding path ("A.B[2].C", "." for the source itself), followed through INotifyPropertyChanged.
    internal sealed class PathObserver
    {
        sealed class Step
        {
            public string Name;
            public string Index;
        }

        readonly List<Step> steps = new();
        readonly Action changed;
        readonly List<Action> unsubscribe = new();

        public PathObserver(string path, Action changed)
        {
            this.changed = changed;
            foreach (var raw in (path ?? ".").Split('.'))
            {
                string part = raw.Trim();
                if (part.Length == 0) continue;
                int bracket = part.IndexOf('[');
                if (bracket < 0) { steps.Add(new Step { Name = part }); continue; }
                if (bracket > 0) steps.Add(new Step { Name = part.Substring(0, bracket) });
                while (bracket >= 0)
                {
                    int close = part.IndexOf(']', bracket);
                    steps.Add(new Step { Index = part.Substring(bracket + 1, close - bracket - 1).Trim() });
                    bracket = part.IndexOf('[', close);
                }
            }
        }

        public void Unsubscribe()
        {
            foreach (var u in unsubscribe) u();
            unsubscribe.Clear();
        }

        public bool Evaluate(object root, bool subscribe, out object value)
        {
            value = root;
            foreach (var step in steps)
            {
                if (value == null) return false;
                if (subscribe) Subscribe(value, step);
                if (!TryStep(value, step, out value)) return false;
            }
            return true;
        }

        public bool TryGetLeaf(object root, out object owner, out Type leafType)
        {
            owner = root;
            leafType = typeof(object);
            if (steps.Count == 0) return false;
            for (int i = 0; i < steps.Count - 1; i++)
                if (owner == null || !TryStep(owner, steps[i], out owner)) return false;
            if (owner == null) return false;
            var leaf = steps[steps.Count - 1];
            if (leaf.Name != null)
            {
                var prop = FindProperty(owner.GetType(), leaf.Name);
                if (prop == null || !prop.CanWrite) return false;
                leafType = prop.PropertyType;
            }
            else
            {
                var indexer = FindIndexer(owner.GetType(), leaf.Index, out _);
                if (indexer == null || !indexer.CanWrite) return false;
                leafType = indexer.PropertyType;
            }
            return true;
        }

        public void SetLeaf(object owner, object value)
        {
            var leaf = steps[steps.Count - 1];
            if (leaf.Name != null)
            {
                var prop = FindProperty(owner.GetType(), leaf.Name);
                if (prop != null && prop.CanWrite && ValueConversion.TryConvert(value, prop.PropertyType, out var converted))
                    prop.SetValue(owner, converted);
            }
            else
            {
                var indexer = FindIndexer(owner.GetType(), leaf.Index, out var index);
                if (indexer != null && indexer.CanWrite && ValueConversion.TryConvert(value, indexer.PropertyType, out var converted))
                    indexer.SetValue(owner, converted, new[] { index });
            }
        }

        void Subscribe(object owner, Step step)
        {
            if (owner is INotifyPropertyChanged npc)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    string name = e.PropertyName;
                    if (string.IsNullOrEmpty(name)
                        || (step.Name != null && name == step.Name)
                        || (step.Index != null && (name == "Item[]" || name == "Item" || name == "Item[" + step.Index + "]")))
                        changed();
                };
                npc.PropertyChanged += handler;
                unsubscribe.Add(() => npc.PropertyChanged -= handler);
            }
            if (step.Index != null && owner is INotifyCollectionChanged ncc)
            {
                NotifyCollectionChangedEventHandler handler = (s, e) => changed();
                ncc.CollectionChanged += handler;
                unsubscribe.Add(() => ncc.CollectionChanged -= handler);
            }
        }

        static bool TryStep(object owner, Step step, out object value)
        {
            value = null;
            if (step.Name != null)
            {
                var prop = FindProperty(owner.GetType(), step.Name);
                if (prop == null || !prop.CanRead) return false;
                value = prop.GetValue(owner);
                return true;
            }
            if (owner is IList list && int.TryParse(step.Index, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
            {
                if (i < 0 || i >= list.Count) return false;
                value = list[i];
                return true;
            }
            var indexer = FindIndexer(owner.GetType(), step.Index, out var index);
            if (indexer == null) return false;
            try { value = indexer.GetValue(owner, new[] { index }); }
            catch (TargetInvocationException) { return false; }
            return true;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var prop = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (prop != null && prop.GetIndexParameters().Length == 0) return prop;
            }
            foreach (var itf in type.GetInterfaces())
            {
                var prop = itf.GetProperty(name);
                if (prop != null) return prop;
            }
            return null;
        }

        static PropertyInfo FindIndexer(Type type, string text, out object index)
        {
            index = null;
            foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = prop.GetIndexParameters();
                if (ps.Length != 1) continue;
                if (ValueConversion.TryConvert(text, ps[0].ParameterType, out index) && index != null) return prop;
            }
            return null;
        }
    }
}
