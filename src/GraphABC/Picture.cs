namespace GraphABC
{
  public class Picture
  {
    public System.Drawing.Bitmap bmp;
    
    public Picture(System.String fileName)
    {
      bmp = new System.Drawing.Bitmap(fileName);
    }
    
    /// <summary>
    /// Drawn at its size in pixels, whatever resolution the file gives, with the alpha channel kept.
    /// </summary>
    public void Draw(System.Int32 x, System.Int32 y)
    {
      GraphABC.Draw(g => g.DrawImage(bmp, x, y, bmp.Width, bmp.Height));
    }
  }
}
