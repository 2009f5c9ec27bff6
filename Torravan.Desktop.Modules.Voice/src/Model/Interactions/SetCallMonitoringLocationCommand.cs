/*
 * When VoiceEnableCallMonitoringToolMode is on, copies the Location of the IInteractionParty found
 * under "CommandParameter" into the "Extensions" collection under the "location" key. Extensions
 * is created and written back into the parameters when it is absent or not a KeyValueCollection.
 * Nothing is written when the mode is off, the party is missing, or its location is null or empty.
 * The result is always false.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Set the location of an IInteractionParty to the Extensions KeyValueCollection
    /// </summary>
    [ElementOfCommand(parameters = "Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class SetCallMonitoringLocationCommand : IElementOfCommand
    {
        private ILogger log;


        public SetCallMonitoringLocationCommand(IUnityContainer container, ILogger log)
        {
            this.log = log.CreateChildLogger("SetCallMonitoringLocationCommand");
        }

        public virtual string Name
        {
            get;
            set;
        }

        public bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            if (VoiceOptions.Default.VoiceEnableCallMonitoringToolMode)
            {
                var ixnParty = parameters.TryGetValue("CommandParameter") as IInteractionParty;
                if (ixnParty != null && !string.IsNullOrEmpty(ixnParty.Location))
                {
                    var extensions = parameters.TryGetValue("Extensions") as KeyValueCollection;
                    // Assigning the new collection into parameters replaces any existing
                    // non-collection value and lets the caller read the location afterwards.
                    if (extensions == null)
                    {
                        extensions = new KeyValueCollection();
                        parameters["Extensions"] = extensions;
                    }
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("CallMonitoring: Set Location {0} to Extensions", ixnParty.Location);
                    }
                    // Overwrites a location already set in the collection.
                    extensions["location"] = ixnParty.Location;
                }
            }
            return false;
        }
    }
}
