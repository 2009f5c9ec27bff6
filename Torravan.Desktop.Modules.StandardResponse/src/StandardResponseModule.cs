/*
 * Plugs the standard response library into the desktop shell as a module. The constructor stores
 * the shell services and builds the options instance. Initialize registers the module's types with
 * Unity; only when the contact service resolves and is connected does it add views to named
 * regions, subscribe to view events, insert a signature command into email command chains and open
 * the UCS connection. On "Logout" the event handler closes that connection and unsubscribes
 * itself. If the contact service is null or disconnected at Initialize, none of the views,
 * commands, subscription or connection are set up.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.StandardResponse.Windows.DimSize;
using Torravan.Desktop.Modules.StandardResponse.Windows.SideButton;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.StandardResponse
{
    public class StandardResponseModule : IModule
    {
        /// <summary>
        /// Used both to register this module's types and to resolve the shared
        /// IStandardResponseHandling instance.
        /// </summary>
        private readonly IUnityContainer container;

        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private readonly IViewEventManager viewEventManager;

        /// <summary>
        /// A child logger named "StandardResponseModule", created in the constructor.
        /// </summary>
        private readonly ILogger log;

        public StandardResponseModule(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, IViewEventManager viewEventManager, ILogger log, IConfigManager configManager)
        {
            this.log = log.CreateChildLogger("StandardResponseModule");
            this.log.Debug("StandardResponseModule()");
            this.container = container;

            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.viewEventManager = viewEventManager;
            // Options are built from the config manager during construction, before Initialize
            // registers or resolves anything.
            StandardResponseOptions.CreateInstance(configManager);
        }


        #region IModule Members

        public void Initialize()
        {
            // Each of these registrations is transient, so every Resolve gives a new instance. The
            // exception is IStandardResponseHandling, which gets a
            // ContainerControlledLifetimeManager.
            container.RegisterType<IResponsesView, ResponsesView>();
            container.RegisterType<IResponsesViewModel, ResponsesViewModel>();
            container.RegisterType<ISRLItemViewModel, SRLItemViewModel>();
            container.RegisterType<IStandardResponseSizeManager, StandardResponseSizeManager>();
            // One instance per container: the handling resolved for ConnectToUCS and the one
            // resolved in the Logout handler are the same object.
            container.RegisterType<IStandardResponseHandling, StandardResponseHandling>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISRLSideButtonView, SRLSideButtonView>();
            container.RegisterType<ISRLPopupSideButtonView, SRLPopupSideButtonView>();
            container.RegisterType<ISRLPopupSideButtonViewModel, SRLPopupSideButtonViewModel>();
            
            // Gate for everything below. With a null or disconnected contact service the types
            // stay registered, but no view, command, subscription or connection is added.
            IContactService icontactService = container.Resolve<IContactService>();
            if (icontactService != null && icontactService.IsConnected)
            {
                // The responses view is listed in the worksheet region with ActivateView false,
                // unlike the other four views here, which are added active.
                viewManager.ViewsByRegionName["InteractionWorksheetRegion"]
                  .Add(new ViewActivator
                  {
                      ViewType = typeof(IResponsesView),
                      ViewName = "ResponsesView",
                      ActivateView = false
                  });


                // These two views go through AddViewsToRegion with a one-item list; the other
                // three are appended to ViewsByRegionName directly.
                viewManager.AddViewsToRegion("ResponsesErrorRegion", new List<ViewActivator> { new ViewActivator
                    {
                        ViewType = typeof (ILastAlertErrorView),
                        ViewName = "ResponsesErrorView",
                        ActivateView = true
                    }
                });


                viewManager.AddViewsToRegion("ResponseAttachmentsContentControlRegion", new List<ViewActivator> { new ViewActivator
                    {
                        ViewType = typeof(IAttachmentView),
                        ViewName = "ResponseAttachmentsContentControlView",
                        ActivateView = true
                    }
                });
               
                // The side button and its popup counterpart go into the two case-view side-button
                // regions.
                viewManager.ViewsByRegionName["CaseViewSideButtonRegion"]
              .Add(new ViewActivator
              {
                  ViewType = typeof(ISRLSideButtonView),
                  ViewName = "SRLSideButtonView",
                  ActivateView = true
              });
               
              viewManager.ViewsByRegionName["CaseViewPopupSideButtonRegion"]
              .Add(new ViewActivator
              {
                  ViewType = typeof(ISRLPopupSideButtonView),
                  ViewName = "SRLPopupSideButtonView",
                  ActivateView = true
              });
               
               
              // The subscription is in place before the connection is opened, so the logout
              // teardown is already wired when ConnectToUCS runs.
              viewEventManager.Subscribe(MyEventHandler);

              RegisterCommands();
              IStandardResponseHandling srlHandling = container.Resolve<IStandardResponseHandling>();
              // Connecting is the last step, after views, subscription and commands are set up.
              srlHandling.ConnectToUCS();
              
            }
        }
        #endregion

        /// <summary>
        /// For each of five email commands found in CommandsByName, inserts
        /// AddSignatureParametersStandardResponseCommand under the name
        /// "AddResponseSignatureParameters" right after that chain's "AddSignatureParameters" step.
        /// Each chain gets its own list and activator.
        /// </summary>
        private void RegisterCommands()
        {
            // Commands missing from CommandsByName are skipped rather than failing. For example,
            // if only InteractionEmailReply exists, only that chain gains the step.
            if (commandManager.CommandsByName.ContainsKey("MediaEmailCreateNewOutboundEmail"))
            {

                commandManager.InsertCommandToChainOfCommandAfter("MediaEmailCreateNewOutboundEmail", "AddSignatureParameters",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType =
                                                                                      typeof (
                                                                                      AddSignatureParametersStandardResponseCommand
                                                                                      ),
                                                                                  Name = "AddResponseSignatureParameters"
                                                                              }
                                                                      });
            }
            if (commandManager.CommandsByName.ContainsKey("InteractionEmailReply"))
            {
                commandManager.InsertCommandToChainOfCommandAfter("InteractionEmailReply", "AddSignatureParameters",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType =
                                                                                      typeof (
                                                                                      AddSignatureParametersStandardResponseCommand
                                                                                      ),
                                                                                  Name = "AddResponseSignatureParameters"
                                                                              }
                                                                      });
            }
            // Reply-by-id is its own chain, so it needs its own insertion besides the plain reply.
            if (commandManager.CommandsByName.ContainsKey("InteractionEmailReplyById"))
            {
                commandManager.InsertCommandToChainOfCommandAfter("InteractionEmailReplyById", "AddSignatureParameters",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType =
                                                                                      typeof (
                                                                                      AddSignatureParametersStandardResponseCommand
                                                                                      ),
                                                                                  Name = "AddResponseSignatureParameters"
                                                                              }
                                                                      });
            }
            if (commandManager.CommandsByName.ContainsKey("InteractionEmailResend"))
            {
                commandManager.InsertCommandToChainOfCommandAfter("InteractionEmailResend", "AddSignatureParameters",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType =
                                                                                      typeof (
                                                                                      AddSignatureParametersStandardResponseCommand
                                                                                      ),
                                                                                  Name = "AddResponseSignatureParameters"
                                                                              }
                                                                      });
            }
            // Inline forward is the last chain handled; any other email chain is left unchanged.
            if (commandManager.CommandsByName.ContainsKey("InteractionEmailInLineForward"))
            {
                commandManager.InsertCommandToChainOfCommandAfter("InteractionEmailInLineForward", "AddSignatureParameters",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType =
                                                                                      typeof (
                                                                                      AddSignatureParametersStandardResponseCommand
                                                                                      ),
                                                                                  Name = "AddResponseSignatureParameters"
                                                                              }
                                                                      });
            }
       }


        /// <summary>
        /// View events arrive as objects and only strings are acted on. Non-string events, and
        /// strings other than the two cases, pass through with no effect.
        /// </summary>
        private void MyEventHandler(object eventObject)
        {
            string s = eventObject as string;
            if (s != null)
                switch (s)
                {
                    case "Logout":
                        {
                            log.Debug("LogoutEventHandler");
                            // Resolves the same shared handling instance that ConnectToUCS ran on
                            // in Initialize.
                            IStandardResponseHandling srlHandling = container.Resolve<IStandardResponseHandling>();
                            // A disconnect failure is logged and swallowed so the unsubscribe
                            // below still runs.
                            try
                            {
                                srlHandling.DisconnectFromUCS();
                            }
                            catch (Exception ex)
                            {
                                log.Error("LogoutEventHandler Exception" + ex.Message, ex);
                            }
                            
                            // After this, the handler gets no more events, so a second "Logout"
                            // does nothing here. Within this class only Initialize subscribes it.
                            viewEventManager.Unsubscribe(MyEventHandler);
                            break;
                        }

                    // "Loggin" is matched exactly as spelled and ignored.
                    case "Loggin":
                        break;
                }
        }

    }
}
