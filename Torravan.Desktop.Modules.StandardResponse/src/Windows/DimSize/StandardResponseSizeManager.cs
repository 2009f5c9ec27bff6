/*
 * Keeps a minimum size for the responses window, built from per-panel minimum sizes. AddMinSize
 * groups MSize objects under a container name and listens to their changes. Each such change, and
 * each Refresh that shows or hides a group, recomputes MinSize from the visible groups and raises
 * "MinSize". Init must run first, because it creates the MinSize and DeltaMainBorder objects that
 * the recalculation reads.
 */
using System.Collections;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.StandardResponse.Windows.DimSize
{
	internal class StandardResponseSizeManager : SizeManager, IStandardResponseSizeManager
	{
		private readonly IUnityContainer container;

		/// <summary>
		/// Initializes a new instance of the <see cref="StandardResponseSizeManager"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		public StandardResponseSizeManager(IUnityContainer container)
			: base(container)
		{
			this.container = container;
		}

		#region FIELD

		private IMSize _MinSize;

		public IMSize MinSize
		{
			get { return _MinSize; }
			// RecalcMinSize changes Width and Height on the existing object instead of assigning a
			// new one, so Refresh and mSize_PropertyChanged raise "MinSize" themselves.
			private set
			{
				_MinSize = value;
				OnPropertyChanged("MinSize");
			}
		}

		#endregion

		#region METHODS

		public void Init(double defaultMinWidth, double defaultMinHeight)
		{
			MinSize = container.Resolve<IMSize>();
			MinSizeHide = container.Resolve<IMSize>();

			// The chained assignments also store the defaults in the inherited fields that
			// RecalcMinSize compares against.
			MinSize.Width = this.defaultMinWidth = defaultMinWidth;
			MinSize.Height = this.defaultMinHeight = defaultMinHeight;

			DeltaMainBorder = container.Resolve<IMSize>();

			DeltaMainBorder.Width = 0;
			DeltaMainBorder.Height = 0;
		}

		/// <summary>
		/// Only the first entry with this name is changed. An unknown name changes no visibility
		/// but still triggers a recalculation.
		/// </summary>
		public void Refresh(string nameContainer, bool visible)
		{
			foreach (DictionaryEntry item in ListResizeContainer)
			{
				if ((item.Key as string) != nameContainer) continue;

				IGestPanelSize item_GPS = (item.Value as IGestPanelSize);

				if (item_GPS == null) break;

				item_GPS.IsVisible = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				break;
			}
			RecalcMinSize();
			OnPropertyChanged("MinSize");
		}

		private void mSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RecalcMinSize();
			OnPropertyChanged("MinSize");
		}

		/// <summary>
		/// The first call for a name creates its group, and later calls add to it. Each call
		/// overwrites the whole group's visibility with the latest value and subscribes the MSize,
		/// so its later changes recompute the minimum.
		/// </summary>
		public void AddMinSize(string nameContainer, MSize mSize, System.Windows.Visibility isVisible)
		{
			IGestPanelSize value;

			if (!ListResizeContainer.ContainsKey(nameContainer))
			{
				value = container.Resolve<IGestPanelSize>();
				ListResizeContainer.Add(nameContainer, value);
				mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);
				value.ListMinSize.Add(mSize);
				value.IsVisible = isVisible;
			}
			else
			{
				value = (ListResizeContainer[nameContainer]) as IGestPanelSize;
				mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);
				value.ListMinSize.Add(mSize);
				value.IsVisible = isVisible;
			}
		}

		/// <summary>
		/// Collapsed groups are skipped. Visible panel heights add up while widths combine through
		/// ToolSize: visible heights 100 and 50 give 150. The border delta is added only when both
		/// totals are non-zero, so an empty layout gets no border.
		/// </summary>
		protected void RecalcMinSize()
		{
			double max_width = 0;
			double sum_height = 0;

			foreach (DictionaryEntry item in ListResizeContainer)
			{
				IGestPanelSize item_GPS = (item.Value as IGestPanelSize);

				if (item_GPS == null) continue;
				if (item_GPS.IsVisible == System.Windows.Visibility.Collapsed) continue;

				double panelWidth = 0;
				double panelHeight = 0;

				CalcPanel(item_GPS, out panelWidth, out panelHeight);

				max_width = ToolSize.GetTheGreatestMinSize(new System.Collections.Generic.List<double>() { max_width, panelWidth });
				sum_height += panelHeight;
			}

			if ((DeltaMainBorder != null) && (max_width != 0) && (sum_height != 0))
			{
				max_width += DeltaMainBorder.Width;
				sum_height += DeltaMainBorder.Height;
			}

			max_width = ToolSize.GetTheGreatestMinLong(defaultMinWidth, max_width);
			sum_height = ToolSize.GetTheGreatestMinLong(defaultMinHeight, sum_height);

			if (MinSize.Width != max_width)
			{
				MinSize.Width = max_width;
			}
			if (MinSize.Height != sum_height)
			{
				MinSize.Height = sum_height;
			}
		}
		#endregion
	}
}
