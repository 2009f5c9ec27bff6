using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Protocol;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Represents a custom implementation applied for different interactions types
    /// </summary>
    public abstract class InteractionControlExtension
    {
        #region Fields
        //
        //CRRQ00676911 This shared container is given to the Interaction Control Extensions when they are built
        //
        protected readonly IUnityContainer container;

        //
        //CRRQ00661093 WIEXtension have to send a event when thye display interaction view content
        //
        protected IInteractionsWindowController interactionsWindowController;

        /// <summary>
        /// Filled on first read of Agent, not in the constructor.
        /// </summary>
        private IAgent agent;
        #endregion

        #region Constructors
        /// <summary>
        /// Build a new instance that uses the specified container to retrieve objects by dependencies.
        /// </summary>
        /// <param name="container">The container to access.</param>
        public InteractionControlExtension(IUnityContainer container)
        {
            // Kept so that dependencies are resolved on first use rather than when the extension
            // is built.
            this.container = container;
        }
        #endregion
        #region Protected Properties

        protected IAgent Agent
        {
            get
            {
                //
                //CRRQ00646033 the active user will be allocated when there is no more interaction after the release of handling mode
                //IW is the first extension which use the agent object.See AutomaticCaseDataStep1Extension.SetDataCaseData
                //
                if (agent == null)
                {
                    // The agent is resolved once and cached; later reads return this same
                    // instance, even if the container registration changes afterwards.
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }

        #endregion
        #region public methods

        /****************************************************************************/
        /********************** Region Case Data historic ***************************/
        /****************************************************************************/
        //All calls interactions getting by the API getPreviousContactData() is historical call. 
        //IW can be set display one or more textliens with the value saved in a Case Data liens.
        //The Origin textline wil display wiht this function
        //Case Data flow : subscriber -> interaction > modification of the case Data

        /// <summary>
        /// Inserts in the case data of the historic call the specific fields.
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="caseData"></param>
        public virtual void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData)
        {
            // Adds a read-only Origin line that stays collapsed and shows the unidentified text
            // until InteractionUpdateCaseDataHistoric fills it. Each call adds another entry, and
            // the update step only touches the first one keyed Origin.
            string textUnidentified = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
            string origin = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");
            caseData.Add(new CaseData
            {
                Key = "Origin",
                DisplayName = origin,
                IsAttachedData = false,
                DataValue = textUnidentified,
                ReadOnly = true,
                Visibility = Visibility.Collapsed,
            });
        }

        //All calls interactions getting by the API getPreviousContactData() is historical call. 
        //IW can be set display one or more textliens with the value saved in a Case Data liens.
        //The Origin textline wil display wiht this function.
        //Case Data flow : subscriber -> interaction > Modification of the case Data

        /// <summary>
        /// Updates in the case data of the historic call the specific fields.
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="caseDatas"></param>
        public virtual void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            // Get the EnterpriseInteraction
            Torravan.Enterprise.Model.Interaction.IInteraction entrepriseInteraction = interaction.EntrepriseInteractionCurrent;

            // Without a current enterprise interaction nothing changes, so the Origin line stays
            // collapsed with its placeholder text.
            if (entrepriseInteraction != null)
            {
                //Get by the interaction object, the display name of the media (as Voice, chat...)
                string media = container.Resolve<IMediaController>().GetMediaDisplayName(entrepriseInteraction.IdType.SubMediaType);
                // origin, which is a field display only for case Data value
                string origin = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");

                //Data setting of the Textline Origin with visibility and the value.
                var listCaseData = caseDatas as ObservableCollection<CaseData>;
                // caseDatas is expected to be an ObservableCollection of CaseData. Only the first
                // entry keyed Origin is updated. If none was inserted beforehand, the list is left
                // as it is.
                var currentCaseData = listCaseData.Cast<CaseData>().Where(caseData => caseData.Key == "Origin").FirstOrDefault();
                if (currentCaseData != null)
                {
                    // The line becomes visible before the value is chosen. When Internal has no
                    // value, or the direction is neither In nor Out, it shows whatever DataValue
                    // it already held, such as the unidentified placeholder.
                    currentCaseData.Visibility = Visibility.Visible;
                    currentCaseData.DisplayName = origin;

                    // Internal takes precedence over direction, so an internal outbound call is
                    // labelled with the internal text.
                    if (entrepriseInteraction.IdType.Internal.HasValue)
                    {
                        if (entrepriseInteraction.IdType.Internal.Value)
                        {
                            string textInternal = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternal", "Text");
                            // The translated text is a format string whose {0} receives the media
                            // display name. For example, a template "Inbound {0}" with the media
                            // "Voice" gives "Inbound Voice". Formatting uses the invariant
                            // culture.
                            currentCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, textInternal, string.Format("{0}", media));
                        }
                        else if (entrepriseInteraction.IdType.Direction == MediaDirectionType.In)
                        {
                            string textInbound = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInbound", "Text");
                            currentCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, textInbound, string.Format("{0}", media));
                        }
                        else if (entrepriseInteraction.IdType.Direction == MediaDirectionType.Out)
                        {
                            string textOutbound = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextOutbound", "Text");
                            currentCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, textOutbound, string.Format("{0}", media));
                        }
                    }
                }
            }
        }



        /****************************************************************************/
        /******************* Region Case Data historic END **************************/
        /****************************************************************************/
        //Icon of billboard are under subscriber control.


        /// <summary>
        /// Returns the icon for the billboard to display for an Interaction record status.
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public virtual ImageSource GetInteractionMediaIconRecorded(IInteraction interaction, InteractionMediaIconSource source)
        {
            // The recorded-state icon hooks default to null. Per-media extensions override them to
            // supply icons and keys.
            return null;
        }

        //method of the subscriber

        /// <summary>
        /// Returns the icon key for the billboard to display for an Interaction record status.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual string GetImageRecordedDefinitionKey(IInteraction interaction)
        {
            return null;
        }

        //Interaction Monitoring IW icons : end of call
        //method of the subscriber

        /// <summary>
        /// Returns the icon for the monitoring window to display for an Interaction record status.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }


        //method of the subscriber

        /// <summary>
        /// Returns the icon key for the monitoring window to display for an Interaction record status.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual string GetInteractionSilentMonitoringMediaIconRecordedDefinitionKey(IInteraction interaction)
        {
            return null;
        }



        //Interaction Monitoring IW icons : begin of call


        /// <summary>
        /// Returns the icon for the monitoring window to display for an Interaction success status.
        /// Method is deprecated but we keeo it for 760 beta.9
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual string GetInteractionSilentMonitoringMediaIconDefinitionKey(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Returns the icon for the billboard to display for an Interaction success status.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual ImageSource GetInteractionMediaResponceIcon(IInteraction interaction)
        {
            // Falls back to the regular media icon in Png form, but only when the concrete
            // extension also implements IInteractionControlExtension. Otherwise it returns null.
            if (this is IInteractionControlExtension)
            {
                return (this as IInteractionControlExtension).GetInteractionMediaIcon(interaction, InteractionMediaIconSource.Png);
            }
            return null;
        }

        //method of the subscriber

        /// <summary>
        /// Returns the icon key for the billboard to display for an Interaction success status.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual string GetImageResponceDefinitionKey(IInteraction interaction)
        {
            if (this is IInteractionControlExtension)
            {
                // Same fallback as the icon: the interface's definition key, or null if the
                // interface is not implemented.
                return (this as IInteractionControlExtension).GetImageDefinitionKey(interaction);
            }
            return null;
        }

        /// <summary>
        /// Inserts the CommandParameter entry with the Interaction entry contents.
        /// </summary>
        /// <param name="parameters"></param>
        protected virtual void AddCommandParameterInteraction(IDictionary<string, object> parameters)
        {
            // Reads "Interaction" through the indexer, so the entry must already be in the
            // dictionary.
            parameters["CommandParameter"] = parameters["Interaction"];
        }
        /// <summary>
        /// Inserts the CommandParameter entry with the InteractionId entry contents.
        /// </summary>
        /// <param name="parameters"></param>
        protected virtual void AddCommandParameterInteractionId(IDictionary<string, object> parameters)
        {
            // The key is the lowercase "interactionId". When it is absent, any existing
            // CommandParameter is left unchanged.
            if (parameters.ContainsKey("interactionId"))
            {
                parameters["CommandParameter"] = parameters["interactionId"];
            }
        }
        protected virtual void UpdateContext(IDictionary<string, object> source, IDictionary<string, object> destination)
        {
            // Source values overwrite destination entries with the same key. Keys found only in
            // destination are kept.
            foreach (string key in source.Keys)
            {
                destination[key] = source[key];
            }
        }

        /// <summary>
        /// Controls if we can delete a number from wipe out, personal list and DNC list.
        /// </summary>
        /// <param name="parameters"> parameters contains TargetType which could be AgentGroup, CallingList and DNCList </param>
        /// <param name="routingBaseAction"> on Contact or  GroupContact </param>
        /// <returns></returns>
        protected virtual bool Validation(IDictionary<string, object> parameters, string routingBaseAction)
        {
            // AgentGroup is used when TargetType is missing or cannot be cast to
            // RoutingBasedTarget. The cast failure is swallowed so the request still reaches the
            // routing-based manager.
            RoutingBasedTarget target = RoutingBasedTarget.AgentGroup;
            if (parameters.ContainsKey("TargetType"))
            {
                try
                {
                    target = (RoutingBasedTarget)parameters["TargetType"];
                }
                catch { }
            }
            return container.Resolve<IRoutingBasedManager>().RequestToDo(routingBaseAction, target, parameters);
        }

        private IChainOfCommand isItPossibleToMonitor = null;
        private IChainOfCommand IsItPossibleToMonitor
        {
            get
            {
                if (isItPossibleToMonitor == null)
                {
                    // Looked up by name on first use and cached. A null result is not cached, so
                    // the lookup is tried again on the next read.
                    isItPossibleToMonitor = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamLeadIsItPossibleToMonitor");
                }
                return isItPossibleToMonitor;
            }
        }

        protected bool IsTeamLeadUseCase(IBundleParty bundleParty)
        {
            // The first related party with an associated agent supplies the EmployeeID, so the
            // order of RelatedInteractionParties decides which agent is checked.
            IList<IInteractionParty> relatedBundleParty = bundleParty.RelatedInteractionParties.ToList();
            string dialedNumberOrAgentId = "";

            if (relatedBundleParty != null)
            {
                foreach (var item in relatedBundleParty)
                {
                    if (item.AssociatedAgent != null)
                    {
                        // no preference about agent place
                        dialedNumberOrAgentId = item.AssociatedAgent.EmployeeID;
                        break;
                    }
                }
            }

            // Without an agent id, or without the monitoring chain, the answer is false.
            if (!string.IsNullOrEmpty(dialedNumberOrAgentId) &&
                 IsItPossibleToMonitor != null)
            {
                //Call IsItPossibleToMonitor commande to know in the parameter's dictionnary if the monitoring is available
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The chain receives the agent id as CommandParameter and reports back by writing
                // IsItPossibleToMonitor into this same dictionary.
                parameters["CommandParameter"] = dialedNumberOrAgentId;
                IsItPossibleToMonitor.Execute(parameters);
                if (parameters.ContainsKey("IsItPossibleToMonitor"))
                {
                    try
                    {
                        // A missing answer or a non-Boolean value ends as false. A cast failure is
                        // only written to the console.
                        bool canItBeMonitored = (Boolean)parameters["IsItPossibleToMonitor"];
                        return canItBeMonitored;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("RequestActions teamLeadUseCase,Exception  {0}", ex);
                    }
                }
            }

            return false;
        }

        protected virtual void ExcecuteRoutingBaseAction(IDictionary<string, object> parameters)
        {
            // When RoutingBaseCommand is present, RoutingBaseCommandParameters must be present
            // too. A value that is not a Dictionary of string to object reaches the command as
            // null.
            if (parameters.ContainsKey("RoutingBaseCommand"))
            {
                IChainOfCommand routingBaseCommand = parameters["RoutingBaseCommand"] as IChainOfCommand;
                if (routingBaseCommand != null)
                {
                    Dictionary<string, object> routingBaseCommandParameters = parameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                    routingBaseCommand.Execute(routingBaseCommandParameters);
                }
            }
        }

        /// <summary>
        /// Attaches the SharedInformation entry (containing shared data) in the contextDictionary entry related to fields SUBTARGETINFO and USERDATA.
        /// Has to be called before the command execution
        /// </summary>
        /// <param name="contextDictionary"></param>
        protected virtual void ShareInformation(IDictionary<string, object> contextDictionary)
        {
            // Find the IInteractionsBundle entry
            IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

            // Find the user data if any
            KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;

            // Nothing is shared unless the context holds a bundle with a main interaction.
            if (bundle != null && bundle.MainInteraction != null)
            {
                IInteraction interaction = bundle.MainInteraction;

                // The routed interactions data must be shared (userdata)
                CoreOptions coreOptions = CoreOptions.CreateNewInstance(interaction.ContextualConfigManager);
                // The option "none" stops before anything is written to the context. Values other
                // than "public" and "private" also add nothing.
                if (coreOptions.InteractionConsultUserData == "none")
                {
                    return;
                }

                // Behaviour depends on both the option and whether the main interaction is itself
                // a marked consultation.
                if (!interaction.IsMarkedConsultation)
                {
                    switch (coreOptions.InteractionConsultUserData)
                    {
                        // Public mode merges the data flat into the outgoing user data. Keys the
                        // caller already put there are never overwritten.
                        case "public":
                            {
                                //behavior V8001 ouP8
                                if (userData == null)
                                {
                                    userData = new KeyValueCollection();
                                }
                                //PROVIDE Contact.Id as ContactId and $Contact.FirstName$ $Contact.LastName$|$Interaction.CustomerParty$ as DisplayContact
                                //to be able to display the well known data if EmbedIWComponent is used in full mode
                                if (interaction.UserData.ContainsKey("Contact.Id"))
                                {
                                    //ContactId is not mandatory
                                    if (!userData.ContainsKey("ContactId"))
                                    {
                                        // ContactId and DisplayContact are only derived when the
                                        // interaction carries Contact.Id.
                                        userData["ContactId"] = (interaction.UserData["Contact.Id"] as string);
                                    }
                                    //DisplayContact is not mandatory
                                    if (!userData.ContainsKey("DisplayContact"))
                                    {
                                        userData["DisplayContact"] = interaction.FormattedObject.GetFormattedString("$Contact.FirstName$ $Contact.LastName$|$Interaction.CustomerParty$");
                                    }
                                }

                                //Extract the map
                                KeyValueCollection attachedDataMap = interaction.ExtractAttachedData();
                                if (attachedDataMap != null && attachedDataMap.Count != 0)
                                {
                                    //Mandatory in order to be able to display IW in the monitored view
                                    if (!userData.ContainsKey("IWAttachedDataInformation"))
                                    {
                                        // IWAttachedDataInformation is added only when the main
                                        // interaction has attached data.
                                        userData["IWAttachedDataInformation"] = interaction.AttachedDataInformation;
                                    }
                                    foreach (string attachedDataKey in attachedDataMap.Keys)
                                    {
                                        if (!userData.ContainsKey(attachedDataKey))
                                        {
                                            userData[attachedDataKey] = attachedDataMap[attachedDataKey];
                                        }
                                    }
                                }
                                break;
                            }
                        case "private":
                            {
                                // Private mode nests everything under a single SharedInformation
                                // key instead of mixing it into the user data.
                                KeyValueCollection sharedData = new KeyValueCollection();

                                //PROVIDE Contact.Id as ContactId and $Contact.FirstName$ $Contact.LastName$|$Interaction.CustomerParty$ as DisplayContact
                                //to be able to display the well known data if EmbedIWComponent is used in full mode
                                if (interaction.UserData.ContainsKey("Contact.Id"))
                                {
                                    sharedData.Add("ContactId", interaction.UserData["Contact.Id"] as string);
                                    sharedData.Add("DisplayContact", interaction.FormattedObject.GetFormattedString("$Contact.FirstName$ $Contact.LastName$|$Interaction.CustomerParty$"));
                                }

                                KeyValueCollection attachedDataMap = interaction.ExtractAttachedData();
                                if (attachedDataMap != null && attachedDataMap.Count != 0)
                                {
                                    // The information entry is added into the extracted map
                                    // itself, which is then nested as UserData.
                                    attachedDataMap.Add("IWAttachedDataInformation", interaction.AttachedDataInformation);
                                    sharedData.Add("UserData", attachedDataMap);
                                }

                                if (userData == null)
                                {
                                    userData = new KeyValueCollection();
                                }
                                userData.Add("SharedInformation", sharedData);
                                break;
                            }
                    }
                }
                else
                {
                    switch (coreOptions.InteractionConsultUserData)
                    {
                        // For a consultation in public mode, only the attached data of the
                        // supervised call is passed on. No ContactId or DisplayContact is added.
                        case "public":
                            {
                                //behavior V8001 ouP8
                                //inform the consulted party of supervised caller's userdata (0 to n key-values)
                                //but does not provide the supervisor accessed inovation (context manager datas etc...)
                                //no sharedinformation equivalent is available for that need

                                KeyValueCollection attachedDataMap = interaction.ExtractAttachedData();
                                if (userData == null)
                                {
                                    // With no caller user data, the extracted map itself becomes
                                    // the user data. If that map is null, nothing is stored.
                                    userData = attachedDataMap;
                                }
                                else if (attachedDataMap != null)
                                {
                                    foreach (string attachedDataKey in attachedDataMap.Keys)
                                    {
                                        if (!userData.ContainsKey(attachedDataKey))
                                        {
                                            userData[attachedDataKey] = attachedDataMap[attachedDataKey];
                                        }
                                    }
                                }
                                break;
                            }
                        case "private":
                            {
                                // For a consultation in private mode, the SharedInformation
                                // already attached to this interaction is forwarded rather than
                                // rebuilt.
                                KeyValueCollection allTransferedData = interaction.GetAllAttachedData();
                                if (allTransferedData.ContainsKey("SharedInformation"))
                                {
                                    if (userData == null)
                                    {
                                        userData = new KeyValueCollection();
                                    }
                                    userData["SharedInformation"] = allTransferedData.GetAsKeyValueCollection("SharedInformation");
                                }
                                break;
                            }
                    }
                }

                // A KeyValueCollection already in the context was edited in place. Only a newly
                // created collection has to be stored.
                if (userData != null && !contextDictionary.ContainsKey("UserData"))
                {
                    contextDictionary["UserData"] = userData;
                }
            }
        }

        /// <summary>
        /// Attaches the call type entry in the contextDictionary entry related to USERDATA.
        /// Has to be called before the command execution
        /// </summary>
        /// <param name="contextDictionary"></param>
        protected virtual void SetConsultationCallType(IDictionary<string, object> contextDictionary)
        {
            KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
            if (userData == null)
            {
                userData = new KeyValueCollection();
            }
            // Overwrites any earlier IW_CallType. The consultation and coaching setters write the
            // same key, so the last call wins.
            userData["IW_CallType"] = "Consult";

            // An existing collection was changed in place, so only a missing entry is added.
            if (!contextDictionary.ContainsKey("UserData"))
            {
                contextDictionary["UserData"] = userData;
            }
        }

        /// <summary>
        /// Attaches the call type entry in the contextDictionary entry related to USERDATA.
        /// Has to be called before the command execution
        /// </summary>
        /// <param name="contextDictionary"></param>
        protected virtual void SetCoachingCallType(IDictionary<string, object> contextDictionary)
        {
            KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
            if (userData == null)
            {
                userData = new KeyValueCollection();
            }
            // Same key as the consultation setter; whichever runs last decides the call type.
            userData["IW_CallType"] = "Coaching";

            if (!contextDictionary.ContainsKey("UserData"))
            {
                contextDictionary["UserData"] = userData;
            }
        }

        /// <summary>
        /// Copies the attached data of the main interaction into the user data and sets the parent interaction id from Contact.InteractionUCSId.
        /// </summary>
        /// <param name="contextDictionary"></param>
        protected virtual void ShareMainInformationForOpenMediaInteraction(IDictionary<string, object> contextDictionary)
        {
            IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
            KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;

            if (bundle != null && bundle.MainInteraction != null)
            {
                IInteraction interaction = bundle.MainInteraction;

                KeyValueCollection attachedDataMap = interaction.ExtractAttachedData();
                if (attachedDataMap != null &&
                    attachedDataMap.Count != 0)
                {
                    //Unmandatory
                    if (attachedDataMap.ContainsKey("IWAttachedDataInformation"))
                    {
                        // These two entries are removed so that they are not copied into the user
                        // data below.
                        attachedDataMap.Remove("IWAttachedDataInformation");
                    }
                    //Unmandatory
                    if (attachedDataMap.ContainsKey("SharedInformation"))
                    {
                        attachedDataMap.Remove("SharedInformation");
                    }
                }
                if (userData == null)
                {
                    userData = new KeyValueCollection();
                    // Stored at once so the context holds the user data even when there is no
                    // attached data to copy.
                    contextDictionary["UserData"] = userData;
                }
                if (attachedDataMap != null)
                {
                    foreach (string attachedDataKey in attachedDataMap.Keys)
                    {
                        // Keys already present in the user data win over the main interaction's
                        // values.
                        if (!userData.ContainsKey(attachedDataKey))
                        {
                            userData[attachedDataKey] = attachedDataMap[attachedDataKey];
                        }
                    }
                }

                if (bundle.MainInteraction.UserData.ContainsKey("Contact.InteractionUCSId"))
                {
                    string interactionUCSId = bundle.MainInteraction.UserData["Contact.InteractionUCSId"] as string;
                    // A value that is not a string is stored as null.
                    contextDictionary["ParentInteractionId"] = interactionUCSId;
                }
            }
        }

        /// <summary>
        /// Raise an event OnEventInteractionViewCreated to the IWWindowController
        /// </summary>
        /// <param name="interactionViewEventArgs">InteractionViewEventArgs contains the caseId where the content view to be displayed</param>
        protected virtual void OnEventInteractionViewCreated(InteractionViewEventArgs interactionViewEventArgs)
        {
            if (interactionsWindowController == null)
            {
                // Resolved on first use unless a subclass already set the protected field.
                interactionsWindowController = container.Resolve<IInteractionsWindowController>();
            }
            interactionsWindowController.OnInteractionViewCreatedEvent(interactionViewEventArgs);
        }

        /// <summary>
        /// Add the parent bundle Id in userdata "IW_ParentBundleUid"
        /// </summary>
        /// <param name="contextDictionary"></param>
        /// <param name="bundle"></param>
        protected void SetParentBundeId(IDictionary<string, object> contextDictionary, IInteractionsBundle bundle)
        {
            if (bundle != null)
            {
                // Only applies when the context carries RoutingBaseCommandParameters as a
                // dictionary. Correlator data starts empty when that entry has none.
                IDictionary<string, object> dictionary = contextDictionary.TryGetValue("RoutingBaseCommandParameters") as IDictionary<string, object>;
                if (dictionary != null)
                {
                    string correlatorData = "";
                    if (dictionary.ContainsKey("CorrelatorData"))
                    {
                        correlatorData = dictionary["CorrelatorData"] as string;
                    }
                    IContextManager contextManager = container.Resolve<IContextManager>();
                    // Adds an InteractionContext with the GetParentBundleId command that carries
                    // IW_ParentBundleUid. The returned string replaces the CorrelatorData entry.
                    correlatorData = contextManager.AddContext(correlatorData, "InteractionContext",
                        new InteractionContext
                        {
                            UserData = new Dictionary<string, object>
                            {
                                                        {"IW_ParentBundleUid", bundle.BundleId}
                                                    },
                            Command = Torravan.Desktop.Modules.Core.Model.Interactions.InteractionContextCommand.GetParentBundleId
                        });
                    dictionary["CorrelatorData"] = correlatorData;
                }
            }
        }
        #endregion

        #region Tool tip

        /// <summary>
        /// Need by the gis interaction extension.
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public virtual bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
        {
            // Defaults to false; only an overriding extension creates a tool tip view.
            return false;
        }

        /// <summary>
        /// This method is deprecated and it is kept for compatibility issue.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public virtual string GetImageDefinitionKey(IInteraction interaction)
        {
            return null;
        }
        #endregion
    }
}
