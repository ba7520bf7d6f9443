using System.Collections.Generic;

namespace ProcGen
{
    /// <summary>
    /// A point of the room grid; grid y is world z. Two points with the same x and y are equal.
    /// </summary>
    public struct GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The four adjacent points; north is +y and east is +x.
        /// </summary>
        public Dictionary<CardinalDirection, GridPoint> GetNeighbors()
        {
            return new Dictionary<CardinalDirection, GridPoint>
            {
                {CardinalDirection.north, new GridPoint(x, y + 1)},
                {CardinalDirection.south, new GridPoint(x, y - 1)},
                {CardinalDirection.east, new GridPoint(x + 1, y)},
                {CardinalDirection.west, new GridPoint(x - 1, y)}
            };
        }

        public override bool Equals(object obj)
        {
            return obj is GridPoint p && p.x == x && p.y == y;
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
