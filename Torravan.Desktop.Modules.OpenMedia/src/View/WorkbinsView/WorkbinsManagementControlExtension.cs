/*
 * Builds the workbin-management menu entries for interactions in any media: move to a queue, move
 * to another workbin, and edit case data. Only RequestActions does real work; the other interface
 * members return empty values or do nothing. RequestActions reads the interaction ids, media types
 * and workbin source from a copy of the caller's context dictionary, then returns RequestedAction
 * objects whose Validation callback merges the received parameters into that copy and whose Action
 * delegate reads it back when it runs. Each move action runs asynchronously through the
 * "MultipleInteractionsActionFromWorkbinById" chain of command, passing per-interaction keys
 * indexed from zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
	/// <summary>
	/// An extension for Interaction controls that provides the workbin
	/// management actions of the interaction menus.
	/// </summary>
	internal class WorkbinsManagementControlExtension : InteractionControlExtension, IInteractionControlExtension
	{
		private const int OrderActionWorkbinsManagement = 0;

		// Logger
		private readonly ILogger log;
		/// <summary>
		/// Used inside action delegates to look up chains of command by name when a menu entry is
		/// run, not when the menu is built.
		/// </summary>
		private readonly ICommandManager commandManager;
		private readonly IAgent agent;
		/// <summary>
		/// Resolved once from the container under the registration name "WorkbinsCollection"; the
		/// OtherInteraction branch of RequestActions resolves the same named registration again.
		/// </summary>
		private readonly IWorkbinsCollection wbins;
		private readonly IViewManager viewManager;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="container">Unity container</param>
        /// <param name="logger">Logger</param>
		/// <param name="commandManager">Command manager</param>
		/// <param name="agent">Agent</param>
		/// <param name="viewManager">View manager</param>
        public WorkbinsManagementControlExtension(IUnityContainer container, ILogger logger, ICommandManager commandManager, IAgent agent, IViewManager viewManager)
            : base(container)
        {
			// Create Logger
			this.log = logger.CreateChildLogger("WorkbinsManagementControlExtension");
			// Logged on a child logger named after the class, so each construction shows up under
			// its own logger name.
			this.log.Debug("WorkbinsManagementControlExtension()");

			// Save command manager
			this.commandManager = commandManager;

			// Save agent
			this.agent = agent;

			// Save view manager
			this.viewManager = viewManager;

			// Get workbins
			this.wbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
        }

		#region IInteractionControlExtension

        /// <summary>
        /// Checks if decorator can create control for interaction  in the current state.
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <returns>Returns false.</returns>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
			// Ignore
			return false;
        }

        /// <summary>
        /// Creates control for interaction.
        /// </summary>
        /// <param name="interaction">Interaction</param>
		/// <param name="context">Creation context</param>
		/// <returns>always returns false</returns>
		public bool CreateInteractionControl(IInteraction interaction, object context)
        {
			// Ignore
			return false;
        }

        /// <summary>
        /// Removes control.
        /// </summary>
        /// <param name="interaction">Interaction</param>
		/// <param name="context">Creation context</param>
		public void RemoveInteractionControl(IInteraction interaction, object context)
        {
			// Ignore
        }

        /// <summary>
        /// Returns icon image for media type
        /// </summary>
        /// <param name="interaction">Interaction</param>
		/// <param name="source">Source of icon request</param>
		/// <returns>ImageSource</returns>
		public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
			// Returns null, so this extension supplies no media icon for any interaction or icon
			// source.
			return null;
        }

        /// <summary>
        /// Returns icon image for media type
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <returns>ImageSource</returns>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
			// Returns null, so this extension supplies no silent-monitoring icon.
			return null;
        }

        /// <summary>
        /// Returns Drawing icon image for media type
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <returns></returns>
        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
			// Returns null, so no System.Drawing icon is supplied either.
			return null;
        }

        /// <summary>
        /// Returns interaction state as a string
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <param name="bundleParty">Bundle party</param>
        /// <returns>State as a string</returns>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
			// Returns an empty string, so this extension adds no state label whatever the bundle
			// party is.
			return "";
        }

        /// <summary>
        /// Returns interaction actions as a list
        /// </summary>
        /// <param name="capacity">Workspace capacity</param>
        /// <param name="target">Target</param>
		/// <param name="context">Context</param>
		/// <returns>List of RequestedActions</returns>
		public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
			// Create empty action list to be returned
			List<RequestedAction> actionList = new List<RequestedAction>();

			// A context that is not a Dictionary<string, object> gives null here, and the method
			// then returns an empty list for every target.
			Dictionary<string, object> sourceDictionary = context as Dictionary<string, object>;
			// Shallow copy: the Validation callbacks write received parameters into
			// contextDictionary, so copying keeps those writes out of the caller's dictionary. The
			// values themselves are shared, so the EditableUserData list is still the caller's
			// list.
			Dictionary<string, object> contextDictionary = sourceDictionary != null ? new Dictionary<string, object>(sourceDictionary) : null;

			// Check context
			if (contextDictionary != null)
			{
				// Select target
				switch (target)
				{
					// The All target builds up to three entries in a fixed order: MoveToQueue,
					// then MoveToWorkbin, then EditCaseData. EditCaseData is added only when
					// editable case data is present.
					case ActionTarget.All:
						{
							#region All - Workbin

							// Get interaction Ids
							int nbInteractions = 0;
							// Three parallel lists in which index i describes the same
							// interaction. The action parameters depend on the lists staying the
							// same length.
							List<string> interactionsIdsList = new List<string>();
							List<string> interactionsMediaTypesList = new List<string>();
							List<string> interactionParentIdsList = new List<string>();
							// Multi-selection contexts use indexed keys. For example,
							// nbInteractions = 2 reads interactionId0, mediaType0, parentId0,
							// interactionId1, mediaType1 and parentId1. Single-selection contexts
							// use the unindexed keys instead.
							if (contextDictionary.ContainsKey("nbInteractions"))
							{
								// The value must be a boxed int; any other type makes this
								// unboxing cast throw.
								nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
								for (int i = 0; i < nbInteractions; i++)
								{
									interactionsIdsList.Add(contextDictionary.TryGetValue("interactionId" + i) as string);
									interactionsMediaTypesList.Add(contextDictionary.TryGetValue("mediaType" + i) as string);
									interactionParentIdsList.Add(contextDictionary.TryGetValue("parentId" + i) as string);
								}
							}
							else
							{
								// Without an nbInteractions key, the context is treated as exactly
								// one interaction, read from the plain interactionId, mediaType
								// and parentId keys.
								nbInteractions = 1;
								interactionsIdsList.Add(contextDictionary.TryGetValue("interactionId") as string);
								interactionsMediaTypesList.Add(contextDictionary.TryGetValue("mediaType") as string);
								interactionParentIdsList.Add(contextDictionary.TryGetValue("parentId") as string);
							}

							// Check interaction Id
							if (interactionsIdsList.Count > 0 && interactionsMediaTypesList.Count > 0)
							{
								// A missing value or one that is not an IList<CaseData> gives null
								// here, and the EditCaseData entry is then left out.
								IList<CaseData> editableCaseData = contextDictionary.TryGetValue("EditableUserData") as IList<CaseData>;

								// Only the first interaction's id and media type are checked. When
								// nbInteractions was 0 the lists are empty, the count check above
								// fails, and no actions are built.
								string interactionId = interactionsIdsList[0];
								if (!string.IsNullOrEmpty(interactionId))
								{
									// Get media type
									string mediaType = interactionsMediaTypesList[0];
									if (!string.IsNullOrEmpty(mediaType))
									{
										// Get parent id
										string parentId = interactionParentIdsList[0];

										// Get workbinId
										string workbinId = contextDictionary.TryGetValue("workbinId") as string;

										// Get parameter
										string workbinParam = contextDictionary.TryGetValue("workbinParam") as string;

										#region MoveToQueue

										// Create requested action
										RequestedAction requestedActionMoveToQueue = new RequestedAction();
										// The first interaction's media type is used as the action
										// type for the whole selection.
										requestedActionMoveToQueue.Type = mediaType;
										requestedActionMoveToQueue.NameId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToQueue";
										requestedActionMoveToQueue.ImageId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToQueue";
										requestedActionMoveToQueue.TooltipId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToQueue";
										// Order is the current list length, so the entries get 0,
										// 1 and 2 in the order they are added.
										requestedActionMoveToQueue.Order = actionList.Count;
										requestedActionMoveToQueue.PossibleTarget = new[] { RoutingBasedTarget.InteractionQueue, };
										// Whether the entry is enabled comes from the
										// "canMoveToQueue" task option. The entry is still
										// returned even when that option is off.
										requestedActionMoveToQueue.IsPossible = WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canMoveToQueue"];
										requestedActionMoveToQueue.IsPossibleWithoutMedia = true;
										requestedActionMoveToQueue.IsPossibleOnMultipleInteractions = true;

										// Set basic name for tracking
										requestedActionMoveToQueue.BasicName = "MoveToQueue";

										// Set action for routing
										requestedActionMoveToQueue.RoutingBaseAction = "MoveToQueue";

										// Set parameters
										Dictionary<string, object> parametersDictionary = new Dictionary<string, object>();
										// These parameters copy the indexed id and media-type keys
										// for every selected interaction, not only the first.
										parametersDictionary.Add("nbInteractions", nbInteractions);
										for (int i = 0; i < nbInteractions; i++)
										{
											parametersDictionary.Add("interactionId" + i, interactionsIdsList[i]);
											parametersDictionary.Add("mediaType" + i, interactionsMediaTypesList[i]);
										}
										// Parent ids are collected above but are not put into
										// these parameters.
										requestedActionMoveToQueue.Parameters = parametersDictionary;

										// Add Action 
										requestedActionMoveToQueue.Action = () =>
										{
											// Get object to be send
											string destQueue = contextDictionary.TryGetValue("TargetValue") as string;

											// Check object to be send
											string warning = null;
											// With no destination queue, no confirmation text is
											// built and ConfirmMessageText is passed as null.
											if (!string.IsNullOrEmpty(destQueue))
											{
												// Chooses the singular or plural confirmation text
												// by selection size. For example, nbInteractions = 3
												// uses the "Multiple" message, with the queue name
												// as its argument.
												if (nbInteractions == 1)
												{
													warning =
														LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MessageBoxConfirmMoveToQueueName", "String", destQueue);
												}
												else
												{
													warning =
														LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MessageBoxConfirmMultipleMoveToQueueName", "String", destQueue);
												}
											}

											// Create command params
											Dictionary<string, object> commandParams = new Dictionary<string, object>
											{
												{ "BasicActionNameDicoId", requestedActionMoveToQueue.NameId },
												{ "SingleActionChainOfCommandName", "InteractionManagementMoveToQueueById" },
												{ "ConfirmMessageText", warning },
												{ "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window },
												{ "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView },
												{ "Destination", destQueue },
												{ "RecentIndex", contextDictionary.TryGetValue("RecentIndex") }
											};

											// Get the input command
											IChainOfCommand cmd = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");

											// Set interaction Ids
											commandParams.Add("nbInteractions", nbInteractions);
											// Ids and media types come from the lists captured
											// when the menu was built, not from contextDictionary
											// at run time.
											for (int i = 0; i < nbInteractions; i++)
											{
												commandParams.Add("interactionId" + i, interactionsIdsList[i]);
												commandParams.Add("mediaType" + i, interactionsMediaTypesList[i]);
											}

											// Execute command
											Utils.ExecuteAsynchronousCommand(cmd, commandParams);
										};

										// ActionWithParam
										requestedActionMoveToQueue.Validation = new ActionWithParam((contextParameters) =>
										{
											// Get param
											IDictionary<string, object> receivedParams = contextParameters as IDictionary<string, object>;
											// Any parameter object that is not a string-keyed
											// dictionary rejects the action, and the context is
											// left unchanged.
											if (receivedParams == null)
											{
												return false;
											}

											// Add context
											foreach (string key in receivedParams.Keys)
											{
												// Received keys overwrite any existing context
												// entries with the same name. This is how
												// TargetValue, parentWindow and RecentIndex reach
												// the Action delegate above.
												contextDictionary[key] = receivedParams[key];
											}

											// Add additionnal command param
											AddCommandParameterInteractionId(contextDictionary);

											// Ok
											return true;
										});

										// Add requested action
										actionList.Add(requestedActionMoveToQueue);

										#endregion

										#region MoveToWorkbin

										// Create requested action
										RequestedAction requestedAction = new RequestedAction();
										// Builds the generic "move to workbin" entry. It has no
										// Action delegate; it carries parameters for routing to an
										// agent or agent group.
										requestedAction.Type = mediaType;
										requestedAction.NameId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
										requestedAction.ImageId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
										requestedAction.TooltipId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
										requestedAction.Order = actionList.Count;
										// The routing targets that can be chosen for this entry;
										// these same target types drive the OtherInteraction
										// branch.
										requestedAction.PossibleTarget = new[] { RoutingBasedTarget.Agent, RoutingBasedTarget.AgentGroup };
										// Enabled state comes from the "canMoveToWorkbin" task
										// option.
										requestedAction.IsPossible = WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canMoveToWorkbin"];
										requestedAction.IsPossibleWithoutMedia = true;
										requestedAction.IsPossibleOnMultipleInteractions = true;

										// Set basic name for tracking
										requestedAction.BasicName = "MoveToWorkbin";

										// Set action for routing
										requestedAction.RoutingBaseAction = "MoveToWorkbin";

										// Create params
										Dictionary<string, object> parameters = new Dictionary<string, object>
										{
											{ "workbinIdFrom", workbinId },
											{ "workbinParameterFrom", workbinParam }
										};

										// Set interaction Ids
										parameters.Add("nbInteractions", nbInteractions);
										// Adds the same indexed id and media-type keys as the
										// queue entry, next to the source workbin id and
										// parameter.
										for (int i = 0; i < nbInteractions; i++)
										{
											parameters.Add("interactionId" + i, interactionsIdsList[i]);
											parameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
										}

										// Set parameters
										requestedAction.Parameters = parameters;

										// Add requested action
										actionList.Add(requestedAction);

										#endregion

										#region EditCaseData

										// Check if no case data
										if (editableCaseData != null && editableCaseData.Count > 0)
										{
											// Create requested action
											requestedAction = new RequestedAction();
											// The editable case data is shared by the whole
											// selection, and the entry takes the first
											// interaction's media type.
											requestedAction.Type = mediaType;
											requestedAction.NameId = "Windows.InteractionManagement.MenuItemInteractionActionEditCaseData";
											requestedAction.ImageId = "Windows.InteractionManagement.MenuItemInteractionActionEditCaseData";
											requestedAction.TooltipId = "Windows.InteractionManagement.MenuItemInteractionActionEditCaseData";
											requestedAction.Order = actionList.Count;
											requestedAction.IsPossible = WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canEditCaseData"];
											requestedAction.IsPossibleWithoutMedia = true;
											requestedAction.IsPossibleOnMultipleInteractions = true;

											// Set basic name for tracking
											requestedAction.BasicName = "SetAttachedData";

											// Left empty; everything the Action needs is captured
											// by the closure.
											Dictionary<string, object> editCaseDataParameters = new Dictionary<string, object>();

											// Set parameters
											requestedAction.Parameters = editCaseDataParameters;

											// Opens a shell view for editing the case data. If the
											// dialog is cancelled, the shared list is restored to
											// its earlier contents.
											requestedAction.Action = new Action(() =>
											{
												// A view that does not implement
												// IEditableCaseDataWindow, or has no model, skips
												// all editing, but the shell is still removed at the
												// end.
												IEditableCaseDataWindow daView = viewManager.InstantiateShell("EditableCaseDataRegion", "EditableCaseDataView", "editableCaseData", null).View
													as IEditableCaseDataWindow;

												if (daView != null)
												{
													if (daView.Model != null)
													{
														// Backup model
														List<CaseData> originalModelCaseData = new List<CaseData>();
														// Takes a field-by-field copy of every CaseData
														// before the view can change them. The copy is a new
														// object, but reference-typed property values are
														// shared with the original.
														foreach (var caseData in editableCaseData)
														{
															CaseData otherCaseData = new CaseData();
															otherCaseData.AdvancedConfig = caseData.AdvancedConfig;
															otherCaseData.CfgToCaseData = caseData.CfgToCaseData;
															otherCaseData.DataValue = caseData.DataValue;
															otherCaseData.DisplayName = caseData.DisplayName;
															otherCaseData.IsAdditional = caseData.IsAdditional;
															otherCaseData.IsAlreadyUsed = caseData.IsAlreadyUsed;
															otherCaseData.IsAttachedData = caseData.IsAttachedData;
															otherCaseData.Key = caseData.Key;
															otherCaseData.Order = caseData.Order;
															otherCaseData.ReadOnly = caseData.ReadOnly;
															otherCaseData.Tag = caseData.Tag;
															otherCaseData.Visibility = caseData.Visibility;

															originalModelCaseData.Add(otherCaseData);
														}

														// The model gets the same list instance, not a copy,
														// so edits in the view change the caller's
														// EditableUserData list directly.
														daView.Model.ListOfCaseData = editableCaseData;
														// All selected interaction ids are passed, so the
														// edit covers the whole selection.
														daView.Model.InteractionIds = interactionsIdsList;

														// Add workbinsView
														daView.Model.WorkbinsView = contextDictionary.TryGetValue("WorkbinsView");

														// Only a Window implementation is shown modally. Any
														// other view type returns at once, with no chance of
														// a reset.
														if (daView is Window)
														{
															Window window = daView as Window;
															window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
															window.Owner = Application.Current.MainWindow;
															// ShowDialog blocks until the window closes. A
															// result of null or false counts as a cancel.
															bool? result = window.ShowDialog();
															if (result == null || result == false)
															{
																#region Reset
																// Clears the shared list and refills it with the
																// backup copies. The list instance stays the same,
																// but its items are the new copies, not the original
																// objects.
																editableCaseData.Clear();
																foreach (var modelCaseData in originalModelCaseData)
																{
																	editableCaseData.Add(modelCaseData);
																}
																#endregion
															}
														}

														// The backup list is dropped once the dialog has
														// been handled.
														if (originalModelCaseData != null)
														{
															originalModelCaseData.Clear();
															originalModelCaseData = null;
														}
													}
												}

												// Always runs after the view is handled, so the
												// "editableCaseData" shell is removed even when the
												// view or its model was missing.
												viewManager.RemoveShell("editableCaseData");
											});

											// Add requested action
											actionList.Add(requestedAction);
										}

										#endregion
									}
								}
							}

							#endregion
						}
						// Ends the All case; any action list built above is returned.
						break;
					// OtherInteraction lists concrete workbin destinations for the agent or agent
					// group picked in the routing UI, one entry per matching workbin.
					case ActionTarget.OtherInteraction:
						{
							#region Other Interaction - Workbin

							// When the "canMoveToWorkbin" option is off, this branch adds nothing.
							if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canMoveToWorkbin"])
							{
								// Get RoutingBasedTarget
								RoutingBasedTarget targetType = 0;
								// A missing TargetType key, or a value that cannot be cast to
								// RoutingBasedTarget, leaves targetType at its initial value of 0.
								// The failed cast is swallowed by the empty catch.
								if (contextDictionary.ContainsKey("TargetType"))
								{
									try
									{
										targetType = (RoutingBasedTarget)contextDictionary["TargetType"];
									}
									catch { }
								}

								// The workbin collection is resolved again here, under the same
								// name as the wbins field.
								if (targetType == RoutingBasedTarget.Agent || targetType == RoutingBasedTarget.AgentGroup)
								{
									// Get worbins collection
									IWorkbinsCollection workbinsCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

									// Get Source
									string sourceWorkbinName = contextDictionary.TryGetValue("workbinIdFrom") as string;
									// These keys match the workbinIdFrom and workbinParameterFrom
									// parameters that the generic MoveToWorkbin entry of the All
									// branch sets.
									string workbinParameter = contextDictionary.TryGetValue("workbinParameterFrom") as string;

									// Defaults to 1 when the key is missing; this value picks the
									// singular or plural confirmation text.
									int nbInteractions = 1;
									if (contextDictionary.ContainsKey("nbInteractions"))
									{
										nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
									}

									// Agent targets list team workbins; agent-group targets,
									// below, list agent-group workbins.
									if (targetType == RoutingBasedTarget.Agent)
									{
										// Check personalworkbins
										string agentTarget = contextDictionary.TryGetValue("Destination") as string;
										// A null Destination gives no agent entries.
										if (agentTarget != null)
										{
											string agentName = contextDictionary.TryGetValue("AgentName") as string;

											// Get valid workbins
											string[] workbinNames = workbinsCollection.GetValidWorkbinsNames();

											// Move to my team workbin
											foreach (string workbin in workbinNames)
											{
												// Check workbin
												IWorkbinObject workbinObject = workbinsCollection.GetIWWorkbin(workbin);
												if (workbinObject != null && workbinObject.cfg != null && workbinObject.cfg.getType() == WorkbinType.TeamWorkbin)
												{
													// A workbin is skipped only when it is both the
													// source workbin and the same agent. For example,
													// source "X" with parameter "a1": target "a1" skips
													// X, while target "a2" keeps X.
													if (agentTarget != workbinParameter || workbin != sourceWorkbinName)
													{
														// Get displayed name
														IFormattedCfgInteractionWorkbin formattedCfgInteractionWorkbin;
														// A new formatter is resolved for each workbin,
														// filled with the name, display name and annex
														// value, read once, and then released.
														formattedCfgInteractionWorkbin = container.Resolve<IFormattedCfgInteractionWorkbin>();

														formattedCfgInteractionWorkbin.Name = workbinObject.cfg.GetName();
														formattedCfgInteractionWorkbin.DisplayName = workbinObject.cfg.GetDisplayName();
														formattedCfgInteractionWorkbin.AnnexValue = formattedCfgInteractionWorkbin.GetAnnexValue(workbinObject.cfg.GetUserProperties());

														string displayedNameFormatted = formattedCfgInteractionWorkbin.FormattedString;
														formattedCfgInteractionWorkbin.Release();

														// Add a move to my team WB action
														RequestedAction requestedActionWorkbin = new RequestedAction();
														requestedActionWorkbin.Type = "workbin";
														requestedActionWorkbin.Text = LanguageDictionary.Current.
															TranslateFormat("Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbinName", "Header", displayedNameFormatted);
														requestedActionWorkbin.ImageId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
														requestedActionWorkbin.TooltipId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
														// Every per-workbin entry gets the same fixed Order
														// of 3000, so their relative order follows the order
														// of GetValidWorkbinsNames.
														requestedActionWorkbin.Order = 3000;
														requestedActionWorkbin.IsPossible = WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canMoveToWorkbin"];
														requestedActionWorkbin.IsPossibleWithoutMedia = true;
														requestedActionWorkbin.IsPossibleOnMultipleInteractions = true;

														// Set basic name for tracking
														requestedActionWorkbin.BasicName = "MoveToWorkbin";

														// Set action for routing
														requestedActionWorkbin.PossibleTarget = new[] { RoutingBasedTarget.Agent, };
														requestedActionWorkbin.RoutingBaseAction = "MoveToWorkbin";

														// Each delegate captures its own workbinObject,
														// displayedNameFormatted, agentTarget and agentName
														// from the current loop pass.
														requestedActionWorkbin.Action = () =>
														{
															// Get Destination
															string destId = workbinObject.cfg.getScriptName();
															string destTarget = agentTarget;
															string name = agentName;

															// Check workbin
															string warning = null;
															// With an empty formatted name, no confirmation text
															// is built and ConfirmMessageText is null.
															if (!string.IsNullOrEmpty(displayedNameFormatted))
															{
																// Select workbin name
																string workbinName = displayedNameFormatted;
																if (string.IsNullOrEmpty(workbinName))
																{
																	workbinName = destId;
																}

																// Select name
																string target = name;
																// Prefers the agent name for display and falls back
																// to the Destination value. If both are empty, the
																// plain workbin name is used.
																if (string.IsNullOrEmpty(target))
																{
																	target = destTarget;
																}

																// Check target
																if (!string.IsNullOrEmpty(target))
																{
																	// Combines the target name and the workbin's
																	// displayed name into a team-workbin header, which
																	// becomes the argument of the confirmation message.
																	workbinName = LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsView.MyTeamWorkbinTabHeaderFormat", "Text", target, displayedNameFormatted);
																}

																// Confirmation message
																if (nbInteractions == 1)
																{
																	warning =
																		LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MessageBoxConfirmMoveToWorkbinName", "String", workbinName);
																}
																else
																{
																	warning =
																		LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MessageBoxConfirmMultipleMoveToWorkbinName", "String", workbinName);
																}
															}

															// Create command params
															Dictionary<string, object> commandParams = new Dictionary<string, object>
															{
																{ "BasicActionNameDicoId", "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin" },
																{ "SingleActionChainOfCommandName", "InteractionManagementMoveToWorkbinById" },
																{ "ConfirmMessageText", warning },
																{ "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window },
																{ "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView },
																{ "DestinationId", destId },
																{ "DestinationParameter", destTarget },
																{ "RecentIndex", contextDictionary.TryGetValue("RecentIndex") }
															};

															// Get the input command
															IChainOfCommand cmd = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");

															// Set interaction Ids
															nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
															commandParams.Add("nbInteractions", nbInteractions);
															for (int i = 0; i < nbInteractions; i++)
															{
																commandParams.Add("interactionId" + i, contextDictionary.TryGetValue("interactionId" + i) as string);
																commandParams.Add("mediaType" + i, contextDictionary.TryGetValue("mediaType" + i) as string);
															}

															// Execute command
															Utils.ExecuteAsynchronousCommand(cmd, commandParams);
														};

														// ActionWithParam
														requestedActionWorkbin.Validation = new ActionWithParam((contextParameters) =>
														{
															// Get param
															IDictionary<string, object> receivedParams = contextParameters as IDictionary<string, object>;
															// Same merge rule as the queue entry: a
															// non-dictionary parameter is rejected, and on
															// success received keys overwrite context keys.
															if (receivedParams == null)
															{
																return false;
															}

															// Add context
															foreach (string key in receivedParams.Keys)
															{
																contextDictionary[key] = receivedParams[key];
															}

															// Add additionnal command param
															AddCommandParameterInteractionId(contextDictionary);

															// Ok
															return true;
														});

														// Add requested action
														actionList.Add(requestedActionWorkbin);
													}
												}
											}
										}
									}
									else if (targetType == RoutingBasedTarget.AgentGroup)
									{
										// Check
										string agentGroupTarget = contextDictionary.TryGetValue("TargetValue") as string;
										// Uses TargetValue for the group, whereas the agent branch
										// uses Destination; a null value gives no group entries.
										if (agentGroupTarget != null)
										{
											// Get valid workbins
											string[] workbinNames = workbinsCollection.GetValidWorkbinsNames();

											// Move to agent group workbin
											foreach (string workbin in workbinNames)
											{
												// Check workbin
												IWorkbinObject workbinObject = workbinsCollection.GetIWWorkbin(workbin);
												// Only workbins with a configuration of type
												// AgentGroup are offered.
												if (workbinObject != null && workbinObject.cfg != null && workbinObject.cfg.getType() == WorkbinType.AgentGroup)
												{
													// Skip the source workbin
													if (workbin != sourceWorkbinName)
													{
														// Get displayed name
														IFormattedCfgInteractionWorkbin formattedCfgInteractionWorkbin;
														formattedCfgInteractionWorkbin = container.Resolve<IFormattedCfgInteractionWorkbin>();

														formattedCfgInteractionWorkbin.Name = workbinObject.cfg.GetName();
														formattedCfgInteractionWorkbin.DisplayName = workbinObject.cfg.GetDisplayName();
														formattedCfgInteractionWorkbin.AnnexValue = formattedCfgInteractionWorkbin.GetAnnexValue(workbinObject.cfg.GetUserProperties());

														string displayedNameFormatted = formattedCfgInteractionWorkbin.FormattedString;
														formattedCfgInteractionWorkbin.Release();

														RequestedAction requestedActionWorkbin = new RequestedAction();
														requestedActionWorkbin.Type = "workbin";
														requestedActionWorkbin.Text =
															LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbinName", "Header", displayedNameFormatted);
														requestedActionWorkbin.ImageId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
														requestedActionWorkbin.TooltipId = "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin";
														requestedActionWorkbin.Order = 3000;
														requestedActionWorkbin.IsPossible = WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canMoveToWorkbin"];
														requestedActionWorkbin.IsPossibleWithoutMedia = true;
														requestedActionWorkbin.IsPossibleOnMultipleInteractions = true;

														// Set basic name for tracking
														requestedActionWorkbin.BasicName = "MoveToWorkbin";

														// Set action for routing
														requestedActionWorkbin.PossibleTarget = new[] { RoutingBasedTarget.AgentGroup, };
														requestedActionWorkbin.RoutingBaseAction = "MoveToWorkbin";

														// Unlike the agent branch, this delegate always
														// builds a confirmation text.
														requestedActionWorkbin.Action = () =>
														{
															// Get Destination
															string destId = workbinObject.cfg.getScriptName();
															string destTarget = agentGroupTarget;

															// Check workbin
															string warning;
															// With no formatted name, the Translate call passes
															// an English default text, which is the value the
															// dictionary falls back to.
															if (string.IsNullOrEmpty(displayedNameFormatted))
															{
																if (nbInteractions > 1)
																{
																	warning =
																		Tomers.WPF.Localization.LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate(
																			"Windows.InteractionManagement.MessageBoxConfirmMultipleMoveToWorkbin",
																			"String",
																			"Are you sure you want to Move all selected interactions to a Workbin?",
																			typeof(string)) as string;
																}
																else
																{
																	warning =
																		Tomers.WPF.Localization.LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate(
																			"Windows.InteractionManagement.MessageBoxConfirmMoveToWorkbin",
																			"String",
																			"Are you sure you want to Move the selected interaction to a Workbin?",
																			typeof(string)) as string;
																}
															}
															else
															{
																// Select workbin name
																string workbinName = displayedNameFormatted;
																if (string.IsNullOrEmpty(workbinName))
																{
																	workbinName = destId;
																}

																// Select name
																string target = destTarget;
																if (!string.IsNullOrEmpty(target))
																{
																	// Combines the group name with the workbin name,
																	// falling back to the script name when the display
																	// name is empty.
																	workbinName = LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsView.MyTeamWorkbinTabHeaderFormat", "Text", target, workbinName);
																}

																// Translate workbin name
																if (nbInteractions > 1)
																{
																	warning = LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MessageBoxConfirmMultipleMoveToWorkbinName", "String", workbinName);
																}
																else
																{
																	warning =
																		LanguageDictionary.Current.TranslateFormat("Windows.InteractionManagement.MessageBoxConfirmMoveToWorkbinName", "String", workbinName);
																}
															}

															// Create command params
															Dictionary<string, object> commandParams = new Dictionary<string, object>
															{
																{ "BasicActionNameDicoId", "Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin" },
																{ "SingleActionChainOfCommandName", "InteractionManagementMoveToWorkbinById" },
																{ "ConfirmMessageText", warning },
																{ "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window },
																{ "SourceId", sourceWorkbinName },
																{ "SourceParameter", workbinParameter },
																{ "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView },
																{ "DestinationId", workbinObject.cfg.getScriptName() },
																{ "DestinationParameter", agentGroupTarget },
																{ "RecentIndex", contextDictionary.TryGetValue("RecentIndex") }
															};

															// Get the input command
															IChainOfCommand cmd = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");

															// Set interaction Ids
															nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
															// Indexed ids are again re-read from the merged
															// context, as in the agent branch.
															commandParams.Add("nbInteractions", nbInteractions);
															for (int i = 0; i < nbInteractions; i++)
															{
																commandParams.Add("interactionId" + i, contextDictionary.TryGetValue("interactionId" + i) as string);
																commandParams.Add("mediaType" + i, contextDictionary.TryGetValue("mediaType" + i) as string);
															}

															// Execute command
															Utils.ExecuteAsynchronousCommand(cmd, commandParams);
														};

														// ActionWithParam
														requestedActionWorkbin.Validation = new ActionWithParam((contextParameters) =>
														{
															// Get param
															IDictionary<string, object> receivedParams = contextParameters as IDictionary<string, object>;
															// Same merge rule as the other validations: a
															// non-dictionary parameter is rejected.
															if (receivedParams == null)
															{
																return false;
															}

															// Add context
															foreach (string key in receivedParams.Keys)
															{
																contextDictionary[key] = receivedParams[key];
															}

															// Add additionnal command param
															AddCommandParameterInteractionId(contextDictionary);

															// Ok
															return true;
														});

														// Add requested action
														actionList.Add(requestedActionWorkbin);
													}
												}
											}
										}
									}
								}
							}

							#endregion
						}
						// Any other ActionTarget value falls through the switch and gives an empty
						// list.
						break;
				}
			}

			// Return
			return actionList;
        }

        /// <summary>
        /// Command processed prior to a widget closing. Returned value is void.
        /// </summary>
        public string BeforeCloseCommand
        {
            // Empty string: this extension registers no before-close command.
            get { return ""; }
        }

        /// <summary>
        /// Command invoked by the UI to close the interaction. Returned value is void.
        /// </summary>
        public string CloseInteractionCommand
        {
            // Empty string: no close command is provided.
            get { return ""; }
        }

        /// <summary>
        /// Command invoked by the UI to invoke when the window is closed by the user.
        /// Returned value is boolean.
        /// </summary>     
        public string PossibleToCloseInteractionCommand
        {
            // Empty string: no close-permission command is provided.
            get { return ""; }
        }
		/// <summary>
		/// Used to update CaseViewContext
		/// </summary>
		/// <param name="context">CaseViewContext</param>
		/// <param name="interaction">Interaction</param>
		public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
		{
			// Ignore
		}

		/// <summary>
		/// List of media that this extension associate to
		/// </summary>
		public IList<string> SupportedMedia
		{
			// Returns a new one-item list on every get. The "*" entry marks every media type as
			// supported.
			get
			{
				// Show for all
				return new List<string> { "*" };
			}
		} 

		#endregion

		#region Private

		private void MoveToWorkbinAction(Dictionary<string, object> contextDictionary, string wbName, string wbParam)
		{
			if (contextDictionary != null)
			{
				if (contextDictionary.ContainsKey("Destination"))
				{
					var target = contextDictionary["Destination"];
				}
			}
		}

		/// <summary>
		/// Same merge as the inline Validation callbacks: a non-dictionary parameter returns false,
		/// otherwise received keys overwrite context keys. After the merge it calls
		/// AddCommandParameterInteraction instead of AddCommandParameterInteractionId.
		/// </summary>
		private bool ValidateMoveToWorkbinAction(object contextParameters, Dictionary<string, object> contextDictionary, string wbName, string wbParam)
		{
			// Get param
			IDictionary<string, object> receivedParams = contextParameters as IDictionary<string, object>;
			if (receivedParams == null)
			{
				return false;
			}

			// Add context
			foreach (string key in receivedParams.Keys)
			{
				contextDictionary[key] = receivedParams[key];
			}

			// Add additionnal command param
			AddCommandParameterInteraction(contextDictionary);

			// Ok
			return true;
		}

		/// <summary>
		/// Writes WorkbinId and WorkbinParameter into the caller's own dictionary, so the caller
		/// sees them afterwards. It then runs "InteractionManagementMoveToWorkbinById" with Execute
		/// instead of the asynchronous helper, resolving the command manager from the container.
		/// </summary>
		private bool ActionMoveToWorkbin(object contextParameters, string workbinName, string workbinParam)
		{
			IDictionary<string, object> commandParametersDic = contextParameters as IDictionary<string, object>;
			if (commandParametersDic != null)
			{
				commandParametersDic["WorkbinId"] = workbinName;
				commandParametersDic["WorkbinParameter"] = workbinParam;
				container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionManagementMoveToWorkbinById").Execute(commandParametersDic);
				return true;
			}
			// A parameter object that is not a string-keyed dictionary runs nothing and returns
			// false.
			return false;
		}

		#endregion
	}
}
