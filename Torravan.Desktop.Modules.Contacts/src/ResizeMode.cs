/*
 * Abstract holder of three static readonly strings, each equal to its name. Within this namespace,
 * the class name takes precedence over System.Windows.ResizeMode.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ResizeMode
    {
        protected ResizeMode() { }

        public static readonly string None = "None";
        public static readonly string ResizeWindow = "ResizeWindow";
        public static readonly string ResizePanel = "ResizePanel";
    }
}
