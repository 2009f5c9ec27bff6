/*
 * Code-behind for the login parameter panel of a single voice or IM media. Create takes the
 * "Media" entry from the Context dictionary and assigns it as DataContext, which fires
 * VoiceParamView_DataContextChanged. That handler uses the media's flags and the
 * VoiceOptions.Default settings to decide which password, queue, agent login and phone number
 * sections to show, whether the panel stays visible, and whether the group box keeps its border.
 * Afterwards the event handlers copy the user's edits (password, cluster number, typed queue) back
 * onto the media, and a typed queue is also appended to a per-media option. The static Container
 * must be set before the caps-lock view or the Loaded handler is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Voice.Windows.MediaParam
{
    public partial class VoiceParamView : IVoiceParamView
    {
        /// <summary>
        /// When a provider is assigned, DependencyPropertyChanged tags it with whatever DataContext
        /// the view has at that moment.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProviderProperty =
            DependencyProperty.Register("AutoCompleteProvider", typeof(IAutoCompleteProvider), typeof(VoiceParamView), new PropertyMetadata(DependencyPropertyChanged));

        public VoiceParamView()
        {
            InitializeComponent();
            // NaN lets WPF size the control from its content and layout instead of a fixed size.
            Width = double.NaN;
            Height = double.NaN;
            // PasswordBox.Password is not a dependency property, so its value reaches the media
            // only through this handler.
            DataContextChanged += new DependencyPropertyChangedEventHandler(VoiceParamView_DataContextChanged);
            passwordBoxAgentPassword.PasswordChanged += new RoutedEventHandler(passwordBoxAgentPassword_PasswordChanged);
        }

        /// <summary>
        /// Applies only to a SIP cluster media, where the typed number becomes both the number and
        /// the name of ConfDN; for other media the text is ignored.
        /// </summary>
        void TextClusterPhoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DataContext is IMediaVoice && ((IMediaVoice)DataContext).IsSIPCluster)
            {
                (((IMediaVoice)DataContext).ConfDN).Number = TextClusterPhoneNumber.Text;
                (((IMediaVoice)DataContext).ConfDN).Name = TextClusterPhoneNumber.Text;
            }
        }

        public object Context { get; set; }

        /// <summary>
        /// Expects Context to be a Dictionary&lt;string, object&gt; with a "Media" key. Any other
        /// Context leaves DataContext untouched, while a dictionary without the key throws
        /// KeyNotFoundException.
        /// </summary>
        public void Create()
        {
            var contextDictionary = Context as Dictionary<string, object>;
            if (contextDictionary != null)
            {
                var mediaVoice = contextDictionary["Media"] as IMedia;
                DataContext = mediaVoice;
            }
        }

        public void Destroy()
        {
        }

        void passwordBoxAgentPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is IMediaVoice)
            {
                ((IMediaVoice)DataContext).Password = passwordBoxAgentPassword.Password;
            }
            // Keeps the password box's automation name in step with its label text after each
            // change.
            PasswordBoxExtension.UpdatePasswordBoxAutomationPropertyName(agentPasswordLabel.Content as string, passwordBoxAgentPassword);
        }

        /// <summary>
        /// Two flags drive the result. conditionForVisiblity becomes true when any section needs
        /// showing, and conditionForNoSwitch stays true only when the agent has nothing to fill in.
        /// Example: a selectable-false, non-cluster voice media with LoginId set, all prompt
        /// options off, a queue list that is null or non-empty, and no DN-less login ends with the
        /// panel collapsed and the border removed.
        /// </summary>
        void VoiceParamView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var conditionForNoSwitch = true;
            var media = DataContext as IMediaVoice;
            if (media != null)
            {
                var conditionForVisiblity = false;

                if (media.IsSIPCluster)
                {
                    conditionForVisiblity = true;
                }

                // Controls are filled from the media before any visibility decision, so hidden
                // sections still hold current values.
                passwordBoxAgentPassword.Password = media.Password;
                TextClusterPhoneNumber.Text = media.ConfDN.Number;


                // Sorting with LoginQueueComparer puts the empty-Id entry first.
                if (media.LoginQueue != null)
                    (media.LoginQueue as SortableObservableCollection<IFormattedObject>).Sort(new LoginQueueComparer());

                // A null LoginId disables selection and content and forces the agent login section
                // open.
                if (media.LoginId == null)
                {
                    SelectableMedia.IsEnabled = false;
                    MediaContent.IsEnabled = false;
                    conditionForVisiblity = true;
                    AgentLoginIdGrid.Visibility = Visibility.Visible;
                    conditionForNoSwitch = false;
                }
                else
                {
                    // Content stays editable only while the media is selected;
                    // SelectableMedia_Click keeps this in step afterwards.
                    MediaContent.IsEnabled = media.IsSelected;
                }

                if (media.IsSelectable)
                {
                    conditionForVisiblity = true;
                    Visibility = Visibility.Visible;
                }
                // Checked after IsSelectable, so an inactive media is collapsed even when
                // selectable; nothing later in this handler sets Visibility back to Visible.
                if (!media.MediaState.IsActive)
                {
                    Visibility = Visibility.Collapsed;
                }
                // The selection control's final enablement comes from IsSelectable and
                // IsAvailbleMedia, replacing the earlier setting in this handler.
                SelectableMedia.IsEnabled = media.IsSelectable;
                if (!media.IsAvailbleMedia)
                {
                    SelectableMedia.IsEnabled = false;
                }

                if (media.IsVoiceMediaCapacity)
                {
                    if (!media.IsSIPCluster)
                    {
                        if (VoiceOptions.Default.LoginVoicePromptDnPassword)
                        {
                            PasswordGrid.Visibility = Visibility.Visible;
                            conditionForVisiblity = true;
                            conditionForNoSwitch = false;
                            ShowCapsLock();
                        }

                        if (VoiceOptions.Default.LoginVoicePromptQueue && !media.IsEmptyLoginQueue)
                        {
                            ACDQueueStackPanel.Visibility = Visibility.Visible;
                            conditionForVisiblity = true;
                            conditionForNoSwitch = false;
                        }

                        string[] availableQueues = VoiceOptions.Default.LoginVoiceAvailableQueues();

                        // Null means no list is configured and changes nothing. An empty, non-null
                        // list makes the queue box editable so the agent can type a queue.
                        if (availableQueues != null && availableQueues.Length == 0)
                        {
                            Queue.IsEditable = true;
                            ACDQueueStackPanel.Visibility = Visibility.Visible;
                            conditionForVisiblity = true;
                            conditionForNoSwitch = false;
                        }

                        // Agent login is asked for when the option is on or the media has no
                        // LoginId. Several AgentLoginId entries together with a known LoginId get
                        // the combo box; otherwise the single field is shown, so an empty LoginId
                        // always gives the single field.
                        if (VoiceOptions.Default.LoginVoicePromptAgentLoginId ||
                            String.IsNullOrEmpty(media.LoginId))
                        {
                            if (media.AgentLoginId.Count > 1 && !String.IsNullOrEmpty(media.LoginId))
                            {
                                StackPanelComboBoxAgentLogin.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                StackPanelSingleAgentLogin.Visibility = Visibility.Visible;
                            }

                            AgentLoginIdGrid.Visibility = Visibility.Visible;
                            conditionForVisiblity = true;
                            conditionForNoSwitch = false;
                        }

                        // DN-less login only keeps the panel shown and its border; it opens no
                        // section of its own here.
                        if (media.IsPossibleDnLessLogin)
                        {
                            conditionForVisiblity = true;
                            conditionForNoSwitch = false;
                        }
                    }
                    else
                    {
                        // For a SIP cluster media the border always stays, and the phone number
                        // grid is hidden when DN-less login is possible.
                        if (media.IsPossibleDnLessLogin)
                        {
                            PhoneNumberGrid.Visibility = Visibility.Collapsed;
                        }

                        conditionForNoSwitch = false;
                    }
                }

                if (media.IsIMMediaCapacity)
                {
                    if (VoiceOptions.Default.LoginIMPromptDnPassword)
                    {
                        PasswordGrid.Visibility = Visibility.Visible;
                        conditionForVisiblity = true;
                        conditionForNoSwitch = false;
                    }

                    // The IM queue sections are skipped for SIP cluster media.
                    if (VoiceOptions.Default.LoginIMPromptQueue && !media.IsEmptyLoginQueue && !media.IsSIPCluster)
                    {
                        ACDQueueStackPanel.Visibility = Visibility.Visible;
                        conditionForVisiblity = true;
                        conditionForNoSwitch = false;
                    }

                    string[] availableQueues = VoiceOptions.Default.LoginIMAvailableQueues();

                    if (availableQueues != null && availableQueues.Length == 0 && !media.IsSIPCluster)
                    {
                        ACDQueueStackPanel.Visibility = Visibility.Visible;
                        conditionForVisiblity = true;
                        conditionForNoSwitch = false;
                        Queue.IsEditable = true;
                    }

                    // && binds tighter than ||, so LoginIMPromptAgentLoginId alone opens the
                    // section, while an empty LoginId does so only for a non-cluster media.
                    if (VoiceOptions.Default.LoginIMPromptAgentLoginId ||
                        String.IsNullOrEmpty(media.LoginId) && !media.IsSIPCluster)
                    {
                        if (media.AgentLoginId.Count > 1 && !String.IsNullOrEmpty(media.LoginId))
                        {
                            StackPanelComboBoxAgentLogin.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            StackPanelSingleAgentLogin.Visibility = Visibility.Visible;
                        }

                        AgentLoginIdGrid.Visibility = Visibility.Visible;
                        conditionForVisiblity = true;
                        conditionForNoSwitch = false;

                    }
                }

                if (!conditionForVisiblity)
                {
                    Visibility = Visibility.Collapsed;
                }

                // With nothing for the agent to fill in, the group box border is removed.
                if (conditionForNoSwitch)
                {
                    GroupBoxVoice.BorderThickness = new Thickness(0);
                }
            }
        }

        public IAutoCompleteProvider AutoCompleteProvider
        {
            get { return (IAutoCompleteProvider)GetValue(AutoCompleteProviderProperty); }
            set { SetValue(AutoCompleteProviderProperty, value); }
        }

        /// <summary>
        /// Runs only when the provider changes. A later DataContext change does not update the Tag,
        /// and a provider set before Create is tagged with the earlier DataContext.
        /// </summary>
        static void DependencyPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            var voiceParamView = dependencyObject as VoiceParamView;
            var provider = args.NewValue as IAutoCompleteProvider;
            if (provider != null && voiceParamView != null)
            {
                provider.Tag = voiceParamView.DataContext;
            }
        }

        /// <summary>
        /// Re-syncs content enablement with IsSelected after a click; a media with a null LoginId
        /// keeps its content disabled.
        /// </summary>
        void SelectableMedia_Click(object sender, RoutedEventArgs e)
        {
            var media = DataContext as IMediaVoice;
            if (media != null && media.LoginId != null)
            {
                MediaContent.IsEnabled = media.IsSelected;
            }
        }

        public class LoginQueueComparer : IComparer<IFormattedObject>
        {

            /// <summary>
            /// Entries whose Id is the empty string sort before all others and tie with each other;
            /// the rest compare FormattedString using the invariant culture. Example: Ids "", "7"
            /// shown as "Beta" and "3" shown as "Alpha" sort as "", Alpha, Beta.
            /// </summary>
            public int Compare(IFormattedObject x, IFormattedObject y)
            {
                if ("".Equals(x.Id))
                {
                    return "".Equals(y.Id) ? 0 : -1;
                }
                if ("".Equals(y.Id))
                {
                    return 1;
                }

                return string.Compare(x.FormattedString, y.FormattedString, StringComparison.InvariantCulture);
            }
        }

        /// <summary>
        /// Shared by every instance; ShowCapsLock does nothing while it is null, and
        /// UserControl_Loaded resolves through it.
        /// </summary>
        public static IUnityContainer Container { get; set; }

        /// <summary>
        /// Looks for an existing caps-lock view in MediaCapsLockRegion, first with no owner and
        /// then scoped to this view. Only if neither exists does it create and activate one in the
        /// same order and set its alert section to CapsLock; an existing view is left as it is.
        /// </summary>
        void ShowCapsLock()
        {
            if (Container != null)
            {
                Container.Resolve<Microsoft.Practices.Composite.Regions.IRegionManager>();
                var viewManager = Container.Resolve<IViewManager>();

                var regionViewParam = viewManager.GetViewInRegion(null, "MediaCapsLockRegion",
                    "MediaCapsLockView") as IErrorView;
                if (regionViewParam == null)
                {
                    regionViewParam = viewManager.GetViewInRegion(this, "MediaCapsLockRegion",
                        "MediaCapsLockView") as IErrorView;
                }

                if (regionViewParam == null)
                {
                    viewManager.InstantiateViewsInRegion(null, "MediaCapsLockRegion");
                    regionViewParam = viewManager.ActivateViewInRegion(null, "MediaCapsLockRegion",
                        "MediaCapsLockView") as IErrorView;
                    if (regionViewParam == null)
                    {
                        viewManager.InstantiateViewsInRegion(this, "MediaCapsLockRegion");

                        regionViewParam = viewManager.ActivateViewInRegion(this, "MediaCapsLockRegion",
                            "MediaCapsLockView") as IErrorView;
                    }

                    if (regionViewParam != null)
                    {
                        regionViewParam.Model.AlertSection = Infrastructure.Events.AlertSection.CapsLock;
                    }
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Announces the loaded media control through the event aggregator, with Context
            // "UserControlMedia" and action "UserControlLoaded".
            Container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent()
            {
                Context = "UserControlMedia",
                Action = new[] { new GenericAction() { Action = "UserControlLoaded" } }
            });
        }

        /// <summary>
        /// Does nothing when the box is empty or DataContext is not an IMediaVoice. Otherwise a
        /// display label made from the media's container and formatted from its Id joins
        /// LoginQueue, and the Id is appended to a comma-separated option. Example: SwitchName
        /// "S1", voice capacity, InternalIndex 0, existing value "100" and typed "200" give key
        /// "login.S1.voice.0.dn-queue-typed" with value "100,200".
        /// </summary>
        private void AddQueue(string queueId)
        {
            if (!String.IsNullOrEmpty(Queue.Text))
            {
                var media = DataContext as IMediaVoice;

                if (media != null)
                {
                    IFormattedDisplayLabel queue = media.Container.Resolve<IFormattedDisplayLabel>();
                    queue.DefaultOptionFormat = "$Label.Id$";
                    queue.OptionId = "Label";
                    queue.Id = queueId;

                    media.LoginQueue.Add(queue);

                    VoiceOptions voiceOptions = VoiceOptions.Default;

                    string mediaType = "";
                    // Voice wins when both capacities are set; "voice.im" covers a media with
                    // neither.
                    if (media.IsVoiceMediaCapacity)
                    {
                        mediaType = "voice";
                    }
                    else if (media.IsIMMediaCapacity)
                    {
                        mediaType = "im";
                    }
                    else
                    {
                        mediaType = "voice.im";
                    }

                    string queueList = voiceOptions["login." + media.SwitchName + "." + mediaType + "." +
                                                    media.InternalIndex + ".dn-queue-typed"] as string;

                    if (!String.IsNullOrEmpty(queueList))
                    {
                        queueList += "," + queueId;
                    }
                    else
                    {
                        queueList = queueId;
                    }

                    voiceOptions["login." + media.SwitchName + "." + mediaType + "." +
                        media.InternalIndex + ".dn-queue-typed"] = queueList;
                }
            }
        }

        /// <summary>
        /// Acts only on an editable queue box. SelectedIndex -1 means the text matches no list
        /// item, so it is added as a new queue; the text becomes media.Queue in every case.
        /// </summary>
        private void Queue_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!Queue.IsEditable) return;

            if (Queue.SelectedIndex == -1)
            {
                AddQueue(Queue.Text);
            }

            var media = DataContext as IMediaVoice;
            if (media != null)
            {
                media.Queue = Queue.Text;
            }
        }

        private void Queue_KeyDown(object sender, KeyEventArgs e)
        {
            if (!Queue.IsEditable) return;

            if (e.IsDown)
            {
                // Pressing Return commits the typed queue the same way as losing focus.
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return))
                {
                    if (Queue.SelectedIndex == -1)
                    {
                        AddQueue(Queue.Text);
                    }

                    var media = DataContext as IMediaVoice;
                    if (media != null)
                    {
                        media.Queue = Queue.Text;
                    }
                }
            }
        }
    }
}
