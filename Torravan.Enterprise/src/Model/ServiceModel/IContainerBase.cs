namespace Torravan.Enterprise.Model.ServiceModel
{
  /// <summary>
  /// A service provider that services are built from and make their own child containers with;
  /// the service itself (its name, container and lifetime) is an IService.
  /// </summary>
  public interface IContainerBase : IEnterpriseServiceProvider, IService
  {
  }
}
