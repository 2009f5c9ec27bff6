/*
 * Opens the modal dialog in which a new number is entered for an outbound preview record. Execute
 * requires an IInteractionPreview and then works on the application dispatcher. There it creates
 * the dialog shell through the view manager, sets the main window as its owner, sends the view a
 * LoadInteraction event with the preview and the optional OutboundRecord, and blocks in
 * ShowDialog. A false dialog result tells the preview toolbar that the dialog closed without a
 * call, and the shell is then removed. Without a current WPF application nothing is shown, and
 * false is still returned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Enterprise;
using Torravan.Enterprise.Interaction;
using Microsoft.Practices.Composite.Events;
using System.Windows.Threading;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPreview")]
    class OpenAddNewNumberDialogToCallOutboundPreviewRecordCommand : OutboundCommand, IElementOfCommand
    {
        public OpenAddNewNumberDialogToCallOutboundPreviewRecordCommand(IUnityContainer container) 
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("OpenAddNewNumberDialogToCallOutboundPreviewRecordCommand");

            IInteractionPreview previewInteraction = parameters.TryGetValue("CommandParameter") as IInteractionPreview;
            if (previewInteraction == null)
            {
                log.Error("OpenAddNewNumberDialogToCallOutboundPreviewRecordCommand... IInteractionPreview not found in CommandParameter");
                return true;
            }

            // OutboundRecord is optional here; a null value is forwarded to the dialog unchanged.
            IRecord outboundRecord = parameters.TryGetValue("OutboundRecord") as IRecord;

            //-------------------------------------------------------------------------------------------
            // Open window
            if (System.Windows.Application.Current != null)
            {
                // Open UI window
                //-----------------------------------------------------------------------------------
                System.Windows.Application.Current.Dispatcher.Invoke(
                      new Action(
                    () =>
                    {
                        // Dispatcher.Invoke runs synchronously, so Execute does not return until
                        // the dialog has closed and the shell has been removed; the window is
                        // created and shown on the UI thread.
                        IViewManager viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
                        // The shell is built for the named region and view. If its View is not a
                        // Window, the as-cast yields null and no dialog appears, but RemoveShell
                        // below still runs.
                        var window = viewManager.InstantiateShell("RootContainerAddOutboundRecordNumberViewRegion", "AddOutboundRecordNumberContainerView", "AddOutboundRecordNumberContainerView", null).View as Window;

                        if (window != null)
                        {                          
                            // Making the main window the owner keeps the dialog above it and ties
                            // the dialog to the main window's lifetime.
                            window.Owner = Application.Current.MainWindow;

                            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                            // LoadInteraction has to be published before ShowDialog, which blocks.
                            // The view receives the preview and the source record as its two
                            // parameters, in that order.
                            eventAggregator.GetEvent<GenericViewEvent>().Publish(
                                      new GenericEvent()
                                      {
                                          SourceId = "Command",
                                          Target = "AddOutboundRecordNumberView",
                                          Context = null,
                                          TargetId = null,
                                          Action = new[]{new GenericAction()
                                            {
                                                Action = "LoadInteraction",
                                                Parameters = new object[]{previewInteraction, outboundRecord}
                                            }
                                    
                                       }
                           });

                            // ShowDialog returns a nullable bool, and only an explicit false
                            // triggers the toolbar reset below; true or null publish nothing
                            // further.
                            var resShowDialog = window.ShowDialog();
                            log.Info("[.outbound.] OpenAddNewNumberDialogToCallOutboundPreviewRecordCommand... result = " + resShowDialog);

                            if (resShowDialog == false)
                            {
                                // 'X' aka red cross pressed instead of Cancel or MakeCall button
                                // Closing window must reset InteractionPreviewToolbarView toggle button state
                                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                                              new GenericEvent()
                                              {
                                                  SourceId = "InteractionPreviewToolbarView",
                                                  Target = "InteractionPreviewToolbarView",
                                                  TargetId = null,
                                                  Action = new[]{new GenericAction()
                                                    {
                                                        Action = "AddOutboundRecordNumberDialogClosedWithoutMakeCall",
                                                        Parameters = null
                                                    }
                                            
                                               }
                                   });


                            }
                        }

                        // Runs after the dialog closes and also when no window was obtained, so
                        // the shell is released on both paths.
                        viewManager.RemoveShell("AddOutboundRecordNumberContainerView");
                           
                    }));
            }           
           // End window
            return false;
        }
    }
}
