/*
 * Declares one emoticon with a name, code, description and URL that can all be set, while Symbol
 * has only a getter.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
    public interface IEmoticon
    {
        string Name
        {
            get;
            set;
        }

        string Symbol
        {
            get;
        }

        string Code
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        string URL
        {
            get;
            set;
        }
    }
}
