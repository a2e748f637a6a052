/*
 * Keeps the game state of a dot grid, the drawn lines (vList) and completed squares (sList), and
 * renders it with GDI+. AddVector rejects a line already drawn, otherwise appends it, rebuilds the
 * square state from all lines and records each newly full square with the color of the line that
 * completed it. DrawBoard paints squares, dots, lines and then the latest line in a darker pen
 * onto an off-screen bitmap and copies that to the target. GetPointPos and GetPosPoint convert
 * between grid indices and pixels using the offset and spacing fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing ;
using System.Drawing.Drawing2D ;
namespace PointGame
{
    public class cBoard
    {
        private int lWidth;
        private int lHeight;
        /// <summary>
        /// Pixel position of dot (0,0) on the target surface.
        /// </summary>
        public int ofWidth = 40;
        public int ofHeight = 40;
        /// <summary>
        /// Pixel distance between neighbouring dots.
        /// </summary>
        public int xSpace = 40;
        public int ySpace = 40;
        public int rDot = 8;
        private int lLineWidth = 2;
        private Pen[] pList;
        private Pen[] dpList;
        public Brush[] bList;
        /// <summary>
        /// Drawn lines in the order they were added, so the last entry is the latest move.
        /// </summary>
        public VectorList vList;
        /// <summary>
        /// Completed squares; each entry's l field holds the color of the player who completed it.
        /// </summary>
        public SquareList sList;
        public int bWidth
        {
            get {return(lWidth);}
            set { lWidth =value;}
        }
        public int bHeight
        {
            get { return (lHeight); }
            set { lHeight = value; }
        }
        /// <summary>
        /// Counts every unit line on the grid; a 10 by 6 dot board has 9 * 6 + 10 * 5 = 104.
        /// </summary>
        public int maxVectorsNum
        {
            get 
            { return (lWidth-1)*lHeight+lWidth*(lHeight-1); }
        }
        public int LineWidth
        {
            get { return (lLineWidth); }
            // Resizes all four pens in place, so the new width shows on the next DrawBoard.
            set
            {
                lLineWidth = value;
                pList[0].Width = lLineWidth;
                pList[1].Width = lLineWidth;
                dpList[0].Width = lLineWidth;
                dpList[1].Width = lLineWidth;
            }
        }
        public int curVectorsNum
        {
            get { return (vList.Count ); }
        }
        public int notPlayedVectors
        {
            get { return (maxVectorsNum - curVectorsNum); }
        }
        //*****************************************************

        public cBoard(int tWidth, int tHeight)
        {
            pList =new Pen[2];
            pList[0]=new  Pen(Color.Blue ,2.0f );
            pList[1]=new  Pen(Color.Red ,2.0f );
            dpList =new Pen[2];
            dpList[0]=new  Pen(Color.DarkBlue ,2.0f );
            dpList[1]=new  Pen(Color.DarkRed ,2.0f );
            bList = new Brush[2];
            bList[0] = Brushes.DeepSkyBlue;
            bList[1] = Brushes.Pink;
            bWidth = tWidth;
            bHeight = tHeight;
            // Capacities are the most lines and squares the grid can hold.
            vList = new VectorList(maxVectorsNum);
            sList = new SquareList((bWidth-1)*(bHeight -1)); 
        }

        /// <summary>
        /// The two-argument constructor runs first and then the layout fields are overwritten.
        /// </summary>
        public cBoard(int tWidth, int tHeight, int tofWidth, int tofHeight, int txSpace, int tySpace, int trDot)
            : this(tWidth, tHeight)
        {
            ofWidth = tofWidth;
            ofHeight = tofHeight;
            xSpace = txSpace;
            ySpace = tySpace;
            rDot = trDot;
        }

        public bool AddVector(int ax, int ay, int bx, int by, int vc)
        {
            lVector lv = new lVector(new lPoint(ax, ay), new lPoint(bx, by), vc);
            return (AddVector(lv));

        }
        public bool AddVector(lPoint a,lPoint b,int vc)
        { 
            lVector lv=new lVector(a,b,vc);
            return(AddVector(lv));
        }
        /// <summary>
        /// Returns false when the line is already drawn, leaving state unchanged; otherwise returns
        /// true only when at least one square not already in sList became full.
        /// </summary>
        public bool AddVector(lVector lv)
        {
            bool isSqr = false;
            if (vList.Contains(lv))
            { return (false); }
            vList.Add(lv);

            // search for new squares
            cSquares laSqr = new cSquares(this);
            for (int y = 0; y < laSqr.nH; y++)
            {
                for (int x = 0; x < laSqr.nW; x++)
                {
                    if (laSqr.isSqrFull(x, y))
                    {
                        // The line's lValue, the player color, goes into the square's l field.
                        sVector sV = new sVector(x, y, lv.lValue);
                        // Position-only matching means earlier squares are skipped and each square
                        // keeps the color of whoever first completed it.
                        if (!sList.Contains(sV))
                        {
                            sList.Add(sV);
                            isSqr = true;
                        }
                    }
                }
            }
            return (isSqr);
        }

        public void Clear()
        {
            sList.Clear();
            vList.Clear();
        }

        public void DrawBoard(Graphics Graph)
        {
            // caching Graphics (windows forms)
            Bitmap lBoard = new Bitmap(bWidth * xSpace + 20, bHeight * ySpace + 20, Graph);
            Graphics g = Graphics.FromImage(lBoard);
            g.Clear(Color.White);

            // Shifts drawing by 10 pixels so dots at x or y of 0 are fully visible.
            g.TranslateTransform(10, 10, MatrixOrder.Append);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw Squares
            foreach (sVector sV in sList)
            {
                Point pt = GetPointPos(sV.x, sV.y);
                // Subtracting the offset from GetPointPos leaves x * xSpace, the bitmap position
                // of the square's top-left dot.
                g.FillRectangle(bList[sV.l], pt.X - ofWidth, pt.Y - ofHeight, xSpace, ySpace);
            }

            // Draw Dots
            int xx, yy;
            int wd2 = rDot/2;
            for (xx = 0; xx < bWidth; xx++)
            {
                for (yy = 0; yy < bHeight; yy++)
                {
                    // Offsetting by half the diameter centres each dot on its grid position.
                    g.FillEllipse(Brushes.Black, (xx * xSpace)-wd2, (yy * ySpace)-wd2, rDot, rDot);
                }
            }
            // Draw Vectors
            foreach (lVector lV in vList)
            {
                Point A = GetPointPos(lV.Points[0]);
                Point B = GetPointPos(lV.Points[1]);
                A.Offset(-ofWidth, -ofHeight);
                B.Offset(-ofWidth, -ofHeight);

                // lValue indexes the two-pen array, so a line's color must be 0 or 1.
                g.DrawLine(pList[lV.lValue], A, B);
          
            }

            // Draws the latest line again in the darker pen, on top, to mark the last move.
            if (vList.Count > 0) // Show The Last Played Vector
            {
                lVector lV = (lVector)vList[vList.Count - 1];
                Point A = GetPointPos(lV.Points[0]);
                Point B = GetPointPos(lV.Points[1]);
                A.Offset(-ofWidth, -ofHeight);
                B.Offset(-ofWidth, -ofHeight);
                g.DrawLine(dpList[lV.lValue],A,B);
            }

            g.Dispose();
            // Final Draw
            Graph.CompositingQuality =CompositingQuality.HighQuality ;
            // Placing the bitmap at offset minus 10 cancels the 10-pixel translate, so dot (0,0)
            // lands at (ofWidth, ofHeight), the same point GetPointPos gives.
            Graph.DrawImage(lBoard, ofWidth - 10, ofHeight - 10);
            lBoard.Dispose();
        }

        public Point GetPointPos(int x, int y)
        {
            return new Point(ofWidth + (x * xSpace), ofHeight + (y * ySpace));
        }
        public Point GetPointPos(lPoint lp)
        {
            int x = ofWidth + (lp.x * xSpace);
            int y = ofHeight + (lp.y * ySpace);
            return new Point(x,y);
        }
        public void GetPointPos(ref lPoint lp)
        {
            // Overwrites the point's own grid coordinates with pixel coordinates.
            lp.x = ofWidth + (lp.x * xSpace);
            lp.y = ofHeight + (lp.y * ySpace);
        }
        public void GetPointPos(ref lPoint[] lp)
        {
            for (int i = 0; i <= lp.GetUpperBound(0); i++)
            {
                lp[i].x = ofWidth + (lp[i].x * xSpace);
                lp[i].y = ofHeight + (lp[i].y * ySpace);
            }
        }

        public void GetPosPoint(ref lPoint lp)
        {
            // Integer division truncates toward zero; with offset 40 and spacing 40, pixel 95
            // gives 1 and pixel 30 gives 0, not -1.
            lp.x = (lp.x - ofWidth) / xSpace;
            lp.y = (lp.y - ofHeight) / ySpace;
        }

        public lPoint GetPosPoint(lPoint lp)
        {
            return new lPoint((lp.x - ofWidth) / xSpace, (lp.y - ofHeight) / ySpace);
        }

        public bool CheckBound(lPoint lp)
        {
            // Valid dot indices run from 0 to bWidth - 1 and 0 to bHeight - 1.
            if (lp.x < 0 || lp.x >= bWidth || lp.y < 0 || lp.y >= bHeight)
            { return false; }
            else
            { return true; }
        }
    }
}
