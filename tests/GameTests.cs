/*
 * Drives the game through its real window on an X11 display. A shared fixture starts Main once;
 * helpers type and press keys with xdotool, poll the program's fields and read pixels from the
 * screen bitmap. Tests that play a round lose it and go back to the menu, so the next test again
 * finds the panel waiting. Other tests set game fields directly and call its check functions, and
 * one runs a separate copy of the program to see that closing its window ends the process.
 */
using Game = shipinsea.shipinsea;
using Impl = GraphABC_implementation______.GraphABC_implementation______;

namespace tests
{
  /// <summary>
  /// Starts the game once through its Main, on a thread that becomes the program's MainThread.
  /// Every test leaves it waiting at the menu.
  /// </summary>
  public class Started : System.IDisposable
  {
    public System.Drawing.Size StartSize;
    
    public Started()
    {
      // A background thread does not keep the test host alive, even when the game's thread stays
      // suspended at the end.
      new System.Threading.Thread(Game.Main) { IsBackground = true }.Start();
      GameTests.WaitFor(GameTests.Waiting);
      // Taken before any round starts, because choosing a difficulty resizes the control, to 700
      // by 500 for difficulty 2.
      StartSize = Impl.GraphControl.Size;
    }
    
    public void Dispose()
    {
      // ExitThread has to run on the form's own thread, so it is marshalled there to end that
      // thread's message loop.
      Impl._MainForm.Invoke(new System.Windows.Forms.MethodInvoker(System.Windows.Forms.Application.ExitThread));
    }
  }

  public class GameTests : Xunit.IClassFixture<Started>
  {
    private readonly Started started;
    
    public GameTests(Started started)
    {
      this.started = started;
    }
    
    internal static void WaitFor(System.Func<System.Boolean> condition)
    {
      // Polls every 20 ms for up to 15 seconds; a timeout fails the assertion, and that throws out
      // of the test.
      System.DateTime end = System.DateTime.Now.AddSeconds(15);
      while (!condition())
      {
        Xunit.Assert.True(System.DateTime.Now < end, "timed out");
        System.Threading.Thread.Sleep(20);
      }
    }
    
    /// <summary>
    /// The panel is up and the program's thread is suspended until a line comes.
    /// </summary>
    internal static System.Boolean Waiting()
    {
      // IOPanel is null until the form has been built, so the first check keeps the fixture's
      // early polls from throwing.
      return (Impl.IOPanel != null) && Impl.IOPanel.Visible && ((Impl.MainThread.ThreadState & System.Threading.ThreadState.Suspended) != 0);
    }
    
    private static System.Boolean RoundRunning()
    {
      return !Impl.IOPanel.Visible && (GraphABC.GraphABC.OnKeyDown != null) && (Game.GameOver == 0);
    }
    
    private static System.String Xdotool(System.String args)
    {
      System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("xdotool", args);
      info.UseShellExecute = false;
      info.RedirectStandardOutput = true;
      // Standard output is read to the end before waiting, so a full pipe cannot block the child.
      using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(info))
      {
        System.String output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
      }
    }
    
    private static void PressEnter()
    {
      Xdotool("key Return");
    }
    
    /// <summary>
    /// Types text into the panel, submits it with press and waits until the panel hides for it.
    /// </summary>
    private static void Submit(System.String text, System.Action press)
    {
      using (System.Threading.ManualResetEvent hidden = new System.Threading.ManualResetEvent(false))
      {
        // Subscribes before typing, so a hide that follows the key press at once is not missed.
        System.EventHandler onChange = (sender, e) => { if (!Impl.IOPanel.Visible) hidden.Set(); };
        Impl.IOPanel.VisibleChanged += onChange;
        // The focus is moved to the window first, so the typed keys and Enter go to the game
        // rather than to another window.
        Xdotool("search --name GraphABC.NET windowfocus");
        if (text != "") Xdotool("type " + text);
        // Pressing only after the box holds the whole text keeps Enter from arriving before the
        // typed characters.
        WaitFor(() => Impl.InputBox.Text == text);
        press();
        Xunit.Assert.True(hidden.WaitOne(15000));
        Impl.IOPanel.VisibleChanged -= onChange;
      }
    }
    
