namespace Torravan.Desktop.Infrastructure.ViewManager
{
    /// <summary>
    /// Runs before a view is created; it may replace the context given to the view.
    /// </summary>
    public delegate void ContextEventDelegate(ref object context);

    /// <summary>
    /// Says whether the view is created; it may replace the context given to the view.
    /// </summary>
    public delegate bool ConditionDelegate(ref object context);
}
