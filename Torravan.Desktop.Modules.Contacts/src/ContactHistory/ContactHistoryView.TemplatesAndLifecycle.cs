/*
 * Builds the contact history view's grid cell templates in code and runs the view's setup and
 * teardown. The four CreateTemplate methods each return a DataTemplate whose
 * FrameworkElementFactory tree WPF instantiates once per row. Several cells bind a property path
 * through converters that receive this view. Create must run after Context is set, and its order
 * matters: the view model is hooked and initialized, event aggregator and region wiring follow,
 * ContactMode comes from the context, then the history scope, the valid columns and finally the
 * size manager and the columns. Destroy undoes the subscriptions, timers, handlers and regions
 * that Create and the rest of the class set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.DimSizeWnd;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView
    {
        /// <summary>
        /// Produces a horizontal cell: a 20x20 styled button holding the voice icon, then a
        /// TextBlock showing the row's PhoneNumber. The button's DataContext is bound to the
        /// PhoneNumber value itself rather than to the row, so anything reading the button's
        /// DataContext gets the number.
        /// </summary>
        protected DataTemplate CreateTemplatePhoneNumber(GridViewColumn gc, GridView gridView)
        {
            // A NaN width makes the GridViewColumn size itself to its content instead of keeping a
            // fixed width.
            gc.Width = Double.NaN;
            DataTemplate cellTemplate = new DataTemplate();

            // Values and bindings set on a factory are applied to every element WPF generates from
            // this tree, one per row.
            FrameworkElementFactory factoryPanel = new FrameworkElementFactory(typeof(StackPanel));
            factoryPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            //Create a FrameworkElementFactory object to bind UI elements
            FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
            factoryText.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            factoryText.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            //Bind the element to the very property of the bound object.
            factoryText.SetBinding(TextBlock.TextProperty, new Binding("PhoneNumber"));

            FrameworkElementFactory factoryButton = new FrameworkElementFactory(typeof(Button));
            FrameworkElementFactory factoryImage = new FrameworkElementFactory(typeof(Image));
            // One BitmapImage is created per template build and handed to every row's Image
            // through the factory value.
            var imageSrc = new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/voice.png"));
            var image = new Image { Height = 16, Width = 16, Stretch = Stretch.UniformToFill, Source = imageSrc };
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            factoryImage.SetValue(Image.SourceProperty, imageSrc);
            factoryButton.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            factoryButton.SetValue(FrameworkElement.WidthProperty, 20.0);
            factoryButton.SetValue(FrameworkElement.HeightProperty, 20.0);
            factoryButton.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 5, 0));
            // FindResource searches this control's resource chain and throws if the key is
            // missing, so the template can only be built once that style is reachable.
            Style sb = (Style)FindResource("vistaSplitButtonStyle");
            // The automation id is fixed, so every row's button carries the same id and automation
            // has to tell rows apart by their position.
            factoryButton.SetValue(AutomationProperties.AutomationIdProperty, "PhoneNumber");
            factoryButton.SetBinding(FrameworkElement.DataContextProperty, new Binding("PhoneNumber"));
            factoryButton.SetValue(StyleProperty, sb);
            // The button is appended to the panel before the text, so in the horizontal StackPanel
            // the icon comes first and the value follows.
            factoryButton.AppendChild(factoryImage);
            factoryPanel.AppendChild(factoryButton);

            factoryPanel.AppendChild(factoryText);
            cellTemplate.VisualTree = factoryPanel;
            return cellTemplate;
        }

        /// <summary>
        /// Same layout as the phone template, but it binds EmailAddress, uses the email icon and
        /// gives the panel a name.
        /// </summary>
        protected DataTemplate CreateTemplateEmailAddress(GridViewColumn gc, GridView gridView)
        {
            gc.Width = Double.NaN;
            DataTemplate cellTemplate = new DataTemplate();

            FrameworkElementFactory factoryPanel = new FrameworkElementFactory(typeof(StackPanel));
            // A name in a template's visual tree is scoped to each generated row, so it can be
            // found through the template's FindName on a given row.
            factoryPanel.SetValue(FrameworkElement.NameProperty, "FrameEmailAdress");
            factoryPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            //Create a FrameworkElementFactory object to bind UI elements
            FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
            factoryText.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            factoryText.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            //Bind the element to the very property of the bound object.
            factoryText.SetBinding(TextBlock.TextProperty, new Binding("EmailAddress"));

            FrameworkElementFactory factoryButton = new FrameworkElementFactory(typeof(Button));
            FrameworkElementFactory factoryImage = new FrameworkElementFactory(typeof(Image));
            var imageSrc = new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/email.png"));
            var image = new Image { Height = 16, Width = 16, Stretch = Stretch.UniformToFill, Source = imageSrc };
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            factoryImage.SetValue(Image.SourceProperty, imageSrc);
            factoryButton.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            factoryButton.SetValue(FrameworkElement.WidthProperty, 20.0);
            factoryButton.SetValue(FrameworkElement.HeightProperty, 20.0);
            factoryButton.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 5, 0));
            Style sb = (Style)FindResource("vistaSplitButtonStyle");
            factoryButton.SetValue(AutomationProperties.AutomationIdProperty, "EmailAddress");
            factoryButton.SetBinding(FrameworkElement.DataContextProperty, new Binding("EmailAddress"));
            factoryButton.SetValue(StyleProperty, sb);
            factoryButton.AppendChild(factoryImage);
            factoryPanel.AppendChild(factoryButton);

            factoryPanel.AppendChild(factoryText);
            cellTemplate.VisualTree = factoryPanel;
            return cellTemplate;
        }

        /// <summary>
        /// Produces a fixed-width Grid with two shared-size columns. Column 0 holds two small
        /// direction arrows and column 1 the 16x16 media icon. Each is driven by a binding on the
        /// supplied path through a converter that holds this view. The arrows also follow the row's
        /// selection state.
        /// </summary>
        protected DataTemplate CreateTemplateIconTypeMedia(GridViewColumn gc, GridView gridView, string path)
        {
            gc.Width = Double.NaN;
            DataTemplate cellTemplate = new DataTemplate();

            FrameworkElementFactory factoryGrid = new FrameworkElementFactory(typeof(Grid));
            factoryGrid.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            factoryGrid.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            // The converter is called directly with 34.0 as the base width. Its result is unboxed
            // as double, so it must return a double or the cast throws.
            var relativeSizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();
            double width = (double)relativeSizeConverter.Convert(34.0, null, null, null);
            factoryGrid.SetValue(FrameworkElement.WidthProperty, width);
            // The negative left margin shifts the grid 6 units left, into the cell's padding.
            factoryGrid.SetValue(FrameworkElement.MarginProperty, new Thickness(-6, 0, 0, 0));

            FrameworkElementFactory factoryColumnDefMedia = new FrameworkElementFactory(typeof(ColumnDefinition));
            // SharedSizeGroup keeps these column widths equal across every row's grid that shares
            // the group name, provided an ancestor has Grid.IsSharedSizeScope set.
            factoryColumnDefMedia.SetValue(ColumnDefinition.SharedSizeGroupProperty, "MediaIcon");

            FrameworkElementFactory factoryColumnDefDirection = new FrameworkElementFactory(typeof(ColumnDefinition));
            factoryColumnDefDirection.SetValue(ColumnDefinition.SharedSizeGroupProperty, "DirectionIcon");
            factoryGrid.AppendChild(factoryColumnDefMedia);
            factoryGrid.AppendChild(factoryColumnDefDirection);

            // Only under the visual impairment profile: adds a focusable text block with a
            // single-space text. Its automation name is converted from the path value, so keyboard
            // focus and automation clients can reach the cell. It has no Grid.Column, so it sits
            // in column 0.
            if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
            {
                FrameworkElementFactory factoryTextBlock = new FrameworkElementFactory(typeof(AutomatableTextBlock));
                factoryTextBlock.SetValue(TextBlock.TextProperty, " ");
                Binding bindingTextBlock = new Binding(path);
                bindingTextBlock.Converter = new InteractionTypeToAutomationNameConverter { contactHistoryView = this };
                factoryTextBlock.SetBinding(AutomationProperties.NameProperty, bindingTextBlock);
                factoryTextBlock.SetValue(UIElement.FocusableProperty, true);
                factoryGrid.AppendChild(factoryTextBlock);
            }

            // The media icon's Source is whatever MediaToIconKeyConverter returns for the path
            // value. It is placed in column 1.
            FrameworkElementFactory imageMedia = new FrameworkElementFactory(typeof(MagicImageUidByImageUrl));

            Binding imageBinding = new Binding(path);
            imageBinding.Converter = new MediaToIconKeyConverter { contactHistoryView = this };
            imageMedia.SetBinding(MagicImageUidByImageUrl.SourceProperty, imageBinding);

            imageMedia.SetValue(MagicImageUidByImageUrl.StretchProperty, Stretch.UniformToFill);
            imageMedia.SetValue(FrameworkElement.HeightProperty, 16.0);
            imageMedia.SetValue(FrameworkElement.WidthProperty, 16.0);
            // The images are kept out of keyboard focus so tabbing through a row skips them.
            imageMedia.SetValue(UIElement.FocusableProperty, false);
            imageMedia.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            imageMedia.SetValue(Grid.ColumnProperty, 1);
            factoryGrid.AppendChild(imageMedia);

            FrameworkElementFactory factoryGridDirection = new FrameworkElementFactory(typeof(Grid));
            factoryGridDirection.SetValue(Grid.ColumnProperty, 0);
            factoryGridDirection.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 2, 0));
            // Walks up to the nearest ListViewItem and converts its IsSelected into a MagicMode.
            // The same binding is set on both arrows, so they switch mode when the row is selected
            // or unselected.
            Binding bindingMagicMode = new Binding("IsSelected") { Converter = new MagicModeConverter() };
            bindingMagicMode.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListViewItem), 1);

            // Inbound arrow: an 8x8 image with a fixed source key, right-aligned inside the
            // direction grid. Its visibility comes from the inbound converter.
            FrameworkElementFactory factoryImageDirectionInbound = new FrameworkElementFactory(typeof(MagicImageUid));
            factoryImageDirectionInbound.SetValue(MagicImageUid.SourceProperty, "Common.Images.Interaction.Contact.Inbound");
            factoryImageDirectionInbound.SetValue(MagicImageUid.StretchProperty, Stretch.UniformToFill);
            factoryImageDirectionInbound.SetValue(FrameworkElement.HeightProperty, 8.0);
            factoryImageDirectionInbound.SetValue(FrameworkElement.WidthProperty, 8.0);
            factoryImageDirectionInbound.SetValue(UIElement.FocusableProperty, false);
            factoryImageDirectionInbound.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            factoryImageDirectionInbound.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            factoryImageDirectionInbound.SetBinding(MagicImageUid.MagicModeProperty, bindingMagicMode);
            Binding bindingInboundExist = new Binding(path);
            bindingInboundExist.Converter = new VisibilityHistoryInboundIconConverter { contactHistoryView = this };
            // If the path cannot be resolved on the row, the fallback keeps the arrow collapsed
            // rather than visible.
            bindingInboundExist.FallbackValue = Visibility.Collapsed;
            factoryImageDirectionInbound.SetBinding(UIElement.VisibilityProperty, bindingInboundExist);
            factoryGridDirection.AppendChild(factoryImageDirectionInbound);

            // The outbound arrow is built like the inbound one and occupies the same single-cell
            // grid. The two visibility converters decide which arrow, if any, shows.
            FrameworkElementFactory factoryImageDirectionOutbound = new FrameworkElementFactory(typeof(MagicImageUid));
            factoryImageDirectionOutbound.SetValue(MagicImageUid.SourceProperty, "Common.Images.Interaction.Contact.Outbound");
            factoryImageDirectionOutbound.SetBinding(MagicImageUid.MagicModeProperty, bindingMagicMode);
            factoryImageDirectionOutbound.SetValue(MagicImageUid.StretchProperty, Stretch.UniformToFill);
            factoryImageDirectionOutbound.SetValue(FrameworkElement.HeightProperty, 8.0);
            factoryImageDirectionOutbound.SetValue(FrameworkElement.WidthProperty, 8.0);
            factoryImageDirectionOutbound.SetValue(UIElement.FocusableProperty, false);
            factoryImageDirectionOutbound.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            factoryImageDirectionOutbound.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            Binding bindingOutboundExist = new Binding(path);
            bindingOutboundExist.Converter = new VisibilityHistoryOutboundIconConverter { contactHistoryView = this };
            bindingOutboundExist.FallbackValue = Visibility.Collapsed;
            factoryImageDirectionOutbound.SetBinding(UIElement.VisibilityProperty, bindingOutboundExist);

            factoryGridDirection.AppendChild(factoryImageDirectionOutbound);
            // The direction grid goes in column 0, left of the media icon, with 2 units of right
            // margin between them.
            factoryGrid.AppendChild(factoryGridDirection);

            cellTemplate.VisualTree = factoryGrid;
            return cellTemplate;
        }

        /// <summary>
        /// Produces a single non-wrapping text block bound to path, trimmed with an ellipsis and
        /// aligned by textAlignment. Its tooltip shows the same full value, so trimmed text stays
        /// readable. Visibility, automation id and automation name are all derived from the same
        /// path.
        /// </summary>
        protected DataTemplate CreateTemplateTextBlock(GridViewColumn gc, GridView gridView, string path, TextAlignment textAlignment, int width,
            string pathDisplayName)
        {
            gc.Width = Double.NaN;
            DataTemplate cellTemplate = new DataTemplate();

            FrameworkElementFactory factoryPanel = new FrameworkElementFactory(typeof(AutomatableTextBlock));
            factoryPanel.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            factoryPanel.SetValue(TextBlock.TextAlignmentProperty, textAlignment);
            factoryPanel.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            factoryPanel.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);

            //Bind the element to the very property of the bound object.
            factoryPanel.SetBinding(TextBlock.TextProperty, new Binding(path));

            // Visibility comes from EmptyStringVisibilityConverter applied to the value. If the
            // path cannot be resolved, the fallback leaves the block visible.
            Binding bindingText = new Binding(path);
            bindingText.Converter = new EmptyStringVisibilityConverter();
            bindingText.FallbackValue = Visibility.Visible;

            factoryPanel.SetBinding(UIElement.VisibilityProperty, bindingText);
            factoryPanel.SetValue(AutomationProperties.AutomationIdProperty, path);

            //This handles the Automation Name property
            MultiBinding bindingAutomationName = new MultiBinding();
            bindingAutomationName.Mode = BindingMode.OneWay;
            // pathDisplayName becomes part of the format string itself. For example, "Subject"
            // with a value of "Hello" gives the automation name "Subject : Hello".
            bindingAutomationName.StringFormat = pathDisplayName + " : {0}";
            bindingAutomationName.Bindings.Add(new Binding(path));

            factoryPanel.SetBinding(AutomationProperties.NameProperty, bindingAutomationName);
            // The profile option is read once when the template is built. Cells only become
            // focusable if the profile was on at that time.
            factoryPanel.SetValue(UIElement.FocusableProperty, WindowsOptions.Default.AccessibilityVisualImpairmentProfile);
            //This handles the ToolTip property
            factoryPanel.SetBinding(FrameworkElement.ToolTipProperty, new Binding(path));

            cellTemplate.VisualTree = factoryPanel;

            return cellTemplate;
        }

        /// <summary>
        /// ContactMode is mirrored into the view model whenever it changes and Model is set. The
        /// setter casts Model to ContactHistoryViewModel, so it needs that concrete type.
        /// </summary>
        public string ContactMode
        {
            get
            {
                return contactMode;
            }
            set
            {
                // Assigning the current value does nothing: there is no view model update and no
                // change notification.
                if (contactMode != value)
                {
                    contactMode = value;

                    if (Model != null)
                    {
                        ((ContactHistoryViewModel)Model).ContactMode = contactMode;

                        // Don't access Archive in InteractionSearch mode
                        if ("InteractionSearch".Equals(contactMode))
                        {
                            // Entering InteractionSearch mode turns archive access off right away,
                            // but only when a Model exists at that moment.
                            Model.CanAccessArchive = false;
                        }
                    }

                    // The notification is raised after the view model has been updated, so
                    // listeners see both in the same state.
                    OnPropertyChanged("ContactMode");
                }
            }
        }

        /// <summary>
        /// Region manager exposed for the view's regions. It is only set and read from outside this
        /// code.
        /// </summary>
        public IRegionManager RegionManager { get; set; }


        /// <summary>
        /// Set before Create runs. Create, Destroy, GetAlertSection and CloseMergeDialog read it.
        /// When it is an IDictionary&lt;string, object&gt;, it supplies the ContactMode and Case
        /// entries.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Construct method to create and initialize the view.
        /// </summary>
        public void Create()
        {
            // The size manager is resolved and initialised with 300, 200 and border deltas of 20
            // and 35. Later, LoadTabDetailSizeManager calls AddMinSize on it without a null check.
            TabDetailSizeManager = container.Resolve<ITabDetailViewSizeManager>();
            if (TabDetailSizeManager != null)
            {
                TabDetailSizeManager.Init(300, 200);
                TabDetailSizeManager.DeltaMainBorder.Width = 20;
                TabDetailSizeManager.DeltaMainBorder.Height = 35;
            }

            // A local copy of Model, null-checked separately below for initialization and scope
            // setup.
            IContactHistoryViewModel contactHistoryViewModel = Model;
            if (contactHistoryViewModel != null)
            {
                // Ask the ViewModel for initialization.
                contactHistoryViewModel.DisplayedContactOfInteractionChanged += contactHistoryViewModel_DisplayedContactOfInteractionChanged;

                // The handler is attached before Initialize, so a
                // DisplayedContactOfInteractionChanged raised from inside Initialize already
                // reaches this view.
                contactHistoryViewModel.Initialize(Context);
            }

            // Subscribe for receiving message from the HistoryContact view
            if (aggregator != null)
            {
                // GenericViewEvent is delivered on the UI thread. The final true keeps a strong
                // reference to the subscriber, so the view stays subscribed until Destroy
                // unsubscribes it.
                subscriptionTokenActionEventHandler =
                aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler,
                    Microsoft.Practices.Composite.Wpf.Events.ThreadOption.UIThread, true);

                // ActivatedViewEvent runs on the publishing thread, so ActivatedEventHandler
                // touches Model on whatever thread publishes the event.
                subscriptionActivatedView =
                aggregator.GetEvent<ActivatedViewEvent>().Subscribe(ActivatedEventHandler,
                    Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread, true);
            }

            if (viewManager != null)
            {
                // The error region is filled first and then searched for the named error view. If
                // that view is not found, errorView stays null and the alert wiring below is
                // skipped.
                viewManager.InstantiateViewsInRegion(this, "ContactHistoryErrorRegion");
                errorView = viewManager.GetViewInRegion(this, "ContactHistoryErrorRegion", "ContactHistoryErrorView") as ILastAlertErrorView;
            }

            if (errorView != null)
            {
                // The same alert section string is given to both the view model and the error view
                // model, so both use one key. The PropertyChanged handler added here is removed in
                // Destroy under the same errorView test.
                Model.LastAlertErrorViewModel = errorView.Model;
                var alertSection = GetAlertSection();
                Model.AlertSection = alertSection;
                Model.LastAlertErrorViewModel.AlertSection = alertSection;
                Model.LastAlertErrorViewModel.PropertyChanged += LastAlertErrorViewModel_PropertyChanged;
            }

            IDictionary<string, object> dicContext = Context as IDictionary<string, object>;
            if (dicContext != null)
            {
                // The context dictionary is copied before "ContactHistory" is added, so the
                // caller's dictionary is left untouched. Only the bottom region's views receive
                // the flag.
                dicContext = new Dictionary<string, object>(dicContext);
                dicContext["ContactHistory"] = true;
                if (viewManager != null)
                {
                    viewManager.InstantiateViewsInRegion(this, "ContactTabBottomHistoryMultiRegion", dicContext);
                }

                // Update state of this view
                if (dicContext.ContainsKey("ContactMode"))
                {
                    // A ContactMode entry that is not a string becomes null here.
                    ContactMode = dicContext["ContactMode"] as String;
                }

                // If this view is running with InteractionSearch mode, don't allow Archive access
                if ("InteractionSearch".Equals(ContactMode))
                {
                    // Repeated here because the setter does nothing when ContactMode already held
                    // this value before Create ran.
                    Model.CanAccessArchive = false;
                }
            }

            if (Model != null)
            {
                // Paired with UnregisterInteraction in Destroy.
                Model.RegisterInteraction(Context);
            }

            // To set the visibility buttons relative to the role of the user.
            InitRole();

            // Init history context (owner scope, contact scope, global scope) + History search context
            if (Model != null && Model.IsContactOwnerIdScope)
            {
                // Contact owner scope
                if (contactHistoryViewModel != null)
                {
                    // Owner scope needs an agent person with a non-zero DBID. Otherwise no history
                    // context is set in this branch. A DBID of 1042 is passed as the text "1042".
                    if (agent != null && agent.ConfPerson != null && agent.ConfPerson.DBID != 0)
                    {
                        // If InteractionSearch mode -> Global Scope
                        if (dicContext != null && dicContext.ContainsKey("ContactMode") && dicContext["ContactMode"] as string == "InteractionSearch")
                        {
                            // In InteractionSearch mode, owner scope widens to the global scope
                            // with an empty id.
                            contactHistoryViewModel.SetHistoryContext(HistoryContextType.GlobalScope, "");
                        }
                        else
                        {   // Owner Scope
                            contactHistoryViewModel.SetHistoryContext(HistoryContextType.OwnerScope, agent.ConfPerson.DBID.ToString());
                        }
                    }
                }
            }
            else
            {
                // History limited to the contact only.
                if (contactHistoryViewModel != null)
                {
                    // Contact-only history. This is the only place helpScope is set, to "History".
                    contactHistoryViewModel.SetHistoryContext(HistoryContextType.ContactScope, "");
                    helpScope = "History";
                }
            }

            if (contactHistoryViewModel != null)
            {
                contactHistoryViewModel.initInteractionContactAttibutes();
            }

            // The comparison is exact and case-sensitive. Only the value "Invisible" hides the
            // details panel; any other value, null included, shows it.
            if (WindowsOptions.Default.HistoryVisibilityDetailsPanel == "Invisible")
            {
                IsViewPanel2Visible = false;
            }
            else
            {
                IsViewPanel2Visible = true;
            }

            ModeAdvancedSearchActived = false;
            Init();

            InitDataTable2();

            // Reset fields on the view
            if (Model != null)
            {
                // The slider value is truncated to an int and cast to the period enum, so a value
                // of 2.7 gives period 2. All four media filters start off.
                Model.PeriodTimeSearch = (eTimePeriod)(int)SliderPeriod.Value;
                Model.FilterVoiceActivated = false;
                Model.FilterEmailActivated = false;
                Model.FilterChatActivated = false;
                Model.FilterOpenMediaActivated = false;

            }
            if (this.Model != null)
            {
                if (Model.GetInteractionContactAttributes() != null)
                {
                    // Computed for the history context chosen above, so it has to follow
                    // SetHistoryContext.
                    ValidHistoryDisplayedColumns = Model.GetInteractionContactAttributes().GetValidHistoryDisplayedColumns(Model.GetHistoryContext());
                }

            }
            if (this.Model != null)
            {
                // The connection state is read once here and is not refreshed by this method.
                UCSConnectionOn = Model.IsConnectionUcsOK();
            }
            // The size manager and the columns are set up last, after the valid columns and the
            // connection flag are known.
            LoadTabDetailSizeManager();
            createGVColumn();
        }

        /// <summary>
        /// Destroy method to destroy the view.
        /// </summary>
        public void Destroy()
        {
            // The async publisher is stopped before anything else is torn down.
            asyncDelegatePublisher.Stop();

            if (errorView != null)
            {
                // Uses the same errorView test as Create, so the handler is only removed when it
                // was added.
                Model.LastAlertErrorViewModel.PropertyChanged -= LastAlertErrorViewModel_PropertyChanged;
            }
            // Free resources on Conditions
            if (ListViewConditionToSearch != null && (ListViewConditionToSearch.DataContext != null))
            {
                // The DataContext is expected to be an
                // ObservableCollection<IAdvancedSearchContact>. Each search condition in it is
                // released.
                foreach (IAdvancedSearchContact obj in (ListViewConditionToSearch.DataContext as ObservableCollection<IAdvancedSearchContact>))
                {
                    obj.Release();
                }
            }

            UnloadTabDetailSizeManager();

            // Free resources on DataTemplateSelectors
            CleanUpActionButtons();

            // Destroy uses Model without null checks from here on, so it needs the Model that
            // Create worked with.
            Model.SearchRelease(ObservableCollectionContactDirectory);

            if (showInteractionDetailTimer != null)
            {
                // Changing the timer to Infinite stops further callbacks before it is disposed.
                // Nulling the field makes a second Destroy skip this block.
                showInteractionDetailTimer.Change(Timeout.Infinite, Timeout.Infinite);
                showInteractionDetailTimer.Dispose();
                showInteractionDetailTimer = null;
            }

            if (setSliderTimer != null)
            {
                setSliderTimer.Change(Timeout.Infinite, Timeout.Infinite);
                setSliderTimer.Dispose();
                setSliderTimer = null;
            }

            caseCurrentInteraction = null;

            // Removing a handler with a new delegate works because delegates with the same target
            // and method compare equal.
            Model.Release();
            if (Model as ContactHistoryViewModel != null)
            {
                ((ContactHistoryViewModel)Model).DisplayedContactOfInteractionChanged -= new EventHandler(contactHistoryViewModel_DisplayedContactOfInteractionChanged);
                ((ContactHistoryViewModel)Model).EventNotifyPropChanged -= new InfoEventHandler(contactHistoryViewModel_EventNotifyPropChanged);
            }


            // Paired with RegisterInteraction in Create.
            Model.UnregisterInteraction(Context);

            if (ObservableCollectionContactDirectory != null)
            {
                // The handler is detached before Clear, so the Reset notification from clearing
                // does not reach it.
                ObservableCollectionContactDirectory.CollectionChanged -= ObservableCollectionContactDirectory_CollectionChanged;
                ObservableCollectionContactDirectory.Clear();
            }

            if (Model.InteractionItems != null)
            {
                Model.InteractionItems.Clear();
            }


            if (Model.InteractionItemsConstruction != null)
            {
                // As above, the tree collection's handler is detached before clearing.
                Model.InteractionItemsConstruction.CollectionChanged -= ObservableCollectionContactDirectoryTree_CollectionChanged;
                Model.InteractionItemsConstruction.Clear();
            }
            // The activation subscription is removed by delegate and the generic one by the token
            // kept in Create.
            aggregator.GetEvent<ActivatedViewEvent>().Unsubscribe(ActivatedEventHandler);
            aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);


            // Region views are removed last, after the view model and the collections are
            // released.
            viewManager.RemoveAllViewsInRegion(this, "ContactHistoryErrorRegion");
            viewManager.RemoveAllViewsInRegion(this, "ContactTabBottomHistoryMultiRegion");

        }

        /// <summary>
        /// Copies the manager's minimum size into Panel2 and refreshes the view's own minimum size.
        /// When the required minimum height grows, ContactInformation is called with the current
        /// orientation and Panel2 visibility before the new MinHeight is applied.
        /// </summary>
        private void ExecuteTabDetailSizeManager()
        {
            if (Panel2.MinWidth != TabDetailSizeManager.MinSize.Width)
            {
                Panel2.MinWidth = TabDetailSizeManager.MinSize.Width;
            }
            if (Panel2.MinHeight != TabDetailSizeManager.MinSize.Height)
            {
                if (Panel2.MinHeight < TabDetailSizeManager.MinSize.Height)
                {
                    ContactInformation(this.PanelOrientation, this.VisibilityPanel2);
                }
                Panel2.MinHeight = TabDetailSizeManager.MinSize.Height;
            }

            UpdateMinSizeView();
        }

        /// <summary>
        /// The alert section is ContactAlertSection.ContactHistory, with "_" and the case id
        /// appended when the context holds an ICase under "Case". For example, section S and case
        /// 42 give "S_42".
        /// </summary>
        private string GetAlertSection()
        {
            var dicContext = Context as IDictionary<string, object>;
            var alertSection = ContactAlertSection.ContactHistory;

            if (dicContext != null)
            {
                var caseObj = dicContext.TryGetValue("Case") as ICase;

                if (caseObj != null)
                {
                    alertSection = string.Format("{0}_{1}", alertSection, caseObj.CaseId);
                }
            }

            return alertSection;
        }

        /// <summary>
        /// Registers each tab child that implements IMin with the size manager, starting Collapsed.
        /// Its IsVisibleChanged handler then reports visibility changes. The foreach casts every
        /// tab item to UserControl, so any other item type throws.
        /// </summary>
        private void LoadTabDetailSizeManager()
        {
            MinSize.PropertyChanged += MyMinSize_PropertyChanged;
            foreach (UserControl child in tabControlContactHistoryMultiViews.Items)
            {
                var Control = child as IMin;
                if (child != null && Control != null)
                {
                    TabDetailSizeManager.AddMinSize(child.Name, Control.MinSize, Visibility.Collapsed);

                    child.IsVisibleChanged += userControl_IsVisibleChanged;
                }
            }
        }

        /// <summary>
        /// Only traces the new minimum size for diagnostics.
        /// </summary>
        private void MyMinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            traceHelperSize.DebugFormat("[ContactHistory] MinSize {0}", MinSize);
        }

        /// <summary>
        /// Mirrors LoadTabDetailSizeManager: it removes the same min sizes by child name and
        /// detaches the same handlers.
        /// </summary>
        private void UnloadTabDetailSizeManager()
        {
            MinSize.PropertyChanged -= MyMinSize_PropertyChanged;
            foreach (UserControl child in tabControlContactHistoryMultiViews.Items)
            {
                var Control = child as IMin;
                if (child != null && Control != null)
                {
                    TabDetailSizeManager.RemoveMinSize(child.Name, Control.MinSize);

                    child.IsVisibleChanged -= userControl_IsVisibleChanged;
                }
            }
        }

        /// <summary>
        /// Reports the child's new visibility to the size manager, keyed by the child's Name as
        /// registered in LoadTabDetailSizeManager.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tabDetailView = sender as UserControl;
            if (tabDetailView != null && e.Property.Name.ToString() == "IsVisible")
            {
                TabDetailSizeManager.Refresh(tabDetailView.Name, (bool)(e.NewValue));
            }
        }

        /// <summary>
        /// Publishes a GenericEvent from ContactHistory to ContactMerge, carrying this context's id
        /// and subRoom as target id. It holds a single CloseMergeDialog action with no parameters.
        /// </summary>
        protected void CloseMergeDialog()
        {
            // Set Params
            String contextId = GestDictionnary.GetContextId(Context);
            aggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = "ContactHistory",
                    Target = "ContactMerge",
                    Context = contextId,
                    TargetId = subRoom,
                    Action = new[]
                    {
                        new GenericAction()
                        {
                            Action = "CloseMergeDialog",
                            Parameters = null
                        }
                    }
                });
        }

        /// <summary>
        /// Reacts only to events targeting this view instance. Activation sets ReAskLoading and
        /// marks the selection active; deactivation only clears the active flag.
        /// </summary>
        public void ActivatedEventHandler(Object EventObject)
        {
            var activated = EventObject as ActivatedEvent;
            if (activated != null && activated.Target == this && activated.Target == this)
            {
                if (activated.Active)
                {
                    ReAskLoading = true;
                    Model.ViewSelectionActived = true;
                }
                else if (activated.Active == false)
                {
                    Model.ViewSelectionActived = false;
                }
            }
        }

        /// <summary>
        /// Puts the phone number in the basic search box and refreshes the history list.
        /// </summary>
        /// <param name="oSearch"></param>
        public void StartSimpleSearchEventHandler(object oSearch)
        {
            // A non-string argument is ignored. The view switches to tree mode and searches on the
            // number. A new MemoSearch recording the number is created only after StartSearch has
            // run.
            var phone = oSearch as string;
            if (phone != null)
            {
                this.ValueBasicSearch.Text = phone;
                ModeTreeView = ModeListView.TreeView;
                StartSearch();
                this.memoSearch = new MemoSearch();
                this.memoSearch.TextToSearch = phone;

            }
        }
    }
}
