/*
 * Defines the game's players, each holding a name and a color index; the human player adds nothing
 * more, while the computer player picks lines. Play lists every undrawn line and scores it by
 * simulating, on a cSquares side-state copy of the board, what drawing it does to the one or two
 * squares it borders. Completing squares earns the most, giving the opponent a three-sided square
 * or chain costs points, and leaving a square with zero or one side earns a little. Lines are
 * sorted by score, one of those tied for the top score is drawn at random, and a new line in the
 * player's color is returned, or null when none is left.
 */
using System;
using System.Collections ;

namespace PointGame
{
    public abstract class cPlayer
    {
        public string pName;
        /// <summary>
        /// Index into cBoard's two-element pen and brush arrays, so it must be 0 or 1 to be drawn;
        /// Play copies it into the returned line's lValue.
        /// </summary>
        public int pColor;
        public cPlayer(string tName,int tColor)
        {
            pName = tName;
            pColor = tColor;
        }

    }

    public class cHumanPlayer : cPlayer
    {
        public cHumanPlayer(string tName, int tColor)
            : base(tName, tColor)
        {

        }       

    }

    public class cCpuPlayer1 : cPlayer, ICpuPlayer, IComparer
    {
        public cCpuPlayer1(string tName,int tColor)
            :base(tName,tColor)
        {

        }

        public lVector Play(cBoard gB)
        {
            // Null means every line on the board is already drawn, and the caller gets null too.
            lVector[] vA = GetPlayableVectors(gB);
            if(vA==null)
            {
                return(null);
            }
            // gbS holds which square sides are drawn and is changed during each simulation; gbS2
            // has the same dimensions but stores a score per square side.
            cSquares gbS=new cSquares(gB);
            cSquares gbS2 = new cSquares(gB.bWidth - 1, gB.bHeight - 1);

            foreach (lVector lV in vA)
            {
                sVector[] sV = gbS.GetSqrFromVector(lV); // left-right squares vector is included in
                int[, ,] tS = (int[, ,])gbS.gsB.Clone();
                // sV[0] is the square below or to the right of the line, sV[1] the one above or to
                // the left; x of -1 means the line lies on the board edge on that side.
                int n = (sV[0].x >-1) ? gbS.nSqrV(sV[0].x, sV[0].y) : 0; //left
                int m = (sV[1].x > -1) ? gbS.nSqrV(sV[1].x, sV[1].y) : 0;//right
                int val1 = 0;
                int val2 = 0;

                // Three sides drawn means this line completes the square; for a lone square at the
                // edge CountSquaresF3 gives 25 * 4 = 100.
                if (sV[0].x >-1 && n == 3)
                {
                    val1 += CountSquaresF3(gbS, sV[0], 4.0f);
                }
                if (sV[1].x > -1 && m == 3)
                {
                    val2 += CountSquaresF3(gbS, sV[1], 4.0f);
                }
                // A square with two sides would get a third from this line, so the opponent could
                // take it and any chain behind it: simulate that with weight 1 and subtract, e.g.
                // -25 for a lone square, then recount both squares because the chain fill changes
                // them.
                while (true)
                {
                    if (sV[0].x >-1 && n == 2)
                    {
                        gbS.gsB[sV[0].y, sV[0].x, sV[0].l] = 1;
                        val1 -= CountSquaresF3(gbS, sV[0], 1.0f);
                        n = (sV[0].x >-1) ? gbS.nSqrV(sV[0].x, sV[0].y) : 0;
                        m = (sV[1].x >-1 ) ? gbS.nSqrV(sV[1].x, sV[1].y) : 0;
                    }
                    else if (sV[1].x > -1 && m == 2)
                    {
                        gbS.gsB[sV[1].y, sV[1].x, sV[1].l] = 1;
                        val2 -= CountSquaresF3(gbS, sV[1], 1.0f);
                        n = (sV[0].x >-1 ) ? gbS.nSqrV(sV[0].x, sV[0].y) : 0;
                        m = (sV[1].x >-1 ) ? gbS.nSqrV(sV[1].x, sV[1].y) : 0;
                    }
                    else
                    { break; }
                }
                // Sides drawn after the simulation: 1 adds 1 and 0 adds 10, so lines in open areas
                // outrank lines that give nothing away but sit beside busier squares.
                if (sV[0].x > -1 && n == 1) // two square -> opponent play best
                { val1 += 1; }
                if (sV[1].x > -1 && m == 1)
                { val2 += 1; }

                if (sV[0].x > -1 && n == 0)
                { val1 += 10; }
                if (sV[1].x > -1 && m == 0)
                { val2 += 10; }

                gbS.gsB = tS;

                if (sV[0].x >-1)
                { gbS2.gsB[sV[0].y, sV[0].x, sV[0].l] = val1; }
                if (sV[1].x > -1)
                { gbS2.gsB[sV[1].y, sV[1].x, sV[1].l] = val2; }

                // The line's total score is the sum of the scores of the squares it borders, added
                // to the 0 that GetPlayableVectors set.
                for (int i = 0; i < 2; i++)
                {
                    if (sV[i].x >-1)
                    {
                        lV.lValue += gbS2.gsB[sV[i].y, sV[i].x, sV[i].l];
                    }
                }

            }
            
            #region Makes it smarter
             // Compare orders higher lValue first, so vA[0] holds the best score.
             Array.Sort (vA,this);

            int cnt=0;
            // Counts the leading entries that tie with the best score; it is at least 1 because
            // vA[0] always matches itself.
            while ((vA.GetUpperBound(0) >= cnt) && (vA[0].lValue == vA[cnt].lValue))
            {
                cnt++;
            }

            Random rnd = new Random();
            // The upper bound of Random.Next is exclusive, so the pick is an index from 0 to cnt -
            // 1 among the tied lines.
            cnt = rnd.Next(0, cnt);
            // A fresh line is returned, so its lValue is the player's color and not the score.
            return(new lVector(vA[cnt].Points[0],vA[cnt].Points[1],pColor));

           #endregion
        }

