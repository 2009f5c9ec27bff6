/*
 * Declares spell checking attached to one text control. There is a manual mode, stepped with
 * NextWord, and an automatic mode, each with its own start and stop call. Misspelled words travel
 * as MisspellWordSegment values, found by point, by caret or by a full scan. Every correction call
 * takes such a segment.
 */
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
    public interface ISpellCheckerForControlBase
    {
        void StartManualSpellCheck();
        void StopManualSpellCheck();

        void StartAutoSpellCheck();
        void StopAutoSpellCheck();

        /// <summary>
        /// Declared directly rather than through IDisposable, so a using statement cannot take this
        /// interface type.
        /// </summary>
        void Dispose();
        bool IsChangingText { get; }
        bool IsAutoSpellChecking { get; }

        MisspellWordSegment NextWord();
        MisspellWordSegment GetWordSegment(double x, double y);
        MisspellWordSegment GetWordSegmentAtCaretPosition();
        MisspellWordSegment[] GetMisspellWordSegments();

        void Ignore(MisspellWordSegment misspellWordSegment);
        void IgnoreAll(MisspellWordSegment misspellWordSegment);

        void AddToDictionary(MisspellWordSegment misspellWordSegment);

        void Change(MisspellWordSegment misspellWordSegment, string with);
        void ChangeAll(MisspellWordSegment misspellWordSegment, string with);

        void Clear();

        /// <summary>Reset the last manual detected words.</summary>
        /// <returns>True if control's text has changed else false.</returns>
        bool CheckLastChange();
    }
}
