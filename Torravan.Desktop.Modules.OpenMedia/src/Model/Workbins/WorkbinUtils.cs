/*
 * Finds a workbin object by script name through the IWorkbinsCollection registered in the Unity
 * container under "WorkbinsCollection", and returns null when the container gives null.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
	public class WorkbinUtils
	{
		public static IWorkbinObject GetIWWorkbinByScriptName(IUnityContainer container, string scriptName)
		{
			IWorkbinsCollection workbinsCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection", new ResolverOverride[0]);
			if (workbinsCollection != null)
			{
				return workbinsCollection.GetIWWorkbinByScriptName(scriptName);
			}
			return null;
		}
	}
}