    private static System.Boolean Dark(System.Int32 x0, System.Int32 y0, System.Int32 x1, System.Int32 y1)
    {
      // Scans the half-open rectangle x0 to x1-1 by y0 to y1-1 and stops at the first pixel darker
      // than half brightness.
      for (System.Int32 y = y0; y < y1; y++)
        for (System.Int32 x = x0; x < x1; x++)
          if (Impl.ScreenBitmap.GetPixel(x, y).GetBrightness() < 0.5) return true;
      return false;
    }
    
    private static void AssertMenu()
    {
      // GetPixel reads ScreenBitmap while this lock is held, so code that locks the same object
      // cannot use the bitmap meanwhile.
      lock (Impl.GraphControl)
      {
        // Four text rows, starting at y 150, 170, 190 and 210, must each have a dark pixel between
        // x 5 and 299; above row 150 and in the five-pixel left margin everything must be light.
        foreach (System.Int32 y in new System.Int32[] { 150, 170, 190, 210 }) Xunit.Assert.True(Dark(5, y, 300, y + 20), "no menu line at y " + y);
        Xunit.Assert.False(Dark(0, 0, 640, 150));
        Xunit.Assert.False(Dark(0, 150, 5, 240));
      }
    }
    
    /// <summary>
    /// Loses the round, checks the loss, and goes back to the menu with Enter.
    /// </summary>
    private static void EndRound()
    {
      // A negative ShipHP ends the round, and the test then expects GameOver to hold 7.
      Game.ShipHP = -1;
      WaitFor(Waiting);
      Xunit.Assert.Equal(7, Game.GameOver);
      // After a loss an empty line is enough to leave the end screen; the panel hides and then
      // comes back for the menu.
      Submit("", PressEnter);
      WaitFor(Waiting);
      AssertMenu();
    }
    
    [Xunit.Fact]
    public void StartShowsTheMenuInTheWindow()
    {
      Xunit.Assert.Equal("GraphABC.NET", Impl._MainForm.Text);
      Xunit.Assert.Equal(new System.Drawing.Size(640, 480), started.StartSize);
      AssertMenu();
    }
    
    [Xunit.Fact]
    public void EnterInThePanelChoosesTheDifficulty()
    {
      Submit("2", PressEnter);
      WaitFor(RoundRunning);
      Xunit.Assert.Equal(2, Game.bombDY);
      Xunit.Assert.Equal(25, Game.blastSL);
      Xunit.Assert.Equal(new System.Drawing.Size(700, 500), Impl.GraphControl.Size);
      EndRound();
    }
    
    [Xunit.Fact]
    public void TheButtonChoosesTheDifficulty()
    {
      // PerformClick must run on the control's thread, so it goes through Invoke; the test thread
      // cannot click directly.
      Submit("3", () => Impl.GraphControl.Invoke(new System.Windows.Forms.MethodInvoker(Impl.EnterButton.PerformClick)));
      WaitFor(RoundRunning);
      Xunit.Assert.Equal(1, Game.bombDY);
      Xunit.Assert.Equal(15, Game.blastSL);
      EndRound();
    }
    
    [Xunit.Fact]
    public void AnEmptyLineLeavesThePanelWaiting()
    {
      System.Int32 difficulty = Game.Difficulty;
      Submit("", PressEnter);
      WaitFor(Waiting);
      // An empty line is not taken as a choice, so the stored difficulty stays unchanged and the
      // menu keeps waiting.
      Xunit.Assert.Equal(difficulty, Game.Difficulty);
    }
    
    [Xunit.Fact]
    public void KeysReachTheGameAndALossEndsTheRound()
    {
      Submit("1", PressEnter);
      WaitFor(RoundRunning);
      // The saucer holds its fire, so the round lasts until the test ends it.
      Game.blastSL = System.Int32.MaxValue;
      Game.blastY = 80;
      System.Collections.Generic.List<System.Int32> codes = new System.Collections.Generic.List<System.Int32>();
      GraphABC.KeyDownHandler down = GraphABC.GraphABC.OnKeyDown;
      GraphABC.KeyUpHandler up = GraphABC.GraphABC.OnKeyUp;
      // Each wrapper records a key-down as its code and a key-up as the negated code, then
      // forwards to the game's own handler.
      GraphABC.GraphABC.OnKeyDown = key => { codes.Add(key); down(key); };
      GraphABC.GraphABC.OnKeyUp = key => { codes.Add(-key); up(key); };
      Xdotool("key Left Right space");
      WaitFor(() => codes.Count == 6);
      // xdotool presses and releases each key in turn; 37, 39 and 32 are the Keys codes for Left,
      // Right and Space.
      Xunit.Assert.Equal(new System.Int32[] { 37, -37, 39, -39, 32, -32 }, codes);
      EndRound();
    }
    
