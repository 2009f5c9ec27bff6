// Stand-in for the Lucene.Net 3.x Store calls (Directory, RAMDirectory), kept over the served
// Lucene.Net 4.8 directories.
extern alias L48;
using LS = L48::Lucene.Net.Store;

namespace Lucene.Net.Store
{
  public abstract class Directory
  {
    internal readonly LS.Directory Served;

    internal Directory(LS.Directory served)
    {
      Served = served;
    }

    public string[] ListAll() { return Served.ListAll(); }
  }

  public class RAMDirectory : Directory
  {
    public RAMDirectory() : base(new LS.RAMDirectory()) { }
  }
}
