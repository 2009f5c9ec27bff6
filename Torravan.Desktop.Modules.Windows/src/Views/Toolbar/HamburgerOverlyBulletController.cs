using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// Adds up the counts the modules give for the overlay bullet of the hamburger button; the
    /// tooltip has one line per module with a count, its format given the count.
    /// </summary>
    internal class HamburgerOverlyBulletController : IHamburgerOverlyBulletController
    {
        private readonly Dictionary<string, Dictionary<string, int>> values = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<string, string> formats = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void InitializeSourceProvider(string ModuleID, string ToolTipFormat)
        {
            values[ModuleID] = new Dictionary<string, int>();
            formats[ModuleID] = ToolTipFormat;
            OnChanged();
        }

        public void ClearSourceProvider(string ModuleID)
        {
            values.Remove(ModuleID);
            formats.Remove(ModuleID);
            OnChanged();
        }

        public void UpdateResource(string ModuleID, string Source, int Value, string ToolTipFormat)
        {
            Dictionary<string, int> sources;
            if (!values.TryGetValue(ModuleID, out sources)) values[ModuleID] = sources = new Dictionary<string, int>();
            sources[Source ?? ""] = Value;
            if (ToolTipFormat != null) formats[ModuleID] = ToolTipFormat;
            OnChanged();
        }

        public int TotalCounter
        {
            get { return values.Values.Sum(sources => sources.Values.Sum()); }
        }

        public string GetTooltip()
        {
            return string.Join("\n", values.Where(module => module.Value.Values.Sum() > 0)
                .Select(module => string.Format(formats.ContainsKey(module.Key) && formats[module.Key] != null ? formats[module.Key] : "{0}", module.Value.Values.Sum())));
        }

        public bool IsVisible
        {
            get { return TotalCounter > 0; }
        }

        private void OnChanged()
        {
            var handler = PropertyChanged;
            if (handler == null) return;
            handler(this, new PropertyChangedEventArgs("TotalCounter"));
            handler(this, new PropertyChangedEventArgs("IsVisible"));
        }
    }
}
