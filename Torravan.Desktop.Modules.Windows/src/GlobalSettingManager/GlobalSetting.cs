/*
 * Keeps named values in an in-memory dictionary and raises PropertyChanged, with the setting name
 * as the property name, when Set stores a value.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.GlobalSettingManager
{
    internal class GlobalSetting : IGlobalSetting
    {
        #region Fields

        Dictionary<string, object> Globals = new Dictionary<string, object>();

        #endregion

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods
        /// <summary>
        /// A null name is ignored. The event fires for a new name. For an existing name it fires
        /// when the new value is not the same reference, since == on object compares references, so
        /// two separately boxed equal doubles still raise it.
        /// </summary>
        public void Set(string name, object value)
        {
            bool isChanged = true;
            if (name == null) return;
            if (Globals.ContainsKey(name))
            {
                isChanged = (Globals[name] == value);
                Globals[name] = value;
            }
            else
            {
                Globals.Add(name, value);
                isChanged = false;
            }
            if (!isChanged)
            {
                OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Returns null both for an unknown name and for a stored null. Unlike Set, a null name
        /// reaches ContainsKey, which throws ArgumentNullException.
        /// </summary>
        public object Get(string name)
        {
            if (Globals.ContainsKey(name))
            {
                return Globals[name];
            }
            else return null;
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion


        #region Public Properties

        public int IntValue { get; set; }


        #endregion
    }
}
