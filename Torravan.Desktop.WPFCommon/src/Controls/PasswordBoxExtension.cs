/*
 * Sets a PasswordBox's UI automation name to the label followed by one PasswordChar per typed
 * character. A screen reader can then announce the length without exposing the password. Example:
 * label "Password", three typed characters and PasswordChar '●' give "Password●●●", with no
 * separator. A null box is ignored, and an empty password yields just the label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Windows.Automation;


namespace Torravan.Desktop.WPFCommon.Controls
{
    public static class PasswordBoxExtension
    {
        public static void UpdatePasswordBoxAutomationPropertyName(string label, PasswordBox pwdBox)
        {
            string pwd = "";

            if (pwdBox != null)
            {
                string pwdInput = pwdBox.Password;
                char bullet = pwdBox.PasswordChar;

                StringBuilder stars = new StringBuilder();

                if (!string.IsNullOrEmpty(label))
                {
                    stars.Append(label);
                }

                int pwdLength = 0;
                if (!string.IsNullOrEmpty(pwdInput))
                {
                    pwdLength = pwdInput.Length;
                }

                // Only the password's length is used; its characters never reach the automation
                // name.
                for (int count = 0; count < pwdLength; count++)
                {
                    stars.Append(bullet);
                }

                pwd = stars.ToString();
                pwdBox.SetValue(AutomationProperties.NameProperty, pwd);
            }
        }

    }
}
