namespace GraphABCHelper
{
  public class GraphABCHelper
  {
    /// <summary>
    /// Text is drawn with this brush, and SetFontColor changes its colour.
    /// </summary>
    public static System.Drawing.SolidBrush _CurrentTextBrush;
    public static System.Drawing.Pen _ColorLinePen;
  }
}
