using System.ComponentModel;

namespace Torravan.Desktop.Modules.StandardResponse
{
	/// <summary>
	/// A node of the standard responses tree: a category or a response.
	/// </summary>
	public interface ISRLItemViewModel : INotifyPropertyChanged
	{
		string Name { get; set; }

		/// <summary>
		/// "Category" or "Response".
		/// </summary>
		string Type { get; set; }

		float Relevancy { get; set; }

		bool IsExpanded { get; set; }

		bool IsSelected { get; set; }

		bool IsResponse();

		bool IsCategory();

		void ExpandParent();
	}
}
