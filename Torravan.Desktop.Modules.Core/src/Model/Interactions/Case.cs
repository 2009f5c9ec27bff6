using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	/// <summary>
	///  This class represent an Case object in the model that encapsulate the Case 
	///  logic and data. 
	///  This class is in charge of : 
	///  - Holding a Case states
	///  - Holding a Case name
	///  - Holding a Case unique automation identifier for automation
	///  - Holding a list of underlying Interactions
	///  - Holding a list of consultation bundles (which are also Case)
	///  - Holding a Case custom Data.
	/// </summary>
	internal class Case : ICase
	{

		private string caseId;
		private IInteraction mainInteraction;
		private IInteractionsBundle mainInteractionsBundle;
		private readonly IUnityContainer container;

		/// <summary>
		/// Static counter to compute an automation id.
		/// </summary>
		private static int lastCaseId = 0;

		/// <summary>
		///  Store the "creation" critical section synchronization lock.
		/// </summary>
		private static readonly object createCaseIdSyncObject = new object();

		/// <summary>
		/// Create a new instance of Case. 
		/// </summary>
		/// <param name="formattedCase"></param>
		/// <param name="container"></param>
		public Case(IFormattedCase formattedCase, IUnityContainer container)
		{
			this.container = container;
			this.Interactions = new ObservableCollection<IInteraction>();
			this.ConsultationInteractionsBundles = new ObservableCollection<IInteractionsBundle>();
			// The CaseId and MainInteraction setters use FormattedObject without a null check, so
			// a null formattedCase makes them throw. Release does check it.
			this.FormattedObject = formattedCase;
			this.UserData = new ObservableDictionary<string, object>();
			// Every construction consumes a new automation id, even if the case is later
			// discarded.
			this.AutomationId = CreateCaseId();
		}

		/// <summary>
		/// Create a unique automation id.<br/>
		/// This will be used by the presentation automaton to tag graphical objects.
		/// </summary>
		/// <returns></returns>
		protected string CreateCaseId()
		{
			string formattedCaseId = "";

			lock (createCaseIdSyncObject)
			{
				// The counter is shared by all cases and starts at 0. D3 pads to at least three
				// digits: 7 gives "CaseId007" and 1234 gives "CaseId1234". The lock keeps two
				// cases from taking the same number. Past int.MaxValue the counter wraps to
				// negative values.
				formattedCaseId = String.Format( "CaseId{0:D3}", lastCaseId++ );
			}

			return formattedCaseId;
		}

		/// <summary>
		/// Gets the automation identifier of the Case.
		/// </summary>
		public string AutomationId
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is initialized.<br/>
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
		/// </value>
		public bool IsInitialized
		{
			get;
			protected set;
		}

		/// <summary>
		/// Initialize the Case instance.<br/>
		/// </summary>
		public virtual void Initialize()
		{
			// Only sets the flag, so a second call has no further effect.
			if (!IsInitialized)
			{
				IsInitialized = true;
			}
		}

		/// <summary>
		/// This contains properties binded to the case view and pattern ( from configuration : DisplayFormatAnnex ).
		/// </summary>
		public IFormattedObject FormattedObject
		{
			get;
			protected set;
		}

		/// <summary>
		/// Release the current case object.
		/// </summary>
		public virtual void Release()
		{
			// Interactions, bundles and MainInteraction are left untouched. Only the formatted
			// object is released and user data cleared.
			if ( FormattedObject!=null )
			{
				FormattedObject.Release();
			}
			UserData.Clear();
		}

		/// <summary>
		/// Gets or Sets the Case unique identifier.
		/// </summary>
		public string CaseId
		{
			get
			{
				return caseId;
			}
			set
			{
				if (caseId != value)
				{
					// The formatted object's Id follows every CaseId change, so the displayed id
					// stays current.
					caseId = value;
					FormattedObject.Id = CaseId;
					OnPropertyChanged( "CaseId" );
				}
			}
		}

		/// <summary>
		/// Gets External case id.
		/// The internal caseId may be different from the displayed case id, the external one, the one operator should manipulate.
		/// </summary>
		/// <returns></returns>
		public string GetExternalCaseId()
		{
			// The translator is resolved on each call. An id with no mapping comes back unchanged.
			IIdTranslator idTranslator = container.Resolve<IIdTranslator>();
			return idTranslator.TranslateInternalToExternalCaseId( CaseId );
		}

		/// <summary>
		/// Gets or Sets the current MainInteraction owned by the Case.
		/// </summary>
		public IInteraction MainInteraction
		{
			get
			{
				return mainInteraction;
			}
			set
			{
				if (mainInteraction != value)
				{
					// The previous interaction's formatted object is detached before the new one
					// is attached, so only the current main interaction contributes to the case's
					// formatting.
					if (mainInteraction != null)
					{
						FormattedObject.RemoveFormattedObject(mainInteraction.FormattedObject);
					}

					mainInteraction = value;

					if (mainInteraction!=null)
					{
						// The case takes the new interaction's contextual config manager.
						// Assigning null keeps the previous config manager.
						FormattedObject.ConfigManager = mainInteraction.ContextualConfigManager;
						FormattedObject.AddFormattedObject(mainInteraction.FormattedObject);

                        // A failure while creating the disposition code is swallowed after writing
                        // its stack trace to the console. The assignment and the MainInteraction
                        // notification still happen.
                        try 
                        {
						    mainInteraction.CreateDispositionCode();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Exception while creating disposition code for interaction. Exception is " + e.StackTrace);
                        }
					}

					OnPropertyChanged("MainInteraction");
				}
			}
		}

		/// <summary>
		/// Gets the underlying interactions that are part of the case. <br/>
		/// It means not the consultation ones. 
		/// </summary>
		public IList<IInteraction> Interactions
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or Sets the current Main Interaction Bundle owned by the Case.
		/// </summary>
		public IInteractionsBundle MainInteractionsBundle
		{
			get
			{
				return mainInteractionsBundle;
			}
			set
			{
				if (mainInteractionsBundle != value)
				{
					// Only the reference is stored. Unlike MainInteraction, no formatted object is
					// attached or removed.
					mainInteractionsBundle = value;

					OnPropertyChanged("MainInteractionsBundle");
				}
			}
		}

		/// <summary>
		/// Gets the consultation interactions bundles that are part of the case. <br/>
		/// It means not the main ones. 
		/// </summary>
		public IList<IInteractionsBundle> ConsultationInteractionsBundles
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the user custom data
		/// </summary>
		public IDictionary<string, object> UserData
		{
			get; private set;
		}

		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
			}
		}

		#endregion

		#region Overrides

		public override string ToString()
		{
			// Shows the internal CaseId, not the one returned by GetExternalCaseId.
			return String.Format( "Case: {0}", this.CaseId );
		}

		#endregion
	}
}
