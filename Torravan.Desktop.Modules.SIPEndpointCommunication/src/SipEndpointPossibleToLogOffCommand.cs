using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	/// <summary>
	/// class SipEndpointPossibleToLogOffCommand
	/// </summary>
	internal class SipEndpointPossibleToLogOffCommand : IElementOfCommand
	{
		#region Fields

		private readonly IUnityContainer container;

		private ILogger log;

		private readonly IInteractionManager interactionManager;

		private readonly ICommandManager commandManager;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointPossibleToLogOffCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		/// <param name="interactionManager">
		/// The interactionManager.
		/// </param>
		/// <param name="commandManager">
		/// The commandManager.
		/// </param>
		public SipEndpointPossibleToLogOffCommand(IUnityContainer container, IInteractionManager interactionManager, ICommandManager commandManager)
		{
			this.container = container;

			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SipEndpointPossibleToLogOffCommand");

			this.interactionManager = interactionManager;
			this.commandManager = commandManager;

			// Get SIP Endpoint communication
			this.sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();
			
			this.Name = "SipEndpointPossibleToLogOffCommand";
		}

		#endregion Constructors and Destructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Executes the specified parameters.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="progressUpdater">The progress updater.</param>
		public bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			this.log.Info("SipEndpointPossibleToLogOffCommand - Execute");

			try
			{
				// See if a media Voice on SIP
				var media = parameters.TryGetValue<string, object>("Media") as IMediaVoice;

				if (media != null && media.IsSIPMedia)
				{
					// See if a SipEndpoint is allowed
					if (SIPEndpointOptions.Default.DisposeOnLogOff && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"])
					{
						var needToPreventLogOff = false;

						// Have the cases
						if (this.interactionManager != null && this.interactionManager.Cases != null && this.interactionManager.Cases.Count > 0)
						{
							// Get Cases
							foreach (var voiceCase in this.interactionManager.Cases)
							{
								// Get interactions of cases
								if (voiceCase.Interactions != null && voiceCase.Interactions.Count > 0)
								{
									foreach (var voiceInteraction in voiceCase.Interactions)
									{
										// Check the current case interactions
										var currentIntereaction = voiceInteraction as IInteractionVoice;

										if (currentIntereaction != null && currentIntereaction.Media != null)
										{
											var voiceMedia = currentIntereaction.Media as IMediaVoice;

											if (voiceMedia != null && voiceMedia.IsSIPMedia)
											{
												// Get user control extension
												var interactionControlExtension = this.container.Resolve<IInteractionControlExtension>(voiceInteraction.Type);

												if (!string.IsNullOrEmpty(interactionControlExtension.PossibleToCloseInteractionCommand))
												{
													var closeInteractionsChainOfCommand = this.commandManager.GetChainOfCommandByName(interactionControlExtension.PossibleToCloseInteractionCommand);

													if (closeInteractionsChainOfCommand != null)
													{
														// Execute close interaction
														var commandParameters = new Dictionary<string, object>(parameters);
														commandParameters["CommandParameter"] = voiceInteraction;
														closeInteractionsChainOfCommand.Execute(commandParameters);

														// Find result parameter
														var canCloseInteraction = commandParameters.TryGetValue<string, object>("Result") as bool?;

														// Validate if can close
														if (canCloseInteraction != null && !(bool)canCloseInteraction && !needToPreventLogOff)
														{
															needToPreventLogOff = true;
														}
													}
												}
											}
										}
									}
									
									// Have to exit all if already found
									if (needToPreventLogOff)
									{
										break;
									}
								}
							}
						}

						// Prevent log off
						if (needToPreventLogOff)
						{
							// Without a WPF application there is no message box, but log-off is
							// still blocked.
							if (Application.Current != null)
							{
								string message;

								// The wording depends on whether the endpoint itself still reports
								// active calls.
								if (!this.sipEndpointCommunication.RemainingSEPActiveCalls(false))
								{
									// May occur if a call comes without SIP channel but with a CallControlGateway
									message = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("SIPEndpoint.MessageBox.PreventLogOffWithActiveCalls", "String", "There are active voice interactions. Please close all active voice interactions before logging off the voice channel...", typeof(string)) as string;
								}
								else
								{
									// May occur after detecting a wrong SEP call state corrected from SEP monitor - actually possible to logoff, we lost one SIP event
									message = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("SIPEndpoint.MessageBox.PreventLogOffWithSEPActiveCalls", "String", "It seems that a call is still active on interactions.  Please close all voice interactions before logging off the voice channel...", typeof(string)) as string;
								}

								// Show warning message
								System.Windows.Application.Current.Dispatcher.Invoke(() => 
								{
									IWMessageBoxView.Show(this.container, this.container.Resolve<IViewManager>(), System.Windows.Application.Current.MainWindow, message, IWMessageBoxButtons.Ok, MessageBoxIcon.Information);
									IWMessageBoxView.DestroyBoxResult();
								});
							}

							// Can't logoof
							return true;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				this.log.Error("Exception in Execute method from SipEndpointPossibleToLogOffCommand", ex);
			}

			// Can logoof
			return false;
		}
		#endregion Public Methods
	}
}
