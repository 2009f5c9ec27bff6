/*
 * Shared size and delay constants for the interaction bar views; the partial visibility threshold
 * evaluates to -12.0.
 */
namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    internal static class InteractionBarConst
    {
        public const double MinWidthCaseView = 50.0;

        public const int DelayShowCase = 100;

        public const int DelaysEvaluateButtonShowCase = 150;

        public const double ThresholdPartillyvisible = -1.0 * 12.0;

    }
}
