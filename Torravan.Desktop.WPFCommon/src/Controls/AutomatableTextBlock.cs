/*
 * A TextBlock that reports itself to UI Automation as an image: its private automation peer gives
 * the control type Image and the class name "Image" instead of the usual text values.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class AutomatableTextBlock : TextBlock
    {
        /// <summary>
        /// WPF calls this when automation first asks for this element's peer.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new AutomatableTextBlockAutomationPeer(this);
        }

        private class AutomatableTextBlockAutomationPeer : FrameworkElementAutomationPeer
        {
            public AutomatableTextBlockAutomationPeer(TextBlock owner) : base(owner)
            { }

            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Image;
            }

            protected override string GetClassNameCore()
            {
                return "Image";
            }
        }
    }
}
