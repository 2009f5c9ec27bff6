/*
 * Loads the outbound fields for a campaign. Execute reads an ICampaign from CommandParameter and
 * returns true with an error log when it is missing or of another type. Otherwise it resolves the
 * outbound service from the container, passes the campaign to InitializeFields and returns false.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Microsoft.Practices.Unity;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Enterprise.Interaction;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommand(parameters="Torravan.Enterprise.Model.Interaction.ICampaign")]
    class LoadCampaignFieldsOutboundCommand: OutboundCommand, IElementOfCommand
    {
        public LoadCampaignFieldsOutboundCommand(IUnityContainer container) 
            : base(container)
        {

        }

        public override string Name
        {
            get {return "LoadCampaignFieldsOutboundCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("LoadCampaignFieldsOutboundCommand");

            // Retrieve ICampaign from parameters
            ICampaign campaign = parameters.TryGetValue("CommandParameter") as ICampaign;
            if (campaign == null)
            {
                log.Error("LoadCampaignFieldsOutboundCommand campaign is null");
                return true;
            }
          
            // The service is resolved from the container on each call instead of being held by the
            // base class, which only keeps the enterprise outbound service.
            IIWOutboundService iwService = container.Resolve<IWOutboundService>();

            // Nothing is checked after InitializeFields; false is returned as soon as it returns.
            iwService.InitializeFields(campaign);

            return false;
        }
    }
}
