/*
 * Turns a KeyValueCollection into a List of string key/value pairs that a list control can bind
 * to. The nested KeyValuePair class is the read-only item that each entry becomes. Conversion is
 * one-way: ConvertBack returns null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.WPFCommon
{
    [ValueConversion( typeof( bool ), typeof( Visibility ) )]
    public class KeyValueCollectionToCollectionConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A value of another type makes the cast throw. A null value fails at keyvalue.Count.
            var keyvalue = (KeyValueCollection)value;
            var list = new List<KeyValuePair>();
            // Keys and values are paired by position, AllKeys[i] with AllValues[i], and the list
            // keeps the collection's order.
            for ( int i = 0; i < keyvalue.Count; i++ )
            {
                var key = keyvalue.AllKeys[i];
                // Each value becomes text through ToString, so a null value throws here.
                var valueText = keyvalue.AllValues[i].ToString();
                list.Add(new KeyValuePair(key, valueText));
            }

            return list;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }

        /// <summary>
        /// Immutable item holding a key and its value text. The constructor always overwrites the
        /// empty-string defaults, so null arguments stay null.
        /// </summary>
        public class KeyValuePair
        {
            /// <summary>
            /// Attrubute
            /// </summary>
            private string key = "";
            /// <summary>
            /// Attrubute
            /// </summary>
            private string value = "";

            /// <summary>
            /// Key
            /// </summary>
            public string Key 
            { 
                get { return key; }
            }

            /// <summary>
            /// Value
            /// </summary>
            public string Value
            {
                get { return value; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="key"></param>
            /// <param name="value"></param>
            public KeyValuePair( string key, string value )
            {
                this.key = key;
                this.value = value;
            }
        }
    }
}