    [Xunit.Fact]
    public void ReadingTakesANumberTheRestOfItsLineAStringAndAChar()
    {
      PABCSystem.IOSystem io = PABCSystem.PABCSystem.CurrentIOSystem;
      System.String nl = System.Environment.NewLine;
      System.Int32 n = 0;
      System.String s = null;
      System.Char c = ' ';
      // The buffer already holds text, so WaitForLine neither shows the panel nor suspends
      // anything while this test thread reads.
      Impl.readbuffer = nl + " 12 ab" + nl + "xyz" + nl;
      // Trace: the leading line end and space are skipped, "12" is read, and the space after it
      // stays in the buffer.
      PABCSystem.PABCSystem.Read(ref n);
      // Takes " ab" and stops at the line end, which Readln then drops.
      io.read(ref s);
      Xunit.Assert.Equal(12, n);
      Xunit.Assert.Equal(" ab", s);
      PABCSystem.PABCSystem.Readln();
      io.read(ref c);
      io.read(ref s);
      Xunit.Assert.Equal('x', c);
      Xunit.Assert.Equal("yz", s);
      PABCSystem.PABCSystem.Readln();
      Xunit.Assert.Equal("", Impl.readbuffer);
      Impl.readbuffer = "1x" + nl;
      // "1x" is one token, so Int32.Parse fails on it.
      Xunit.Assert.Throws<System.FormatException>(() => io.read(ref n));
      // The failed read leaves the line end behind; clearing the buffer makes the game's next read
      // wait on the panel again.
      Impl.readbuffer = "";
    }
    
    [Xunit.Fact]
    public void KeyDownIsIgnoredAfterALossAndKeyUpKeepsSpace()
    {
      Game.ShipHP = -1;
      Game.KeyDown(37);
      Game.KeyDown(39);
      Game.KeyDown(32);
      // With ShipHP below zero, none of the three key-downs sets its flag.
      Xunit.Assert.Equal(new System.Int32[] { 0, 0, 0 }, new System.Int32[] { Game.left, Game.right, Game.space });
      Game.ShipHP = 5;
      Game.KeyDown(37);
      Game.KeyDown(39);
      Game.KeyDown(32);
      Xunit.Assert.Equal(new System.Int32[] { 1, 1, 1 }, new System.Int32[] { Game.left, Game.right, Game.space });
      Game.KeyUp(37);
      Game.KeyUp(39);
      Game.KeyUp(32);
      Xunit.Assert.Equal(new System.Int32[] { 0, 0, 1 }, new System.Int32[] { Game.left, Game.right, Game.space });
      // KeyUp left space set, so it is cleared here to keep it from firing in a later round.
      Game.space = 0;
    }
    
    [Xunit.Fact]
    public void TheBombHitsTheHighestTargetWhoseBoxItReaches()
    {
      // Moves all six targets out of the way, so only slot 2 can be hit; the expected result for
      // slot 2 is 3, and 0 means no hit.
      for (System.Int32 i = 0; i < 6; i++) Game.Planes.NullBasedArray[i].y = 0;
      Game.Planes.NullBasedArray[2].x = 100;
      Game.Planes.NullBasedArray[2].y = 400;
      // With the target at (100, 400), the rows mark the edges of the hit box: x from 76 to 204
      // and y from 380 to 383 hit, and one pixel beyond either edge misses.
      System.Int32[,] bombs = { { 76, 380, 3 }, { 204, 383, 3 }, { 75, 380, 0 }, { 205, 383, 0 }, { 76, 379, 0 }, { 204, 384, 0 } };
      for (System.Int32 i = 0; i < bombs.GetLength(0); i++)
      {
        Game.bombX = bombs[i, 0];
        Game.bombY = bombs[i, 1];
        Xunit.Assert.Equal(bombs[i, 2], Game.checkPL());
      }
      // With slots 2 and 4 both at the same place, the expected result 5 belongs to the higher
      // slot.
      Game.Planes.NullBasedArray[4] = Game.Planes.NullBasedArray[2];
      Game.bombX = 100;
      Game.bombY = 380;
      Xunit.Assert.Equal(5, Game.checkPL());
    }
    
