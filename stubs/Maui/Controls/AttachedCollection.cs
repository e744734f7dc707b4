// Stand-in for the collections of Microsoft.Maui.Controls that attach their items to an element
// (Behaviors, Triggers, GestureRecognizers) or make them its children (a layout's Children).
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls
{
    internal sealed class AttachedCollection<T> : ObservableCollection<T> where T : BindableObject
    {
        readonly BindableObject owner;

        public AttachedCollection(BindableObject owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is IAttachedObject attached) attached.AttachTo(owner);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item is IAttachedObject attached) attached.DetachFrom(owner);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            if (old is IAttachedObject a) a.DetachFrom(owner);
            if (item is IAttachedObject b) b.AttachTo(owner);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items)
                if (item is IAttachedObject attached) attached.DetachFrom(owner);
        }
    }

    // Items that belong to the owner without being shown: they take its BindingContext (gesture recognizers).
    internal sealed class ParentedCollection<T> : ObservableCollection<T> where T : class
    {
        readonly Element owner;

        public ParentedCollection(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is Element e) e.Parent = owner;
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item is Element e && ReferenceEquals(e.Parent, owner)) e.Parent = null;
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            if (old is Element a && ReferenceEquals(a.Parent, owner)) a.Parent = null;
            if (item is Element b) b.Parent = owner;
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items)
                if (item is Element e && ReferenceEquals(e.Parent, owner)) e.Parent = null;
        }
    }

    // Items that become logical children of the owner, in the collection's order.
    internal class ChildCollection<T> : ObservableCollection<T> where T : class
    {
        readonly Element owner;

        public ChildCollection(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is Element e) owner.InsertLogicalChild(index, e);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item is Element e) owner.RemoveLogicalChild(e);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            if (old is Element a) owner.RemoveLogicalChild(a);
            if (item is Element b) owner.InsertLogicalChild(index, b);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items)
                if (item is Element e) owner.RemoveLogicalChild(e);
        }
    }
}
