/*
 * A resource dictionary that loads its Source only inside a visual designer.
 */
using System;
using System.ComponentModel;
using System.Windows;


namespace Torravan.Desktop.WPFCommon
{
    public class DesignTimeResourceDictionary : ResourceDictionary
    {
        public DesignTimeResourceDictionary()
        {
            
        }

        /// <summary>
        /// Hides the base Source with new, so only assignments made through this type are filtered.
        /// The designer-mode property's default metadata is read because designers set it to true.
        /// </summary>
        public new Uri Source
        {
            get { return base.Source; }
            set
            {
                PropertyMetadata md = DesignerProperties.IsInDesignModeProperty.GetMetadata(
                   typeof(DependencyObject));
                if ((bool)md.DefaultValue)
                {
                    base.Source = value;
                }
            }
        }
    }
}
