/*
 * Turns a comma-separated list of hexadecimal code points into the displayable Symbol string, and
 * uses code point 1F600 as the whole symbol if any part fails to parse or convert.
 */
using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
    public class Emoticon : IEmoticon
    {
        public Emoticon(string name, string code, string descr, string url)
        {
            Name = name;
            Code = code;
            Symbol = "";
            // RemoveEmptyEntries drops blank parts, so "1F600,,1F601" gives two code points, while
            // ",," gives none and leaves Symbol empty; code must not be null, because Split runs
            // outside the try.
            var cods = code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                foreach (string cod in cods)
                {
                    var i = Int32.Parse(cod, NumberStyles.HexNumber);
                    // Code points are appended in order, and ConvertFromUtf32 yields a surrogate
                    // pair above FFFF (1F600 becomes two chars); any failure discards the partial
                    // Symbol for the default.
                    Symbol = Symbol + Char.ConvertFromUtf32(i).ToString();
                }
            }
            catch (Exception)
            {
                //default symbol
               int i = Int32.Parse("1F600", NumberStyles.HexNumber);
                Symbol = Char.ConvertFromUtf32(i).ToString();
            }

            Description = descr;
            URL = url;
        }

        public String Code { get; set; }
        public String Name { get; set; }
        public String Symbol { get; private set; }
        public String Description { get; set; }
        public String URL { get; set; }
    }
}
