/*
 * Base for IM command elements. At construction it resolves a child logger and the enterprise IM
 * service from the Unity container; its Execute does nothing and reports false unless a derived
 * class overrides it.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
  internal class InteractionIMCommand : IElementOfCommand
  {
    protected readonly IUnityContainer container;
    protected ILogger log;
    protected IIMService imService;

    public InteractionIMCommand(IUnityContainer container)
    {
      this.container = container;
      log = container.Resolve<ILogger>();
      log = log.CreateChildLogger("InteractionIMCommand");
      var esp = container.Resolve<IEnterpriseServiceProvider>();
      // The IM service is looked up by the name "IMService" through the enterprise service
      // provider, not from the Unity container directly.
      imService = esp.Resolve<IIMService>("IMService");
    }

    #region IElementOfCommand Members

    public virtual string Name { get; set; }

    public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      return false;
    }

    #endregion
  }
}
