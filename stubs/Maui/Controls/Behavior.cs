// Stand-in for Microsoft.Maui.Controls.Behavior and Behavior<T>.
namespace Microsoft.Maui.Controls
{
    public abstract class Behavior : BindableObject, IAttachedObject
    {
        protected Behavior() : this(typeof(BindableObject)) { }

        internal Behavior(Type associatedType) => AssociatedType = associatedType;

        protected Type AssociatedType { get; }

        /// <summary>
        /// There is no check that the object is of AssociatedType, which MAUI makes with
        /// InvalidOperationException; here a wrong type fails only at Behavior&lt;T&gt;'s cast.
        /// </summary>
        void IAttachedObject.AttachTo(BindableObject bindable) => OnAttachedTo(bindable);

        void IAttachedObject.DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

        protected virtual void OnAttachedTo(BindableObject bindable) { }

        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            OnAttachedTo((T)bindable);
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            OnDetachingFrom((T)bindable);
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(T bindable) { }

        protected virtual void OnDetachingFrom(T bindable) { }
    }

    public interface IAttachedObject
    {
        void AttachTo(BindableObject bindable);
        void DetachFrom(BindableObject bindable);
    }
}
