/*
 * Adds the "InteractionCallback" media type to the desktop's interaction views. It creates and
 * removes toolbar views, supplies icons and image keys, translates state labels and names the
 * workflow commands. Control creation reads a context dictionary, tries its "BundleView" entry
 * first and falls back to "InteractionBarInteractionView". The icon methods share one bundle test:
 * if the callback's bundle holds two or more interactions and one is a voice interaction with a
 * parent callback, the callback gives no icon or image key of its own, and the drawing icon turns
 * into the voice icon. The supported media list is resolved from the container on every read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView
{
    class InteractionCallbackControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Create, remove and can-create all match interactions on this type string.
        /// </summary>
        private const string INTERACTION_CALLBACK_MEDIA_TYPE = "InteractionCallback";

        private ILogger log;
        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private IConfigManager configManager;
        private readonly IInteractionManager interactionManager;

        public InteractionCallbackControlExtension(IUnityContainer container,
            IViewManager viewManager,
            ICommandManager commandManager,
            IConfigManager configManager,
            ILogger log,
            IInteractionManager interactionManager
            )
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.configManager = configManager;
            this.interactionManager = interactionManager;

            this.log = log.CreateChildLogger("InteractionCallbackControlExtension");
        }

        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            // Returns true only for callback interactions that are neither pending nor idle. For
            // example, a pending callback gives false.
            return interaction.Type == INTERACTION_CALLBACK_MEDIA_TYPE && !(interaction.IsPending || interaction.IsIdle);
        }

        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == INTERACTION_CALLBACK_MEDIA_TYPE)
            {
                // The context is expected to be a dictionary carrying a "BundleView" or an
                // "InteractionBarInteractionView" entry.
                var dict = context as IDictionary<string, object>;
                var interactionsBundleView = dict.TryGetValue<string, object>("BundleView") as IBundleView;
                if (interactionsBundleView != null)
                {
                    try
                    {
                        // The interaction is written into the bundle view's own context, and that
                        // same dictionary becomes the toolbar view's context.
                        IDictionary<string, object> context2 = interactionsBundleView.Context as IDictionary<string, object>;
                        if (context2 != null)
                        {
                            context2["Interaction"] = interaction;
                        }
                        // The view is keyed by InteractionId so RemoveInteractionControl can
                        // remove it later with the same id.
                        var interactionView = viewManager.InstantiateDynamicViewInRegion(interactionsBundleView, "BundleToolbarContainerRegion", "InteractionCallbackToolbarView", interaction.InteractionId, context2).View;
                        // Stores the created view on the interaction so other code can find it
                        // through UserData.
                        interaction.UserData["InteractionView"] = interactionView;
                        // Only this bundle path raises the view-created event; the interaction-bar
                        // path below does not.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, null, interactionView, interactionsBundleView, context2));
                        return true;
                    }
                    catch (Exception e)
                    {
                        // After an exception, execution goes on to try the interaction-bar path.
                        Console.WriteLine("CreateInteractionControl exception.", e);
                    }
                }

                var interactionBarInteractionView = dict.TryGetValue<string, object>("InteractionBarInteractionView") as IView;
                if (interactionBarInteractionView != null)
                {
                    try
                    {
                        // Copies the context into a new dictionary, so the toolbar view does not
                        // share the caller's dictionary.
                        object toolbarView = viewManager.InstantiateDynamicViewInRegion(interactionBarInteractionView, "BundleToolbarContainerRegion", "InteractionCallbackToolbarView", interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;
                        return true;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + interactionBarInteractionView + ", Exception" , e);
                    }
                }
            }
            // Reached when the type does not match, when neither view entry is present, or when
            // both attempts threw.
            return false;
        }

        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == INTERACTION_CALLBACK_MEDIA_TYPE)
            {
                var dict = context as IDictionary<string, object>;
                var interactionsBundleView = dict.TryGetValue<string, object>("BundleView") as IBundleView;
                if (interactionsBundleView != null)
                {
                    // On the bundle path, the toolbar view and the view in
                    // InteractionsBundleRegion are both removed by InteractionId.
                    viewManager.RemoveViewInRegion(interactionsBundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    viewManager.RemoveViewInRegion(interactionsBundleView, "InteractionsBundleRegion", interaction.InteractionId);
                }
                else
                {
                    // The interaction-bar path is checked only when there is no bundle view.
                    var interactionBarInteractionView = dict.TryGetValue<string, object>("InteractionBarInteractionView") as IView;
                    if (interactionBarInteractionView != null)
                    {
                        viewManager.RemoveViewInRegion(interactionBarInteractionView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    }
                }
            }
        }

        /// <summary>
        /// Callbacks have no recorded silent-monitoring icon.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Returns false only when the callback belongs to a bundle with at least two interactions
        /// and one of them is a voice interaction with a parent callback. For example, a bundle of
        /// {callback, voice with parent callback} gives false. A bundle holding only the callback
        /// has count 1 and gives true. No bundle id also gives true.
        /// </summary>
        private bool Condition(IInteractionCallback interaction)
        {
            if (!String.IsNullOrEmpty(interaction.BundleId))
            {
                IInteractionsBundle bundle = interactionManager.GetBundleById(interaction.BundleId);
                if (bundle != null && bundle.Interactions != null && bundle.Interactions.Count >= 2)
                {
                    foreach (IInteraction currentInteraction in bundle.Interactions)
                    {
                        if (currentInteraction is IInteractionVoice && currentInteraction.HasParentCallback)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            if (interaction is IInteractionCallback)
            {
                // While the bundle's voice leg represents the callback, no callback image key is
                // returned.
                if (!Condition(interaction as IInteractionCallback))
                {
                    return null;
                }
                return "Common.Images.Media.WebCallBack";
            }
            return null;
        }

        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction is IInteractionCallback)
            {
                if (!Condition(interaction as IInteractionCallback))
                {
                    return null;
                }
                // Non-desktop sources get a BitmapImage from the translated "ImageUrl" entry. The
                // desktop icon source uses the "Ico" entry through BitmapFrame.
                if (!source.Equals(InteractionMediaIconSource.DesktopIcon))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.UriSource = new Uri(LanguageDictionary.Current.Translate<String>("Common.Images.Media.WebCallBack", "ImageUrl"), System.UriKind.RelativeOrAbsolute);
                    image.EndInit();
                    return image;
                }
                return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<String>("Common.Images.Media.WebCallBack", "Ico"), System.UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            if (interaction is IInteractionCallback)
            {
                // Applies the same bundle test as Condition, but a match yields the voice icon
                // instead of null.
                if (!String.IsNullOrEmpty(interaction.BundleId))
                {
                    IInteractionsBundle bundle = interactionManager.GetBundleById(interaction.BundleId);
                    if (bundle != null && bundle.Interactions != null && bundle.Interactions.Count >= 2)
                    {
                        foreach (IInteraction currentInteraction in bundle.Interactions)
                        {
                            if (currentInteraction is IInteractionVoice && currentInteraction.HasParentCallback)
                            {
                                return Utils.GetIcon(new Uri(@"/Torravan.Desktop.WPFCommon;component/Images/Media/voice.ico", UriKind.RelativeOrAbsolute));
                            }
                        }
                    }
                }
                // Any callback that fails the bundle test falls back to the callback icon,
                // including one with no bundle.
                return Utils.GetIcon(new Uri(@"/Torravan.Desktop.Modules.Callback;component/Resources/Callback.ico", UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            // State rescheduled_in_progress/rescheduled should have precedence on media view Preview state
            IInteractionCallback inte = interaction as IInteractionCallback;
            // The rescheduled check runs before the state switch, so a rescheduled callback shows
            // "CallRescheduled" whatever its state is.
            if (inte != null)
            {
                if (inte.IsRescheduled || inte.IsRescheduleInProgress)
                {
                    return LanguageDictionary.Current.Translate<String>("State.Interaction.Preview.CallRescheduled", "Text");
                }
            }

            var state = interaction.State;

            string key;

            // Connected uses the Preview key, Alerting and Ringing share "Presented", and both
            // reserved states share "HeldPresented". Any state not listed maps to "Unknown".
            switch (state)
            {
                case InteractionStateType.Connected:
                    key = "State.Interaction.Preview.Connected";
                    break;

                case InteractionStateType.Alerting:
                case InteractionStateType.Ringing:
                    key = "State.Interaction.Presented";
                    break;

                case InteractionStateType.ConnectedReserved:
                case InteractionStateType.OfferingReserved:
                    key = "State.Interaction.HeldPresented";
                    break;

                case InteractionStateType.Held:
                    key = "State.Interaction.Held";
                    break;

                case InteractionStateType.Ended:
                    key = "State.Interaction.Ended";
                    break;

                case InteractionStateType.Abandonned:
                    key = "State.Interaction.Abandonned";
                    break;

                case InteractionStateType.Redirected:
                    key = "State.Interaction.Redirected";
                    break;

                case InteractionStateType.Queued:
                    key = "State.Interaction.Queued";
                    break;

                case InteractionStateType.Dropped:
                    key = "State.Interaction.Dropped";
                    break;

                case InteractionStateType.Busy:
                    key = "State.Interaction.Busy";
                    break;

                default:
                    key = "State.Interaction.Unknown";
                    break;
            }

            return LanguageDictionary.Current.Translate<String>(key, "Text");
        }

        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // Callbacks request no actions, so each call returns a new empty list.
            return new List<RequestedAction>();
        }

        #region Interaction workflow
        /// <summary>
        /// Both the before-close step and the close step run the same workflow command.
        /// </summary>
        public string BeforeCloseCommand { get { return "InteractionCallbackWorkflow"; } }
        public string CloseInteractionCommand { get { return "InteractionCallbackWorkflow"; } }
        public string PossibleToCloseInteractionCommand { get { return "InteractionCallbackIsPossibleToClose"; } }

        #endregion

        /// <summary>
        /// Callbacks add nothing to the case view context.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }

        public IList<string> SupportedMedia
        {
            get
            {
                try
                {
                    // The service is resolved on every read, and any exception, including a failed
                    // resolution, makes this return null.
                    return container.Resolve<IWCallbackService>().CallbackMediaTypes;
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
