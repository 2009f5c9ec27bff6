/*
 * Two plain data holders tag a string with a TranscriptContentType: one holds a pattern to look
 * for, the other holds matched content.
 */
using System;

namespace Torravan.Desktop.WPFCommon.Parse
{
    public class TranscriptContentPattern
    {
        public string Pattern { get; set; }

        public TranscriptContentType Type { get; set; }
    }

    public class TranscriptContent
    {
        public string Value { get; set; }

        public TranscriptContentType Type { get; set; }
    }
}
