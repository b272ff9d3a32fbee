namespace shipinsea
{
  public partial class shipinsea
  {
    /// <summary>
    /// A value type, so that PlaneCollection's constructor can call __Init on each array element in
    /// place.
    /// </summary>
    public struct Plane
    {
      public System.Int32 x;
      public System.Int32 y;
      public System.Int32 hp;
      public GraphABC.Picture pic;
      
      public void __Init()
      {
        this = new shipinsea.Plane();
      }
      
      public static System.Boolean op_Inequality(shipinsea.Plane a, shipinsea.Plane b)
      {
        return (a.x != b.x) | (a.y != b.y) | (a.hp != b.hp) | (a.pic != b.pic);
      }
    }
  }
}
