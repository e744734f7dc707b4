namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Fortschritt beim Lesen der Parameter (0..1) für die Anzeige.
    /// </summary>
    public class ParameterBinding : ChangeProperty
    {
        private double _AnzParameter;
        /// <summary>
        /// A fraction from 0 to 1, e.g. 0.25 once a quarter of the parameters is read.
        /// </summary>
        public double AnzParameter { get => _AnzParameter; set => SetProperty(ref _AnzParameter, value); }
    }
}
