using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Torravan.Platform.Logging.Utilities
{
	/// <summary>
	/// DefaultLmsFileLoadPolicy providing a policy for loading LmsFile. 
	/// File with a same name but different version cannot be loaded.
	/// The default policy is to hinder loading same-named file.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
	public sealed class DefaultLmsFileLoadPolicy: ILmsFileLoadPolicy
	{
		/// <summary>
		/// Override the default policy for deciding whether the lms file should be loaded.
		/// <remarks>
		/// Override this to check whether the file is qualified to load. 
		/// The Logging API won't check whether the file to load is already loaded. 
		/// Default action is to forbid loading the same-named file.
		/// </remarks>
		/// </summary>
		/// <param name="loadedHeaders">Collection of headers for LMS files that are already loaded.</param>
		/// <param name="lmsFileHeaderToLoad">Header specified for an LMS file that is a candidate to be loaded.</param>
		/// <returns>Whether the target LMS file should be loaded.</returns>
		public bool LoadFile(ICollection<LmsFileHeader> loadedHeaders, LmsFileHeader lmsFileHeaderToLoad)
		{
			// Refuses the candidate when any loaded header has the same name, ignoring case,
			// whatever the version; "Core" blocks "CORE". An empty collection always allows
			// loading. A null candidate name equals no loaded name, so it is allowed, but a loaded
			// header with a null Name throws here.
			return loadedHeaders.FirstOrDefault(template => template.Name.Equals(lmsFileHeaderToLoad.Name, System.StringComparison.OrdinalIgnoreCase)) == null;
		}

		/// <summary>
		/// Override the default policy for ReplacePreviouslyLoadedTemplate.
		/// This is to work cooperatively with LoadFile by further telling whether to load the Header file if
		/// templateToLoad has a Id in loaded templates.
		/// <remarks>
		/// Override this to change file-replacing policy. 
		/// Set to true to replace previously loaded templates with new ones with same Id.
		/// Default policy is to remain templates with existing Id unchanged.
		/// </remarks>
		/// </summary>
		public bool ReplacePreviouslyLoadedTemplate => false;
	}
}