    [Xunit.Fact]
    public void TheShotHitsTheShipInsideItsBox()
    {
      Game.ShipX = 270;
      Game.ShipY = 230;
      // For the ship at (270, 230), the box runs from x 266 to 409 and from y 221 to 279; the
      // misses lie one step outside it.
      System.Int32[,] shots = { { 266, 221, 1 }, { 409, 279, 1 }, { 265, 250, 0 }, { 410, 250, 0 }, { 300, 220, 0 }, { 300, 280, 0 } };
      for (System.Int32 i = 0; i < shots.GetLength(0); i++)
      {
        Game.blastX = shots[i, 0];
        Game.blastY = shots[i, 1];
        Xunit.Assert.Equal(shots[i, 2], Game.checkESM());
      }
    }
    
    [System.Runtime.InteropServices.DllImport("libX11.so.6")]
    private static extern System.IntPtr XOpenDisplay(System.IntPtr name);
    
    [System.Runtime.InteropServices.DllImport("libX11.so.6")]
    private static extern System.IntPtr XInternAtom(System.IntPtr display, System.String name, System.Boolean onlyIfExists);
    
    [System.Runtime.InteropServices.DllImport("libX11.so.6")]
    private static extern System.Int32 XSendEvent(System.IntPtr display, System.IntPtr window, System.Boolean propagate, System.IntPtr mask, System.Int64[] e);
    
    [System.Runtime.InteropServices.DllImport("libX11.so.6")]
    private static extern System.Int32 XCloseDisplay(System.IntPtr display);
    
    /// <summary>
    /// Sends WM_DELETE_WINDOW, as a window manager does when the user closes a window. The array is
    /// an XClientMessageEvent as 64-bit X11 lays it out.
    /// </summary>
    private static void CloseWindow(System.String window)
    {
      System.IntPtr display = XOpenDisplay(System.IntPtr.Zero);
      // 24 longs is the size of an XEvent on 64-bit X11; slot 4 holds the window, 5 the message
      // type, 6 the format of 32-bit data and 7 the first data item.
      System.Int64[] e = new System.Int64[24];
      e[0] = 33;
      e[4] = System.Int64.Parse(window);
      e[5] = (System.Int64)XInternAtom(display, "WM_PROTOCOLS", false);
      e[6] = 32;
      e[7] = (System.Int64)XInternAtom(display, "WM_DELETE_WINDOW", false);
      XSendEvent(display, (System.IntPtr)e[4], false, System.IntPtr.Zero, e);
      XCloseDisplay(display);
    }
    
    /// <summary>
    /// Closing ends the whole process, so the built program runs as a child here.
    /// </summary>
    [Xunit.Fact]
    public void ClosingTheWindowEndsTheProgram()
    {
      // The window ids already present, including the fixture's, are remembered so the child's
      // window can be told apart.
      System.String[] ours = Xdotool("search --name GraphABC.NET").Split('\n');
      System.String window = null;
      using (System.Diagnostics.Process game = System.Diagnostics.Process.Start("mono", "\"" + typeof(Game).Assembly.Location + "\""))
      {
        try
        {
          // Split leaves an empty last item that is also in ours, so Find only returns an id that
          // is new; it gives null until one appears.
          WaitFor(() => (window = System.Array.Find(Xdotool("search --name GraphABC.NET").Split('\n'), w => System.Array.IndexOf(ours, w) < 0)) != null);
          System.Threading.Thread.Sleep(2000);
          CloseWindow(window);
          Xunit.Assert.True(game.WaitForExit(15000));
        }
        finally
        {
          // A child that did not exit within the wait is killed, so it does not outlive the test.
          if (!game.HasExited) game.Kill();
        }
      }
    }
  }
}
