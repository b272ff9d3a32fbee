/*
 * Static drawing facade over the window state kept in GraphABC_implementation______: the form, its
 * drawing control, the font, the brush and a screen-sized off-screen bitmap. InitGraphABC must run
 * before any other call, because it starts the form thread, waits until the form and both Graphics
 * objects exist, and installs IOGraphABCSystem as PABCSystem's current input and output. Drawing
 * goes through Draw, which paints the bitmap and, until LockDrawing is called, the window as well.
 * After that the window changes only when Redraw copies the bitmap over it.
 */
namespace GraphABC
{
  public enum BrushStyleType : int
  {
    bsSolid = 0,
    bsClear = 1,
    bsHatch = 2,
    bsGradient = 3,
    bsNone = 4,
  }

  /// <summary>
  /// The values act as bit flags: bold 1, italic 2, underline 4. Each combined member is their sum,
  /// so fsBoldItalicUnderline is 1 + 2 + 4 = 7.
  /// </summary>
  public enum FontStyleType : int
  {
    fsNormal = 0,
    fsBold = 1,
    fsItalic = 2,
    fsBoldItalic = 3,
    fsUnderline = 4,
    fsBoldUnderline = 5,
    fsItalicUnderline = 6,
    fsBoldItalicUnderline = 7,
  }

  public delegate void KeyDownHandler(System.Int32 key);

  public delegate void KeyUpHandler(System.Int32 key);

  public class GraphABC
  {
    /// <summary>
    /// These are plain static fields rather than events, so assigning a handler replaces any
    /// earlier one.
    /// </summary>
    public static KeyDownHandler OnKeyDown;
    public static KeyUpHandler OnKeyUp;
    
    /// <summary>
    /// The form runs its message loop on MainFormThread, so the thread that called this stays free
    /// to run the program and to read from the window.
    /// </summary>
    public static void InitGraphABC()
    {
      // This is set before the thread starts, so drawing done before any LockDrawing call reaches
      // the window too.
      GraphABC_implementation______.GraphABC_implementation______.NotLockDrawing = true;
      GraphABC_implementation______.GraphABC_implementation______.MainFormThread = new System.Threading.Thread(GraphABC_implementation______.GraphABC_implementation______.InitForm0);
      GraphABC_implementation______.GraphABC_implementation______.MainFormThread.Start();
      while (!GraphABC_implementation______.GraphABC_implementation______.StartIsComplete) System.Threading.Thread.Sleep(10);
      PABCSystem.PABCSystem.CurrentIOSystem = new IOGraphABCSystem();
    }
    
    public static System.Windows.Forms.Form MainForm()
    {
      return GraphABC_implementation______.GraphABC_implementation______._MainForm;
    }
    
    public static System.Int32 ScreenWidth()
    {
      return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
    }
    
    public static System.Int32 ScreenHeight()
    {
      return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
    }
    
    public static GraphABCWindow Window()
    {
      return GraphABC_implementation______.GraphABC_implementation______._Window;
    }
    
    public static System.Int32 TextHeight(System.String s)
    {
      return System.Windows.Forms.TextRenderer.MeasureText(s, GraphABC_implementation______.GraphABC_implementation______._Font.NETFont).Height;
    }
    
    /// <summary>
    /// Draws into the buffer, and onto the window as well while drawing is not locked. The lock is
    /// the one ResizeHelper and the window's painting take.
    /// </summary>
    internal static void Draw(System.Action<System.Drawing.Graphics> draw)
    {
      lock (GraphABC_implementation______.GraphABC_implementation______.GraphControl)
      {
        draw(GraphABC_implementation______.GraphABC_implementation______.BitmapGraphics);
        // The buffer is painted first and on every call, so it holds all drawing and Redraw can
        // show it whether or not this window pass ran.
        if (GraphABC_implementation______.GraphABC_implementation______.NotLockDrawing) draw(GraphABC_implementation______.GraphABC_implementation______.MainGraphics);
      }
    }
    
    public static void ClearWindow()
    {
      Draw(g => g.Clear(System.Drawing.Color.White));
    }
    
    public static void SetFontSize(System.Int32 size)
    {
      // The Font(FontFamily, float) constructor keeps only the family, so any bold or italic style
      // falls back to regular.
      GraphABC_implementation______.GraphABC_implementation______._Font.NETFont = new System.Drawing.Font(GraphABC_implementation______.GraphABC_implementation______._Font.NETFont.FontFamily, size);
    }
    
    public static void SetFontColor(System.Drawing.Color c)
    {
      GraphABCHelper.GraphABCHelper._CurrentTextBrush.Color = c;
    }
    
    public static void SetBrushStyle(BrushStyleType bs)
    {
      GraphABC_implementation______.GraphABC_implementation______._Brush.Style = bs;
    }
    
    public static void TextOut(System.Int32 x, System.Int32 y, System.String s)
    {
      System.Drawing.Font font = GraphABC_implementation______.GraphABC_implementation______._Font.NETFont;
      // Font and style are read once here, so the buffer pass and the window pass draw identical
      // text. Any style but bsClear, including the default bsSolid, puts a white box sized by
      // MeasureString behind the text, white whatever the text colour.
      System.Boolean box = GraphABC_implementation______.GraphABC_implementation______._Brush.Style != BrushStyleType.bsClear;
      Draw(g =>
      {
        if (box) g.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.RectangleF(new System.Drawing.PointF(x, y), g.MeasureString(s, font)));
        g.DrawString(s, font, GraphABCHelper.GraphABCHelper._CurrentTextBrush, x, y);
      });
    }
    
    public static void TextOut(System.Int32 x, System.Int32 y, System.Int32 n)
    {
      TextOut(x, y, n.ToString());
    }
    
    public static void LockDrawing()
    {
      // From here Draw writes only to the buffer, and new drawing reaches the window only through
      // Redraw.
      GraphABC_implementation______.GraphABC_implementation______.NotLockDrawing = false;
    }
    
    public static void Redraw()
    {
      lock (GraphABC_implementation______.GraphABC_implementation______.GraphControl)
      {
        // This copies the whole screen-sized bitmap at the origin, and the window clips whatever
        // lies past its client area.
        GraphABC_implementation______.GraphABC_implementation______.MainGraphics.DrawImage(GraphABC_implementation______.GraphABC_implementation______.ScreenBitmap, 0, 0);
      }
    }
    
    public static void SetWindowSize(System.Int32 w, System.Int32 h)
    {
      // Invoke runs the resize on the form's own thread, MainFormThread, and returns only after it
      // finishes.
      MainForm().Invoke(new System.Action<System.Int32, System.Int32>(GraphABC_implementation______.GraphABC_implementation______.ChangeFormClientSize), w, h);
    }
  }

  public class GraphABCWindow
  {
    /// <summary>
    /// The drawing area's height, which leaves out the input panel.
    /// </summary>
    public System.Int32 Height
    {
      get
      {
        return GraphABC_implementation______.GraphABC_implementation______.GraphControl.Height;
      }
    }
  }

  public class GraphABCPen
  {
  }

  public class GraphABCBrush
  {
    public BrushStyleType Style;
  }

  public class GraphABCFont
  {
    public System.Drawing.Font NETFont = new System.Drawing.Font("Arial", 10);
  }
}
