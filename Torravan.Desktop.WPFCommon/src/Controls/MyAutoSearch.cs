using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Search box with a watermark hint; its owner disposes it when the page goes away.
    /// </summary>
    public class MyAutoSearch : TextBox, IDisposable
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(MyAutoSearch));

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
