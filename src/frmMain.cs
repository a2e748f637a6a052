/*
 * Runs a two-player dots-and-lines game in a Windows form. A mouse click is turned into the
 * nearest grid edge and played for the player whose turn it is. Computer players then keep moving
 * in a loop until a human is due or no edges remain. Turn state lives in nTurn, and HumanAccess
 * decides whether clicks count. nGame is bumped by New Game, Options Ok and closing, so an older
 * computer loop stops after its next pause. Settings are read into Configs on Load, changed
 * through the Options dialog, and written back on closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


namespace PointGame
{
	/// <summary>
	/// Main game window.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// ApplyConfigs replaces this board during Load, and Options Ok replaces it again, so these
		/// sizes only last until the form loads.
		/// </summary>
		public cBoard			GameBoard = new cBoard(10,6,30,40,50,50,6);			
		private System.Windows.Forms.Button btnNewGame;
		private System.Windows.Forms.Button btnAbout;
		private System.Windows.Forms.Label lblScore;
		private System.Windows.Forms.Label lblRscr;
		private System.Windows.Forms.Label lblBscr;
		private System.Windows.Forms.Label lblscrR;
		private System.Windows.Forms.Label lblscrB;
		private System.Windows.Forms.Button btnOpt;
				
		/// <summary>
		/// Slot 0 is blue and slot 1 is red, matching the CountC(0) and CountC(1) colours used for
		/// the result. Each entry is cast to cHumanPlayer or ICpuPlayer by its type.
		/// </summary>
		public	object[]		PlayerList;
		/// <summary>
		/// Indexed by nTurn: 0 is the blue score label and 1 is the red one, as set in Load.
		/// </summary>
		private Label[]			ScoreBoard;
		public	cPropertyBag	Configs;
		
		/// <summary>
		/// Always 0 or 1, kept there by adding 1 and taking the result modulo 2.
		/// </summary>
		private int				nTurn;
		/// <summary>
		/// Starts false, so clicks are ignored until New Game hands the first move to a human.
		/// </summary>
		private bool			HumanAccess;
		// Changes with each New Game, Options Ok and closing, so the computer loop of an earlier
		// game stops.
		private int				nGame;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.btnNewGame = new System.Windows.Forms.Button();
			this.btnAbout = new System.Windows.Forms.Button();
			this.lblScore = new System.Windows.Forms.Label();
			this.lblRscr = new System.Windows.Forms.Label();
			this.lblBscr = new System.Windows.Forms.Label();
			this.lblscrR = new System.Windows.Forms.Label();
			this.lblscrB = new System.Windows.Forms.Label();
			this.btnOpt = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnNewGame
			// 
			this.btnNewGame.BackColor = System.Drawing.SystemColors.Control;
			this.btnNewGame.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNewGame.Location = new System.Drawing.Point(184, 8);
			this.btnNewGame.Name = "btnNewGame";
			this.btnNewGame.Size = new System.Drawing.Size(80, 24);
			this.btnNewGame.TabIndex = 8;
			this.btnNewGame.Text = "New Game";
			this.btnNewGame.Click += new System.EventHandler(this.btnNewGame_Click);
			// 
			// btnAbout
			// 
			this.btnAbout.BackColor = System.Drawing.SystemColors.Control;
			this.btnAbout.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAbout.Location = new System.Drawing.Point(360, 8);
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.Size = new System.Drawing.Size(80, 24);
			this.btnAbout.TabIndex = 9;
			this.btnAbout.Text = "About";
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// lblScore
			// 
			this.lblScore.ForeColor = System.Drawing.Color.Black;
			this.lblScore.Location = new System.Drawing.Point(16, 8);
			this.lblScore.Name = "lblScore";
			this.lblScore.Size = new System.Drawing.Size(40, 16);
			this.lblScore.TabIndex = 10;
			this.lblScore.Text = "Score";
			// 
			// lblRscr
			// 
			this.lblRscr.ForeColor = System.Drawing.Color.Red;
			this.lblRscr.Location = new System.Drawing.Point(64, 24);
			this.lblRscr.Name = "lblRscr";
			this.lblRscr.Size = new System.Drawing.Size(32, 16);
			this.lblRscr.TabIndex = 11;
			this.lblRscr.Text = "Red:";
			// 
			// lblBscr
			// 
			this.lblBscr.ForeColor = System.Drawing.Color.Blue;
			this.lblBscr.Location = new System.Drawing.Point(64, 8);
			this.lblBscr.Name = "lblBscr";
			this.lblBscr.Size = new System.Drawing.Size(32, 16);
			this.lblBscr.TabIndex = 12;
			this.lblBscr.Text = "Blue:";
			// 
			// lblscrR
			// 
			this.lblscrR.ForeColor = System.Drawing.Color.Red;
			this.lblscrR.Location = new System.Drawing.Point(104, 24);
			this.lblscrR.Name = "lblscrR";
			this.lblscrR.Size = new System.Drawing.Size(64, 16);
			this.lblscrR.TabIndex = 13;
			this.lblscrR.Text = "0";
			// 
			// lblscrB
			// 
			this.lblscrB.ForeColor = System.Drawing.Color.Blue;
			this.lblscrB.Location = new System.Drawing.Point(104, 8);
			this.lblscrB.Name = "lblscrB";
			this.lblscrB.Size = new System.Drawing.Size(64, 16);
			this.lblscrB.TabIndex = 14;
			this.lblscrB.Text = "0";
			// 
			// btnOpt
			// 
			this.btnOpt.BackColor = System.Drawing.SystemColors.Control;
			this.btnOpt.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOpt.Location = new System.Drawing.Point(272, 8);
			this.btnOpt.Name = "btnOpt";
			this.btnOpt.Size = new System.Drawing.Size(80, 24);
			this.btnOpt.TabIndex = 15;
			this.btnOpt.Text = "Options";
			this.btnOpt.Click += new System.EventHandler(this.btnOpt_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(696, 454);
			this.Controls.Add(this.btnOpt);
			this.Controls.Add(this.lblscrB);
			this.Controls.Add(this.lblscrR);
			this.Controls.Add(this.lblBscr);
			this.Controls.Add(this.lblRscr);
			this.Controls.Add(this.lblScore);
			this.Controls.Add(this.btnAbout);
			this.Controls.Add(this.btnNewGame);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(456, 0);
			this.Name = "frmMain";
			this.Text = "Dots Game C# version  1.0";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMain_Paint);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.Run(new frmMain());
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			Configs		=	cPropertyBag.LoadConfig();
			ApplyConfigs();
			FixFormSize();
			ScoreBoard	=	new Label[2]{lblscrB, lblscrR};			
		}

		

		private void frmMain_Paint(object sender, PaintEventArgs e)
		{
			GameBoard.DrawBoard(e.Graphics);
		}

		private void frmMain_MouseDown(object sender, MouseEventArgs e)
		{
			if(!HumanAccess) return;		
			lPoint	pMouse	=	new lPoint(e.X, e.Y);
			// Holds the grid position returned for the click plus its neighbours below, to the
			// right and diagonally, giving the four corners of a cell.
			lPoint[] ap	=	new lPoint[4]{new lPoint(), new lPoint(), new lPoint(), new lPoint()};
			ap[0]	=	GameBoard.GetPosPoint(pMouse);			
			ap[1].x	=	ap[0].x;
			ap[1].y	=	ap[0].y+1;
			ap[2].x	=	ap[0].x+1;
			ap[2].y	=	ap[0].y;
			ap[3].x	=	ap[1].x+1;
			ap[3].y	=	ap[1].y;
			GameBoard.GetPointPos(ref ap);
			// Makes the corners relative to the mouse for the sort. The sort uses ap[0] as its
			// comparer, and the first two entries afterwards become the edge's ends.
			lPoint.Sub(ref ap, pMouse);
			Array.Sort(ap, ap[0]);
			lPoint.Add(ref ap, pMouse);
			GameBoard.GetPosPoint(ref ap[0]);
			GameBoard.GetPosPoint(ref ap[1]);
            int			uColor	=	((cPlayer)PlayerList[nTurn]).pColor;
			// The edge is played only when both ends lie on the board.
			if(GameBoard.CheckBound(ap[0]) && GameBoard.CheckBound(ap[1]))
			{
				lVector vect	= new lVector(ap[0], ap[1], uColor);
				Play(vect);
			}
		}

		/// <summary>
		/// pV is null when New Game gives the first move to a computer; the human branch is then
		/// skipped because the current player is not human.
		/// </summary>
		private void Play(lVector pV)
		{
			bool	rtn;
			int		game	=	nGame;
			if(PlayerList[nTurn] is cHumanPlayer)
			{
				// A click on an edge already in the list is ignored, and the turn stays put.
				if(GameBoard.vList.Contains(pV)) return;
				rtn			=	GameBoard.AddVector(pV);				
				DrawBoard();
				// A false result from AddVector passes the turn. A true result keeps it and
				// refreshes that player's score.
				if(!rtn)
				{
					nTurn		+=	1;
					nTurn		%=	2;
					if(PlayerList[nTurn] is cHumanPlayer)
						HumanAccess		=	true;
					else
						HumanAccess		=	false;				
					
				}
				else
				{
					ScoreBoard[nTurn].Text	=	GameBoard.sList.CountC(((cPlayer)PlayerList[nTurn]).pColor).ToString();
				}
			}
			// Leaves either at game over, once notPlayedVectors reaches 0, or when a human is due
			// to move.
			while(true)
			{
				if(GameBoard.notPlayedVectors==0)
				{
					int		nBlue_c		=	GameBoard.sList.CountC(0);
					int		nRed_c		=	GameBoard.sList.CountC(1);
					if(nBlue_c > nRed_c)
						MessageBox.Show("Blue Win", "Game Over", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else if(nBlue_c < nRed_c)
						MessageBox.Show(this, "Red Win", "Game Over", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Draw", "Game Over", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				if(PlayerList[nTurn] is cHumanPlayer)break;
				ICpuPlayer	cpu	=	(ICpuPlayer)PlayerList[nTurn];					
				bool played	=	true;
				// A computer keeps moving while AddVector returns true. A null move ends its turn.
				while(played)
				{
					Sleep(300);
					// New Game, Options Ok or closing, run while Sleep pumped messages, ended this game.
					if(game != nGame) return;
					lVector vv	=	cpu.Play(GameBoard);
					if(vv != null)
						played	=	GameBoard.AddVector(vv);
					else played=	false;
					DrawBoard();
					ScoreBoard[nTurn].Text	=	GameBoard.sList.CountC(((cPlayer)PlayerList[nTurn]).pColor).ToString();					
				}
				nTurn		+=	1;
				nTurn		%=	2;
				// The next pass of the loop first checks for game over and then breaks to wait for
				// this player's click.
				if(PlayerList[nTurn] is cHumanPlayer)
					HumanAccess		=	true;								
			}			
		}

		private void btnNewGame_Click(object sender, System.EventArgs e)
		{
			nGame++;
			ScoreBoard[0].Text			=	ScoreBoard[1].Text	=			"0";						
			GameBoard.Clear();
			Refresh();
			Random	rnd			=	new Random();
			// Next(0, 2) returns 0 or 1, so either colour may start.
			nTurn				=	rnd.Next(0, 2);
			if(PlayerList[nTurn] is cHumanPlayer)	HumanAccess	=	true;
			else
			{
				HumanAccess		=	false;
				Play(null);
			}
		}
		
		/// <summary>
		/// DoEvents handles pending clicks, buttons and painting during the computer's pause. Join
		/// on the current thread then waits ms milliseconds.
		/// </summary>
		private void Sleep(int ms)
		{
			Application.DoEvents();
			System.Threading.Thread.CurrentThread.Join(ms);
		}
		
		private void DrawBoard()
		{
			// Drawing outside Paint is not kept, so frmMain_Paint draws the board again on each
			// repaint.
			Graphics g		=	this.CreateGraphics();
			GameBoard.DrawBoard(g);
			g.Dispose();
		}

		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Dots Game Beta v1.0 Jon Sample\njon@mail.example\nwww.dots.example", "Dots Game", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			nGame++;
			// Copies the live board and player kinds into Configs before saving, so the next Load
			// rebuilds them.
			UpdateConfigs();
			Configs.SaveConfig();
		}
		
		private void ApplyConfigs()
		{
			// The offsets 40 and 50 are fixed rather than taken from Configs.
			GameBoard	=	new cBoard(Configs.BnX, Configs.BnY, 40, 50, Configs.BxSpace, Configs.BySpace, Configs.BDotR);
			GameBoard.LineWidth	=	Configs.BLineW;
			PlayerList	=	new cPlayer[2];
			// A value of 0 means human and any other value means computer.
			if(Configs.Player0 == 0)
				PlayerList[0]	=	new cHumanPlayer("Human Player", 0);
			else
				PlayerList[0]	=	new cCpuPlayer1("Cpu", 0);
			if(Configs.Player1 == 0)
				PlayerList[1]	=	new cHumanPlayer("Human Player", 1);
			else
				PlayerList[1]	=	new cCpuPlayer1("Cpu", 1);
		}

		private void UpdateConfigs()
		{
			Configs.BDotR		=	GameBoard.rDot;
			Configs.BxSpace		=	GameBoard.xSpace;
			Configs.BySpace		=	GameBoard.ySpace;
			Configs.BnX			=	GameBoard.bWidth;
			Configs.BnY			=	GameBoard.bHeight;
			Configs.BLineW		=	GameBoard.LineWidth;
			Configs.Player0		=	PlayerList[0] is cHumanPlayer ? 0 : 1;
			Configs.Player1		=	PlayerList[1] is cHumanPlayer ? 0 : 1;
		}

		private void FixFormSize()
		{
			// With ofWidth 40, bWidth 10 and xSpace 50, Width is 40*2 + 9*50 = 530.
			Width					=	GameBoard.ofWidth*2 + (GameBoard.bWidth-1) * GameBoard.xSpace;
			Height					=	GameBoard.ofHeight*2 + (GameBoard.bHeight-1) * GameBoard.ySpace;
		}

		private void btnOpt_Click(object sender, System.EventArgs e)
		{
			FrmOpt	dlg	=	new FrmOpt(this);
			// Ok discards the running game and builds a new board. A player slot is only replaced
			// when its kind changes.
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				nGame++;
				GameBoard	=	new cBoard((int)dlg.nuddx.Value, 
											(int)dlg.nuddy.Value, 
											40, 
											50, 
											(int)dlg.nudsx.Value, 
											(int)dlg.nudsy.Value, 
											(int)dlg.nuddr.Value);
				GameBoard.LineWidth	=	(int)dlg.nudlw.Value;
				FixFormSize();
				if(dlg.rbBh.Checked)
				{
					if(!(PlayerList[0] is cHumanPlayer))
						PlayerList[0]	=	new cHumanPlayer("Human Player", 0);
				}
				else
				{
					if(PlayerList[0] is cHumanPlayer)
						PlayerList[0]	=	new cCpuPlayer1("Cpu", 0);
				}
				if(dlg.rbRh.Checked)
				{
					if(!(PlayerList[1] is cHumanPlayer))
						PlayerList[1]	=	new cHumanPlayer("Human Player", 1);
				}
				else
				{
					if(PlayerList[1] is cHumanPlayer)
						PlayerList[1]	=	new cCpuPlayer1("Cpu", 1);
				}
				Refresh();
			}
		}
	}
}
