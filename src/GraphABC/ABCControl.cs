namespace GraphABC
{
  /// <summary>
  /// The drawing surface. It fills the form above the input panel, paints itself from the buffer
  /// and hands the keys on to GraphABC.OnKeyDown and OnKeyUp.
  /// </summary>
  public class ABCControl : System.Windows.Forms.Control
  {
    public ABCControl(System.Int32 w, System.Int32 h)
    {
      Size = new System.Drawing.Size(w, h);
      Dock = System.Windows.Forms.DockStyle.Fill;
    }
    
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      lock (this)
      {
        e.Graphics.DrawImage(GraphABC_implementation______.GraphABC_implementation______.ScreenBitmap, 0, 0);
      }
    }
    
    /// <summary>
    /// Every key is the program's, so the arrows do not move the focus.
    /// </summary>
    protected override System.Boolean IsInputKey(System.Windows.Forms.Keys keyData)
    {
      return true;
    }
    
    protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
    {
      if (GraphABC.OnKeyDown != null) GraphABC.OnKeyDown((System.Int32)e.KeyCode);
    }
    
    protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
    {
      if (GraphABC.OnKeyUp != null) GraphABC.OnKeyUp((System.Int32)e.KeyCode);
    }
    
    /// <summary>
    /// The program's thread may be suspended while it waits for a line, so closing the window ends
    /// the whole process.
    /// </summary>
    public void OnClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      System.Environment.Exit(0);
    }
  }
}
