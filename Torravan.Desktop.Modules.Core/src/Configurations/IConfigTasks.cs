/*
 * Answers two yes-or-no queries: HasTasks takes no input, and HasMediaTasks checks a list of
 * strings.
 */
namespace Torravan.Desktop.Modules.Core.Configurations
{
	using System.Collections.Generic;
    using Torravan.Desktop.Infrastructure.Configuration;
    using Microsoft.Practices.Unity;
    using Torravan.Desktop.Modules.Core.SDK;

	public interface IConfigTasks
	{
        bool HasMediaTasks(List<string> mediaTasks);
		bool HasTasks();
	}
}
