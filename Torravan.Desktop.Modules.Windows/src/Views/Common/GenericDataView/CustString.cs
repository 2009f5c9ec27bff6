/*
 * Wraps a string in its own type so that DataTemplateSelectorType can tell text values apart from
 * other values. It converts from string implicitly and back to string explicitly, and defaults to
 * an empty string.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public class CustString
    {
        string MyString = "";

        public CustString()
        {
        }

        public CustString(string str)
        {
            MyString = str;
        }

        /// <summary>
        /// A null string still produces a CustString object, whose ToString then returns null.
        /// </summary>
        public static implicit operator CustString(string x)
        {
            CustString c = new CustString(x);
            return c;
        }

        public override string ToString()
        {
            return MyString;
        }

        public static explicit operator string(CustString x)
        {
            return x.MyString;
        }
    }
}
