/*
 * One chart point whose label X and value Y go through SetProperty from ChangeProperty when set.
 */
namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Punkt eines Diagramms (X: Beschriftung, Y: Wert).
    /// </summary>
    public class DiagrammValues : ChangeProperty
    {
        private string _X;
        public string X { get => _X; set => SetProperty(ref _X, value); }

        private double _Y;
        public double Y { get => _Y; set => SetProperty(ref _Y, value); }

        /// <summary>
        /// Both constructors write the backing fields directly and bypass SetProperty; the int
        /// overload widens y to double.
        /// </summary>
        public DiagrammValues(string x, double y)
        {
            _X = x;
            _Y = y;
        }

        public DiagrammValues(string x, int y)
        {
            _X = x;
            _Y = y;
        }
    }
}
