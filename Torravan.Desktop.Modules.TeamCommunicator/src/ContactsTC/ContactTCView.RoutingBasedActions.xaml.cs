/*
 * Builds the parameter dictionaries that the routing-base manager needs to run a team communicator
 * action on a selected target, and handles the agent prompt and chained command after the manager
 * accepts the request. DoRoutingBaseAction and LoadDataRoutingBaseAction share the same order for
 * resolving the target type. Both fill a string-keyed dictionary with owner, target, alert-section
 * and recent-list entries before routingBaseManager sees it. GetEditableField picks the favorite
 * fields to edit from team communicator options, falling back to built-in lists and publishing an
 * alert when nothing matches. The rest are UI handlers: a tooltip that refreshes a contact, and
 * Up/Down keyboard moves between the grouped expanders of the search results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Modules.TeamCommunicator.Common;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using System.IO.Packaging;
using System.Windows.Data;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;
using Primitives = System.Windows.Controls.Primitives;


namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
	/// <summary>
	/// Logique d'interaction pour ContactTCView.xaml
	/// </summary>
	///
	public partial class ContactTCView : UserControl, INotifyPropertyChanged
	{

		#region Inner code

		/// <summary>
		/// Returns true only when the routing-base manager accepted the request and also left an
		/// executable chained command in the dictionary, which is run here; every other outcome,
		/// including acceptance without a command or the agent answering No, returns false.
		/// </summary>
		protected bool DoRoutingBaseAction(string phoneNumber, TeamCommunicatorAction action, ObjectTC target, object media)
		{
			Contact contact = target as Contact;
			Skill skill = target as Skill;
			AgentGroup agentGroup = target as AgentGroup;
			RoutingPoint routingpoint = target as RoutingPoint;
			ACDQueue acdQueue = target as ACDQueue;
			InteractionQueue interactionQueue = target as InteractionQueue;
			Agent agentTC = target as Agent;
			IInteraction interaction = media as IInteraction;


			// Filled with Dictionary.Add, which throws on a repeated key, so each branch below
			// adds any given key once.
			IDictionary<string, object> Parameters = new Dictionary<string, object>();

			ITeamCommunicatorViewModel model = GetModel();
		
			// Copies of the current attached data and extensions; entries whose value is null are
			// dropped, so the routing base never receives null values.
			Torravan.Platform.Commons.Collections.KeyValueCollection userData = new KeyValueCollection();
			Parameters.Add("UserData", userData);
			if (CurrentAttachedData != null)
			{
				foreach (string key in CurrentAttachedData.Keys)
				{
					object value = CurrentAttachedData[key];
					if (value != null)
					{
						userData[key] = value;
					}
				}
			}

			Torravan.Platform.Commons.Collections.KeyValueCollection extensions = new KeyValueCollection();
			Parameters.Add("Extensions", extensions);
			if (CurrentExtensions != null)
			{
				foreach (string key in CurrentExtensions.Keys)
				{
					object value = CurrentExtensions[key];
					if (value != null)
					{
						extensions[key] = value;
					}
				}
			}
			// Only an IM action on an existing interaction carries that interaction's context:
			// contact identity, display text and attached data are packed into the user data.
			if (interaction != null && TeamCommunicatorAction.MakeIM.Equals(action))
			{
				// Case of forward in internal email, or, transfer 
				// This allow the teamcomminicator to receive the media call which was originally send in the contact status view
				// The contact tc will then use this mediacall, unstead of fetching an media call that does not exist
				if (agent != null)
				{ 
					// media is swapped before CommandParameter is added below, so the routing base
					// receives the agent's IM media, while interaction still refers to the one
					// passed in.
					media = agent.FirstMediaIM;
				}

				// Collected separately and attached under SharedInformation only if at least one
				// entry was added.
				Torravan.Platform.Commons.Collections.KeyValueCollection sharedInformation = new KeyValueCollection();
				if (interaction.UserData != null && interaction.UserData.ContainsKey("Contact.Id"))
				{
					// Transfer to a customer : add email address
					sharedInformation.Add("ContactId",
						interaction.UserData["Contact.Id"] as string);
					sharedInformation.Add("DisplayContact", 
						interaction.FormattedObject.GetFormattedString("$Contact.FirstName$ $Contact.LastName$|$Interaction.CustomerParty$"));
				}
				
				var iwAttachedData = interaction.GetAllAttachedData();
				if (iwAttachedData != null && iwAttachedData.Count > 0)
				{
					// Add information about AttachedData (ui maybe name localized or not translated
					iwAttachedData.Add("IWAttachedDataInformation", interaction.AttachedDataInformation);
					sharedInformation.Add("UserData", iwAttachedData);

					// This add manually the attached data to the Agentsdata for forward email where customer email has been replaced by agent email
					// Which prevent the routing base to know about the AttachedData unique id, which is attached to the customer email
					if (interaction.HasOutboundChainRecord || interaction.IsOutboundASM)
					{
						if (userData == null)
						{
							userData = new KeyValueCollection();
						}
						// Merge without overwrite: keys already copied from CurrentAttachedData
						// keep their values, and empty or null keys are skipped.
						foreach (string key in iwAttachedData.Keys)
						{
							if (!string.IsNullOrEmpty(key) && !userData.ContainsKey(key))
							{
								userData.Add(key, iwAttachedData[key]);
							}
						}
					}
				}
				if (sharedInformation.Count > 0)
				{
					userData.Add("SharedInformation", sharedInformation);
				}
			}


			// Any action not listed in the switch keeps the key None, and that key is still passed
			// to the manager.
			string currentActionKey = "None";

			Parameters.Add("CommandParameter", media);

			if (model != null)
			{
				Parameters.Add("OwnerId", model.Agent.ConfPerson.EmployeeID);
			}

			switch (action)
			{
				case TeamCommunicatorAction.MakeCall:
					currentActionKey = "MakeCall";
					break;
				case TeamCommunicatorAction.MakeIM:
					currentActionKey = "MakeIM";
					break;
				case TeamCommunicatorAction.CreateNewOutboundEmail:
					currentActionKey = "CreateNewOutboundEmail";
					break;
				// The single-step actions map to keys spelled OneStepTransfer and
				// OneStepConference, which are also the spellings the NotReady prompt below checks
				// for.
				case TeamCommunicatorAction.SingleStepTransfer:
					currentActionKey = "OneStepTransfer";
					break;
				case TeamCommunicatorAction.InitTransfer:
					currentActionKey = "InitTransfer";
					break;
				case TeamCommunicatorAction.InitConference:
					currentActionKey = "InitConference";
					break;
				case TeamCommunicatorAction.SingleStepConference:
					currentActionKey = "OneStepConference";
					break;
			}

			RoutingBasedTarget type;

			// The first successful cast wins. The order is contact, skill, agent group, ACD queue,
			// interaction queue, routing point, then agent, and anything else is treated as a raw
			// phone number.
			if (contact != null)
			{
				// Contact id inside the dataBase
				type = RoutingBasedTarget.Contact;
				// Drops the first three characters of the contact id, so an id must have at least
				// three characters; for example "abc123" becomes "123".
				Parameters.Add("TargetId", contact.Id.Substring(3));
				Parameters.Add("Destination", phoneNumber);
				Parameters.Add("TargetValue", phoneNumber);
			}
			else if (skill != null)
			{
				// Skill GUID inside the configuration
				type = RoutingBasedTarget.Skill;
				Parameters.Add("TargetValue", skill.Name);
			}
			else if (agentGroup != null)
			{
				// Group GUID inside the configuration
				type = RoutingBasedTarget.AgentGroup;
				Parameters.Add("TargetValue", agentGroup.Name);
			}
			else if (acdQueue != null)
			{
				// AcdQueue DBID inside the configuration
				type = RoutingBasedTarget.ACDQueue;
				Parameters.Add("TargetValue", acdQueue.Number);
				Parameters.Add("TargetId", acdQueue.Id);
			}
			else if (interactionQueue != null)
			{
				// InteractionQueue DBID inside the configuration
				type = RoutingBasedTarget.InteractionQueue;
				Parameters.Add("TargetValue", interactionQueue.Name);
				Parameters.Add("TargetId", interactionQueue.Id);
			}
			else if (routingpoint != null)
			{
				// RoutingPoint DBID inside the configuration
				type = RoutingBasedTarget.Script;
				Parameters.Add("TargetValue", routingpoint.Number);
				Parameters.Add("TargetId", routingpoint.Id);
			}
			else if (agentTC != null)
			{
				// Agent DBID inside the configuration
				type = RoutingBasedTarget.Agent;
				Parameters.Add("TargetValue", agentTC.EmployeeId);
				Parameters.Add("TargetId", agentTC.Id);
			}
			else
			{
				// Covers a null target or an unrecognised ObjectTC type: phoneNumber becomes both
				// Destination and TargetValue.
				type = RoutingBasedTarget.PhoneNumber;
				Parameters.Add("Destination", phoneNumber);
				Parameters.Add("TargetValue", phoneNumber);
			}


			// Without a routing-base manager nothing is sent and the method returns false.
			if (routingBaseManager != null)
			{
				if (interaction != null)
				{
					// The alert section is the interaction's case id when there is an interaction,
					// otherwise the contact view section, so alerts raised by the manager land
					// where the action started.
					Parameters.Add("AlertSection", interaction.CaseId);
				}
				else
				{
					Parameters.Add("AlertSection", TeamCommunicatorAlertSection.ContactTCView);
				}
				Parameters.Add("RecentIndex", target);
				Parameters.Add("DisplayObject", target.DisplayObject);

				// Parameters is a local dictionary passed only here. The RoutingBaseStrategy,
				// RoutingBaseCommand and RoutingBaseCommandParameters keys read afterwards can
				// only have been written by this call.
				bool hasTreated = routingBaseManager.RequestToDo(currentActionKey, type, Parameters);
				if (hasTreated)
				{
					// Add en exception for transfer or conference to the agent status not ready on media => Inform the agent that he must become ready after the transfert or conference
					if (agentTC != null)
					{
						// The prompt applies only to a target agent whose known state is NotReady;
						// an agent with no state value is not prompted.
						if (agentTC.StatePerson.HasValue && agentTC.StatePerson == IWMediaStatus.NotReady)
						{
							bool skipMessage = false;
							// RoutingBaseStrategy must be a string that parses as a boolean. A
							// missing key, a non-string value or unparsable text all leave
							// skipMessage false, so the prompt is shown.
							if (!Parameters.ContainsKey("RoutingBaseStrategy") || !Boolean.TryParse(Parameters["RoutingBaseStrategy"] as string, out skipMessage))
							{
								skipMessage = false;
							}
							if (!skipMessage)
							{
								// Only transfer and conference keys prompt; MakeCall, MakeIM,
								// CreateNewOutboundEmail and None continue straight to the chained
								// command.
								switch (currentActionKey)
								{
									case "OneStepTransfer":
									case "InitTransfer":
									case "InitConference":
									case "OneStepConference":
									case "EmailForward":
										// The message box is owned by the view's parent window, or
										// by the application's main window when the view has none.
										Window parent = ParentWindow;
										if (parent == null)
										{
											parent = Application.Current.MainWindow;
										}
										if (
											IWMessageBoxView.Show(parent,
												LanguageDictionary.Current.Translate<string>(
													"TeamCommunicator.RoutingBaseAction.Message", "Text"),
												LanguageDictionary.Current.Translate<string>(
													"TeamCommunicator.RoutingBaseAction.MessageCaption", "Text"),
													IWMessageBoxButtons.YesNo,
												MessageBoxIcon.None) == IWMessageBoxResult.No)
										{
											// On No, focus returns to the search box and the
											// chained command is not executed, even though the
											// manager already accepted the request.
											teamCommunicatorView.ActivateSearchTextBox();
											return false;
										}
										break;
								}
							}
						}
					}

					if (Parameters.ContainsKey("RoutingBaseCommand"))
					{
						IChainOfCommand routingBaseCommand = Parameters["RoutingBaseCommand"] as IChainOfCommand;
						if (routingBaseCommand != null)
						{
							// The parameters entry is cast with as, so a missing or differently
							// typed value reaches Execute as null.
							Dictionary<string, object> routingBaseCommandParameters = Parameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
							routingBaseCommand.Execute(routingBaseCommandParameters);

							return true;
						}
					}
				}
			}
			return false;//not handled
		
		}

		/// <summary>
		/// Fills parameters with the same target description as DoRoutingBaseAction without sending
		/// anything or running a command; every path returns false, so callers use only the out
		/// dictionary. It also handles ExternalTC targets and adds TargetType, extra target
		/// information and TargetSubType.
		/// </summary>
		protected bool LoadDataRoutingBaseAction(string phoneNumber, string routingBaseAction, ObjectTC target, object media, out Dictionary<string, object> parameters)
		{
			Contact contact = target as Contact;
			Skill skill = target as Skill;
			AgentGroup agentGroup = target as AgentGroup;
			RoutingPoint routingpoint = target as RoutingPoint;
			InteractionQueue interactionQueue = target as InteractionQueue;
			ACDQueue acdqueue =  target as ACDQueue;
			Agent agentTC = target as Agent;
			ExternalTC externalTC = target as ExternalTC;

			IInteraction interaction = media as IInteraction;

			// Always assigned a new dictionary, even when the target is null or no manager exists,
			// so callers never receive null.
			parameters = new Dictionary<string, object>();
			RoutingBasedTarget type;

			ITeamCommunicatorViewModel model = GetModel();

			if (model != null)
			{
				parameters.Add("OwnerId", model.Agent.ConfPerson.EmployeeID);
			}

			if (contact != null)
			{
				// Contact id inside the dataBase
				type = RoutingBasedTarget.Contact;
				parameters.Add("TargetId", contact.Id.Substring(3));

				parameters.Add("Destination", phoneNumber);
				parameters.Add("TargetValue", phoneNumber);

				// Extra contact data is wrapped in an IRoutingBaseInformation resolved from the
				// container only when the contact has at least one entry; it is stored with the
				// indexer under AdditionalTargetInformation.
				if (contact.TeamComDataContacts != null && contact.TeamComDataContacts.Count > 0)
				{
					IRoutingBaseInformation aDInformation = this.container.Resolve<IRoutingBaseInformation>();
					aDInformation.Context["DataContact"] = contact.TeamComDataContacts;
					parameters["AdditionalTargetInformation"] = aDInformation;
				}
				
			}
			else if (skill != null)
			{
				// Skill GUID inside the configuration
				type = RoutingBasedTarget.Skill;
				parameters.Add("TargetValue", skill.Name);
			}
			else if (agentGroup != null)
			{
				// Group GUID inside the configuration
				type = RoutingBasedTarget.AgentGroup;
				parameters.Add("TargetValue", agentGroup.Name);
			}
			else if (acdqueue != null)
			{
				// AcdQueue DBID inside the configuration
				type = RoutingBasedTarget.ACDQueue;
				parameters.Add("TargetValue", acdqueue.Number);
				parameters.Add("TargetId", acdqueue.Id);
			}
			else if (interactionQueue != null)
			{
				// InteractionQueue DBID inside the configuration
				type = RoutingBasedTarget.InteractionQueue;
				parameters.Add("TargetValue", interactionQueue.Name);
				parameters.Add("TargetId", interactionQueue.Id);
			}
			else if (routingpoint != null)
			{
				// RoutingPoint DBID inside the configuration
				type = RoutingBasedTarget.Script;
				parameters.Add("TargetValue", routingpoint.Number);
				parameters.Add("TargetId", routingpoint.Id);
			}
			else if (agentTC != null)
			{
				// Agent DBID inside the configuration
				type = RoutingBasedTarget.Agent;

				// In brief-info loading mode the agent object may lack an EmployeeId, so it is
				// looked up in configuration by the agent's DBID; in any other mode EmployeeId is
				// used as it stands.
				if (CoreOptions.Default.GeneralConfigurationAgenCollectionLoadingMethod == "brief-info")
				{
					// Case of brief-info : we must request the configuration server to get the EmployeeId
					if (!string.IsNullOrEmpty(agentTC.EmployeeId))
					{
						parameters.Add("TargetValue", agentTC.EmployeeId);
					}
					else
					{
						try
						{
							// If the container access point has no container, no TargetValue is
							// added and the type stays Agent.
							if (ContainerAccessPoint.Container != null)
							{
								IConfigurationService configurationService =
									ContainerAccessPoint.Container.Resolve<IConfigurationService>();

								// agentTC.Id must parse as an Int32 DBID; a non-numeric id throws
								// here and is handled by the catch below.
								Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson person = configurationService.RetrieveObject<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson>(new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgPersonQuery()
								{
									Dbid = Int32.Parse(agentTC.Id),
									TenantDbid = configurationService.WorkingTenant
								});
								if (person != null)
								{
									parameters.Add("TargetValue", person.EmployeeID);
								}
								else
								{
									// A person not found in the working tenant marks the target
									// invalid instead of sending an agent with no employee id.
									type = RoutingBasedTarget.InvalidTarget;
								}

							}
						}
						catch (Exception e)
						{
							// Parse and configuration failures are only logged at warn level; the
							// caller sees them through TargetType set to InvalidTarget.
							if (log.IsWarnEnabled)
							{
								log.WarnFormat(string.Format("Impossible to Retrieve Agent for {0}, Exception:", agentTC.Id), e);
							}
							type = RoutingBasedTarget.InvalidTarget;
						}
					}
				}
				else
				{
					parameters.Add("TargetValue", agentTC.EmployeeId);
				}
				// TargetId is added for every agent, including those later marked InvalidTarget.
				parameters.Add("TargetId", agentTC.Id);
			}
			else if (externalTC != null)
			{
				// External target
				type = RoutingBasedTarget.External;

				// TargetId is set from ExternalId only when Informations is present, so an
				// external target without informations carries just the destination, subtype and
				// value.
				if (externalTC.Informations != null)
				{
					IRoutingBaseInformation aDInformation = this.container.Resolve<IRoutingBaseInformation>();
					aDInformation.Context["DataExternal"] = externalTC.Informations;
					parameters["AdditionalTargetInformation"] = aDInformation;

					if (!String.IsNullOrEmpty(externalTC.ExternalId))
					{
						parameters.Add("TargetId", externalTC.ExternalId);
					}
				}
				parameters.Add("Destination", phoneNumber);
				parameters.Add("TargetSubType", externalTC.SubType);
				parameters.Add("TargetValue", phoneNumber);
			}
			else
			{
				type = RoutingBasedTarget.PhoneNumber;
				parameters.Add("Destination", phoneNumber);
				parameters.Add("TargetValue", phoneNumber);
			}
			
			// Without a manager, AlertSection, RecentIndex, DisplayObject and TargetType are all
			// left out of the dictionary.
			if (routingBaseManager != null)
			{
				if (interaction != null)
				{
					parameters.Add("AlertSection", interaction.CaseId);
				}
				else
				{
					parameters.Add("AlertSection", TeamCommunicatorAlertSection.ContactTCView);
				}
				bool addRecentIndex = true;
				// External targets go into the recent list only when they say they are managed
				// there; every other target type always does.
				if (externalTC != null)
				{
					addRecentIndex = externalTC.IsManagedRecent;
				}
				if (addRecentIndex)
				{
					parameters.Add("RecentIndex", target);
				}
				parameters.Add("DisplayObject", target.DisplayObject);

				// Stored so the caller can read the resolved type, including InvalidTarget from
				// the agent lookup.
				parameters.Add("TargetType", type);
				}
			return false;//not handled

		}

		/// <summary>
		/// Gets the media focused for this contact.
		/// </summary>
		/// <param name="contact"></param>
		/// <returns></returns>
		private eMedia GetMediaFocused(Contact contact)
		{
			// A contact with no default media, or a null contact, yields eMedia.None.
			if (contact != null && contact.DefaultMedia != null)
			{
				return contact.DefaultMedia.MediaType;
			}
			return eMedia.None;
		}
		#endregion


		#region Private Code

        /// <summary>
        /// Opening the action button's tooltip refreshes the bound contact first.
        /// </summary>
        private void ImageSplitButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            AskPrimaryMedia(sender);

        }

        private void ActionButton_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void AskPrimaryMedia(object sender)
        {
            var actionButton = sender as SplitButton;
            var fs = sender as FrameworkElement;
            // When the tooltip comes from an inner element instead of the split button, the
            // ancestor named SplitButtonAction is searched for; if neither is found, nothing
            // happens.
            if (fs != null && actionButton == null)
            {
                actionButton = Utils.FindParentByName<SplitButton>(fs, "SplitButtonAction");
            }

            if (actionButton == null) return;
            var contact = actionButton.DataContext as Contact;

            if (contact != null)
            {
                // Get presence from UCS
                UpdateContactFromUCSWithLock(contact);
            }
        }

		#endregion

		/// <summary>
		/// Returns true when an option error alert was published. valueList receives the field
		/// names to edit, taken from the option matching the object's kind, or a built-in fallback
		/// when none of the configured names is a property of the object. A null object gives an
		/// empty list and false.
		/// </summary>
		protected bool GetEditableField(ObjectTC objectTC, out string[] valueList)
		{
			valueList = new string[0];
			if (objectTC != null)
			{
				bool result = false;
				string source = "";
				// The switch compares the exact runtime type name, so subclasses of Contact or
				// CustomContact fall into the default branch.
				Type type = objectTC.GetType();
				bool exists = false;
				switch (type.Name)
				{
					case "ObjectTC":
					case "CustomContact":
						valueList = TeamCommunicatorOptions.Default.FieldVisibleForFavoriteCustomContact;
						int lengthCustomObjectTC = 0;
						foreach (string current in valueList)
						{
							// Type.GetProperty matches public properties by exact, case-sensitive
							// name, so an option value in the wrong case counts as invalid.
							PropertyInfo myPropInfo = type.GetProperty(current);
							if (myPropInfo != null)
							{
								lengthCustomObjectTC++;
							}
							// exists records whether the configured list names a media field,
							// compared in lower case against PhoneNumber and EmailAddress; it is
							// computed from the option list only, not from the fallback.
							if (current.ToLower().Equals(PhoneNumber) ||
								current.ToLower().Equals(EmailAddress))
							{
								exists = true;
							}
						}
						// The counter is still zero here, so the recount covers only the fallback
						// list; for example, if the fallback gives five matches, result goes back
						// to false.
						if (lengthCustomObjectTC == 0)
						{
							if (log != null)
							{
								log.Error("option teamcommunicator.custom-favorite-fields contains no valid value");
							}
							result = true;
							source = "teamcommunicator.custom-favorite-fields";
							string[] newValueList = new string[] { "Category", "FirstName", "LastName", "PhoneNumber", "EmailAddress" };
							valueList = newValueList;
							foreach (string current in newValueList)
							{
								PropertyInfo myPropInfo = type.GetProperty(current);
								if (myPropInfo != null)
								{
									lengthCustomObjectTC++;
								}
							}
							result = lengthCustomObjectTC == 0;
						}
						// With no media field, a favorite can't be added or modified, so this
						// always ends in an error. Setting result true also makes the block after
						// the switch publish an alert and log a warning.
						if (!exists)
						{
							source = "teamcommunicator.custom-favorite-fields";
							IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
							eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(TeamCommunicatorAlertSection.ContactTCView)
							{
								Id = "TeamCommunicator.ContactTCView.OptionError",
								Target = "Text",
								Parameters = new object[] { source }
							});
							result = true;
							if (log != null)
							{
								log.WarnFormat("The values for option teamcommunicator custom contact favorite fields option above did not return any media property. At least one media property is needed to add/modify a favorite."
, new object[0]);
							}
						}
						break;
					case "Contact":
						valueList = TeamCommunicatorOptions.Default.FieldVisibleForFavoriteContact;
						int lengthObjectTC = 0;
						foreach (string current in valueList)
						{
							PropertyInfo myPropInfo = type.GetProperty(current);
							if (myPropInfo != null)
							{
								lengthObjectTC++;
							}
						}
						// At least one valid configured name keeps the configured list as is,
						// including any names that match no property.
						if (lengthObjectTC != 0)
						{
							break;
						}
						if (log != null)
						{
							log.Error("option teamcommunicator.contact-favorite-fields contains no valid value");
						}
						result = true;
						source = "TeamCommunicatorOptions.Default.FieldVisibleForFavoriteContact";
						string[] newValueList2 = new string[] { "Category", "FirstName", "LastName", "PhoneNumber", "EmailAddress" };
						valueList = newValueList2;
						foreach (string current in newValueList2)
						{
							PropertyInfo myPropInfo = type.GetProperty(current);
							if (myPropInfo != null)
							{
								lengthObjectTC++;
							}
						}
						result = lengthObjectTC == 0;
						break;
					// Objects from configuration use their own option, with Category and
					// DisplayName as the fallback.
					default:
						valueList = TeamCommunicatorOptions.Default.FieldVisibleForConfigFavorite;
						int length = 0;
						foreach (string current in valueList)
						{
							PropertyInfo myPropInfo = type.GetProperty(current);
							if (myPropInfo != null)
							{
								length++;
							}
						}
						if (length == 0)
						{
							if (log != null)
							{
								log.Error("option teamcommunicator.internal-favorite-fields contains no valid value");
							}
							result = true;
							source = "TeamCommunicatorOptions.Default.FieldVisibleForConfigFavorite";
							string[] newValueList3 = new string[] { "Category", "DisplayName" };
							valueList = newValueList3;
							foreach (string current in newValueList3)
							{
								PropertyInfo myPropInfo = type.GetProperty(current);
								if (myPropInfo != null)
								{
									length++;
								}
							}
							result = length == 0;
						}
						break;
				}
				// result is true only when a fallback list also matched nothing, or when the
				// custom contact list named no media field.
				if (result)
				{
					IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
					eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(TeamCommunicatorAlertSection.ContactTCView)
					{
						Id = "TeamCommunicator.ContactTCView.OptionError",
						Target = "Text",
						Parameters = new object[] { source }
					});
					if (log != null)
					{
						log.WarnFormat("The default values for option teamcommunicator favorite fields option above did not return any property.", new object[0]);
					}
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Moves keyboard focus between group headers and items of the grouped search results when
		/// Up or Down is pressed on an expander's toggle button.
		/// </summary>
		private void Expander_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Only presses whose original source is the expander's header toggle are handled; keys
			// on items inside the group pass through.
			if (e.OriginalSource is Primitives.ToggleButton)
			{
				if (e.Key == Key.Up || e.Key == Key.Down)
				{
					FrameworkElement expanderParent = sender as FrameworkElement;
					Expander expander = sender as Expander;
					if (expander == null || expanderParent == null)
						return;

					CollectionViewGroup currentGroup = null;
					CollectionViewGroup prevGroup = null;
					switch (e.Key)
					{
						case Key.Up:
							//we get the previous grooup
							prevGroup = null;
							CollectionViewGroup currentCollectionViewGroup = expanderParent.DataContext as CollectionViewGroup;
							bool found = false;
							// prevGroup trails the loop by one group, so when the current group is
							// reached it holds the group shown above it, or null for the first
							// group.
							foreach (CollectionViewGroup group in listingDataViewFound.View.Groups)
							{
								if (group == currentCollectionViewGroup)
								{
									// Group headers are matched to view groups by comparing the
									// group item's DataContext name with the previous group's
									// name.
									StackPanel stackPanelParent = Utils.FindParent<StackPanel>(expanderParent);

									if (stackPanelParent != null)
									{
										foreach (object nextChild in stackPanelParent.Children)
										{
											GroupItem nextGroupItem = nextChild as GroupItem;
											if (nextGroupItem != null)
											{
												CollectionViewGroup nextCollectionViewGroup = nextGroupItem.DataContext as CollectionViewGroup;
												if (nextCollectionViewGroup != null && prevGroup != null)
												{
													if ((nextCollectionViewGroup.Name == null && group.Name == null
														) ||
														(nextCollectionViewGroup.Name != null && nextCollectionViewGroup.Name.Equals(prevGroup.Name)))
													{
														// Check if the group was expended
														Expander nextExpander = Utils.FindVisualChild<Expander>(nextGroupItem);
														// An expanded previous group is not focused by its
														// header; the loop stops and focus goes to its last
														// item instead.
														if (nextExpander == null ||
															nextExpander.IsExpanded == true)
														{
															break;
														}

														// Get the toogle button
														Primitives.ToggleButton myToggleButton = Utils.FindVisualChild<Primitives.ToggleButton>(nextGroupItem);
														if (myToggleButton == null)
															break;

														myToggleButton.Focus();
														Keyboard.Focus(myToggleButton);
														found = true;
														break;
													}
												}
											}
										}
									}
									if (!found && prevGroup != null)
									{
										// We go the last item of prev group
										ObjectTC prevTc = prevGroup.Items[prevGroup.ItemCount - 1] as ObjectTC;

										// ContainerFromItem returns null when no container has
										// been generated for the item, for example when it is
										// virtualized, and then focus does not move.
										FrameworkElement last =
											lstPersonsFound.ItemContainerGenerator.ContainerFromItem(prevTc)
												as FrameworkElement;

										if (last != null)
										{
											if (last.IsVisible)
											{
												last.Focus();
												Keyboard.Focus(last);
											}
										}
									}
								}
								prevGroup = group;
							}
							break;
						case Key.Down:
							// Down on an expanded, non-empty group focuses its first item; an
							// expanded but empty group moves nothing.
							currentGroup = expanderParent.DataContext as CollectionViewGroup;

							// If object has been expended, get the focus on the first element, else go to next item
							if (currentGroup != null
								&& currentGroup.ItemCount != 0
								&& expander.IsExpanded == true)
							{

								ObjectTC tc = currentGroup.Items[0] as ObjectTC;

								FrameworkElement first =
									lstPersonsFound.ItemContainerGenerator.ContainerFromItem(tc)
										as FrameworkElement;

								if (first != null)
								{
									first.Focus();
									Keyboard.Focus(first);
								}
							}
							else if (expander.IsExpanded == false)
							{
								bool getNext = false;
								foreach (
								    CollectionViewGroup group in listingDataViewFound.View.Groups)
								{
									// getNext is set on reaching the current group, so the next
									// iteration targets the group below it; the last group has no
									// successor and nothing is focused.
									if (getNext)
									{
										StackPanel stackPanelParent = Utils.FindParent<StackPanel>(expanderParent);

										if (stackPanelParent == null)
											break;

										foreach (object nextChild in stackPanelParent.Children)
										{
											GroupItem nextGroupItem = nextChild as GroupItem;
											if (nextGroupItem != null)
											{
												CollectionViewGroup nextCollectionViewGroup = nextGroupItem.DataContext as CollectionViewGroup;
												if (nextCollectionViewGroup != null && group != null)
												{
													if ((nextCollectionViewGroup.Name == null && group.Name == null
						    ) ||
						    (nextCollectionViewGroup.Name != null && nextCollectionViewGroup.Name.Equals(group.Name)))
													{
														Primitives.ToggleButton myToggleButton = Utils.FindVisualChild<Primitives.ToggleButton>(nextGroupItem);
														if (myToggleButton == null)
															break;

														myToggleButton.Focus();
														Keyboard.Focus(myToggleButton);
														break;
													}
												}
											}
										}
										break;
									}

									if (group == currentGroup)
									{
										getNext = true;
									}
								}
							}
							break;
						default:
							return;
					}
					// Marked handled for every Up or Down press on a header, even when no new
					// focus target was found, so the default navigation does not run.
					e.Handled = true;
				}
			}
		}
	}
}
