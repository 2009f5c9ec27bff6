/*
 * Turns two sizes into a clock hand length: the shorter size is halved into a radius, and
 * PercentageToSubtract percent of that radius is taken off. It is a one-way multi-binding
 * converter, and ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// 时钟长度转换器
    /// 将窗口长宽与百分比组合在一起来代表长针与短针
    /// </summary>
    public class HandLengthConverter : IMultiValueConverter
    {
        public double PercentageToSubtract { get; set; }

        /// <summary>
        /// values中为宽高和百分比的集合，百分比用来计算长度
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both bound values must be boxed doubles, or these casts throw InvalidCastException.
            double renderSize = (double)values[0];
            double sizeProperty = (double)values[1];
            // 如果窗口不是正方形，以短边为基准
            double radius = (renderSize > sizeProperty ? sizeProperty : renderSize) / 2.0;//原半径，象素
            // For example, sizes 200 and 300 with PercentageToSubtract 20 give radius 100 and
            // length 80.
            double subtract = PercentageToSubtract / 100 * radius;//要删除的数值
            if (radius == 0)
            {
                return 0d;
            }
            else
            {
                return radius - subtract;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
