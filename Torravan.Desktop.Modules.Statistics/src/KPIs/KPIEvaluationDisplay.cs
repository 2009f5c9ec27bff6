namespace Torravan.Desktop.Modules.Statistics.KPIs
{
    /// <summary>
    /// Defines if KPI evaluation must appear as a number (result) or as a qualifier (text).
    /// </summary>
    public enum KPIEvaluationDisplay
    {
        /// <summary>
        /// Evaluation shows a qualifier text, and Result shows the number; the values 0 and 1 are
        /// fixed.
        /// </summary>
        Evaluation  = 0,
        Result      = 1,
        // With Evaluation display the KPI shows its evaluation as a percentage, and its tooltip
        // carries the result.
        Percentage  = Evaluation,
        ToolTip     = Evaluation
    }
}
