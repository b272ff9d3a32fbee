/*
 * Contract for console-style input and output: peek and single-character reads, by-reference typed
 * reads for each primitive type plus string, line skipping, and writes of objects, raw pointers
 * and line ends.
 */
namespace PABCSystem
{
  public interface IOSystem
  {
    System.Int32 peek();
    System.Char read_symbol();
    void read(ref System.Int32 x);
    void read(ref System.Double x);
    void read(ref System.Char x);
    void read(ref System.String x);
    void read(ref System.Byte x);
    void read(ref System.SByte x);
    void read(ref System.Int16 x);
    void read(ref System.UInt16 x);
    void read(ref System.UInt32 x);
    void read(ref System.Int64 x);
    void read(ref System.UInt64 x);
    void read(ref System.Single x);
    void read(ref System.Boolean x);
    void readln();
    void write(System.Object obj);
    unsafe void write(void* p);
    void writeln();
  }
}
