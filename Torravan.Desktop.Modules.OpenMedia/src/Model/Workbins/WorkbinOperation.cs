/*
 * Moves open-media interactions out of and into workbins. Each call resolves the named workbins
 * collection, the workbin service and the open-media service from the Unity container, so the
 * object itself keeps only the container, a logger and a response timeout. Taking an interaction
 * searches the workbins configured under a script name for one whose interactions contain the ID,
 * then pulls it from there. Every placing overload ends in the six-argument
 * PlaceInteractionToWorkbin. That method picks the target parameter, reuses a known workbin or
 * looks one up and creates it if needed, sends PlaceInWorkbin with a WorkbinInfo built for the
 * workbin's type, and deletes a workbin it had to create.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;

using Torravan.Platform.Configuration.Protocols;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    internal class WorkbinOperation : IWorkbinOperation
    {
        protected readonly IUnityContainer container;
        /// <summary>
        /// Set in the constructor to a child logger named "WorkbinCommand".
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// Passed to PlaceInWorkbin as the wait for its response. It is protected and not readonly,
        /// so derived classes can change it before calling.
        /// </summary>
        protected int asyncResponceTimeout = 10000;

        /// <summary>
        /// The container must have an ILogger registered, because the constructor resolves it at
        /// once.
        /// </summary>
        public WorkbinOperation(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("WorkbinCommand");
        }

        /// <summary>
        /// Forwards a null correlator and discards the workbin the interaction was found in.
        /// </summary>
        public bool TakeInteractionFromWorkbin(String WorkbinScriptName,  String InteractionID)
        {
            return TakeInteractionFromWorkbin(WorkbinScriptName, InteractionID, null);
        }

        /// <summary>
        /// Forwards to the full overload and drops the out workbin.
        /// </summary>
        public bool TakeInteractionFromWorkbin(String WorkbinScriptName, String InteractionID, String correlatorData)
        {
            IWorkbin actor = null;
            return TakeInteractionFromWorkbin(WorkbinScriptName, InteractionID, correlatorData, out actor);
        }

        /// <summary>
        /// Returns true only when a workbin under the script name lists InteractionID; actor is
        /// then that workbin, otherwise it is null.
        /// </summary>
        public bool TakeInteractionFromWorkbin(String WorkbinScriptName, String InteractionID, String correlatorData, out IWorkbin actor)
        {
            IEnterpriseServiceProvider EntService = container.Resolve<IEnterpriseServiceProvider>();
            WorkbinsCollection WBCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;

            ICommandManager GDC_Cmd = container.Resolve<ICommandManager>();
            IWorkbinService service = EntService.Resolve<IWorkbinService>("workbinService");

            IWorkbinObject wb_NAME = WBCollection.GetIWWorkbinByScriptName(WorkbinScriptName);
            // The out parameter must be assigned on every return path, so it is cleared before
            // anything can fail.
            actor = null;
            if (wb_NAME == null)
            {
                // An unknown script name throws instead of returning false, unlike the lookup
                // misses further down.
                throw new Exception("Workbins (scriptName: " + WorkbinScriptName + ") are not found");
            }
            // The configured name of the workbin, not the script name, keys the per-name workbin
            // list used below.
            String adapter = wb_NAME.cfg.GetName();
            SortedList<String, IWorkbin> bin = WBCollection.GetESDKWorkbin(adapter);
            if ((bin != null) && (bin.Count > 0))
            {
                // SortedList enumerates keys in sorted order. If several workbins hold the
                // interaction, the one with the smallest key is pulled and the others are not
                // touched.
                foreach (String key in bin.Keys)
                {
                    if ((bin[key].Interactions != null)
                        && (bin[key].Interactions.Keys != null)
                        && (bin[key].Interactions.Keys.Contains(InteractionID)
                    ))
                    {
                        service.Pull(WBCollection.GetChan(), WBCollection.GetPlaceDevice(), bin[key], InteractionID, null, null, correlatorData);
                        actor = bin[key];
                        return true;
                    }
                }
                // With no match and exactly one workbin, a pull is still sent to that workbin. The
                // method then carries on to the error log and returns false, with actor left null.
                if (bin.Count == 1) // suppose using only On Group Workbin
                {
                    service.Pull(WBCollection.GetChan(), WBCollection.GetPlaceDevice(), bin.Values[0], InteractionID, null, null, correlatorData);
                }
            }

            log.Error("Workbin (scriptName: " + WorkbinScriptName + ", Name: " + adapter + ") does not contains Interaction : " + InteractionID.ToString());
            return false;
        }


        /// <summary>
        /// Returns false when no parameter can be found, when the script name or its workbin map is
        /// missing, when creation fails, or when the server answers with EventError. Returns true
        /// once the placement succeeds.
        /// </summary>
        public bool PlaceInteractionToWorkbin(String workbinScriptName, String workbinParameter, IOpenMediaInteraction interaction, KeyValueCollection reason, KeyValueCollection extensions, String correlatorData)
        {
            WorkbinsCollection WBCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;
            IWorkbinObject wb_NAME = WBCollection.GetIWWorkbinByScriptName(workbinScriptName);

            // An empty parameter falls back to the default group, looked up by the configured
            // name of the workbin found under the script name.
            if (string.IsNullOrEmpty(workbinParameter))
            {
                if (wb_NAME != null)
                    workbinParameter = getDefaultGroup(wb_NAME.cfg.GetName());
            }
            // Still empty here when the script name is unknown or the default lookup gave nothing.
            if (string.IsNullOrEmpty(workbinParameter))
            {
                log.DebugFormat("PlaceInteractionInWorkbin()... failed, workbinParameter is null or empty and no default workbinParameter found !");
                return false;
            }

            // Without a workbin map there is nothing to place into, so control drops to the error
            // at the end.
            if ((wb_NAME != null) && (wb_NAME.bin != null))
            {
                IEnterpriseServiceProvider EntService = container.Resolve<IEnterpriseServiceProvider>();
                IWorkbinService service = EntService.Resolve<IWorkbinService>("workbinService");

                IWorkbin bin = null;

                var workbinCreated = false;
                // A parameter already in the map reuses that workbin, and it is never deleted
                // afterwards.
                if (wb_NAME.bin.ContainsKey(workbinParameter))
                {
                    log.DebugFormat("PlaceInteractionInWorkbin()... workbin(ScriptName: " + workbinScriptName + ", Param: " + workbinParameter + ") is a 'known' workbin already created to be dispalyed in 'My Workbins' View or in 'My Team Workbins' View");
                    bin = wb_NAME.bin[workbinParameter];
                }
                else {
                    // The workbin type comes from the first entry in the map, so this path needs
                    // at least one known workbin.
                    var type = wb_NAME.bin.Values[0].Type;
                    log.DebugFormat("PlaceInteractionInWorkbin()... workbin(ScriptName: " + workbinScriptName + ", Param: " + workbinParameter + ") is an 'unknown' workbin -->> calls workbinService.GetWorkbin(Type: " + type + ")...");
                    bin = service.GetWorkbin(WBCollection.GetPlaceDevice(), type, workbinScriptName, workbinParameter);
                    // Only a workbin made by CreateWorkbin is marked. One returned by GetWorkbin
                    // already existed and is kept.
                    workbinCreated = (bin == null); // bin = null -> bin created to move interaction to it !!!
                    if (bin == null)
                    {
                        log.DebugFormat("PlaceInteractionInWorkbin()... workbin(ScriptName: " + workbinScriptName + ", Param: " + workbinParameter + ") workbin not found -->> calls workbinService.CreateWorkbin(Type: " + type + ")...");
                        bin = service.CreateWorkbin(WBCollection.GetPlaceDevice(), type, workbinScriptName, workbinParameter, "");
                        if (bin == null)
                        {
                            log.DebugFormat("PlaceInteractionInWorkbin()... workbinService.CreateWorkbin failed !");
                            return false;
                        }
                    }
                }
                // Every workbin found or created reaches here, because a failed creation has
                // already returned.
                if (bin != null)
                {
                    log.Debug("PlaceInteractionInWorkbin()... calls openMediaService.PlaceInWorkbin()...");

                    // The open-media service is resolved through the agent's EntrepriseService,
                    // not through the IEnterpriseServiceProvider used for the workbin service.
                    OpenMediaService openMedia_srvc = container.Resolve<IAgent>().EntrepriseService.Resolve<IOpenMediaService>("openmediaService") as OpenMediaService;
                    WorkbinsCollection WBC = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;

                    // GetWorkbinInfo fills the ID field that matches the configured workbin type
                    // with workbinParameter, and asyncResponceTimeout bounds the wait for the
                    // reply.
                    IEnvelope<IOpenMediaInteraction> env = Torravan.Enterprise.Extensions.OpenMediaServiceExtensions.PlaceInWorkbin(openMedia_srvc, WBC.GetChan(), interaction, GetWorkbinInfo(workbinScriptName, workbinParameter), reason, extensions, correlatorData, asyncResponceTimeout);
                    // An EventError reply returns false before the cleanup below, so a workbin
                    // created for this move is not deleted on that path.
                    if(env.Header.CurrentContext.msg.Id.Equals(EventError.MessageId))
                    {
                        log.DebugFormat("PlaceInteractionInWorkbin()... workbin(ScriptName: " + workbinScriptName + ", Param: " + workbinParameter + ") EventError received in responce to PlaceInWorkbin...");
                        EventError error = env.Header.CurrentContext.msg as EventError;
                        if (error != null)
                        {
                            log.ErrorFormat("PlaceInteractionInWorkbin()...Error \"{0}\"", error.ErrorDescription);
                        }
                        return false;
                    }
                    // The temporary workbin is deleted only after the placement succeeds.
                    if (workbinCreated)
                    {
                        log.DebugFormat("PlaceInteractionInWorkbin()... workbin(ScriptName: " + workbinScriptName + ", Param: " + workbinParameter + ") delete workbin created only to move interaction -->> calls workbinService.DeleteWorkbin()...");
                        service.DeleteWorkbin(bin);
                    }
                    return true;
                }
            }

            // Reached only when the script name is unknown or its workbin map is null.
            log.Error("PlaceInteractionInWorkbin()...Workbin collection is not found or empty ");
            return false;
        }

        /// <summary>
        /// Supplies the reason text "No Reason".
        /// </summary>
        public bool PlaceInteractionToWorkbin(String WorkbinScriptName, IOpenMediaInteraction Interaction, String correlatorData)
        {
            return PlaceInteractionToWorkbin(WorkbinScriptName, Interaction, "No Reason", correlatorData);
        }

        /// <summary>
        /// The literal "default" is replaced by PlaceInteractionToGroupWorkbin with the workbin's
        /// computed default group.
        /// </summary>
        public bool PlaceInteractionToWorkbin(String WorkbinScriptName, IOpenMediaInteraction Interaction, String in_reason, String correlatorData)
        {
            return PlaceInteractionToGroupWorkbin(WorkbinScriptName, "default", Interaction, in_reason, correlatorData);
        }
        
        /// <summary>
        /// Wraps the reason text in a KeyValueCollection under "ReasonName", passes null extensions
        /// and delegates to the six-argument overload. For example, groupID "default" on an
        /// agent-group workbin becomes its configured default agent group when the map holds that
        /// group.
        /// </summary>
        public bool PlaceInteractionToGroupWorkbin(String workbinScriptName, String groupID, IOpenMediaInteraction interaction, String in_reason, String correlatorData)
        {
            IEnterpriseServiceProvider EntService = container.Resolve<IEnterpriseServiceProvider>();
            IWorkbinService service = EntService.Resolve<IWorkbinService>("workbinService");


            WorkbinsCollection WBCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;

            IWorkbinObject wb_NAME = null;

            // A null here means the named registration is missing or is not a WorkbinsCollection.
            // Both cases return false instead of throwing.
            if (WBCollection != null)
            {
                wb_NAME = WBCollection.GetIWWorkbinByScriptName(workbinScriptName);
            }
            else
            {
                log.Debug("WorkbinsCollection is not found");
                return false;
            }
            if (wb_NAME != null)
            {
                String adapter = wb_NAME.cfg.GetName();
                // Only the exact string "default" triggers the lookup; any other value is passed
                // on as the group parameter.
                if (groupID == "default")
                {
                    groupID = getDefaultGroup(adapter);
                }
                // An unknown groupID is left to the create-and-delete path of the overload it
                // calls; bin is not used afterwards.
                IWorkbin bin = wb_NAME.bin.ContainsKey(groupID) ? wb_NAME.bin[groupID] : null;
                KeyValueCollection data = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                data.Add("ReasonName", in_reason);
                log.Debug("PlaceInteractionInWorkbin()... calls openMediaService.PlaceInWorkbin()...");
                return PlaceInteractionToWorkbin(workbinScriptName, groupID, interaction, data, null, correlatorData);

            }
            else
            {
                log.DebugFormat("Workbin (scriptName: " + workbinScriptName + ") is not found");
            }
            return false;
        }

        /// <summary>
        /// Looks the workbin up by configured name, not script name. The as cast gives null when
        /// the key collection is not a List&lt;string&gt;.
        /// </summary>
        public List<string> GetGroupIds(string WorkbinName)
        {
            WorkbinsCollection WBCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;
            WorkbinObject wb_NAME = WBCollection.GetIWWorkbin(WorkbinName) as WorkbinObject;
            return wb_NAME.bin.Keys as List<String>;
        }

        /// <summary>
        /// Sets exactly one ID field, chosen by the configured type. For example, an AgentGroup
        /// workbin maps to Group, so parameter goes to WorkbinGroupId. ConvertWBType only returns
        /// the four handled values, so one field is always set.
        /// </summary>
        private WorkbinInfo GetWorkbinInfo(string workbinSvriptName, string parameter)
        {
            WorkbinsCollection WBCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;
            WorkbinObject wb_NAME = WBCollection.GetIWWorkbinByScriptName(workbinSvriptName) as WorkbinObject;

            WorkbinInfo info = WorkbinInfo.Create(workbinSvriptName);
            var type = ConvertWBType(wb_NAME.cfg.getType());
            switch (type)
            {
                case WorkbinType.Agent:
                    info.WorkbinAgentId = parameter;
                    break;
                case WorkbinType.Place:
                    info.WorkbinPlaceId = parameter;
                    break;
                case WorkbinType.PlaceGroup:
                    info.WorkbinPlaceGroupId = parameter;
                    break;
                case WorkbinType.Group:
                    info.WorkbinGroupId = parameter;
                    break;
            }
            return info;
        }

        /// <summary>
        /// Maps the protocol's AgentGroup to Group. The other three keep their names, and any value
        /// not listed falls back to Agent.
        /// </summary>
        private WorkbinType ConvertWBType(Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType type)
        {
            switch (type)
            {
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.Agent:
                    return WorkbinType.Agent;
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.AgentGroup:
                    return WorkbinType.Group;
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.Place:
                    return WorkbinType.Place;
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.PlaceGroup:
                    return WorkbinType.PlaceGroup;
            }
            return WorkbinType.Agent;
        }
        /// <summary>
        /// Looks the workbin up by configured name and needs its map to hold at least one entry.
        /// Every type except AgentGroup returns the first key. For example, with keys "a1" and "b2"
        /// it returns "a1".
        /// </summary>
        protected String getDefaultGroup(String Name)
        {
            WorkbinsCollection WBCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection") as WorkbinsCollection;
            WorkbinObject wb_NAME = WBCollection.GetIWWorkbin(Name) as WorkbinObject;
            String DefaultGroup;
            switch (wb_NAME.cfg.getType())
            {
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.Agent:
                    DefaultGroup = wb_NAME.bin.Keys[0];
                    break;
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.Place:
                    DefaultGroup = wb_NAME.bin.Keys[0];
                    break;
                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.PlaceGroup:
                    log.DebugFormat("Place Group used Default Group");
                    DefaultGroup = wb_NAME.bin.Keys[0];
                    break;

                case Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.AgentGroup:
                    {
                        // For AgentGroup, the configured default agent group is used only if the
                        // map holds it; otherwise, or when none is configured, the first key is
                        // used.
                        String placeGroup = wb_NAME.cfg.GetDefaultAgentGroup();
                        if (placeGroup != null)
                        {
                            if (wb_NAME.bin.ContainsKey(placeGroup))
                            {
                                return placeGroup;
                            }
                            log.DebugFormat("Parameter error: option place-group not found: using Default Group: " + wb_NAME.bin.Keys[0].ToString());
                        }
                        DefaultGroup = wb_NAME.bin.Keys[0];
                        break;
                    }
                // Types not listed above also take the first key, and this case logs which key
                // that is.
                default:
                    log.DebugFormat("using Default Group: " + wb_NAME.bin.Keys[0].ToString());
                    DefaultGroup = wb_NAME.bin.Keys[0];
                    break;
            }
            return DefaultGroup;
        }

    }
}
