/*
 * Holds the runtime's shared state and static entry points: reads go to whatever IOSystem sits in
 * CurrentIOSystem, and random numbers come from one shared generator.
 */
namespace PABCSystem
{
  public class PABCSystem
  {
    public static System.Boolean IsConsoleApplication = true;
    public static System.Collections.Generic.Dictionary<System.String, System.Object> __CONFIG__ = new System.Collections.Generic.Dictionary<System.String, System.Object>();
    /// <summary>
    /// Read and Readln go through it. GraphABC puts its window's reader and writer here.
    /// </summary>
    public static IOSystem CurrentIOSystem;
    public static System.Random RandomGenerator;
    
    public static void Read(ref System.Int32 x)
    {
      CurrentIOSystem.read(ref x);
    }
    
    public static void Readln()
    {
      CurrentIOSystem.readln();
    }
    
    public static void Randomize()
    {
      RandomGenerator = new System.Random();
    }
    
    /// <summary>
    /// RandomGenerator must first be set by Randomize, as __InitModule does; the result lies from 0
    /// to n-1.
    /// </summary>
    public static System.Int32 Random(System.Int32 n)
    {
      return RandomGenerator.Next(n);
    }
    
    public static void Sleep(System.Int32 ms)
    {
      System.Threading.Thread.Sleep(ms);
    }
  }
}
