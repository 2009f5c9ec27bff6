namespace Torravan.Enterprise.Model.ServiceModel
{
  /// <summary>
  /// A service provider that services are built from and make their own child containers with.
  /// </summary>
  public interface IContainerBase : IEnterpriseServiceProvider
  {
  }
}
