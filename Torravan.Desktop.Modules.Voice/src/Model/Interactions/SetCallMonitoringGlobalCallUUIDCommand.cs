/*
 * When VoiceEnableCallMonitoringToolMode is on, stamps the "UserData" entry of the command
 * parameters with a newly generated GUID string under the GlobalCallUUID key. If no UserData value
 * is present, a new KeyValueCollection is created and stored back into the parameters so later
 * consumers see it. Each run replaces any earlier UUID. Exceptions are logged at debug level only,
 * and the command returns false in all cases.
 */
using System;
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
    /// Set a generated global call UUID to the UserData KeyValueCollection
    /// </summary>
    [ElementOfCommand(parameters = "UserData: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class SetCallMonitoringGlobalCallUUIDCommand : IElementOfCommand
    {
        private const string GUID_KEY = "GlobalCallUUID";
        private ILogger log;


        public SetCallMonitoringGlobalCallUUIDCommand(IUnityContainer container, ILogger log)
        {
            this.log = log.CreateChildLogger("SetCallMonitoringGlobalCallUUIDCommand");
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
                object o;
                // A missing key and a key holding null both leave o null and take the creation
                // branch below.
                parameters.TryGetValue("UserData", out o);
                try
                {
                    KeyValueCollection userData;
                    if (o == null)
                    {
                        userData = new KeyValueCollection();
                        parameters["UserData"] = userData;
                    }
                    else
                    {
                        userData = o as KeyValueCollection;
                    }
                    // ToString on a Guid gives the hyphenated 36-character form, five hex digit
                    // groups of 8-4-4-4-12.
                    var location = System.Guid.NewGuid().ToString();
                    // The guard skips formatting the message when debug output is off.
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("CallMonitoring: Set GlobalCallUUID {0} to UserData", location);
                    }
                    userData[GUID_KEY] = location;
                }
                catch (Exception e)
                {
                    log.Debug("SetCallMonitoringGlobalCallUUIDCommand, Exception", e);
                }
            }

            return false;
        }
    }
}
