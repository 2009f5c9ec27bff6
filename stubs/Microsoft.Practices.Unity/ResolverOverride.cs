// Stub of the old Microsoft.Practices.Unity.ResolverOverride, the base of the values that replace
// what the container would inject for one resolve. The project passes only empty override lists,
// so no kind of override is written.
namespace Microsoft.Practices.Unity
{
  public abstract class ResolverOverride
  {
  }
}
