using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar
{
    /// <summary>
    /// Manage framework parameters
    /// </summary>
    public static class HelperToolbarFramework
    {
        /// <summary>
        /// This is the context key under which the framework can pass a button style by name.
        /// </summary>
        public static readonly string ButtonStyleKey = "ButtonStyle";

        /// <summary>
        /// Manage Style of the button
        /// </summary>
        /// <param name="context"></param>
        /// <param name="buttonStyle"></param>
        /// <returns>return true if the button style is available</returns>
        public static bool SetButtonStyle(this IDictionary<string, object> context, IButtonStyle buttonStyle)
        {
            // Initialisation detection
            if (context == null)
                return false;

            if (buttonStyle == null)
                return false;

            // Filter override parameters specified by framework if available
            if (context.ContainsKey(ButtonStyleKey))
            {
                // A value that is not a string, or a name that is not exactly "Dark" or "Light"
                // (case-sensitive), matches nothing. The method then returns false and leaves
                // buttonStyle unchanged.
                string specifiedButtonStyle = context[ButtonStyleKey] as string;
                if (specifiedButtonStyle == ButtonStyle.Dark.ToString())
                {
                    buttonStyle.ButtonStyle = ButtonStyle.Dark;
                    return true;

                }

                if (specifiedButtonStyle == ButtonStyle.Light.ToString())
                {
                    buttonStyle.ButtonStyle = ButtonStyle.Light;
                    return true;
                }
            }
            return false;
        }
    }
}
