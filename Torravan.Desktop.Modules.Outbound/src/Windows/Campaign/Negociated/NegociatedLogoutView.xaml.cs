using System;
using System.Windows;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure;

using Microsoft.Practices.Composite.Regions;

using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Negociated
{
    /// <summary>
    /// Interaction logic for NegociatedLogoutView.xaml
    /// </summary>
    public partial class NegociatedLogoutView : UserControl, INegociatedLogoutView
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NegociatedLogoutView"/> class.
		/// </summary>
		/// <param name="model">The model.</param>
		public NegociatedLogoutView(INegociatedLogoutViewModel model)
		{
            // The model becomes the DataContext before InitializeComponent, so the XAML bindings
            // resolve against it from the first layout pass.
            this.Model = model;

            InitializeComponent();

            // NaN means Auto, so the view sizes to its content and host rather than to a fixed
            // value.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }

        #endregion

		#region IView Members

		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		/// <value>The context.</value>
		public Object Context { get; set; }

		public IRegionManager RegionManager { get; set; }

		/// <summary>
		/// Creates this instance.
		/// </summary>
		public void Create()
		{
			// Create and Destroy must be called in pairs, because Create subscribes the model to
			// campaign manager changes.
			this.Model.Initialize();
		}

		/// <summary>
		/// Destroys this instance.
		/// </summary>
		public void Destroy()
		{
			this.Model.Release();
		}

		/// <summary>
		/// Gets or sets the model.
		/// </summary>
		/// <value>The model.</value>
		public INegociatedLogoutViewModel Model
		{
			// Returns null if the DataContext is replaced by an object that is not an
			// INegociatedLogoutViewModel.
			get	{ return this.DataContext as INegociatedLogoutViewModel; }
			set	{ this.DataContext = value; }
		}

		#endregion
	}
}