        /// <summary>
        /// Starting at a square with three sides, it draws the open side, draws the matching side
        /// of the neighbouring square and moves there while that square has three sides, adding 25
        /// per square taken. With z equal to 4 it also adds 25 when the fill completes the
        /// neighbour. It stops at the board edge and returns v * z. It changes sqr, so callers
        /// restore it afterwards.
        /// </summary>
        private int CountSquaresF3(cSquares sqr , sVector ri,float z)
        // z: need which will affect counting of future squares inside squares
        {
            PointList pl=new PointList();
            int v=0;
           
            int x = ri.x;
            int y = ri.y;
             
            sqr.GetEqual(ri);
            
            while(x>=0 && y>=0&&x<sqr.nW &&y<sqr.nH && sqr.nSqrV(x,y)==3)
            {
                v+=25;
                int sp=sqr.GetFEpos(x,y);
                sVector cv=new sVector(x,y,sp);

                sqr.gsB[y,x,sp]=1;
                pl.Add(new lPoint(x,y));
                sVector eV = sqr.FillEqual(cv);

                if(eV!=null)
                {
                    x = eV.x;
                    y = eV.y;
                    if (((sqr.nSqrV(x, y) == 4) && (z == 4)))
                    { v += 25; }//count last square
                }
                else
                {
                    x=-1;
                    y=-1;
                }
            }
            return((int)(v*z));
        }

        /// <summary>
        /// Lists every unit line between neighbouring dots that vList does not already hold; a 3 by
        /// 3 dot board has 6 vertical and 6 horizontal lines.
        /// </summary>
        private lVector[] GetPlayableVectors(cBoard gB)
        {
            VectorList vl=new VectorList(gB.notPlayedVectors);
            
            // Vertical line vectors
            for (int y = 0; y < gB.bHeight - 1; y++)
            {
                for (int x = 0; x < gB.bWidth; x++)
                {
                    lVector lV = new lVector(new lPoint(x, y), new lPoint(x, y + 1), 0);
                    if (!gB.vList.Contains(lV))
                    {
                        vl.Add(lV);
                    }
                }
            }

            // Horizonal line vectors
            for (int y = 0; y < gB.bHeight; y++)
            {
                for (int x = 0; x < gB.bWidth - 1; x++)
                {
                    lVector lV = new lVector(new lPoint(x, y), new lPoint(x + 1, y), 0);
                    if (!gB.vList.Contains(lV))
                    {
                        vl.Add(lV);
                    }
                }
            }

            if (vl.Count == 0)
            {return(null);}
            else
            {return((lVector[])vl.ToArray(vl[0].GetType()));}
        }

        /// <summary>
        /// Returns lv2 minus lv1, so a higher lValue sorts first; values that are not lines fall
        /// back to the default comparer.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x is lVector && y is lVector)
            {
                lVector lv1 = (lVector)x;
                lVector lv2 = (lVector)y;
                return -lv1.lValue + lv2.lValue;
            }
            else
            {
                return (Comparer.Default.Compare(x, y));
            }
        }

        /// <summary>
        /// Contains resolves to the static object.Equals, which calls lPoint's Equals override, so
        /// points match by coordinates.
        /// </summary>
        private class PointList : ArrayList
        {
            public PointList() {}
            public bool Contains(lPoint lp)
            {
                foreach (lPoint p in this)
                {
                    if (lPoint.Equals(lp, p))
                    {
                        return (true);
                    }
                }

                return (false);
            }
        }

    }

}
