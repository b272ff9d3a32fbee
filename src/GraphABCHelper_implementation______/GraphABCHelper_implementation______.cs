namespace GraphABCHelper_implementation______
{
  public class GraphABCHelper_implementation______
  {
    /// <summary>
    /// Has nothing to do: GraphABC's InitForm makes the text brush and the line pen.
    /// </summary>
    public static void __InitModule()
    {
    }
  }
}
