using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Collections;

namespace Torravan.Desktop.Modules.StandardResponse
{
	/// <summary>
	/// A tree node that is either a category or a response. Each setter raises PropertyChanged only
	/// when the value actually changes.
	/// </summary>
	public class SRLItemViewModel : ISRLItemViewModel
	{
		private SortableObservableCollection<ISRLItemViewModel> children = new SortableObservableCollection<ISRLItemViewModel>();
		private string id = "";
		private string name = "";
		private string type = "";
		private string parentCategoryName = "";
		private string parentCategoryId = "";
		private string content = "";
		private bool hasDummyChild = false;
		private bool isExpanded = false;
		private bool isSelected = false;
		private ISRLItemViewModel parent;
		private float relevancy;

		/// <summary>
		/// Gets or sets the children.
		/// </summary>
		public SortableObservableCollection<ISRLItemViewModel> Children {
			get
			{
				// Assigning null is allowed. The next read silently replaces it with an empty
				// collection and raises no notification.
				if (null == children)
				{
					children = new SortableObservableCollection<ISRLItemViewModel>();
				}
				
				return children;
			}
			set
			{
				if (this.children != value)
				{
					this.children = value;
					OnPropertyChanged("Children");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has dummy child.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has dummy child; otherwise, <c>false</c>.
		/// </value>
		public bool HasDummyChild {
			get
			{
				return hasDummyChild;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is expanded.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
		/// </value>
		public bool IsExpanded
		{
			get
			{
				return this.isExpanded;
			}
			set
			{
				if (value != this.isExpanded)
				{
					this.isExpanded = value;
					OnPropertyChanged("IsExpanded");
				}

				// Expand all the way up to the root.
				if (this.isExpanded && this.parent != null)
				{
					this.parent.IsExpanded = true;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is selected.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
		/// </value>
		public bool IsSelected {
			get
			{
				return this.isSelected;
			}
			set
			{
				if (value != this.isSelected)
				{
					this.isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		/// <summary>
		/// Gets or sets the parent.
		/// </summary>
		/// <value>The parent.</value>
		public ISRLItemViewModel Parent {
			get
			{
				return parent;
			}
			set
			{
				if (value != parent)
				{ 
					parent = value;
					OnPropertyChanged("Parent");
				}
			}
		}

		/// <summary>
		/// Gets or sets the SR or Category id.
		/// </summary>
		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				if (value != id)
				{
					id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// Gets or sets the SR or Category name.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (value != name)
				{
					name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the item is a Category or a Response.
		/// </summary>
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				if (value != type)
				{
					type = value;
					OnPropertyChanged("Type");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets parent Category name.
		/// </summary>
		public string ParentCategoryName
		{
			get
			{
				return parentCategoryName;
			}
			set
			{
				if (value != parentCategoryName)
				{
					parentCategoryName = value;
					OnPropertyChanged("ParentCategoryName");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets parent Category id.
		/// </summary>
		public string ParentCategoryId
		{
			get
			{
				return parentCategoryId;
			}
			set
			{
				if (value != parentCategoryId)
				{
					parentCategoryId = value;
					OnPropertyChanged("ParentCategoryId");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the content.
		/// </summary>
		public string Content
		{
			get
			{
				return content;
			}
			set
			{
				if (value != content)
				{
					content = value;
					OnPropertyChanged("Content");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the relevancy.
		/// </summary>
		public float Relevancy
		{
			get
			{
				return relevancy;
			}
			set
			{
				// Float comparison means assigning NaN always counts as a change.
				if (value != relevancy)
				{
					relevancy = value;
					OnPropertyChanged("Relevancy");
				}
			}
		}

		/// <summary>
		/// Type is compared exactly and case-sensitively. Any other Type makes both IsResponse and
		/// IsCategory false.
		/// </summary>
		public bool IsResponse()
		{
			if (type.Equals("Response"))
			{
				return true;
			}
			return false;
		}

		public bool IsCategory()
		{
			if (type.Equals("Category"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Because the IsExpanded setter propagates upward, expanding the parent here also expands
		/// all higher ancestors.
		/// </summary>
		public void ExpandParent()
		{
			if (Parent == null)
			{
				return;
			}

			if (!Parent.IsExpanded)
			{
				Parent.IsExpanded = true;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
