using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia
{
	/// <summary>
	/// Workbins Command Parameters List
	/// </summary>
	public class WorkbinsCommandParameters
	{
        /// <summary>
        /// The key of the recent index parameter.
        /// </summary>
        public const String RecentIndex = "RecentIndex";
	}
}
