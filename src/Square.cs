/*
 * Tracks square state in a [row, column, side] array, where a side holds 1 once drawn; sides are
 * numbered 0 top, 1 right, 2 bottom and 3 left. cSquares is built empty or from a board's drawn
 * lines through FillgsB. GetSqrFromVector maps a line to the one or two squares it borders, and
 * GetEqual and FillEqual map a side to the same edge seen from the neighbouring square, which lets
 * callers walk chains of squares. sVector carries the square position plus a side (or, in a
 * board's square list, a color), and -1 coordinates mean no square.
 */
namespace PointGame
{
    public class sVector
    {
        public int x;
        public int y;
        public int l;

        public sVector(int tx, int ty, int tl)
        {
            x = tx;
            y = ty;
            l = tl;

        }
        public sVector()
        {
            // All -1 marks "no square", which callers test through x > -1.
            x=y=l=-1;
        }

        /// <summary>
        /// Hides object.Equals and compares position only, ignoring l, so the same square with a
        /// different side or color counts as equal.
        /// </summary>
        public static bool Equals(object objA,object objB)
        {
            sVector vA=(sVector)objA;
            sVector vB=(sVector)objB;
            if(vA.x==vB.x && vA.y==vB.y)
                    { return(true); }
            else {return(false);}
        }

    }

    public class cSquares
    {
        public int nW;
        public int nH;
        /// <summary>
        /// On a side-state board each entry is 0 or 1; Play also uses a separate instance of this
        /// array to hold scores.
        /// </summary>
        public int[, ,] gsB; //game state board [height,width,state]

        
        public cSquares(int nX,int nY)
        {
            nW=nX;
            nH=nY;
            gsB=new int[nH,nW,4];
        }
        
        public cSquares(cBoard gB)
        {
            nW=gB.bWidth-1;
            nH=gB.bHeight-1;
            gsB=new int[nH,nW,4];
            FillgsB(gB);
        }

        /// <summary>
        /// Count of drawn sides, 0 to 4 on a side-state board; 4 means the square is complete.
        /// </summary>
        public int nSqrV(int x, int y)
        {
            int n = 0;
            for (int i = 0; i < 4; i++)
            {
                n += gsB[y, x, i];
            }
            return (n);
        }

        /// <summary>
        /// Lowest-numbered undrawn side, or -1 when all four are drawn.
        /// </summary>
        public int GetFEpos(int x,int y)
        {
            for (int i = 0; i < 4; i++)
            {
                if (gsB[y, x, i] == 0)
                { return (i); }
            }
            return (-1);
        }

        /// <summary>
        /// Marks the shared edge as drawn on the neighbouring square and returns that square, or
        /// returns null at the board edge without changing anything.
        /// </summary>
        public sVector FillEqual(sVector sV)
        {
            sVector Eql = GetEqual(sV);
            if (Eql != null)
            {
                gsB[Eql.y ,Eql.x, Eql.l] = 1;
                return(Eql);
            }
            return (null);
        }

        public sVector GetEqual(sVector sV)
        {
            int x = sV.x;
            int y = sV.y;
            int l = sV.l;


            // Steps to the neighbour across the given side; for example, (2,3) on side 1 (right)
            // maps to (3,3) on side 3 (left).
            switch (l)
            {
                case 0:
                    y -= 1;
                    break;
                case 1:
                    x += 1;
                    break;
                case 2:
                    y += 1;
                    break;
                case 3:
                    x -= 1;
                    break;
                default:
                    break;
            }

            l=(l+2)%4;// left increases for straight equal



           // Null when the neighbour would fall outside the nW by nH grid of squares.
           if (x >= 0 && y >= 0 && x < nW && y < nH)
            { return (new sVector(x, y, l)); }
            else
            { return (null); }


        }

        public bool isSqrFull(int x, int y)
        {
            if (nSqrV(x, y) == 4)
            { return (true); }

            return (false);
        }

        /// <summary>
        /// Example: vertical line (2,1)-(2,2) gives p[0] = (2,1) side 3 and p[1] = (1,1) side 1. An
        /// entry stays at -1 when that side of the line has no square, and both stay -1 for a line
        /// that is neither vertical nor horizontal.
        /// </summary>
        public sVector[] GetSqrFromVector(lVector lv)
        {
            sVector[] p={new sVector(),new sVector()};
            // nW - 1 is the last square column, so a vertical line at the board's last dot column
            // has no square to its right.
            int bord_Width=nW -1;
            int bord_Height=nH -1; 
            if (lv.Points[0].x == lv.Points[1].x) //vertical 
            {
                
                int xw1 = lv.Points[0].x;
                int xw2 = xw1 - 1;
                int yw1=(lv.Points[0].y<lv.Points[1].y)? lv.Points[0].y : lv.Points[1].y;

                if(xw1<=bord_Width)
                {
                    p[0].x=xw1;
                    p[0].y=yw1;
                    p[0].l=3;
                }
                if(xw2>=0)
                {
                    p[1].x=xw2;
                    p[1].y=yw1;
                    p[1].l=1;
                }
            } 
            else if (lv.Points[0].y == lv.Points[1].y) //horizonal
            {
                int xh1 = (lv.Points[0].x < lv.Points[1].x) ? lv.Points[0].x : lv.Points[1].x;
                int yh1 = lv.Points[0].y;
                int yh2 = yh1 - 1;

                if(yh1<=bord_Height)
                {
                    p[0].x=xh1;
                    p[0].y=yh1;
                    p[0].l=0;
                }
                if(yh2>=0)
                {
                    p[1].x=xh1;
                    p[1].y=yh2;
                    p[1].l=2;
                }
            }
            return(p);
        }

        /// <summary>
        /// Only sets sides to 1 and never clears them, so it expects a freshly allocated array; it
        /// uses the same line-to-square mapping as GetSqrFromVector.
        /// </summary>
        public void FillgsB(cBoard gB)
        {
            int bord_Width = gB.bWidth - 2;
            int bord_Height = gB.bHeight - 2;
            foreach (lVector lv in gB.vList)
            {
                if (lv.Points[0].x == lv.Points[1].x) //vertical 
                {
                    int xw1 = lv.Points[0].x;
                    int xw2 = xw1 - 1;
                    int yw1 = (lv.Points[0].y < lv.Points[1].y) ? lv.Points[0].y : lv.Points[1].y;

                    if (xw1 <= bord_Width)
                    {
                        gsB[yw1, xw1, 3] = 1;
                    }
                    if (xw2 >= 0)
                    {
                        gsB[ yw1,xw2, 1] = 1;
                    }
                }
                else if (lv.Points[0].y == lv.Points[1].y) //horizonal
                {
                    int xh1 = (lv.Points[0].x < lv.Points[1].x) ? lv.Points[0].x : lv.Points[1].x;
                    int yh1 = lv.Points[0].y;
                    int yh2 = yh1 - 1;

                    if(yh1<=bord_Height)
                    {
                        gsB[yh1,xh1,0] = 1;
                    }
                    if(yh2>=0)
                    {
                        gsB[yh2,xh1,2] = 1;
                    }
                }
            }
        }

    }
}
