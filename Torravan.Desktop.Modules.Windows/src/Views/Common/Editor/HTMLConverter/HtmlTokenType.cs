namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor.HTMLConverter
{
    /* 
    Different HTML token types, identified during lexical analysis
    */
    internal enum HtmlTokenType
    {
        OpeningTagStart,
        ClosingTagStart,
        TagEnd,
        /// <summary>
        /// Ending of a tag that closes itself.
        /// </summary>
        EmptyTagEnd,
        EqualSign,
        Name,
        Atom, /* Any set of symbols, enclosed in quotes */
        Text,
        Comment,
        EOF /* End Of File*/
    }
}
