/*
 * An options dialog for the dots game that copies the owner's board settings and player kinds into
 * its controls when it loads. The user can edit them or reset the numeric ones to fixed defaults.
 * The numeric and radio controls are public, so their values can be read from outside the form. Ok
 * and Cancel close it through their DialogResult values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PointGame
{
	public class FrmOpt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.NumericUpDown nudsx;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		public System.Windows.Forms.NumericUpDown nuddx;
		public System.Windows.Forms.NumericUpDown nuddy;
		private System.Windows.Forms.Label label7;
		public System.Windows.Forms.NumericUpDown nuddr;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnDefaults;
		public System.Windows.Forms.NumericUpDown nudsy;
		public System.Windows.Forms.NumericUpDown nudlw;
		private System.Windows.Forms.Label label9;
		public System.Windows.Forms.RadioButton rbBh;
		public System.Windows.Forms.RadioButton rbBc;
		public System.Windows.Forms.RadioButton rbRh;
		public System.Windows.Forms.RadioButton rbRc;
		private System.Windows.Forms.GroupBox gbBlue;
		private System.Windows.Forms.GroupBox gbRed;
		/// <summary>
		/// Set in the constructor and read in FrmOpt_Load, so it must not be null.
		/// </summary>
		private frmMain frmOwner;

		private System.ComponentModel.Container components = null;

		public FrmOpt(frmMain oform)
		{
			frmOwner=oform;
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.nudsx = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.nuddx = new System.Windows.Forms.NumericUpDown();
			this.nuddy = new System.Windows.Forms.NumericUpDown();
			this.nudsy = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.nuddr = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.nudlw = new System.Windows.Forms.NumericUpDown();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnDefaults = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.rbBh = new System.Windows.Forms.RadioButton();
			this.rbBc = new System.Windows.Forms.RadioButton();
			this.rbRh = new System.Windows.Forms.RadioButton();
			this.rbRc = new System.Windows.Forms.RadioButton();
			this.gbBlue = new System.Windows.Forms.GroupBox();
			this.gbRed = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.nudsx)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nuddx)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nuddy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudsy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nuddr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudlw)).BeginInit();
			this.gbBlue.SuspendLayout();
			this.gbRed.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Width";
			// 
			// nudsx
			// 
			this.nudsx.Location = new System.Drawing.Point(72, 112);
			this.nudsx.Minimum = new System.Decimal(new int[] {
																  10,
																  0,
																  0,
																  0});
			this.nudsx.Name = "nudsx";
			this.nudsx.Size = new System.Drawing.Size(48, 20);
			this.nudsx.TabIndex = 1;
			this.nudsx.Value = new System.Decimal(new int[] {
																60,
																0,
																0,
																0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 136);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Height";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(160, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Space  Between Dots in Pixel";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 176);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(152, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "Number of Dots";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 224);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "Height";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 200);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 16);
			this.label6.TabIndex = 6;
			this.label6.Text = "Width";
			// 
			// nuddx
			// 
			this.nuddx.Location = new System.Drawing.Point(72, 200);
			this.nuddx.Minimum = new System.Decimal(new int[] {
																  2,
																  0,
																  0,
																  0});
			this.nuddx.Name = "nuddx";
			this.nuddx.Size = new System.Drawing.Size(48, 20);
			this.nuddx.TabIndex = 7;
			this.nuddx.Value = new System.Decimal(new int[] {
																10,
																0,
																0,
																0});
			// 
			// nuddy
			// 
			this.nuddy.Location = new System.Drawing.Point(72, 224);
			this.nuddy.Minimum = new System.Decimal(new int[] {
																  2,
																  0,
																  0,
																  0});
			this.nuddy.Name = "nuddy";
			this.nuddy.Size = new System.Drawing.Size(48, 20);
			this.nuddy.TabIndex = 9;
			this.nuddy.Value = new System.Decimal(new int[] {
																6,
																0,
																0,
																0});
			// 
			// nudsy
			// 
			this.nudsy.Location = new System.Drawing.Point(72, 136);
			this.nudsy.Minimum = new System.Decimal(new int[] {
																  10,
																  0,
																  0,
																  0});
			this.nudsy.Name = "nudsy";
			this.nudsy.Size = new System.Drawing.Size(48, 20);
			this.nudsy.TabIndex = 3;
			this.nudsy.Value = new System.Decimal(new int[] {
																60,
																0,
																0,
																0});
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(176, 88);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 16);
			this.label7.TabIndex = 10;
			this.label7.Text = "Dots Radius in Pixel";
			// 
			// nuddr
			// 
			this.nuddr.Location = new System.Drawing.Point(192, 112);
			this.nuddr.Maximum = new System.Decimal(new int[] {
																  10,
																  0,
																  0,
																  0});
			this.nuddr.Minimum = new System.Decimal(new int[] {
																  2,
																  0,
																  0,
																  0});
			this.nuddr.Name = "nuddr";
			this.nuddr.Size = new System.Drawing.Size(56, 20);
			this.nuddr.TabIndex = 11;
			this.nuddr.Value = new System.Decimal(new int[] {
																6,
																0,
																0,
																0});
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(176, 176);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(136, 16);
			this.label8.TabIndex = 12;
			this.label8.Text = "Line Width in Pixel";
			// 
			// nudlw
			// 
			this.nudlw.Location = new System.Drawing.Point(192, 200);
			this.nudlw.Maximum = new System.Decimal(new int[] {
																  10,
																  0,
																  0,
																  0});
			this.nudlw.Minimum = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.nudlw.Name = "nudlw";
			this.nudlw.Size = new System.Drawing.Size(56, 20);
			this.nudlw.TabIndex = 13;
			this.nudlw.Value = new System.Decimal(new int[] {
																6,
																0,
																0,
																0});
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(40, 256);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(64, 24);
			this.btnOk.TabIndex = 14;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(112, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 24);
			this.btnCancel.TabIndex = 15;
			this.btnCancel.Text = "Cancel";
			// 
			// btnDefaults
			// 
			this.btnDefaults.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnDefaults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDefaults.Location = new System.Drawing.Point(184, 256);
			this.btnDefaults.Name = "btnDefaults";
			this.btnDefaults.Size = new System.Drawing.Size(64, 24);
			this.btnDefaults.TabIndex = 16;
			this.btnDefaults.Text = "Defaults";
			this.btnDefaults.Click += new System.EventHandler(this.btnDefaults_Click);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 8);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 16);
			this.label9.TabIndex = 17;
			this.label9.Text = "Players:";
			// 
			// rbBh
			// 
			this.rbBh.Checked = true;
			this.rbBh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbBh.Location = new System.Drawing.Point(8, 16);
			this.rbBh.Name = "rbBh";
			this.rbBh.Size = new System.Drawing.Size(56, 16);
			this.rbBh.TabIndex = 19;
			this.rbBh.TabStop = true;
			this.rbBh.Text = "Human";
			this.rbBh.CheckedChanged += new System.EventHandler(this.rbBh_CheckedChanged);
			// 
			// rbBc
			// 
			this.rbBc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbBc.Location = new System.Drawing.Point(8, 32);
			this.rbBc.Name = "rbBc";
			this.rbBc.Size = new System.Drawing.Size(40, 16);
			this.rbBc.TabIndex = 20;
			this.rbBc.Text = "Cpu";
			this.rbBc.CheckedChanged += new System.EventHandler(this.rbBc_CheckedChanged);
			// 
			// rbRh
			// 
			this.rbRh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbRh.Location = new System.Drawing.Point(8, 16);
			this.rbRh.Name = "rbRh";
			this.rbRh.Size = new System.Drawing.Size(56, 16);
			this.rbRh.TabIndex = 22;
			this.rbRh.Text = "Human";
			this.rbRh.CheckedChanged += new System.EventHandler(this.rbRh_CheckedChanged);
			// 
			// rbRc
			// 
			this.rbRc.Checked = true;
			this.rbRc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbRc.Location = new System.Drawing.Point(8, 32);
			this.rbRc.Name = "rbRc";
			this.rbRc.Size = new System.Drawing.Size(48, 16);
			this.rbRc.TabIndex = 23;
			this.rbRc.TabStop = true;
			this.rbRc.Text = "Cpu";
			this.rbRc.CheckedChanged += new System.EventHandler(this.rbRc_CheckedChanged);
			// 
			// gbBlue
			// 
			this.gbBlue.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.rbBh,
																				 this.rbBc});
			this.gbBlue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbBlue.Location = new System.Drawing.Point(48, 24);
			this.gbBlue.Name = "gbBlue";
			this.gbBlue.Size = new System.Drawing.Size(72, 56);
			this.gbBlue.TabIndex = 24;
			this.gbBlue.TabStop = false;
			this.gbBlue.Text = "Blue";
			// 
			// gbRed
			// 
			this.gbRed.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.rbRh,
																				this.rbRc});
			this.gbRed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbRed.Location = new System.Drawing.Point(176, 24);
			this.gbRed.Name = "gbRed";
			this.gbRed.Size = new System.Drawing.Size(72, 56);
			this.gbRed.TabIndex = 25;
			this.gbRed.TabStop = false;
			this.gbRed.Text = "Red";
			// 
			// FrmOpt
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 286);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbRed,
																		  this.gbBlue,
																		  this.label9,
																		  this.btnDefaults,
																		  this.btnCancel,
																		  this.btnOk,
																		  this.nudlw,
																		  this.label8,
																		  this.nuddr,
																		  this.label7,
																		  this.label5,
																		  this.label6,
																		  this.nuddx,
																		  this.nuddy,
																		  this.label4,
																		  this.label3,
																		  this.label2,
																		  this.label1,
																		  this.nudsx,
																		  this.nudsy});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmOpt";
			this.ShowInTaskbar = false;
			this.Text = "Dots Game Options";
			this.Load += new System.EventHandler(this.FrmOpt_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudsx)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nuddx)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nuddy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudsy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nuddr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudlw)).EndInit();
			this.gbBlue.ResumeLayout(false);
			this.gbRed.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void FrmOpt_Load(object sender, System.EventArgs e)
		{
			// Setting Value outside a control's Minimum or Maximum throws
			// ArgumentOutOfRangeException, so each board value must fit its range, such as 2 to 10
			// for rDot and 10 to 100 for the spacings.
			nudsx.Value=frmOwner.GameBoard.xSpace;
			nudsy.Value=frmOwner.GameBoard.ySpace;
			nuddx.Value=frmOwner.GameBoard.bWidth;
			nuddy.Value=frmOwner.GameBoard.bHeight;
			nuddr.Value=frmOwner.GameBoard.rDot;
			nudlw.Value=frmOwner.GameBoard.LineWidth;
			// Index 0 drives the Blue group and index 1 the Red group. Both buttons of a pair are
			// set explicitly so the group always shows exactly one choice.
			if(frmOwner.PlayerList[0] is cHumanPlayer)
			{
				rbBh.Checked=true;
				rbBc.Checked=false;
			}
			else
			{
				rbBh.Checked=false;
				rbBc.Checked=true;
			}
			if(frmOwner.PlayerList[1] is cHumanPlayer)
			{
				rbRh.Checked=true;
				rbRc.Checked=false;
			}
			else
			{
				rbRh.Checked=false;
				rbRc.Checked=true;
			}
		}

		private void btnDefaults_Click(object sender, System.EventArgs e)
		{
			// Only the six numeric controls are reset; the player radio buttons keep their current
			// state.
			nudsx.Value=new decimal(50);
			nudsy.Value=new decimal(50);
			nuddx.Value=new decimal(10);
			nuddy.Value=new decimal(6);
			nuddr.Value=new decimal(6);
			nudlw.Value=new decimal(2);
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
		
		}

		private void rbRh_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void rbBc_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void rbBh_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void rbRc_CheckedChanged(object sender, System.EventArgs e)
		{
		}
	}
}
