using System;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// TypeTC is an object wich define a translated string for the class .NET TypeTC
    /// it must respect the name of the class TypeOf.
    /// </summary>
    public class TypeTC :  IComparable
    {
        /// <summary>
        /// Must not be null, because GetHashCode calls it directly. It is also the suffix of the
        /// translation key and the entry looked up in the filter order.
        /// </summary>
        private string name;

        /// <summary>
        /// Need the name of the class
        /// </summary>
        /// <param name="name"></param>
        public TypeTC(string name)
        {
            this.name = name;
        }

        public string ToNameString()
        {
            return name;
        }
        /// <summary>
        /// Override the ToString method to give a valid translated string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Looks up "TeamCommunicator.TeamCommunicatorView." plus the name in the current
            // culture's dictionary, and passes the raw name as the fallback value.
            LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            return dictionary.Translate("TeamCommunicator.TeamCommunicatorView." + name, "Content", name, typeof(string)) as string;
        }
        /// <summary>
        /// Override the Equal method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            TypeTC typeTC = obj as TypeTC;
            if (typeTC == null)
            {
                return false;
            }
            if (this.name == typeTC.name)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Override the GetHashCode method, based on the name
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return name.GetHashCode();
        }
        /// <summary>
        /// Used to compare the order of declaration filter
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // The order comes from the configured filter list. Names absent from it get index -1
            // and so sort ahead of every listed name.
            string[] order = TeamCommunicatorOptions.Default.ListFilterShowing; 
            TypeTC typeTO = obj as TypeTC;
            if (typeTO == null)
            {
                // Anything that is not a TypeTC, null included, makes this object sort first.
                return -1;
            }            
            if(this.name == typeTO.name)
            {
                return 0;
            }
            int indexThis = GetIndex(order, name);
            int indexTO = GetIndex(order, typeTO.name);    
            if(indexThis > indexTO)
            {
                return 1;
            }
            return -1;

        }
        /// <summary>
        /// Returns the position of the first exact, case-sensitive match, or -1.
        /// </summary>
        private static int GetIndex(string[] order, string sName)
        {
            int i = 0;
            foreach (string s in order)
            {
                if (sName == s.ToString())
                {
                    return i;
                }
                i++;
            }
            return -1;
        }
    }
}
