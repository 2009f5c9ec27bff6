/*
 * Command-chain element that shows a hidden interactions window and decides whether to activate
 * it. It walks the cases held by the window's model and inspects each case's main interaction.
 * Activation depends on whether that interaction has been presented, on the auto-focus option for
 * its media name from HelperOptionMediaName, and on whether only one case exists. A minimized
 * WindowState entry in the window's Context dictionary can then stop the window from being shown
 * at all. When the window is shown, one needing no activation appears minimized, and one needing
 * activation is brought to the front or focused, depending on a windows option.
 */
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.WPFCommon;
using System.Windows;
using Torravan.Desktop.Infrastructure.Configuration;


namespace Torravan.Desktop.Modules.Windows.Interactions
{
	[ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Windows.Interactions.IInteractionsWindow|\r\n"
                        + "\t\t\t\t\t\t\t\t\tInteraction: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|\r\n"
                        + "\t\t\t\t\t\t\t\t\tCase: Torravan.Desktop.Modules.Core.Model.Interactions.ICase")]
	internal class ShowInteractionsWindowCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;		

		public ShowInteractionsWindowCommand( IUnityContainer container )
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("ShowInteractionsWindowCommand");
		}

		public virtual string Name { get; set; }

		public virtual bool Execute( IDictionary<string, object> parameters, IProgressUpdater progressUpdater )
		{
			log.Info("ShowInteractionsWindowCommand");

            IInteractionsWindow window = parameters.TryGetValue<string, object>("CommandParameter") as IInteractionsWindow;
            Window w = window as Window;

            // Does nothing unless the parameter is both an IInteractionsWindow and a WPF Window
            // that is not visible yet.
            if (window != null && w != null && !w.IsVisible)
            {
                // Starts true: the window is shown unless the Context check below clears this
                // flag.
                bool showWithouActivation = true;

                // Starts false and is only ever set to true, so one qualifying case among several
                // is enough to activate the window.
                bool activateIfNotActivated = false;

                IInteractionManager im = container.Resolve<IInteractionManager>();

                if (window.Model.CaseControllerByCaseId.Count > 0)
                {
                    foreach (string caseId in window.Model.CaseControllerByCaseId.Keys)
                    {
                        ICase aCase = im.GetCaseById(caseId);
                        // A case that cannot be found or has no interactions leaves activation
                        // unchanged.
                        if (aCase !=null && aCase.Interactions != null && aCase.Interactions.Count > 0)
                        {
                            IInteraction inter = aCase.MainInteraction;
                            if (inter != null)
                            {
                                if (inter.HasBeenPresentedIn)
                                {
                                    string selectedInteractionMediaName = "";
                                    // The media name is the key for the per-media auto-focus
                                    // option checked below.
                                    selectedInteractionMediaName = HelperOptionMediaName.GetMediaType(inter);

                                    //activation check to meet option : windows.interaction.auto-focus-modes
                                    CoreOptions options = CoreOptions.CreateNewInstance(inter.ContextualConfigManager);

                                    // An already presented interaction activates the window only
                                    // if auto-focus is enabled for its media, or if the
                                    // interaction manager holds exactly one case. For example, a
                                    // presented "voice" interaction with two cases open, and voice
                                    // not enabled in the option, leaves the window unactivated.
                                    if (options.InteractionAutoFocusModes(selectedInteractionMediaName) ||
                                        im.Cases.Count == 1) //only single case
                                    {
                                        //already presented
                                        activateIfNotActivated = true;
                                    }
                                }
                                else
                                {
                                    //interaction has not been presented yet
                                    activateIfNotActivated = true;
                                }
                            }
                            else
                            {
                                // A case that has interactions but no main interaction also
                                // activates the window.
                                activateIfNotActivated = true;
                            }
                        }
                    }
                }

                if (window != null && window.Context != null)
                {
                    IDictionary<string, object> context = window.Context as IDictionary<string, object>;
                    if (context != null)
                    {

                        if (context.ContainsKey("WindowState"))
                        {
                            // The cast assumes the stored value is a WindowState.
                            WindowState windowState = (WindowState)context["WindowState"];
                            if (windowState == WindowState.Minimized)
                            {
                                // When taskbar display is off, a window recorded as minimized is
                                // not shown at all. The entry is removed, so the next run shows
                                // the window normally.
                                if (!WindowsOptions.Default.InteractionWindowShowInTaskbar)
                                {
                                    showWithouActivation = false;
                                    context.Remove("WindowState");
                                }
                            }
                        }
                    }
                }

                if (showWithouActivation)
                {
                    if (!activateIfNotActivated)
                    {
                        // Set before Show so that a window needing no activation appears minimized
                        // instead of taking focus.
                        w.WindowState = WindowState.Minimized;
                    }

                    w.Show();

                    if (activateIfNotActivated)
                    {
                        //check option ==> bring front or let it with cursur or enter key -- for focus policy
                        if (WindowsOptions.Default.InteractionWindowPopupTopmost)
                        {
                            WindowHelper.BringToFront(w);
                        }
                        else
                        {
                            w.Focus();
                            w.Activate();
                        }
                    }
                }
            }

			// Returns false in every path.
			return false;
		}
	}
}
