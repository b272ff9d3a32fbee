namespace GraphABCHelper_implementation______
{
  public class GraphABCHelper_implementation______
  {
    public static void __InitModule()
    {
      GraphABCHelper.GraphABCHelper._CurrentTextBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
      GraphABCHelper.GraphABCHelper._ColorLinePen = new System.Drawing.Pen(System.Drawing.Color.Black);
    }
  }
}
