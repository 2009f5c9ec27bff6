/*
 * Describes one spell-check dictionary: its name, its locale codes and the engine that loads it.
 * ToString shows ToStringFormat's result when one is set, otherwise the capitalized native name of
 * the first locale, and otherwise Name.
 */
using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
	public class AbstractDictionary
    {
		public string Name { get; set; }
		public string[] Locales { get; set; }
		public ISpellCheckerEngine SpellCheckerEngine { get; set; }
		/// <summary>
		/// User defined ToString format.
		/// </summary>
		public Func<string> ToStringFormat { get; set; }
        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
			if (ToStringFormat != null)
			{
				return ToStringFormat();
			}
            try
            {
				if (Locales != null && Locales.Length > 0)
					{
						// For example "fr-FR" gives "français (France)", shown as "Français
						// (France)"; an unknown code throws, and the empty catch falls through to
						// Name.
						var cultureinfo = new CultureInfo(Locales[0], false);
						var result = cultureinfo.NativeName;
						if (result.Length > 0)
						{
							string firstLetter = result[0].ToString();
							firstLetter = firstLetter.ToUpperInvariant();
							result = firstLetter + result.Substring(1);
						}
						return result;
					}
            }
            catch
            { }
            return Name;
        }
    }
}
