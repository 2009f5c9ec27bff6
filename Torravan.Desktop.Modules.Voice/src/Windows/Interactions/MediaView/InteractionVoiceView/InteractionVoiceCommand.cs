/*
 * Voice-specific steps that run inside named command chains, each reading its input from the
 * shared parameters dictionary under "CommandParameter" and writing its outputs back into it. A
 * common base resolves a child logger and the voice service once per instance, and each subclass
 * overrides Execute. The mark-done and disposition checks publish warning alerts and set "Result"
 * to false when the agent may not go on, and then return true. The paths that let the action
 * continue return false. The disposition steps send the selected code and attached data to the
 * voice service through BeginSetCallQualification. The close step may cancel after-call work on a
 * separate thread before closing the interaction.
 */
#region Using

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

#endregion Using

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceView
{
	/// <summary>
	/// Defines <see cref="InteractionVoiceCommand"/>
	/// </summary>
	internal class InteractionVoiceCommand : IElementOfCommand
	{
		#region Properties & Fields

		/// <summary>
		/// Shared by every subclass; the container is also used inside Execute to resolve the event
		/// aggregator and interaction manager when a step needs them.
		/// </summary>
		protected readonly IUnityContainer container;
		protected ILogger log;
		protected IVoiceService voiceService;

		public virtual string Name { get; set; }
		#endregion Properties & Fields

		/// <summary>
		/// Resolves the logger and the voice service at construction, so ILogger and
		/// IEnterpriseServiceProvider must be registered in the container; the voice service is
		/// fetched from the provider under the name "voiceService".
		/// </summary>
		public InteractionVoiceCommand(IUnityContainer container)
		{
			this.container = container;

			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("InteractionVoiceCommand");

			var provider = container.Resolve<IEnterpriseServiceProvider>();
			voiceService = provider.Resolve<IVoiceService>("voiceService");
		}

		/// <summary>
		/// Default step that does nothing and returns false; each subclass replaces it.
		/// </summary>
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			return false;
		}
	}

	/// <summary>
	/// Defines <see cref="PossibleToMarkDoneCommand"/>
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
	internal class PossibleToMarkDoneCommand : InteractionVoiceCommand
	{
		public PossibleToMarkDoneCommand(IUnityContainer container) : base(container)
		{
		}

		#region Methods

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("PossibleToMarkDoneCommand");

			// Any value that is not an IInteractionVoice becomes null through the as-cast, which
			// skips the checks and lets marking done go ahead.
			IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
			if (interactionVoice != null)
			{
				IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
				// Blocks when the current enterprise interaction is non-idle or another child
				// interaction is still non-idle; a null current interaction on its own does not
				// block.
				if ((interactionVoice.EntrepriseInteractionCurrent != null && interactionVoice.EntrepriseInteractionCurrent.IsNonIdle()) || interactionVoice.HasAnotherChildInteractionNonIdle())
				{
					parameters["Result"] = false;
					string alertId = "Windows.Warning.CannotMarkDoneCauseInteractionNonIdle";
					// When both conditions hold, the child message wins: a non-idle current call
					// together with a non-idle child yields CannotMarkDoneCauseChildNotEnded.
					if (interactionVoice.HasAnotherChildInteractionNonIdle())
						alertId = "Windows.Warning.CannotMarkDoneCauseChildNotEnded";

					eventAggregator.GetEvent<AlertEvent>().Publish(new Alert
					{
						Section = interactionVoice.CaseId,
						Severity = SeverityType.Warning,
						Id = alertId,
						Target = "Text",
						Parameters = new object[] { },
					});
					// Result is false and the step returns true, the same pairing the disposition
					// check below uses when it blocks.
					return true;
				}
			}

			// Reached both when the parameter is missing or is not a voice interaction and when
			// nothing is non-idle.
			parameters["Result"] = true;

			return false;
		}

		#endregion Methods
	}

	/// <summary>
	/// Defines <see cref="CleanUpVoiceInteractionCommand"/>
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Agents.IMediaVoice|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	internal class CleanUpVoiceInteractionCommand : InteractionVoiceCommand
	{
		public CleanUpVoiceInteractionCommand(IUnityContainer container): base(container)
		{
		}

		#region Methods

		/// <summary>
		/// Collects the idle voice interactions that belong to the given media in the bundle named
		/// by the attached data, and hands them to later steps under "CleanUpInteractionVoice". A
		/// missing media, attached data, bundle id or bundle ends the step with false and writes no
		/// list.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("CleanUpVoiceInteractionCodeCommand");

            IMediaVoice mediaCurrent = parameters.TryGetValue("CommandParameter") as IMediaVoice;
			if (mediaCurrent != null)
			{
                KeyValueCollection attachedData = parameters.TryGetValue("UserData") as KeyValueCollection;
				if (attachedData != null)
				{
				    // The bundle id comes from the attached data key "IW_BundleUid"; a null or
				    // empty value skips the lookup.
				    string bundleId = attachedData.GetAsString("IW_BundleUid");

                    IInteractionsBundle bundle = null;
				    IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
				    if (!string.IsNullOrEmpty(bundleId))
				    {

                        bundle = interactionManager.GetBundleById(bundleId);
                        if (bundle != null)
				        {
                            // Works on an array copy of the bundle's interactions as they are at
                            // this point rather than on the bundle's own collection.
                            var inInteractions = bundle.Interactions.ToArray();
				            if (inInteractions != null)
				            {
				                var interactionVoicesToDone = new List<IInteractionVoice>();
				                foreach (IInteraction interaction in inInteractions)
				                {
                                    // The cast is to the concrete InteractionVoice class, so other
                                    // IInteractionVoice implementations are skipped.
                                    var currentInteractionVoice = interaction as InteractionVoice;
                                    if (currentInteractionVoice != null)
                                    {
						                // Media is compared by reference, keeping only
						                // interactions on this exact media object that are already
						                // idle.
						                if (currentInteractionVoice.IsIdle &&
                                        currentInteractionVoice.Media == mediaCurrent)
                                        {
                                            // Check disposition code
                                            if (currentInteractionVoice.DispositionCode != null &&
                                                currentInteractionVoice.DispositionCode.IsMandatory &&
                                                !currentInteractionVoice.DispositionCode.IsReadOnlyOnIdle &&
                                                currentInteractionVoice.DispositionCode.SelectedDispositionCodeValue == null)
                                            {
                                                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                                                eventAggregator.GetEvent<DispositionCodeEvent>().Publish(
                                                    new DispositionCodeAlert { InteractionId = currentInteractionVoice.InteractionId, ExpandView = true });

                                                eventAggregator.GetEvent<AlertEvent>().Publish(
                                                new AlertWarning(currentInteractionVoice.CaseId)
                                                {
                                                    Id =
                                                        "Warning.DispositionCode.IsMandatory",
                                                    Target = "Text",
                                                    Parameters = new object[] { currentInteractionVoice.DispositionCode.Label }
                                                });

                                                // The first idle interaction whose mandatory, still
                                                // editable disposition code has no value stops the
                                                // whole step: the disposition view is expanded, a
                                                // warning naming the code label is published, and no
                                                // list is written, even for interactions already
                                                // collected.
                                                return true;
                                            }

                                            interactionVoicesToDone.Add(currentInteractionVoice);
                                        }
                                    }
				                }
                                // The key is set only when at least one interaction qualified, so
                                // later steps find it absent rather than holding an empty list.
                                if (interactionVoicesToDone.Count > 0)
                                {
                                    parameters["CleanUpInteractionVoice"] = interactionVoicesToDone;
                                }
                            }
				        }
				    }
				}
			}
			return false;
		}

		#endregion Methods
	}

	/// <summary>
	/// Defines <see cref="CompleteVoiceDispositionCodeCommand"/>
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
	internal class CompleteVoiceDispositionCodeCommand : InteractionVoiceCommand
	{
		public CompleteVoiceDispositionCodeCommand(IUnityContainer container) 
			: base(container)
		{
		}

		#region Methods

		/// <summary>
		/// Checks and sends the disposition code of one interaction, with three outcomes. It is
		/// blocked when a mandatory, editable code has no value. Otherwise the code, with optional
		/// attached data, is sent keyed by connection id. When no code was sent, the attached data
		/// alone is sent for a voice interaction whose case data stays editable on idle.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("CompleteVoiceDispositionCodeCommand");

			bool sendDispositionCode = false;
			IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

			IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();

			if (interaction.DispositionCode != null)
			{
				// Example: IsMandatory true, IsReadOnlyOnIdle false and no selected value blocks;
				// the same code with IsReadOnlyOnIdle true passes, as does any code that is not
				// mandatory.
				if (interaction.DispositionCode.IsMandatory && !interaction.DispositionCode.IsReadOnlyOnIdle &&
				    interaction.DispositionCode.SelectedDispositionCodeValue == null)
				{
				    parameters["Result"] = false;

					eventAggregator.GetEvent<DispositionCodeEvent>().Publish(
						new DispositionCodeAlert { InteractionId = interaction.InteractionId, ExpandView = true});

					eventAggregator.GetEvent<AlertEvent>().Publish(
					new AlertWarning(interaction.CaseId)
					{
						Id =
							"Warning.DispositionCode.IsMandatory",
						Target = "Text",
						Parameters = new object[] { interaction.DispositionCode.Label }
					});

					return true;
				}
				// Sending the code needs a selected value, UseConnectionId, and a voice
				// interaction, since the connection id and device come from IInteractionVoice.
				if (interaction.DispositionCode.SelectedDispositionCodeValue != null && interaction.DispositionCode.UseConnectionId &&
                    interaction is IInteractionVoice)
				{
					var interactionVoice = interaction as IInteractionVoice;

					// DispositionCode
					var collection = new KeyValueCollection();
					// The collection maps the configured key name to the selected value's name and
					// stores the connection id under the user event key.
					collection.Add(interaction.DispositionCode.CodeKeyName, interaction.DispositionCode.SelectedDispositionCodeValue.Name);
					collection.Add(DispositionCodeUserEvent.UserEventKey, interactionVoice.TConnectionId);

					// Add AttachedData

					var windowsOptions = WindowsOptions.CreateNewInstance(interaction.ContextualConfigManager);
					// Attached data is merged when the code asks for it or when case data stays
					// editable on idle.
					if (interaction.DispositionCode.UseAttachedData || !windowsOptions.InteractionCaseDataIsReadOnlyOnIdle)
					{
						var attachedData = interaction.GetAllAttachedData();
						if (attachedData != null)
						{
							// The code key is removed from the attached data before merging, so
							// the attached data brings no value for that key alongside the freshly
							// selected one.
							if (attachedData.ContainsKey(interaction.DispositionCode.CodeKeyName))
							{
								attachedData.Remove(interaction.DispositionCode.CodeKeyName);
							}
						}
						collection.Add(attachedData); 
					}

					sendDispositionCode = true;
				    // Uses the first entry of Device, so the voice interaction must have at least
				    // one device.
				    voiceService.BeginSetCallQualification(interaction.Media.Channel, interactionVoice.Device[0], interactionVoice.TConnectionId, collection, null, null);
					// Add, unlike the indexer used for "Result", expects "DispositionCodeValue"
					// not to be in the dictionary yet.
					parameters.Add("DispositionCodeValue", interaction.DispositionCode.SelectedDispositionCodeValue.Name);

					log.InfoFormat("Send UserEvent ConnectionId:'{0}' Key:'{1}' Value:'{2}'",
						interactionVoice.TConnectionId,
						interaction.DispositionCode.CodeKeyName,
						interaction.DispositionCode.SelectedDispositionCodeValue.Name);
				}
			}

			// send UserEvent with current AttachedData only when no DispositionCode has been sent
			if (!sendDispositionCode)
			{
			    // Non-voice interactions send nothing on this path.
			    var iVoiceInteraction = interaction as IInteractionVoice;

                if (iVoiceInteraction != null)
				{
					var windowsOptions = WindowsOptions.CreateNewInstance(interaction.ContextualConfigManager);

					// Attached data alone is sent only when case data stays editable on idle;
					// UseAttachedData plays no part here.
					if (!windowsOptions.InteractionCaseDataIsReadOnlyOnIdle)
					{
						var attachedData = interaction.GetAllAttachedData();

					    voiceService.BeginSetCallQualification(interaction.Media.Channel, iVoiceInteraction.Device[0], iVoiceInteraction.TConnectionId, attachedData, null, null);
						log.InfoFormat("Send UserEvent ConnectionId:'{0}'",
                            iVoiceInteraction.TConnectionId);
					}
				}
			}

			// Result is true on every path that does not block, including when nothing was sent.
			parameters["Result"] = true;
			return false;
		}

		#endregion Methods
	}

	/// <summary>
	/// Defines <see cref="CompleteVoiceDispositionCodeOnBundleCommand"/>
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
	internal class CompleteVoiceDispositionCodeOnBundleCommand : InteractionVoiceCommand
	{

		public CompleteVoiceDispositionCodeOnBundleCommand(IUnityContainer container)
			: base(container)
		{
		}

		#region Methods

		/// <summary>
		/// Applies the sending part of the single-interaction step to every voice interaction of a
		/// bundle. It has no mandatory-code check, writes no "Result" entry and always returns
		/// false.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("CompleteVoiceDispositionCodeOnBundleCommand");

			IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
			IInteractionsBundle bundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;
			if (bundle != null)
			{
				foreach (var interaction in bundle.Interactions)
				{
					var interactionVoice = interaction as IInteractionVoice;
					if (interactionVoice != null)
					{
						// DispositionCode
						var sendDispositionCode = false;

						// Only voice interactions reach this point, so the three code conditions
						// alone decide whether the code is sent.
						if (interaction.DispositionCode != null &&
						    interaction.DispositionCode.SelectedDispositionCodeValue != null &&
						    interaction.DispositionCode.UseConnectionId)
						{
						    var collection = new KeyValueCollection();
							collection.Add(interaction.DispositionCode.CodeKeyName, interaction.DispositionCode.SelectedDispositionCodeValue.Name);
							collection.Add(DispositionCodeUserEvent.UserEventKey, interactionVoice.TConnectionId);

							// Add AttachedData

							var windowsOptions = WindowsOptions.CreateNewInstance(interaction.ContextualConfigManager);
							if (interaction.DispositionCode.UseAttachedData || !windowsOptions.InteractionCaseDataIsReadOnlyOnIdle)
							{
								var attachedData = interaction.GetAllAttachedData();
								if (attachedData != null)
								{
									if (attachedData.ContainsKey(interaction.DispositionCode.CodeKeyName))
									{
										attachedData.Remove(interaction.DispositionCode.CodeKeyName);
									}
								}
								collection.Add(attachedData);
							}
						    voiceService.BeginSetCallQualification(interaction.Media.Channel, interactionVoice.Device[0], interactionVoice.TConnectionId, collection, null, null);

                            log.InfoFormat("Send UserEvent ConnectionId:'{0}' Key:'{1}' Value:'{2}'",
								interactionVoice.TConnectionId,
								interaction.DispositionCode.CodeKeyName,
								interaction.DispositionCode.SelectedDispositionCodeValue.Name);
							
							sendDispositionCode = true;
							// The indexer overwrites, so when several interactions send codes the
							// value of the last one in bundle order remains; codes A then B leave
							// "B".
							parameters["DispositionCodeValue"] = interaction.DispositionCode.SelectedDispositionCodeValue.Name;
						}

						// send UserEvent with current AttachedData only when no DispositionCode has been sent
						if (!sendDispositionCode)
						{
							// Options are built per interaction from that interaction's own
							// contextual configuration.
							var windowsOptions = WindowsOptions.CreateNewInstance(interaction.ContextualConfigManager);
							if (!windowsOptions.InteractionCaseDataIsReadOnlyOnIdle)
							{
								var attachedData = interaction.GetAllAttachedData();
							    voiceService.BeginSetCallQualification(interaction.Media.Channel, interactionVoice.Device[0], interactionVoice.TConnectionId, attachedData, null, null);
								log.InfoFormat("Send UserEvent ConnectionId:'{0}'", interactionVoice.TConnectionId);
							}
						}
					}
				}
			}
			return false;
		}

		#endregion Methods
	}

	/// <summary>
	/// Defines <see cref="CloseInteractionCommand"/>
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
	internal class CloseInteractionCommand : InteractionVoiceCommand
	{
        public CloseInteractionCommand(IUnityContainer container)
			: base(container)
		{
		}

		#region Methods

		/// <summary>
		/// Optionally cancels after-call work, then closes the interaction by its id through the
		/// interaction manager.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("CloseInteractionCommand");

			IInteractionVoice interactionCurrentVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

			// Voice CancelAfterCallWork is done in another thread
            if (VoiceOptions.Default.VoiceCancelAfterCallWorkOnDone)
			{
				ThreadStart threadStart = null;

				{
					IMediaVoice voiceMedia = interactionCurrentVoice.Media as IMediaVoice;
					// Cancellation applies only to voice media whose state is ACnwState.
					if (voiceMedia != null && voiceMedia.MediaState.State == Status.ACnwState)
					{
						if(threadStart == null)
						{ 
							threadStart = delegate { voiceMedia.CancelAfterCallWork(); };
						}
						// CancelAfterCallWork runs on a new thread that is never joined, so the
						// close below goes ahead at once without waiting for it.
						var th = new Thread(threadStart);
						th.Start();
					}
				}
			}
			// Closing happens whether or not the option is set and whether or not cancellation was
			// started.
			IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
			interactionManager.CloseInteraction(interactionCurrentVoice.InteractionId);

			return false;
		}

		#endregion Methods
	}
}
