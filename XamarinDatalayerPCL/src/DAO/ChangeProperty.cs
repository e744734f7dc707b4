using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Basisklasse der Objekte, deren Änderungen die Oberfläche anzeigt (INotifyPropertyChanged).
    /// </summary>
    public class ChangeProperty : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Meldet die Änderung einer Eigenschaft
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers, nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Setzt den Wert und meldet die Änderung, wenn er sich geändert hat
        /// </summary>
        /// <returns>true, wenn sich der Wert geändert hat</returns>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
