/*
 * Holds the grid geometry types. lPoint is a dot coordinate with value equality through ==, != and
 * Equals. lVector is a line between two dots plus an int that is a color index for drawn lines and
 * a score during computer play. VectorList and SquareList are ArrayLists whose Contains searches
 * by content. Line equality ignores endpoint order and square equality ignores the side or color
 * field, so callers that check Contains before adding keep one entry per line or square position.
 */
using System ;
using System.Collections ;

namespace PointGame
{
    public class lVector
    {
        /// <summary>
        /// Endpoints are kept in the order given; nothing normalizes them, so code that needs the
        /// lower end takes the minimum itself.
        /// </summary>
        public lPoint[] Points = new lPoint[2];
        /// <summary>
        /// Player color index for drawn lines, used to pick the pen; score for candidate lines
        /// inside cCpuPlayer1.Play.
        /// </summary>
        public int lValue;

        public lVector(lPoint lp1, lPoint lp2, int lv)
        {
            Points[0] = lp1;
            Points[1] = lp2;
            lValue = lv;
        }

        /// <summary>
        /// Matches in either endpoint order, so (1,1)-(1,2) equals (1,2)-(1,1); the comparison uses
        /// lPoint's coordinate ==.
        /// </summary>
        public static bool Equals(object objA, object objB)
        {
            lVector vA = (lVector)objA;
            lVector vB = (lVector)objB;

            if ((vA.Points[0] == vB.Points[0] && vA.Points[1] == vB.Points[1]) || (vA.Points[0] == vB.Points[1] && vA.Points[1] == vB.Points[0]))
            { return (true); }
            else
            { return (false); }

        }

    }



    public class lPoint : IComparer
    {
        private int lx;
        private int ly;
        public int x
        {
            set { lx = value; }
            get { return (lx); }
        }
        public int y
        {
            set { ly = value; }
            get { return (ly); }
        }

        public lPoint()
        { lx = ly = 0; }
        public lPoint(int ix, int iy)
        {
            lx = ix;
            ly = iy;
        }

        /// <summary>
        /// Compares coordinates, not references, so two separately created points at (3,4) are ==.
        /// </summary>
        public static bool operator ==(lPoint a, lPoint b)
        {
            if (a.x == b.x && a.y == b.y)
            {
                return true;
            }
            return false;
        }
        public static bool operator !=(lPoint a, lPoint b)
        {
            if (a.x == b.x && a.y == b.y)
            {
                return false;
            }
            return true;
        }
        public static lPoint operator +(lPoint a, lPoint b)
        {
            return (new lPoint(a.x + b.x, a.y + b.y));
        }
        public static lPoint operator -(lPoint a, lPoint b)
        {
            return (new lPoint(a.x - b.x, a.y - b.y));
        }
        /// <summary>
        /// Shifts every point by p; each slot gets a new lPoint from operator +, so the old point
        /// objects are left unchanged.
        /// </summary>
        public static void Add(ref lPoint[] lp, lPoint p)
        {
            for (int i = 0; i <= lp.GetUpperBound(0); i++)
            { lp[i] = lp[i] + p; }
        }
        public static void Sub(ref lPoint[] lp, lPoint p)
        {
            for (int i = 0; i <= lp.GetUpperBound(0); i++)
            { lp[i] = lp[i] - p; }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object o)
        {
            lPoint lp = (lPoint)o;

            if (x == lp.x && y == lp.y)
            { return (true); }
            else
            {return(false);}
        }

        /// <summary>
        /// Orders points by distance from (0,0); (3,4) and (5,0) are both at distance 5 and compare
        /// as 0.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x is lPoint && y is lPoint)
            {
                lPoint lp1 = (lPoint)x;
                lPoint lp2 = (lPoint)y;
                double d1 = Math.Sqrt((lp1.x * lp1.x) + (lp1.y * lp1.y));
                double d2 = Math.Sqrt((lp2.x * lp2.x) + (lp2.y * lp2.y));

                if (d1 < d2)
                { return (-1); }
                else if (d1 == d2)
                { return (0); }
                else
                { return (1); }
            }
            else
            {
                return (Comparer.Default.Compare(x, y));
            }
        }
    }


    public class VectorList : ArrayList
    {
        public VectorList(int capacity)
            : base(capacity)
        {

        }
        /// <summary>
        /// Linear scan using order-insensitive line equality; it hides ArrayList.Contains and is
        /// chosen only when the argument is typed as lVector.
        /// </summary>
        public bool Contains(lVector lv)
        {
            foreach (lVector v in this)
            {
                if (lVector.Equals(lv, v))
                {
                    return (true);
                }
            }
            
            return(false);
        }
    }

    public class SquareList : ArrayList
    {
        public SquareList(int capacity)
            : base(capacity)
        {

        }
        /// <summary>
        /// Matches by square position only, so a square already recorded in one color is found when
        /// searched for with another.
        /// </summary>
        public bool Contains(sVector sv)
        {
            foreach(sVector v in this)
            {
                if (sVector.Equals(sv, v))
                {
                    return (true);
                }
            }

            return(false);
        }
        /// <summary>
        /// Counts entries whose l equals c; on the board's square list l holds the owner's color,
        /// so this is that player's number of completed squares.
        /// </summary>
        public int CountC(int c)
        {
            int cnt=0;
            foreach (sVector v in this)
            {
                if(v.l==c)
                { cnt+=1;}
            }
            return(cnt);
        }
    }


}
