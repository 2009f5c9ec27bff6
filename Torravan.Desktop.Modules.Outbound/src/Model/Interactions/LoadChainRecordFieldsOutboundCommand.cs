/*
 * Loads the outbound fields for a chain record. Execute reads an IChainRecord from
 * CommandParameter and returns true with an error log when it is missing or of another type.
 * Otherwise it resolves the outbound service from the container, hands the record to
 * InitializeFields and returns false.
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
    [ElementOfCommand(parameters = "Torravan.Enterprise.Model.Interaction.IChainRecord")]
    class LoadChainRecordFieldsOutboundCommand : OutboundCommand, IElementOfCommand
    {
        public LoadChainRecordFieldsOutboundCommand(IUnityContainer container) 
            : base(container)
        {

        }

        public override string Name
        {
            get { return "LoadChainRecordFieldsOutboundCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("LoadChainRecordFieldsOutboundCommand");

            // Retrieve IChainRecord from parameters
            IChainRecord chainRecord = parameters.TryGetValue("CommandParameter") as IChainRecord;
            if (chainRecord == null)
            {
                log.Error("LoadChainRecordFieldsOutboundCommand campaign is null");
                return true;
            }
            // The service is resolved from the container on each call instead of being held by the
            // base class, which only keeps the enterprise outbound service.
            IIWOutboundService iwService = container.Resolve<IWOutboundService>();

            // Nothing is checked after InitializeFields; false is returned as soon as it returns.
            iwService.InitializeFields(chainRecord);

            return false;
        }
    }
}
