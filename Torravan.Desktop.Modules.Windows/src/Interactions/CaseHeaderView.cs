using System.Windows.Automation;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Header of a case view; its automation name is the one the case gives it.
    /// </summary>
    public class CaseHeaderView : UserControl, ICaseHeaderView
    {
        public ICaseViewModel Model
        {
            get { return DataContext as ICaseViewModel; }
            set { DataContext = value; }
        }

        public string AutomationName
        {
            get { return AutomationProperties.GetName(this); }
            set { AutomationProperties.SetName(this, value); }
        }

        public object Context { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
        }
    }
}
