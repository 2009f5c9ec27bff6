/*
 * Code-behind of a WPF control that shows the detail of a past contact, with its view model
 * serving as DataContext. The expected order is the constructor, then Create, then
 * CreateDetailDocument for each interaction to show, and Destroy last. Create loads the model,
 * watches its attachment collection and sets up a read-only attachment list view in a region;
 * Destroy undoes these steps. The body is rendered as HTML, or as plain text if HTML display
 * fails. The minimum size starts from a base captured at construction and grows when attachments
 * exist or the text is non-empty. Under a high-contrast theme the rich text is recolored on every
 * text change.
 */
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.Regions;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.ViewManager;
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Theming;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Collections.Specialized;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    /// <summary>
    /// Interaction logic for FormerContactDetailContentView.xaml
    /// </summary>
    public partial class FormerContactDetailContentView : UserControl, IFormerContactDetailContentView
    {
        #region Fields

        IThemeManager theManager;
        readonly ILogger log;
        readonly IViewManager viewManager;

        #endregion

        #region Construction

        public FormerContactDetailContentView(IFormerContactDetailContentViewModel viewModel, ILogger log, IViewManager viewManager, IThemeManager theManager)
        {
            Model = viewModel;
            this.theManager = theManager;
            this.viewManager = viewManager;
            this.log = log.CreateChildLogger("FormerContactDetailView");
            this.log.Debug("ContactDetailView()");
            InitializeComponent();

            // Width and Height still hold the values set by the XAML here, so they are captured as
            // the base minimum size before being reset below.
            MinSizeBase = new Size(Width, Height);
            MinSize = new MSize
            {
                Width = Width,
                Height = Height
            };

            // NaN means Auto in WPF, so from here on the control sizes to its container instead of
            // the designed size.
            Width = Double.NaN;
            Height = Double.NaN;
            MinWidth = 50;
        }
        #endregion

        #region IView implementation

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        public void Create()
        {
            Model.Load();
            // Keeps the minimum size in step as attachments are added or removed; Destroy detaches
            // this same handler.
            Model.CollectionAttachmentGraphic.CollectionChanged += CollectionAttachmentGraphic_CollectionChanged;
            TextBoxDetail.Width = this.ActualWidth;

            WidthWaterMark = 50;

            // The region must be filled before GetViewInRegion can find the attachment view; if
            // the found view is not an IAttachmentView the cast gives null and the setup is
            // skipped.
            viewManager.InstantiateViewsInRegion(this, "ControlListAttachmentRegion");
            IAttachmentView myInstantiatedView = viewManager.GetViewInRegion(this, "ControlListAttachmentRegion", "ControlListAttachmentView") as IAttachmentView;
            if (myInstantiatedView != null)
            {
                // Attachments can be dragged out as copies but nothing can be dropped in, and the
                // list cannot be edited.
                myInstantiatedView.AttributDragDrop.AllowDrag = DragDropEffects.Copy;
                myInstantiatedView.AttributDragDrop.AllowDrop = DragDropEffects.None;
                myInstantiatedView.AttributDragDrop.ReadOnly = true;
                myInstantiatedView.AttributDragDrop.TempFolder = Model.TempFolderAttachment;

                // The list view gets the same collection instance, so its items and this control's
                // size logic stay in agreement.
                myInstantiatedView.Model.ListAttachmentGraphic = Model.CollectionAttachmentGraphic;
            }
        }

        /// <summary>
        /// Walks the logical tree recursively, but only TextElement children are recolored and
        /// descended into. A color is replaced only where the element already has a local value, so
        /// inherited colors still come from the document. Hyperlinks always get the foreground so
        /// they stay readable against the forced background.
        /// </summary>
        private void SetColors(Brush background, Brush foreground, DependencyObject element)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                TextElement textElement = child as TextElement;
                if (textElement != null)
                {
                    if (!textElement.ReadLocalValue(TextElement.BackgroundProperty).Equals(DependencyProperty.UnsetValue))
                    {
                        textElement.Background = background;
                    }

                    if (!textElement.ReadLocalValue(TextElement.ForegroundProperty).Equals(DependencyProperty.UnsetValue))
                    {
                        textElement.Foreground = foreground;
                    }
                    else if (textElement is Hyperlink)
                    {
                        textElement.Foreground = foreground;
                    }

                    if (!textElement.ReadLocalValue(Block.BorderBrushProperty).Equals(DependencyProperty.UnsetValue))
                    {
                        textElement.SetValue(Block.BorderBrushProperty, foreground);
                    }

                    SetColors(background, foreground, textElement);
                }
            }
        }

        void CollectionAttachmentGraphic_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateMinSizeView();
        }

        public void Destroy()
        {
            // Reverses Create: region views first, then the handler, then the model, and finally
            // the HTML box is disposed.
            viewManager.RemoveAllViewsInRegion(this, "ControlListAttachmentRegion");
            Model.CollectionAttachmentGraphic.CollectionChanged -= CollectionAttachmentGraphic_CollectionChanged;
            Model.Unload();

            HtmlTextBoxDetail.Dispose();
        }
        #endregion

        #region para
        public bool EmptyDocument
        {
            get { return (bool)GetValue(EmptyDocumentProperty); }
            set
            {
                bool isChanged = false;
                // The old value is compared before setting so the notification and the size update
                // run only on a real change, for example false to true, and not when the same
                // value is set again.
                if ((bool)GetValue(EmptyDocumentProperty) != value)
                {
                    isChanged = true;
                }

                SetValue(EmptyDocumentProperty, value);

                if (isChanged)
                {
                    OnPropertyChanged("EmptyDocument");
                    UpdateMinSizeView();
                }
            }
        }

        /// <summary>
        /// The default is true, so layout starts out assuming no text until TextChanged says
        /// otherwise.
        /// </summary>
        private static DependencyProperty EmptyDocumentProperty = DependencyProperty.Register("EmptyDocument", typeof(bool), typeof(FormerContactDetailContentView), new PropertyMetadata(true));

        public double WidthWaterMark
        {
            get { return (double)GetValue(WidthWaterMarkProperty); }
            set
            {
                SetValue(WidthWaterMarkProperty, value);
                OnPropertyChanged("WidthWaterMark");
            }
        }
        private static DependencyProperty WidthWaterMarkProperty = DependencyProperty.Register("WidthWaterMark", typeof(double), typeof(FormerContactDetailContentView), new UIPropertyMetadata((double)0));


        private void TextBoxDetail_TextChanged(object sender, TextChangedEventArgs e)
        {
            BindableRichTextBox tb = sender as BindableRichTextBox;
            if (tb != null)
            {
                // A document with zero blocks counts as empty; any block, even a blank paragraph,
                // makes it non-empty.
                if (tb.Document.Blocks.Count == 0)
                {
                    EmptyDocument = true;
                }
                else
                {
                    EmptyDocument = false;
                }

                // High contrast forces black and white on the document and on every nested element
                // that carries its own colors.
                if (theManager.CurrentTheme.IsHighContrast)
                {
                    tb.Document.Background = Brushes.Black;
                    tb.Document.Foreground = Brushes.White;
                    SetColors(Brushes.Black, Brushes.White, tb.Document);
                }
            }
        }

        /// <summary>
        /// The model is the DataContext itself, so setting it in the constructor before
        /// InitializeComponent lets XAML bindings resolve against it. The getter returns null if
        /// the DataContext is later replaced by another type.
        /// </summary>
        public IFormerContactDetailContentViewModel Model
        {
            get { return DataContext as IFormerContactDetailContentViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        private void MyContactDetailView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the detail box 2 units narrower than the control; for example a new width of
            // 400 gives 398.
            TextBoxDetail.Width = e.NewSize.Width - 2;
        }

        public void CreateDetailDocument(IIWInteractionContent interactionContent)
        {
            // Context is read as a dictionary: its "CaseView" entry gives the case view, and that
            // view's own context gives the contact. If there is no case view, the model is called
            // with a null contact.
            ICaseView myCaseView = (Context as IDictionary<string, object>).TryGetValue("CaseView") as ICaseView;
            IIWContact contact = null;
            if (myCaseView != null)
            {
                contact = (myCaseView.Context as IDictionary<string, object>).TryGetValue("ContactObject") as IIWContact;
            }
            Model.CreateDetailDocument(interactionContent, contact);
            try
            {
                // In HTML mode the model's HTML is shown; otherwise the HTML box is cleared. If
                // SetHTML throws, the error is logged and the model's plain text is shown instead.
                if (Model.ModeHtml)
                {
                    HtmlTextBoxDetail.SetHTML(Model.TextHtml);
                }
                else
                {
                    HtmlTextBoxDetail.SetHTML("");
                }
            }
            catch (Exception Ex)
            {
                log.ErrorFormat("Error when displaying HTML content of Email : {0}", Ex.Message);
                HtmlTextBoxDetail.SetText(Model.PlainText);
            }
        }

        #region Attachment

        /// <summary>
        /// Opens the border's context menu just below its IconOpenMenu image, so a left click
        /// behaves like the menu icon.
        /// </summary>
        private void BorderAttachment_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border MyBorder = sender as Border;
            if (MyBorder != null)
            {
                var container = FindAncestor<ItemsControl>(MyBorder);
                Image MyImage = MyBorder.FindName("IconOpenMenu") as Image;

                MyBorder.ContextMenu.Placement = PlacementMode.Bottom;
                MyBorder.ContextMenu.PlacementTarget = MyImage;
                MyBorder.ContextMenu.IsOpen = true;
            }
        }
        #endregion

        /// <summary>
        /// Starts from the parent, not the element itself, and climbs the visual tree; it returns
        /// the first ancestor of type T, or null on reaching the root.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject dependencyObject) where T : class
        {
            DependencyObject target = dependencyObject;
            do
            {
                target = VisualTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T));
            return target as T;
        }

        private MSize _MinSize;
        public MSize MinSize
        {
            get { return _MinSize; }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }

        public Size MinSizeBase
        {
            get { return (Size)GetValue(MinSizeBaseProperty); }
            set
            {
                SetValue(MinSizeBaseProperty, value);
                OnPropertyChanged("MinSizeBase");
            }
        }
        private static DependencyProperty MinSizeBaseProperty = DependencyProperty.Register("MinSizeBase", typeof(Size), typeof(FormerContactDetailContentView));

        public Size ActualMinSize
        {
            get { return (Size)GetValue(ActualMinSizeProperty); }
            set
            {
                SetValue(ActualMinSizeProperty, value);
                OnPropertyChanged("ActualMinSize");
            }
        }

        private static DependencyProperty ActualMinSizeProperty = DependencyProperty.Register("ActualMinSize", typeof(Size), typeof(FormerContactDetailContentView));

        /// <summary>
        /// Recomputes the minimum size from MinSizeBase: 50 is added to the height if there are
        /// attachments and another 50 if the document is non-empty. For example, a base of 300x200
        /// with both gives 300x300, and with neither stays 300x200.
        /// </summary>
        private void UpdateMinSizeView()
        {
            Size MySizeMin = ActualMinSize;

            Size MyNewActualSize = new Size(MySizeMin.Width, ActualMinSize.Height);

            Size MySizeNew = MinSizeBase;

            if (Model.CollectionAttachmentGraphic.Count != 0)
            {
                MySizeNew.Height += 50;
            }

            if (EmptyDocument == false)
            {
                MySizeNew.Height += 50;
            }

            // MinSize's fields are written in place, so its setter does not run; the explicit
            // notification below is what tells bindings.
            MinSize.Width = MySizeNew.Width;
            MinSize.Height = MySizeNew.Height;

            OnPropertyChanged("MinSize");
        }


        public event EventHandler AddNew;


        public int SortIndex
        {
            get { return 10; }
        }
    }
}
