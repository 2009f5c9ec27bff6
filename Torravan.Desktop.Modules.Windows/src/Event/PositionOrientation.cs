using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Orientation plus two column and two row values. Column defaults are 0.425 and 0.575, which
    /// sum to 1; Row2 defaults to 0.
    /// </summary>
    public class PositionOrientation
    {
        public Orientation OrientationActual;

        public double Col1 = 0.425;
        public double Col2 = 0.575;
        public double Row1 = 1;
        public double Row2;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionOrientation"/> class.
        /// </summary>
        /// <param name="OrientationActual">The orientation actual.</param>
        /// <param name="Col1">The col1.</param>
        /// <param name="Col2">The col2.</param>
        /// <param name="Row1">The row1.</param>
        /// <param name="Row2">The row2.</param>
        public PositionOrientation(Orientation OrientationActual, double Col1, double Col2, double Row1, double Row2)
        {
            this.OrientationActual = OrientationActual;
            this.Col1 = Col1;
            this.Col2 = Col2;
            this.Row1 = Row1;
            this.Row2 = Row2;
        }
    
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionOrientation"/> class.
        /// </summary>
        /// <param name="positionOrientation">The position orientation.</param>
        public PositionOrientation(PositionOrientation positionOrientation)
        {
            OrientationActual = positionOrientation.OrientationActual;
            Col1 = positionOrientation.Col1;
            Col2 = positionOrientation.Col2;
            Row1 = positionOrientation.Row1;
            Row2 = positionOrientation.Row2;
        }
    }
}
