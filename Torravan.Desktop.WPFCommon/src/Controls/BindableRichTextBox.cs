/*
 * A RichTextBox whose document can be bound: a Document dependency property forwards each new
 * value to the base RichTextBox.Document, which is not itself a dependency property.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class BindableRichTextBox : RichTextBox
    {
        public BindableRichTextBox() : base()
        {
        }

        /// <summary>
        /// This hides RichTextBox.Document, so code holding the control as a RichTextBox reads the
        /// base property, and changes made there are not copied back here.
        /// </summary>
        public FlowDocument Document
        {
            get
            {
                return (FlowDocument)GetValue(DocumentProperty);
            }

            set
             {
                SetValue(DocumentProperty, value);
            }
        }

        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(FlowDocument),
            typeof(BindableRichTextBox), 
            new FrameworkPropertyMetadata(null, OnDocumentChanged));

        private static void OnDocumentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Casting to RichTextBox makes the assignment reach the base Document rather than this
            // property, so the callback does not call itself again.
            RichTextBox rtb = obj as RichTextBox;
            if (rtb != null)
            {
                rtb.Document = (FlowDocument)args.NewValue;
            }
        }
    }
}
