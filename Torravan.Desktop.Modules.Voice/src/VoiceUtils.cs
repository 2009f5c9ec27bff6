// file: VoIP/PSDK/VoiceModule/Sources/VoiceUtils.cs
using System.Text;
using Torravan.Enterprise.Agent;

namespace Torravan.Desktop.Modules.Voice
{
    internal class VoiceUtils
    {
        /// <summary>
        /// Keeps only the characters of content that also appear in supportedCharacters, in their
        /// original order and with repeats kept; for example, content "a-b1" with supported "ab"
        /// gives "ab".
        /// </summary>
        public static string CleanContent(string content, string supportedCharacters)
        {
            // When the allowed set is null or empty, the method returns that set itself, not
            // content.
            if (string.IsNullOrEmpty(supportedCharacters))
            {
                return supportedCharacters;
            }
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }

            char[] origcontent = content.ToCharArray();
            var cleanningContent = new StringBuilder();
            for (int i = 0; i < content.Length; i++)
            {
                char c = origcontent[i];
                if (supportedCharacters.IndexOf(c) >= 0)
                {
                    cleanningContent.Append(c);
                }
            }
            return cleanningContent.ToString();
        }
    }
}
