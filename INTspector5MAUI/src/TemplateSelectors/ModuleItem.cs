/*
 * Base class for the items in DiagnosticItem.cs. It raises PropertyChanged with the calling
 * property's name through CallerMemberName, keeps IsHelpVisible true unless a subclass constructor
 * clears it, and offers an empty virtual Dispose that subscribing subclasses override and chain
 * to.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;

namespace INTspector5MAUI.TemplateSelectors
{
    public abstract class ModuleItem : INotifyPropertyChanged, IDisposable
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ModuleItem";

        public event PropertyChangedEventHandler? PropertyChanged;

        public bool IsHelpVisible { get; protected set; } = true;

        protected void OnPropertyChanged([CallerMemberName] string? n = null)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
            }
            catch (Exception ex)
            {
                XamarinDatalayerPCL.Misc.INTError.ErrEintrag(TAG + ".ModuleItem", ex);
            }
        }

        public virtual void Dispose() { }
    }
}
