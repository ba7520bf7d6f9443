using System.Collections.Generic;

namespace ProcGen
{
    /// <summary>
    /// Compares grid points by x and y.
    /// </summary>
    public class GridPointComparer : IEqualityComparer<GridPoint>
    {
        public bool Equals(GridPoint a, GridPoint b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public int GetHashCode(GridPoint p)
        {
            return p.GetHashCode();
        }
    }
}
