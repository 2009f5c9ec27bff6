namespace Torravan.Desktop.Modules.OpenMedia
{
	/// <summary>
	/// WorkbinsAlertSection where the view Workbins will be injected
	/// </summary>
	public abstract class WorkbinsAlertSection
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="WorkbinsAlertSection"/> class from being created.
		/// </summary>
		protected WorkbinsAlertSection()
		{
		}
		/// <summary>
		/// Workbins view identifier
		/// </summary>
		public static readonly string WorkbinsExplorerView = "WorkbinsExplorerView";
        /// <summary>
        /// Workbins view identifier
        /// </summary>
		public static readonly string WorkbinsView = "WorkbinsView";
	}
}
