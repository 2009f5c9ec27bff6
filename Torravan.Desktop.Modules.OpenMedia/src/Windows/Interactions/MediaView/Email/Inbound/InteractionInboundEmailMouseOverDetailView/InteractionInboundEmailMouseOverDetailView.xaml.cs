/*
 * Shows an inbound email's body in a hover detail view bound to an IInboundEmailViewModel. Create
 * takes the interaction from the Context dictionary, subscribes to its PropertyChanged, loads the
 * model and renders the body. When the interaction reports IsFullContentLoaded, the view reloads
 * and re-renders on the UI thread. A message with StructuredText is shown as HTML with embedded
 * images. Otherwise, or if that fails, plain text cut to a line limit is shown. Destroy undoes
 * Create by unsubscribing, unloading the model and disposing the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailMouseOverDetailView
{
    public partial class InteractionInboundEmailMouseOverDetailView : IInteractionInboundEmailMouseOverDetailView
    {
        private readonly IUnityContainer container;
        private IGlobalSetting globalSetting;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionInboundEmailMouseOverDetailView"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="container">The container.</param>
        public InteractionInboundEmailMouseOverDetailView(IInboundEmailViewModel viewModel, IUnityContainer container)
        {
            this.container = container;
            this.Model = viewModel;
            this.InitializeComponent();
            globalSetting = container.Resolve<IGlobalSetting>();

            // The editor font size relative to a 12-point base scales the maximum height. For
            // example, a setting of 18 gives a scale of 1.5.
            double scale = Convert.ToDouble(globalSetting.Get("EditorFontSize")) / 12.0;
            this.emailBodyRichTextBox.EditorBox.UseAutoResize = true;
            this.emailBodyRichTextBox.EditorBox.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;

            // The transparent background, fixed minimum width and capped maximum height let the
            // editor grow with its content. UseAutoResize and the hidden scroll bar bound the
            // popup instead of scrolling.
            this.emailBodyRichTextBox.EditorBox.Background = new SolidColorBrush(Colors.Transparent);
            this.emailBodyRichTextBox.MinWidth = 400;
            this.emailBodyRichTextBox.MaxHeight = ConvertSizes(WindowsOptions.Default.InteractionBarDetailToolTipMaxHeight)*scale;
            this.emailBodyRichTextBox.EditorBox.MinWidth = 400;

            // NaN width and height make the WPF element size itself to its content.
            Width = Double.NaN;
            Height = Double.NaN;
        }        

        private RelativeSizeUsingFontSizeRatioOptionConverter converter = new RelativeSizeUsingFontSizeRatioOptionConverter();
        private double ConvertSizes(double originalSize)
        {
            double size = originalSize;
            // Passes the size through the converter with no target type, parameter or culture, and
            // casts the result to double.
            size = (double)(converter.Convert(originalSize, null, null, null));
            return size;
        }

        #region Implementation of IView

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // get interaction  from context
            var parameters = Context as IDictionary<string, object>;
            if (parameters != null)
            {
                // Create expects an interaction from Context or already on the model, because the
                // next line subscribes to it without a null check.
                Model.Interaction = parameters.TryGetValue("Interaction") as IInteractionInboundEmail;
            }
            this.Model.Interaction.PropertyChanged += Interaction_PropertyChanged;
            this.Model.Load();

            UpdateEmailBodyContent();
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Must follow Create on the same interaction, so that the handler added there is the
            // one removed here.
            this.Model.Interaction.PropertyChanged -= Interaction_PropertyChanged;
            this.Model.Unload();
            emailBodyRichTextBox.Dispose();
        }

        #endregion

        #region Implementation of IView<IInboundEmailViewModel>

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public IInboundEmailViewModel Model
        {
            get { return DataContext as IInboundEmailViewModel; }
            set { DataContext = value; }
        }

        #endregion

        /// <summary>
        /// Reloads the model and redraws, so the body reflects content that arrived after the first
        /// render.
        /// </summary>
        public void DisplayInteraction()
        {
            this.Model.Load();
            UpdateEmailBodyContent();
        }

        /// <summary>
        /// Updates the email body content.
        /// </summary>
        public void UpdateEmailBodyContent()
        {
            // The line limit defaults to 100. If the setting can be read, it becomes a third of
            // the tooltip maximum height, for example 300 gives 100.
            int lines = 100;
            try
            {
                // try to get setting
                lines = (int)(WindowsOptions.Default.InteractionBarDetailToolTipMaxHeight  / 3.0);
            }
            catch 
            {
            }

            if (Model.StructuredText != null)
            {
                emailBodyRichTextBox.Format = Torravan.Desktop.Modules.Windows.Views.Common.Editor.EditorType.EditableRichFormat;
                try
                {
                    // Embedded images are registered with the editor before SetHTML, so the HTML
                    // can reference them by key when it is rendered.
                    IDictionary<String, IAttachmentGraphic> embeddedImages = container.Resolve<IAttachmentsInfoHelper>().GetEmbeddedImages(Model.Interaction as IInteractionEmail);
                    if (embeddedImages.Count > 0)
                    {
                        emailBodyRichTextBox.AllowEmbeddedImagesAdding();
                        foreach (String key in embeddedImages.Keys)
                        {
                            emailBodyRichTextBox.AddEmbeddedImageContent(key, embeddedImages[key]);
                        }
                    }
                    emailBodyRichTextBox.SetHTML(Model.StructuredText);
                }
                catch (System.Exception)
                {
                    // Any failure while resolving images or setting HTML falls back to the
                    // plain-text extract. A null MessageText becomes "".
                    emailBodyRichTextBox.SetText(ExtractOfText(Model.MessageText??"", lines));
                }
            }
            else
            {
                emailBodyRichTextBox.Format = Torravan.Desktop.Modules.Windows.Views.Common.Editor.EditorType.Plain;
                emailBodyRichTextBox.SetText(ExtractOfText(Model.MessageText??"", lines));
            }
        }
        private static String ExtractOfText(String text, int numberOfLine)
        {
            var result = text;
            try
            {
                // Counts newline positions from the start and stops when the count reaches the
                // limit or the last newline is reached. The text is cut at the stopping newline
                // only when the limit was reached and a newline remained. For example, "a\nb" with
                // a limit of 100 stops at its only newline with a count of 1, so the whole text is
                // returned.
                int lastIndex = text.IndexOf('\n', 0);
                int count = 0;
                int lastNewlineCharIndex = text.LastIndexOf('\n');
                while (lastIndex != -1)
                {
                    count++;
                    if (lastNewlineCharIndex == lastIndex)
                        break;
                    lastIndex = text.IndexOf('\n', lastIndex + 1);
                    if (count >= numberOfLine)
                        break;
                }
                if (count >= numberOfLine && lastIndex != -1)
                {
                    result = text.Substring(0, lastIndex);

                }
            }
            catch
            {
                // Use all message           
            }
             return result;
        }

        private void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the full-content flag triggers a redraw. Other property changes are ignored.
            if (e.PropertyName == "IsFullContentLoaded")
            {
                if (Application.Current == null)
                {
                    return;
                }
                if (Application.Current.Dispatcher != null &&
                    !Application.Current.Dispatcher.CheckAccess())
                {
                    // Off the UI thread, the same handler is queued on the dispatcher with the
                    // original sender and arguments, and the redraw happens there.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new PropertyChangedEventHandler(this.Interaction_PropertyChanged), sender, new object[] { e });
                    return;
                }
                DisplayInteraction();
            }
        }

    }
}
