/*
 * Polygon holds a layer and a list of points, and Point is an x/y pair with value equality and
 * x-then-y ordering. Polygon.Sort puts the points in canonical order and caches a hash built from
 * the point hashes and the layer. CollegeDetails is three string properties.
 */
using System.Collections.Generic;
using System.Linq;
namespace PolygonMatcher
{
    public class Polygon
    {
        public int layer;
        public List<Point> points;
        /// <summary>
        /// Stays 0 until Sort runs, so GetHashCode only reflects the points after Sort.
        /// </summary>
        public int hashCode;
        public Polygon()
        {
            points = new List<Point>();
        }
        public void Sort()
        {
            points = points.OrderBy(p => p.x).ThenBy(p => p.y).ToList();
            // The sum does not depend on point order, and summing as long keeps it from
            // overflowing before the modulus. For example, points (2,3) and (1,5) on layer 4 hash
            // to 6 and 5, so the result is 11 % 1232537 + 4 = 15.
            hashCode = (int)(points.Sum(p => (long)p.GetHashCode())%1232537) + layer;
        }
        public override int GetHashCode()
        {
            return hashCode;
        }
    }
    public class Point : System.IComparable
    {
        public int x;
        public int y;
        public bool isEnd;
        public Point(int x, int y) { this.x = x; this.y = y; }
        public override int GetHashCode()
        {
            // For example, (2,3) gives 2*3 = 6, and (1069,7) gives 0 because x % 1069 is 0.
            return (x%1069)*(y%2053)%1232537;
        }
        public override bool Equals(object po)
        {
            // The cast throws for objects that are not a Point.
            Point another = (Point)po;
            if (x == another.x && y == another.y)
                return true;
            return false;
        }
        int System.IComparable.CompareTo(object po)
        {
            Point another = (Point)po;
            // Sign of the x difference decides first; y only breaks ties.
            int a = x - another.x;
            int b = y - another.y;
            if (a != 0) 
                return a;
            else if (b != 0) 
                return b;
            else 
                return 0;
        }
    }
    partial class CollegeDetails
    {
        public string createdOn { get; set; }
        public string description { get; set; }
        public string status { get; set; }
    }
}
