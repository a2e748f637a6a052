/*
 * These xUnit tests drive the dots game's main window through TestForm, which reaches its mouse,
 * paint and button handlers, and check the board, players, scores, options, saved settings and
 * drawing. Modal windows are answered by WithModal, which polls Application.OpenForms on a 50 ms
 * WinForms timer while the action that blocks on the window runs. A 5 s watchdog in each test
 * closes a modal found on two ticks in a row, and Dispose then fails that test. Tests run one at a
 * time and share the Config.xml file in the working directory, which the constructor and Dispose
 * delete.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PointGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PointGame.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own watchdog, and the
    /// constructor and Dispose bracket that single test.
    /// </summary>
    public class GameTests : IDisposable
    {
        // Closes a modal window that stays open for two ticks, so that a broken job fails its test
        // instead of stopping the run.
        readonly Timer watchdog = new Timer { Interval = 5000 };
        /// <summary>
        /// The modal found at the previous tick; a window is closed only when the same one is still
        /// open one tick later, so a new window gets between 5 and 10 s.
        /// </summary>
        Form seen;
        /// <summary>
        /// Caption of a window the watchdog had to close; anything but null fails the test in
        /// Dispose.
        /// </summary>
        string stray;

        public GameTests()
        {
            // Removes settings that an earlier test saved on closing, so Start reads the defaults
            // unless the test writes the file itself.
            File.Delete("Config.xml");
            watchdog.Tick += delegate
            {
                Form f = OpenModal();
                if (f == null) return;
                if (f != seen) { seen = f; return; }
                stray = f.Text;
                f.Close();
            };
            // A WinForms timer ticks only while messages are pumped on this thread, such as inside
            // a modal window's loop.
            watchdog.Start();
        }

        public void Dispose()
        {
            watchdog.Dispose();
            // Copies the collection first, because disposing a form takes it out of the collection
            // being walked.
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) f.Dispose();
            File.Delete("Config.xml");
            // Asserted last, so a failure here still leaves no open forms or config file behind.
            Assert.True(stray == null, "a window was left open: " + stray);
        }

        [Fact]
        public void StartShowsTheDefaultBoardAndPlayers()
        {
            var form = Start();
            // Spacing 60 by 60 px, 10 by 6 dots, dot radius 6 and line width 2.
            Assert.Equal(new[] { 60, 60, 10, 6, 6, 2 }, Numbers(form.GameBoard));
            Assert.IsType<cHumanPlayer>(form.PlayerList[0]);
            Assert.IsType<cCpuPlayer1>(form.PlayerList[1]);
            Assert.Equal("0", form.Label("lblscrB"));
            Assert.Equal("0", form.Label("lblscrR"));
        }

        [Fact]
        public void AboutShowsTheDotsGameMessage()
        {
            var form = Start();
            string[] message = Message(() => form.Press("btnAbout"));
            Assert.Equal("Dots Game", message[0]);
            Assert.StartsWith("Dots Game Beta v1.0", message[1]);
        }

        [Fact]
        public void AClickBesideALineDrawsItForTheHumanToMove()
        {
            var form = Start();
            NewGameWithHumanFirst(form);
            form.ClickLine(TL);
            // TL is drawn first and in colour 0, the human Blue's colour.
            Assert.True(Same((lVector)form.GameBoard.vList[0], TL));
            Assert.Equal(0, Colour(form, 0));
            // The computer answered; the same line again adds nothing and the computer does not move.
            int count = form.GameBoard.vList.Count;
            // The human's line plus the computer's answer.
            Assert.Equal(2, count);
            form.ClickLine(TL);
            Assert.Equal(count, form.GameBoard.vList.Count);
            // 55 px right of the top-right dot the two nearest dots are off the grid.
            Point topRight = form.GameBoard.GetPointPos(9, 0);
            // topRight is dot (9,0), the last column of the default grid of 10 dots across.
            form.ClickAt(topRight.X + 55, topRight.Y);
            Assert.Equal(count, form.GameBoard.vList.Count);
        }

        [Fact]
        public void NewGameClearsTheGameAndLetsEitherSideStart()
        {
            var form = Start();
            LetTheComputerCloseTheLeftBox(form);
            bool humanFirst = false, cpuFirst = false;
            // Up to 30 new games are tried until each side has opened at least once; the final
            // assert fails if either side never did.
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
                // The human takes TL, or BL when the computer already has TL, and that line must
                // be second and Blue.
                form.ClickLine(Same((lVector)form.GameBoard.vList[0], TL) ? BL : TL);
                Assert.Equal(0, Colour(form, 1));
            }
            Assert.True(humanFirst && cpuFirst);
        }

        // With the computer on both sides one press plays a whole game; a New Game, an Options Ok
        // or closing in the middle of it ends that game, and only a new game's end is shown.
        [Theory]
        [InlineData("btnNewGame", 1)]
        [InlineData("btnOpt", 0)]
        [InlineData("close", 0)]
        public void NewGameOptionsOrClosingStopTheComputersGameUnderWay(string step, int gameOvers)
        {
            var form = Start();
            // Both sides are the computer, so one New Game press plays the game out.
            SetOptions(form, Small, false, false);
            int shown = 0;
            var boxes = new Timer { Interval = 50 };
            // Counts and closes every modal except the Options dialog, such as the game's end
            // message.
            boxes.Tick += delegate { Form f = OpenModal(); if (f == null || f is FrmOpt) return; shown++; f.Close(); };
            var midGame = new Timer { Interval = 400 };
            // Runs once, 400 ms into the computers' game, and performs the step under test.
            midGame.Tick += delegate
            {
                midGame.Stop();
                // Options Ok with unchanged numbers still replaces the board and players.
                if (step == "btnOpt") SetOptions(form, Small, false, false);
                else if (step == "btnNewGame") form.Press(step);
                else form.Close();
            };
            boxes.Start();
            midGame.Start();
            try { form.Press("btnNewGame"); }
            finally { boxes.Dispose(); }
            Assert.Equal(gameOvers, shown);
            // The board built by Options Ok must hold no lines of the stopped game.
            if (step == "btnOpt") Assert.Empty(form.GameBoard.vList);
        }

        [Fact]
        public void TheComputerTakesABoxAndOtherwiseGivesNoneAway()
        {
            // The computer plays colour 1, as the assert below checks on every move.
            ICpuPlayer cpu = new cCpuPlayer1("Cpu", 1);
            var board = new cBoard(3, 2);
            // The left box has TL, BL and L, so M is its fourth side.
            Draw(board, 0, TL, BL, L);
            Assert.True(Same(cpu.Play(board), M));
            board.Clear();
            // The left box has two sides: L and M would give it a third, while TR, BR and R are safe.
            Draw(board, 0, TL, BL);
            // Ten tries, as the computer may choose a different safe line each time.
            for (int i = 0; i < 10; i++)
            {
                lVector move = cpu.Play(board);
                Assert.True(Same(move, TR) || Same(move, BR) || Same(move, R));
                Assert.Equal(1, move.lValue);
            }
            // A board of 3 by 2 dots has 2 × 2 horizontal and 3 vertical lines; with all 7 drawn
            // there is no move and Play returns null.
            Draw(board, 0, L, M, TR, BR, R);
            Assert.Null(cpu.Play(board));
        }

        [Fact]
        public void TheComputerMovesAgainAfterClosingABox()
        {
            var form = Start();
            LetTheComputerCloseTheLeftBox(form);
            // The computer closed the left box with M, then drew one more line.
            var lines = form.GameBoard.vList;
            // TL and BL added directly, the human's L, the computer's closing M, and its extra
            // line.
            Assert.Equal(5, lines.Count);
            Assert.True(Same((lVector)lines[3], M));
            Assert.Equal(new[] { 1, 1 }, new[] { Colour(form, 3), Colour(form, 4) });
            Assert.Equal("1", form.Label("lblscrR"));
        }

        [Fact]
        public void ALineThatClosesABoxScoresAndKeepsTheTurn()
        {
            var form = Start();
            SetOptions(form, Small, true, true);
            form.Press("btnNewGame");
            form.ClickLine(TL);
            // Either side may open, so a is read from the first line and b is the other colour.
            int a = Colour(form, 0), b = 1 - a;
            form.ClickLine(BL);
            form.ClickLine(BL); // already drawn: refused, and a keeps the turn
            Assert.Equal(2, form.GameBoard.vList.Count);
            // a draws L, b closes the left box with M and, keeping the turn, draws TR as well.
            form.ClickLine(L);
            form.ClickLine(M);  // b closes the left box
            form.ClickLine(TR);
            Assert.Equal(new[] { a, b, a, b, b }, new[] { Colour(form, 0), Colour(form, 1), Colour(form, 2), Colour(form, 3), Colour(form, 4) });
            sVector box = (sVector)Assert.Single(form.GameBoard.sList);
            // The box is at dot (0,0) and in the colour of b, who closed it.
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
            SetOptions(form, Small, true, true);
            form.Press("btnNewGame");
            form.ClickLine(TL);
            int[][] rest;
            // Draw: TL a, TR b, BL a, M b, then a closes the left box with L and draws BR, and b
            // closes the right box with R: one box each.
            if (result == "Draw") rest = new[] { TR, BL, M, L, BR, R };
            else if ((Colour(form, 0) == 0) == (result == "Blue Win")) rest = new[] { TR, BL, BR, L, R, M }; // the first mover takes both
            else rest = new[] { TR, BL, BR, M, L, R }; // the second mover takes both
            for (int i = 0; i < rest.Length - 1; i++) form.ClickLine(rest[i]);
            // Only the last line's click is wrapped, so the game-over message must come from that
            // click.
            Assert.Equal(new[] { "Game Over", result }, Message(() => form.ClickLine(rest[rest.Length - 1])));
        }

        [Fact]
        public void OptionsOkReplacesTheBoardAndPlayersThatTheDialogThenShows()
        {
            var form = Start();
            cBoard before = form.GameBoard;
            SetOptions(form, Chosen, false, true);
            Assert.NotSame(before, form.GameBoard);
            Assert.Equal(Chosen, Numbers(form.GameBoard));
            Assert.IsType<cCpuPlayer1>(form.PlayerList[0]);
            Assert.IsType<cHumanPlayer>(form.PlayerList[1]);
            // Width is 40 px on each side plus 6 gaps of 70 px between 7 dots, 500; height is 50
            // px on each side plus 2 gaps of 40 px between 3 dots, 180.
            Assert.Equal(new[] { 40 * 2 + 6 * 70, 50 * 2 + 2 * 40 }, new[] { form.Width, form.Height });
            WithModal(() => form.Press("btnOpt"), f =>
            {
                var dlg = (FrmOpt)f;
                Assert.Equal(Chosen, Numbers(dlg));
                // Blue computer and Red human, as set above.
                Assert.Equal(new[] { false, true, true, false }, new[] { dlg.rbBh.Checked, dlg.rbBc.Checked, dlg.rbRh.Checked, dlg.rbRc.Checked });
                dlg.CancelButton.PerformClick();
            });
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
                // Changes a number and both player choices before asking for the defaults.
                dlg.nuddx.Value = 3; dlg.rbBc.Checked = true; dlg.rbRh.Checked = true;
                ((Button)dlg.Controls["btnDefaults"]).PerformClick();
                // Defaults resets the numbers to 50, 50, 10, 6, 6 and 2 and leaves the player
                // buttons as they were.
                Assert.Equal(new[] { 50, 50, 10, 6, 6, 2 }, Numbers(dlg));
                Assert.True(dlg.rbBc.Checked && dlg.rbRh.Checked);
                dlg.CancelButton.PerformClick();
            });
            Assert.Same(before, form.GameBoard);
            // The clone is shallow, so this checks the player list still holds the entries it held
            // before Cancel.
            Assert.Equal(players, form.PlayerList);
        }

        [Fact]
        public void ClosingSavesTheSettingsThatTheNextStartReads()
        {
            var form = Start();
            SetOptions(form, Chosen, false, true);
            // Closing writes Config.xml, which the next form reads at start.
            form.Close();
            Assert.True(File.Exists("Config.xml"));
            var next = Start();
            Assert.Equal(Chosen, Numbers(next.GameBoard));
            Assert.IsType<cCpuPlayer1>(next.PlayerList[0]);
            Assert.IsType<cHumanPlayer>(next.PlayerList[1]);
        }

        [Fact]
        public void AnUnreadableConfigGivesTheDefaults()
        {
            // Not XML, so reading fails and the defaults are used.
            File.WriteAllText("Config.xml", "not a config");
            var form = Start();
            Assert.Equal(new[] { 60, 60, 10, 6, 6, 2 }, Numbers(form.GameBoard));
            Assert.IsType<cHumanPlayer>(form.PlayerList[0]);
            Assert.IsType<cCpuPlayer1>(form.PlayerList[1]);
        }

        [Fact]
        public void PaintDrawsBoxesDotsAndLinesInTheirColours()
        {
            var form = Start();
            SetOptions(form, Small, true, true);
            cBoard board = form.GameBoard;
            // Blue's four lines make the left box and Red's three with the shared M make the right
            // box; R is added last.
            Draw(board, 0, TL, L, BL, M);
            Draw(board, 1, TR, BR, R);
            using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp)) form.PaintTo(g);
                Func<int, int, int, int, Color> at = (x, y, dx, dy) => { Point p = board.GetPointPos(x, y); return bmp.GetPixel(p.X + dx, p.Y + dy); };
                // 2 px up and left of dot (0,0) lies outside every box and line, so the background
                // shows.
                Assert.Equal(Color.Black.ToArgb(), at(0, 0, -2, -2).ToArgb()); // beside the lines
                // 20 px inside each box shows its owner's fill.
                Assert.Equal(Color.DeepSkyBlue.ToArgb(), at(0, 0, 20, 20).ToArgb());
                Assert.Equal(Color.Pink.ToArgb(), at(1, 0, 20, 20).ToArgb());
                // 30 px right of a dot is the middle of its top line, half of the 60 px spacing.
                Assert.Equal(Color.Blue.ToArgb(), at(0, 0, 30, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), at(1, 0, 30, 0).ToArgb());
                // The last line added is drawn in DarkRed instead of Red.
                Assert.Equal(Color.DarkRed.ToArgb(), at(2, 0, 0, 30).ToArgb()); // the last line
            }
        }

        // --- helpers ---

        // The lines of a board of 3 by 2 dots: top, bottom, left, middle and right.
        static readonly int[] TL = { 0, 0, 1, 0 }, TR = { 1, 0, 2, 0 }, BL = { 0, 1, 1, 1 }, BR = { 1, 1, 2, 1 },
                              L = { 0, 0, 0, 1 }, M = { 1, 0, 1, 1 }, R = { 2, 0, 2, 1 };

        // Dot spacing x and y, dot counts x and y, dot radius and line width, as the Options dialog lists them.
        static readonly int[] Small = { 60, 60, 3, 2, 6, 2 }, Chosen = { 70, 40, 7, 3, 8, 5 };

        /// <summary>
        /// Same order as Small, Chosen and the dialog's fields.
        /// </summary>
        static int[] Numbers(cBoard b) { return new[] { b.xSpace, b.ySpace, b.bWidth, b.bHeight, b.rDot, b.LineWidth }; }
        /// <summary>
        /// NumericUpDown values are decimal and are cast to int.
        /// </summary>
        static int[] Numbers(FrmOpt d) { return new[] { d.nudsx, d.nudsy, d.nuddx, d.nuddy, d.nuddr, d.nudlw }.Select(n => (int)n.Value).ToArray(); }

        /// <summary>
        /// A line array holds x1, y1, x2, y2 in dot coordinates.
        /// </summary>
        static lVector Line(int[] l, int colour) { return new lVector(new lPoint(l[0], l[1]), new lPoint(l[2], l[3]), colour); }
        static void Draw(cBoard board, int colour, params int[][] lines) { foreach (int[] l in lines) board.AddVector(Line(l, colour)); }
        static bool Same(lVector v, int[] l) { return lVector.Equals(v, Line(l, 0)); }
        /// <summary>
        /// lValue is the colour of the i-th line in drawing order: 0 for Blue, 1 for Red.
        /// </summary>
        static int Colour(TestForm form, int i) { return ((lVector)form.GameBoard.vList[i]).lValue; }

        static void NewGameWithHumanFirst(TestForm form)
        {
            // Stops at the first new game the computer did not open, giving up after 30.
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
            // A 3 by 2 board with Blue human and Red computer.
            SetOptions(form, Small, true, false);
            NewGameWithHumanFirst(form);
            // TL and BL go straight onto the board, using no turn, so the human's L gives the left
            // box its third side.
            Draw(form.GameBoard, 0, TL, BL);
            form.ClickLine(L);
        }

        static void SetOptions(TestForm form, int[] numbers, bool blueHuman, bool redHuman)
        {
            WithModal(() => form.Press("btnOpt"), f =>
            {
                var dlg = (FrmOpt)f;
                var fields = new[] { dlg.nudsx, dlg.nudsy, dlg.nuddx, dlg.nuddy, dlg.nuddr, dlg.nudlw };
                for (int i = 0; i < fields.Length; i++) fields[i].Value = numbers[i];
                (blueHuman ? dlg.rbBh : dlg.rbBc).Checked = true;
                (redHuman ? dlg.rbRh : dlg.rbRc).Checked = true;
                dlg.AcceptButton.PerformClick();
            });
        }

        static TestForm Start()
        {
            Application.EnableVisualStyles();
            var form = new TestForm();
            // Show is not modal and returns at once, so the test can drive the form.
            form.Show();
            return form;
        }

        /// <summary>
        /// A form shown with ShowDialog reports Modal, and under Mono a message box is such a form.
        /// </summary>
        static Form OpenModal() { return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal); }

        // Runs action and hands the first modal window that it opens to answer, which closes it.
        static void WithModal(Action action, Action<Form> answer)
        {
            // An exception thrown in a tick inside the modal loop would not reach the test, so it
            // is kept and rethrown after action returns.
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form f = OpenModal();
                if (f == null) return;
                // Stopped before answering, so a later tick cannot answer the same window again.
                timer.Stop();
                try { answer(f); }
                catch (Exception e) { error = e; f.Close(); }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            if (error != null) throw new Exception("in the modal window", error);
        }

        // The caption and the text of the message box that action shows (Mono keeps the text in msgbox_text).
        static string[] Message(Action action)
        {
            string[] message = null;
            WithModal(action, box =>
            {
                message = new[] { box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) };
                box.Close();
            });
            // Null here means action opened no modal window.
            Assert.NotNull(message);
            return message;
        }
    }

    // frmMain as Main builds it, with its mouse and paint handlers and its controls within the tests' reach.
    public class TestForm : frmMain
    {
        /// <summary>
        /// Calls the mouse handler directly with a left click at client coordinates x, y.
        /// </summary>
        public void ClickAt(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        // Clicks 2 px below and right of the middle of the line between two dots.
        public void ClickLine(int[] l)
        {
            Point a = GameBoard.GetPointPos(l[0], l[1]), b = GameBoard.GetPointPos(l[2], l[3]);
            // Integer midpoint of the two dots' positions, moved 2 px down and right.
            ClickAt((a.X + b.X) / 2 + 2, (a.Y + b.Y) / 2 + 2);
        }
        public void PaintTo(Graphics g) { OnPaint(new PaintEventArgs(g, ClientRectangle)); }
        /// <summary>
        /// Controls[name] finds the button by its Name.
        /// </summary>
        public void Press(string button) { ((Button)Controls[button]).PerformClick(); }
        public string Label(string name) { return Controls[name].Text; }
    }
}
