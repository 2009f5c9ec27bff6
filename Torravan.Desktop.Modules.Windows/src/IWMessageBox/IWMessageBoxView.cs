/*
 * Converts a MessageBoxIcon bound in the message box view into a string from the current language
 * dictionary. The base class asks Translate for the entry's "Source" value, and the subclass
 * reuses the same icon-to-key mapping but asks for "ResourceKey".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Regions;
using Torravan.Platform.Commons.Collections;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
	#region MESSAGE BOX CONVERTER


	internal class MessageBoxIconSourceConverter : System.Windows.Data.IValueConverter
	{
	    /// <summary>
	    /// Second argument to every Translate call. Only the constructors set it, so each subclass
	    /// chooses which value of the dictionary entry comes back.
	    /// </summary>
	    protected string vid;

        public MessageBoxIconSourceConverter() { vid = "Source"; }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that is not a MessageBoxIcon, including null, gives null instead of an
			// invalid cast.
			if (!(value is MessageBoxIcon)) return null;
            MessageBoxIcon param = (MessageBoxIcon)value;
			switch (param)
			{
				case MessageBoxIcon.Error:
					return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Common.Images.MessageBox.Error", vid);
				case MessageBoxIcon.Information:
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Common.Images.MessageBox.Info", vid);
				case MessageBoxIcon.Question:
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Common.Images.MessageBox.Question", vid);
				case MessageBoxIcon.Warning:
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Common.Images.MessageBox.Warning", vid);
				// None reuses the Info entry, so a box with no icon requested still gets the
				// information entry.
				case MessageBoxIcon.None:
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Common.Images.MessageBox.Info", vid);
				default:
					return null;
			}
		}

		/// <summary>
		/// One-way only: converting back always yields null.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
    }

    class MessageBoxIconResourceKeyConverter : MessageBoxIconSourceConverter
    {
        public MessageBoxIconResourceKeyConverter() { vid = "ResourceKey"; }
    }

	#endregion

}
