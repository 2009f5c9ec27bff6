/*
 * Holds three static readonly string identifiers for user controls in an abstract class with no
 * abstract members. The class cannot be instantiated and serves only as a holder. Unlike const
 * values, readonly fields are read at run time, so changing one does not require recompiling the
 * code that uses it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Threading;
using Binding = System.Windows.Data.Binding;

using Image = System.Windows.Controls.Image;
using Panel = System.Windows.Controls.Panel;
using TextBlock = System.Windows.Controls.TextBlock;
using ComboBox = System.Windows.Controls.ComboBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public abstract class ControlContactDirectory
    {
        #region Const ID for User Control
        public static readonly string Value = "Value";
        public static readonly string Operator = "Operator";
        public static readonly string SearchAdvancedToList = "SearchAdvancedToList";
        #endregion

    }
}
