/*
 * Adds default, selected, path and order state to a business attribute value; each raises
 * PropertyChanged only when it changes. Values sort by Order, then by DisplayName. Initialize and
 * Release are empty hooks that subclasses override.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
	internal class DispositionCodeValue : BusinessAttributeValue, IDispositionCodeValue
	{
		#region Members
		private bool isDefault;
		private bool isSelected;
		private int order;
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		private string path = "";
		#endregion

		#region IDispositionCodeValue Members
		public bool IsDefault
		{
			get { return isDefault; }
			set
			{
				if (isDefault != value)
				{
					isDefault = value;
					OnPropertyChanged( "IsDefault" );

				}
			}
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					OnPropertyChanged( "IsSelected" );
				}
			}
		}

		public string Path
		{
			get { return path; }
			set
			{
				if(path != value)
				{
					path = value;
					OnPropertyChanged( "Path" );
				}
			}
		}

		public virtual void Initialize()
		{
		}

		public virtual void Release()
		{
		}
		#endregion

		#region IComparable<IDispositionCodeValue> Members
		public int Order
		{
			get { return order; }
			set { if (order != value) { order = value; OnPropertyChanged( "Order" ); } }
		}

		/// <summary>
		/// A lower Order sorts first; for example, Order 1 against 2 returns a negative number. On
		/// equal orders, a null DisplayName sorts before a non-null one, and two nulls are equal.
		/// Otherwise the formatted DisplayName getters are compared with string.CompareTo.
		/// </summary>
		public int CompareTo(IDispositionCodeValue other)
		{
			if (Order != other.Order)
			{
				return Order.CompareTo( other.Order );
			}
			else if(DisplayName == null)
			{
				return other.DisplayName == null ? 0 : -1;
			}
			else
			{
				return DisplayName.CompareTo( other.DisplayName );
			}
		}
		#endregion
	}
}
