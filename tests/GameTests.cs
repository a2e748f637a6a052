using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PointGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PointGame.Tests
{
    public class GameTests : IDisposable
    {
        // Closes a modal window that stays open for two ticks, so that a broken job fails its test
        // instead of stopping the run.
        readonly Timer watchdog = new Timer { Interval = 5000 };
        Form seen;
        string stray;

        public GameTests()
        {
            File.Delete("Config.xml");
            watchdog.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!f.Modal) continue;
                    if (f != seen) { seen = f; return; }
                    stray = f.Text;
                    f.Close();
                    return;
                }
            };
            watchdog.Start();
        }

        public void Dispose()
        {
            watchdog.Dispose();
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) f.Dispose();
            File.Delete("Config.xml");
            Assert.True(stray == null, "a window was left open: " + stray);
        }

        [Fact]
        public void StartShowsTheDefaultBoardAndPlayers()
        {
            var form = Start();
            Assert.Equal(new[] { 10, 6, 60, 60 }, new[] { form.GameBoard.bWidth, form.GameBoard.bHeight, form.GameBoard.xSpace, form.GameBoard.ySpace });
            Assert.IsType<cHumanPlayer>(form.PlayerList[0]);
            Assert.IsType<cCpuPlayer1>(form.PlayerList[1]);
            Assert.Equal("0", form.Label("lblscrB"));
            Assert.Equal("0", form.Label("lblscrR"));
        }

        [Fact]
        public void AboutShowsTheDotsGameMessage()
        {
            var form = Start();
            Form box = null; string text = null;
            WithModal(() => form.Press("btnAbout"), f => { box = f; text = MessageOf(f); f.Close(); });
            Assert.Equal("Dots Game", box.Text);
            Assert.StartsWith("Dots Game Beta v1.0", text);
        }

        [Fact]
        public void AClickBesideALineDrawsItForTheHumanToMove()
        {
            var form = Start();
            NewGameWithHumanFirst(form);
            form.ClickLine(0, 0, 1, 0);
            lVector drawn = (lVector)form.GameBoard.vList[0];
            Assert.True(drawn.Points[0] == new lPoint(0, 0) || drawn.Points[1] == new lPoint(0, 0));
            Assert.True(drawn.Points[0] == new lPoint(1, 0) || drawn.Points[1] == new lPoint(1, 0));
            Assert.Equal(0, drawn.lValue);
            // The computer answered; the same line again adds nothing and the computer does not move.
            int count = form.GameBoard.vList.Count;
            Assert.Equal(2, count);
            form.ClickLine(0, 0, 1, 0);
            Assert.Equal(count, form.GameBoard.vList.Count);
            // 55 px right of the top-right dot the two nearest dots are off the grid.
            Point topRight = form.GameBoard.GetPointPos(9, 0);
            form.ClickAt(topRight.X + 55, topRight.Y);
            Assert.Equal(count, form.GameBoard.vList.Count);
        }

        [Fact]
        public void NewGameClearsTheGameAndLetsEitherSideStart()
        {
            var form = Start();
            LetTheComputerCloseTheLeftBox(form);
            bool humanFirst = false, cpuFirst = false;
            for (int i = 0; i < 30 && !(humanFirst && cpuFirst); i++)
            {
                form.Press("btnNewGame");
                Assert.Empty(form.GameBoard.sList);
                Assert.Equal("0", form.Label("lblscrB"));
                Assert.Equal("0", form.Label("lblscrR"));
                if (form.GameBoard.vList.Count == 0) { humanFirst = true; continue; }
                // The computer moved at once, once, and the turn is the human's again.
                Assert.Single(form.GameBoard.vList);
                Assert.Equal(1, Colour(form, 0));
                cpuFirst = true;
                ClickFreeLine(form);
                Assert.Equal(0, Colour(form, 1));
            }
            Assert.True(humanFirst && cpuFirst);
        }

        [Fact]
        public void TheComputerTakesABoxAndOtherwiseGivesNoneAway()
        {
            ICpuPlayer cpu = new cCpuPlayer1("Cpu", 1);
            var board = new cBoard(3, 2);
            foreach (int[] l in new[] { TL, BL, L }) board.AddVector(Line(l, 0));
            Assert.True(Same(cpu.Play(board), M));
            board.Clear();
            // The left box has two sides: L and M would give it a third, while TR, BR and R are safe.
            foreach (int[] l in new[] { TL, BL }) board.AddVector(Line(l, 0));
            for (int i = 0; i < 10; i++)
            {
                lVector move = cpu.Play(board);
                Assert.True(Same(move, TR) || Same(move, BR) || Same(move, R));
                Assert.Equal(1, move.lValue);
            }
            foreach (int[] l in new[] { L, M, TR, BR, R }) board.AddVector(Line(l, 0));
            Assert.Null(cpu.Play(board));
        }

        [Fact]
        public void TheComputerMovesAgainAfterClosingABox()
        {
            var form = Start();
            LetTheComputerCloseTheLeftBox(form);
            // The computer closed the left box with M, then drew one more line.
            var lines = form.GameBoard.vList;
            Assert.Equal(5, lines.Count);
            Assert.True(Same((lVector)lines[3], M));
            Assert.Equal(new[] { 1, 1 }, new[] { Colour(form, 3), Colour(form, 4) });
            Assert.Equal("1", form.Label("lblscrR"));
        }

        [Fact]
        public void ALineThatClosesABoxScoresAndKeepsTheTurn()
        {
            var form = Start();
            SetOptions(form, 3, 2, true, true);
            form.Press("btnNewGame");
            form.ClickLine(TL);
            int a = Colour(form, 0), b = 1 - a;
            form.ClickLine(BL);
            form.ClickLine(BL); // already drawn: refused, and a keeps the turn
            Assert.Equal(2, form.GameBoard.vList.Count);
            form.ClickLine(L);
            form.ClickLine(M);  // b closes the left box
            form.ClickLine(TR);
            Assert.Equal(new[] { a, b, a, b, b }, new[] { Colour(form, 0), Colour(form, 1), Colour(form, 2), Colour(form, 3), Colour(form, 4) });
            sVector box = (sVector)Assert.Single(form.GameBoard.sList);
            Assert.Equal(new[] { 0, 0, b }, new[] { box.x, box.y, box.l });
            Assert.Equal("1", form.Label(b == 0 ? "lblscrB" : "lblscrR"));
            Assert.Equal("0", form.Label(b == 0 ? "lblscrR" : "lblscrB"));
        }

        [Theory]
        [InlineData("Blue Win")]
        [InlineData("Red Win")]
        [InlineData("Draw")]
        public void TheLastLineEndsTheGameNamingTheWinner(string result)
        {
            var form = Start();
            SetOptions(form, 3, 2, true, true);
            form.Press("btnNewGame");
            form.ClickLine(TL);
            int[][] rest;
            if (result == "Draw") rest = new[] { TR, BL, M, L, BR, R };
            else if ((Colour(form, 0) == 0) == (result == "Blue Win")) rest = new[] { TR, BL, BR, L, R, M }; // the first mover takes both
            else rest = new[] { TR, BL, BR, M, L, R }; // the second mover takes both
            for (int i = 0; i < rest.Length - 1; i++) form.ClickLine(rest[i]);
            Form box = null; string text = null;
            WithModal(() => form.ClickLine(rest[rest.Length - 1]), f => { box = f; text = MessageOf(f); f.Close(); });
            Assert.Equal("Game Over", box.Text);
            Assert.Equal(result, text);
        }

        [Fact]
        public void OptionsOkReplacesTheBoardAndPlayers()
        {
            var form = Start();
            cBoard before = form.GameBoard;
            WithModal(() => form.Press("btnOpt"), f =>
            {
                var dlg = (FrmOpt)f;
                Assert.Equal(new decimal[] { 60, 60, 10, 6, 6, 2 }, new[] { dlg.nudsx.Value, dlg.nudsy.Value, dlg.nuddx.Value, dlg.nuddy.Value, dlg.nuddr.Value, dlg.nudlw.Value });
                Assert.True(dlg.rbBh.Checked && dlg.rbRc.Checked);
                Assert.False(dlg.rbBc.Checked || dlg.rbRh.Checked);
                dlg.nudsx.Value = 70; dlg.nudsy.Value = 40; dlg.nuddx.Value = 7; dlg.nuddy.Value = 3; dlg.nuddr.Value = 8; dlg.nudlw.Value = 5;
                dlg.rbBc.Checked = true; dlg.rbRh.Checked = true;
                dlg.AcceptButton.PerformClick();
            });
            cBoard b = form.GameBoard;
            Assert.NotSame(before, b);
            Assert.Equal(new[] { 70, 40, 7, 3, 8, 5 }, new[] { b.xSpace, b.ySpace, b.bWidth, b.bHeight, b.rDot, b.LineWidth });
            Assert.IsType<cCpuPlayer1>(form.PlayerList[0]);
            Assert.IsType<cHumanPlayer>(form.PlayerList[1]);
            Assert.Equal(new[] { 40 * 2 + 6 * 70, 50 * 2 + 2 * 40 }, new[] { form.Width, form.Height });
        }

        [Fact]
        public void OptionsCancelKeepsAllAndDefaultsResetOnlyTheNumbers()
        {
            var form = Start();
            cBoard before = form.GameBoard;
            object[] players = (object[])form.PlayerList.Clone();
            WithModal(() => form.Press("btnOpt"), f =>
            {
                var dlg = (FrmOpt)f;
                dlg.nuddx.Value = 3; dlg.rbBc.Checked = true; dlg.rbRh.Checked = true;
                ((Button)dlg.Controls["btnDefaults"]).PerformClick();
                Assert.Equal(new decimal[] { 50, 50, 10, 6, 6, 2 }, new[] { dlg.nudsx.Value, dlg.nudsy.Value, dlg.nuddx.Value, dlg.nuddy.Value, dlg.nuddr.Value, dlg.nudlw.Value });
                Assert.True(dlg.rbBc.Checked && dlg.rbRh.Checked);
                dlg.CancelButton.PerformClick();
            });
            Assert.Same(before, form.GameBoard);
            Assert.Equal(players, form.PlayerList);
        }

        [Fact]
        public void ClosingSavesTheSettingsThatTheNextStartReads()
        {
            var form = Start();
            WithModal(() => form.Press("btnOpt"), f =>
            {
                var dlg = (FrmOpt)f;
                dlg.nudsx.Value = 30; dlg.nudsy.Value = 40; dlg.nuddx.Value = 4; dlg.nuddy.Value = 3; dlg.nuddr.Value = 8; dlg.nudlw.Value = 5;
                dlg.rbBc.Checked = true; dlg.rbRh.Checked = true;
                dlg.AcceptButton.PerformClick();
            });
            form.Close();
            Assert.True(File.Exists("Config.xml"));
            var next = Start();
            cBoard b = next.GameBoard;
            Assert.Equal(new[] { 30, 40, 4, 3, 8, 5 }, new[] { b.xSpace, b.ySpace, b.bWidth, b.bHeight, b.rDot, b.LineWidth });
            Assert.IsType<cCpuPlayer1>(next.PlayerList[0]);
            Assert.IsType<cHumanPlayer>(next.PlayerList[1]);
        }

        [Fact]
        public void AnUnreadableConfigGivesTheDefaults()
        {
            File.WriteAllText("Config.xml", "not a config");
            var form = Start();
            Assert.Equal(new[] { 10, 6, 60, 60, 6, 2 }, new[] { form.GameBoard.bWidth, form.GameBoard.bHeight, form.GameBoard.xSpace, form.GameBoard.ySpace, form.GameBoard.rDot, form.GameBoard.LineWidth });
            Assert.IsType<cHumanPlayer>(form.PlayerList[0]);
            Assert.IsType<cCpuPlayer1>(form.PlayerList[1]);
        }

        [Fact]
        public void PaintDrawsBoxesDotsAndLinesInTheirColours()
        {
            var form = Start();
            SetOptions(form, 3, 2, true, true);
            cBoard board = form.GameBoard;
            foreach (int[] l in new[] { TL, L, BL, M }) board.AddVector(Line(l, 0));
            foreach (int[] l in new[] { TR, BR, R }) board.AddVector(Line(l, 1));
            using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp)) form.PaintTo(g);
                Func<int, int, int, int, Color> at = (x, y, dx, dy) => { Point p = board.GetPointPos(x, y); return bmp.GetPixel(p.X + dx, p.Y + dy); };
                Assert.Equal(Color.Black.ToArgb(), at(0, 0, -2, -2).ToArgb()); // beside the lines
                Assert.Equal(Color.DeepSkyBlue.ToArgb(), at(0, 0, 20, 20).ToArgb());
                Assert.Equal(Color.Pink.ToArgb(), at(1, 0, 20, 20).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), at(0, 0, 30, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), at(1, 0, 30, 0).ToArgb());
                Assert.Equal(Color.DarkRed.ToArgb(), at(2, 0, 0, 30).ToArgb()); // the last line
            }
        }

        // --- helpers ---

        // The lines of a board of 3 by 2 dots: top, bottom, left, middle and right.
        static readonly int[] TL = { 0, 0, 1, 0 }, TR = { 1, 0, 2, 0 }, BL = { 0, 1, 1, 1 }, BR = { 1, 1, 2, 1 },
                              L = { 0, 0, 0, 1 }, M = { 1, 0, 1, 1 }, R = { 2, 0, 2, 1 };

        static lVector Line(int[] l, int colour) { return new lVector(new lPoint(l[0], l[1]), new lPoint(l[2], l[3]), colour); }
        static bool Same(lVector v, int[] l) { return lVector.Equals(v, Line(l, 0)); }
        static int Colour(TestForm form, int i) { return ((lVector)form.GameBoard.vList[i]).lValue; }

        static void NewGameWithHumanFirst(TestForm form)
        {
            for (int i = 0; i < 30; i++)
            {
                form.Press("btnNewGame");
                if (form.GameBoard.vList.Count == 0) return;
            }
            Assert.Fail("the computer always moved first");
        }

        // On a board of 3 by 2 dots with Blue human and Red the computer, Blue gives the left box a third side.
        static void LetTheComputerCloseTheLeftBox(TestForm form)
        {
            SetOptions(form, 3, 2, true, false);
            NewGameWithHumanFirst(form);
            foreach (int[] l in new[] { TL, BL }) form.GameBoard.AddVector(Line(l, 0));
            form.ClickLine(L);
        }

        static void ClickFreeLine(TestForm form)
        {
            for (int x = 0; x < form.GameBoard.bWidth - 1; x++)
            {
                if (form.GameBoard.vList.Contains(Line(new[] { x, 0, x + 1, 0 }, 0))) continue;
                form.ClickLine(x, 0, x + 1, 0);
                return;
            }
        }

        static void SetOptions(TestForm form, int dotsX, int dotsY, bool blueHuman, bool redHuman)
        {
            WithModal(() => form.Press("btnOpt"), f =>
            {
                var dlg = (FrmOpt)f;
                dlg.nuddx.Value = dotsX; dlg.nuddy.Value = dotsY;
                (blueHuman ? dlg.rbBh : dlg.rbBc).Checked = true;
                (redHuman ? dlg.rbRh : dlg.rbRc).Checked = true;
                dlg.AcceptButton.PerformClick();
            });
        }

        static TestForm Start()
        {
            Application.EnableVisualStyles();
            var form = new TestForm();
            form.Show();
            return form;
        }

        // Runs action and hands the first modal window that it opens to answer, which closes it.
        static void WithModal(Action action, Action<Form> answer)
        {
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!f.Modal) continue;
                    timer.Stop();
                    try { answer(f); }
                    catch (Exception e) { error = e; f.Close(); }
                    return;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            if (error != null) throw new Exception("in the modal window", error);
        }

        static string MessageOf(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }
    }

    // frmMain as Main builds it, with its mouse and paint handlers and its controls within the tests' reach.
    public class TestForm : frmMain
    {
        public void ClickAt(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        // Clicks 2 px below and right of the middle of the line between two dots.
        public void ClickLine(int ax, int ay, int bx, int by)
        {
            Point a = GameBoard.GetPointPos(ax, ay), b = GameBoard.GetPointPos(bx, by);
            ClickAt((a.X + b.X) / 2 + 2, (a.Y + b.Y) / 2 + 2);
        }
        public void ClickLine(int[] l) { ClickLine(l[0], l[1], l[2], l[3]); }
        public void PaintTo(Graphics g) { OnPaint(new PaintEventArgs(g, ClientRectangle)); }
        public void Press(string button) { ((Button)Controls[button]).PerformClick(); }
        public string Label(string name) { return Controls[name].Text; }
    }
}
