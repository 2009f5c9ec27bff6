/*
 * Property-change event arguments that also carry a parameter string and the ContextWB it
 * concerns, so handlers can tell which workbin context changed.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    public class ParametizedPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public string Parameter { get; private set; }

        public ContextWB Context { get; private set; }

        public ParametizedPropertyChangedEventArgs(string propertyName, string parameter, ContextWB context)
            : base(propertyName)
        {
            Parameter = parameter;
            Context = context;
        }
    }
}
