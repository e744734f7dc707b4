// Stand-in for Microsoft.Maui.Controls.Command and Command<T>.
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// Execute calls the wrapped delegate, and CanExecute is true when no predicate was given.
    /// </summary>
    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        public Command(Action<object> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Command(Action execute) : this(execute == null ? null : new Action<object>(_ => execute())) { }

        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute)
        {
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public Command(Action execute, Func<bool> canExecute)
            : this(execute == null ? null : new Action<object>(_ => execute()), canExecute == null ? null : new Func<object, bool>(_ => canExecute())) { }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);

        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute)
            : base(o => { if (IsValidParameter(o)) execute((T)o); })
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// A null canExecute is accepted here, unlike MAUI, which throws ArgumentNullException for
        /// it.
        /// </summary>
        public Command(Action<T> execute, Func<T, bool> canExecute)
            : base(o => { if (IsValidParameter(o)) execute((T)o); }, o => IsValidParameter(o) && canExecute((T)o))
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
        }

        static bool IsValidParameter(object o)
        {
            if (o != null) return o is T;
            var t = typeof(T);
            if (Nullable.GetUnderlyingType(t) != null) return true;
            return !t.IsValueType;
        }
    }
}
