namespace GraphABC
{
  /// <summary>
  /// Reads the lines typed into the window's input panel and writes text into the window. Reading
  /// runs on GraphABC_implementation______.MainThread, which is suspended while the panel waits.
  /// </summary>
  public class IOGraphABCSystem : PABCSystem.IOSystem
  {
    /// <summary>
    /// EnterButtonClick and ReadlnTextBoxKeyDown fill readbuffer before they resume the thread. The
    /// panel is shown through GraphControl, whose handle InitForm makes on the form's thread. The
    /// form's own handle may come later, and Mono runs an Invoke on a control with no handle on the
    /// calling thread.
    /// </summary>
    private void WaitForLine()
    {
      while (GraphABC_implementation______.GraphABC_implementation______.readbuffer.Length == 0)
      {
        GraphABC_implementation______.GraphABC_implementation______.GraphControl.Invoke(new System.Windows.Forms.MethodInvoker(GraphABC_implementation______.GraphABC_implementation______.SetIOPanelVisible));
        GraphABC_implementation______.GraphABC_implementation______.MainThread.Suspend();
      }
    }
    
    public System.Int32 peek()
    {
      WaitForLine();
      return GraphABC_implementation______.GraphABC_implementation______.readbuffer[0];
    }
    
    public System.Char read_symbol()
    {
      System.Char c = (System.Char)peek();
      GraphABC_implementation______.GraphABC_implementation______.readbuffer = GraphABC_implementation______.GraphABC_implementation______.readbuffer.Substring(1);
      return c;
    }
    
    /// <summary>
    /// Skips spaces and line ends, waiting for more lines while there is nothing else, then takes
    /// the characters up to the next space or line end.
    /// </summary>
    private System.String ReadToken()
    {
      while (System.Char.IsWhiteSpace((System.Char)peek())) read_symbol();
      System.String s = "";
      while (!System.Char.IsWhiteSpace((System.Char)peek())) s += read_symbol();
      return s;
    }
    
    public void read(ref System.Int32 x)
    {
      x = System.Int32.Parse(ReadToken());
    }
    
    public void read(ref System.Double x)
    {
      x = System.Double.Parse(ReadToken(), System.Globalization.CultureInfo.InvariantCulture);
    }
    
    public void read(ref System.Char x)
    {
      x = read_symbol();
    }
    
    /// <summary>
    /// Takes the rest of the line and leaves its end for readln.
    /// </summary>
    public void read(ref System.String x)
    {
      x = "";
      while (System.Environment.NewLine.IndexOf((System.Char)peek()) < 0) x += read_symbol();
    }
    
    public void read(ref System.Byte x)
    {
      x = System.Byte.Parse(ReadToken());
    }
    
    public void read(ref System.SByte x)
    {
      x = System.SByte.Parse(ReadToken());
    }
    
    public void read(ref System.Int16 x)
    {
      x = System.Int16.Parse(ReadToken());
    }
    
    public void read(ref System.UInt16 x)
    {
      x = System.UInt16.Parse(ReadToken());
    }
    
    public void read(ref System.UInt32 x)
    {
      x = System.UInt32.Parse(ReadToken());
    }
    
    public void read(ref System.Int64 x)
    {
      x = System.Int64.Parse(ReadToken());
    }
    
    public void read(ref System.UInt64 x)
    {
      x = System.UInt64.Parse(ReadToken());
    }
    
    public void read(ref System.Single x)
    {
      x = System.Single.Parse(ReadToken(), System.Globalization.CultureInfo.InvariantCulture);
    }
    
    public void read(ref System.Boolean x)
    {
      x = System.Boolean.Parse(ReadToken());
    }
    
    /// <summary>
    /// Drops the rest of the line, waiting for a whole line when nothing is left.
    /// </summary>
    public void readln()
    {
      while (read_symbol() != '\n')
      {
      }
    }
    
    public void write(System.Object obj)
    {
      System.String s = System.Convert.ToString(obj);
      GraphABC.TextOut(GraphABC_implementation______.GraphABC_implementation______.writecoords.X, GraphABC_implementation______.GraphABC_implementation______.writecoords.Y, s);
      GraphABC_implementation______.GraphABC_implementation______.writecoords.X += System.Windows.Forms.TextRenderer.MeasureText(s, GraphABC_implementation______.GraphABC_implementation______._Font.NETFont).Width;
    }
    
    public unsafe void write(void* p)
    {
      write(new System.IntPtr(p));
    }
    
    public void writeln()
    {
      GraphABC_implementation______.GraphABC_implementation______.NextLine();
    }
  }
}
