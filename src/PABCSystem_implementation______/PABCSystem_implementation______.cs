/*
 * Module start-up seeds the shared generator, so Random works without a call to Randomize.
 */
namespace PABCSystem_implementation______
{
  public class PABCSystem_implementation______
  {
    public static void __InitModule()
    {
      PABCSystem.PABCSystem.Randomize();
    }
  }
}
