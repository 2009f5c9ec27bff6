/*
 * Drives the place-selection login page: it picks the starting place name, tracks whether the
 * loaded place is usable for login, and publishes login alerts as places load and unload. The view
 * model listens to the agent, the place and the localization context, and raises PropertyChanged
 * so the page can bind to its flags. On startup, Init chooses a place name, refreshes media
 * selections and may start a worker thread that builds the nested PlaceAutoCompleteProvider. That
 * provider loads place and place-group names from a local XML cache or the configuration server
 * into an in-memory Lucene index. It then answers prefix searches and maps an exact typed name
 * back onto the place.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Update;
using Torravan.Desktop.Infrastructure.Common;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Configurations;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.QueryParsers;
using Lucene.Net.Analysis;
using System.Xml.Linq;
using Lucene.Net.Index;
using Lucene.Net.Documents;

namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2
{
	/// <summary>
	/// Release must be called after Init to undo the language-context subscription that Init adds;
	/// the place and agent subscriptions made in the constructor are moved by the Place setter but
	/// are not removed by Release.
	/// </summary>
	internal class PagePlaceViewModel : IPagePlaceViewModel, INotifyPropertyChanged
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IAgent agent;
		private IPlace place;
		private readonly IConfigurationService configurationService;
		private IAutoCompleteProvider placeAutoCompletion;
		private string version;
		private CallerChangePlace callerChange;
		private bool isPlaceValid;
		private bool isFreePlace;
		private bool checkingPlaceInProgress;
		private bool accessibleProfile;
		private double fontSizeRatio;
		private string watermarkMyAutoCompleteTextBoxPlace;
		/// <summary>
		/// Only the media-bar version reported by the update manager is kept; the application and
		/// update versions are read and discarded.
		/// </summary>
		public PagePlaceViewModel(IUnityContainer container, ILogger log, IAgent agent, IPlace place,  IConfigurationService configurationService, IUpdateManager updateManager)
		{
			this.container = container;
			this.log = log.CreateChildLogger("PagePlaceViewModel");
			this.log.Debug("PagePlaceViewModel()");
			this.agent = agent;
			this.place = place;
			this.configurationService = configurationService;
			string applicationVersion, updateVersion, mediaBarVersion;
			updateManager.GetApplicationVersions(out applicationVersion, out updateVersion, out mediaBarVersion);
			Version = mediaBarVersion;

			// The backing field is assigned directly, so no change notification is raised while no
			// listener can be attached yet.
			isFreePlace = true;
			AccessibleProfile = false;
			FontSizeRatio = 1;

			// The injected place gets its Loaded and Unloaded handlers here; assigning another
			// place through the Place setter moves both handlers to the new instance.
			agent.PropertyChanged +=new PropertyChangedEventHandler(agent_PropertyChanged);
			place.AutoLoad = true;
			place.Loaded +=new EventHandler(place_Loaded);
			place.Unloaded += new EventHandler(place_Unloaded);

			// Places is a synchronized list because the autocomplete provider fills it from a
			// background thread. Once filled, later providers reuse it instead of querying the
			// server again.
			Places = ArrayList.Synchronized(new ArrayList());
		}

		public string Version
		{
			get { return version; }
			private set
			{
				if(version != value)
				{
					version = value;
					OnPropertyChanged("Version");
				}
			}
		}

		public CallerChangePlace Caller
		{
			get { return callerChange; }
			set
			{
				if(callerChange != value)
				{
					callerChange = value;
					// The notification is raised under the name IsLoginCaller, the read-only
					// property whose value is derived from Caller.
					OnPropertyChanged("IsLoginCaller");
				}
			}
		}

		public bool IsPlaceValid
		{
			get { return isPlaceValid; }
			private set
			{
				if(isPlaceValid != value)
				{
					isPlaceValid = value;
					OnPropertyChanged("IsPlaceValid");
				}
			}
		}

		public bool IsFreePlace
		{
			get { return isFreePlace; }
			set
			{
				if(isFreePlace != value)
				{
					isFreePlace = value;
					OnPropertyChanged("IsFreePlace");
				}
			}
		}

		public bool CheckingPlaceInProgress
		{
			get { return checkingPlaceInProgress; }
			set
			{
				if(checkingPlaceInProgress != value)
				{
					checkingPlaceInProgress = value;
					OnPropertyChanged("CheckingPlaceInProgress");
				}
			}
		}

		public bool AccessibleProfile
		{
			get { return accessibleProfile; }
			set
			{
				if(accessibleProfile != value)
				{
					accessibleProfile = value;
					OnPropertyChanged("AccessibleProfile");
				}
			}
		}

		public double FontSizeRatio
		{
			get { return fontSizeRatio; }
			private set
			{
				if(fontSizeRatio != value)
				{
					fontSizeRatio = value;
					OnPropertyChanged("FontSizeRatio");
				}
			}
		}

		/// <summary>
		/// True when the user may edit the place field. It is always editable when the prompt
		/// option is on, when the agent has no place, or when that place's type is Unknown. A
		/// place-group assignment stays editable only if group selection is configured and the
		/// available groups contain $All$, list more than one group, or omit the agent's group.
		/// Example: available groups ["Sales"] with the agent on group Sales returns false, so the
		/// field is locked.
		/// </summary>
		public bool IsEnabledPlace
		{
			get
			{
				if (WindowsOptions.Default.PromptPlace || agent.Place == null)
				{
					return true;
				}
				else
				{
					if(agent.Place != null)
					{
						if (agent.Place.TypePlace == TypePlace.Unknown)
						{
							return true;
						}
						else if (agent.Place.TypePlace == TypePlace.PlaceGroup &&
							CoreOptions.Default.PlaceLocationSelectionType.Contains("PlaceGroup"))
						{
							if (CoreOptions.Default.LoginAvailblePlaceGroups().Contains("$All$"))
							{
								return true;
							}
							else if (CoreOptions.Default.LoginAvailblePlaceGroups().Count() > 1)
							{
								return true;
							}
							else if (!CoreOptions.Default.LoginAvailblePlaceGroups().Contains(agent.Place.PlaceName))
							{
								return true;
							}
						}
					}
				}
				// Any assigned place that is neither Unknown nor a qualifying place group falls
				// through to here, so the field is locked.
				return false;
			}
		}

		public IPlace Place
		{
			get { return place; }
			set
			{
				// The reference comparison keeps a reassignment of the same instance from
				// unsubscribing and resubscribing the handlers.
				if (!ReferenceEquals(place, value))
				{
					if (place != null)
					{
						place.Loaded -= new EventHandler(place_Loaded);
						place.Unloaded -= new EventHandler(place_Unloaded);
					}

					place = value;

					if (place != null)
					{
						place.Loaded += new EventHandler(place_Loaded);
						place.Unloaded += new EventHandler(place_Unloaded);
					}
				}
			}
		}

		public string WatermarkMyAutoCompleteTextBoxPlace
		{
			get { return watermarkMyAutoCompleteTextBoxPlace; }
			private set
			{
				if (watermarkMyAutoCompleteTextBoxPlace != value)
				{
					watermarkMyAutoCompleteTextBoxPlace = value;
					OnPropertyChanged("WatermarkMyAutoCompleteTextBoxPlace");
				}
			}
		}

		/// <summary>
		/// Call order matters here. The label and language subscription come first, then the place
		/// name is chosen, then the configured default place is applied as a fallback, then media
		/// and autocomplete are prepared, and the accessibility settings are applied last, also for
		/// placeless environments.
		/// </summary>
		public void Init()
		{
			UdpateLabel();
			Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);

			// Set only when a place name was chosen but assigning it threw, so the configured
			// default place can replace a name that failed to load.
			bool getPlaceOnFailed = false;

			try
			{
				// The agent's current place takes priority; the most recently used place is read
				// only when the agent has none and the keep-recent option is on.
				if(agent.Place != null)
				{
					Place.PlaceName = agent.Place.PlaceName;
				}
				else
					if(WindowsOptions.Default.LoginKeepRecentPlace)
				{
					Place.PlaceName = WindowsOptions.Default.DiscoverRecentPlace();
				}
			}
			catch (Exception exception)
			{
				// An empty name means nothing was chosen, so only a missing-place error is logged
				// and the fallback below is used through the empty-name test instead of the flag.
				if (string.IsNullOrEmpty(Place.PlaceName))
				{
					log.ErrorFormat("No Place defined for the agent UserName='{0}'", agent.UserName);
				}
				else
				{
					getPlaceOnFailed = true;
					log.ErrorFormat("Cannot get the place '{0}' from the config for the agent UserName='{1}'\r\n{2}", Place.PlaceName, agent.UserName, exception.ToString());
				}
			}

			// The configuration lookup, media refresh and autocomplete setup all apply only to
			// places that are not marked for a placeless environment.
			if(!Place.IsPlaceForPlaceLessEnvironment)
			{
				CfgPlace cfgPlace = null;
				// A null or zero DBID means the agent has no default place in configuration, so no
				// retrieval is attempted. A failed retrieval is only logged and leaves cfgPlace
				// null.
				if(agent.ConfPerson.AgentInfo.GetPlaceDBID() != null && agent.ConfPerson.AgentInfo.GetPlaceDBID() != 0)
				{
					try
					{
						cfgPlace = configurationService.RetrieveObject<CfgPlace>(new CfgPlaceQuery
						{
							Dbid = agent.ConfPerson.AgentInfo.GetPlaceDBID().Value
						});
					}
					catch (Exception e)
					{
						log.Error("RetrieveObject CfgPlace DBID:" + agent.ConfPerson.AgentInfo.GetPlaceDBID() + ", Exception", e);
					}
					
				}

				if (cfgPlace != null)
				{
					// The default place overrides the current name only when no name exists or
					// loading it failed.
					if (string.IsNullOrEmpty(Place.PlaceName) || getPlaceOnFailed)
					{
						bool setPlaceFromCfgPlace = true;
						// This and the following test keep the current name when its type is the
						// only kind the selection setting allows. For example, with a PlaceGroup
						// type and a setting that allows only place groups, the name is not
						// overwritten.
						if (Place.TypePlace == TypePlace.PlaceGroup && 
							CoreOptions.Default.PlaceLocationSelectionType.Contains("PlaceGroup") && 
							!CoreOptions.Default.PlaceLocationSelectionType.Contains("Place") )
						{
							setPlaceFromCfgPlace = false;
						}
						if (Place.TypePlace == TypePlace.Place && 
							!CoreOptions.Default.PlaceLocationSelectionType.Contains("PlaceGroup") && 
							CoreOptions.Default.PlaceLocationSelectionType.Contains("Place"))
						{
							setPlaceFromCfgPlace = false;
						}

						if (setPlaceFromCfgPlace)
						{
							try
							{
								Place.PlaceName = cfgPlace.Name;
							}
							catch (Exception exception)
							{
								log.ErrorFormat("Cannot get the default place {0} for the agent UserName='{1}'\r\n{2}", Place.PlaceName, agent.UserName, exception.ToString());
							}
						}
					}
				}

				// When the page is not part of login, the selections of the agent's live place are
				// copied onto the loaded place. During login there is nothing to copy yet.
				if (!IsLoginCaller && Place != null && Place.IsLoaded)
				{
					RefreshLogOnMediaInformation(place);
				}

				// The provider is built on its own thread, and its constructor posts the real
				// loading back through the dispatcher, so Init returns without waiting for any
				// server data.
				if (IsEnabledPlace)
				{
					Thread threadPlaceAutoCompletion = new Thread(new ThreadStart(this.InitPlaceAutoCompleteProvider));
					threadPlaceAutoCompletion.Start();
				}
			}
			// These two settings are applied last so they take effect on every path, including
			// placeless environments.
			AccessibleProfile = WindowsOptions.Default.AccessibilityVisualImpairmentProfile;
			FontSizeRatio = WindowsOptions.Default.GUIFontSizeRatio;
		}

		public void Release()
		{
			// Removing a new delegate built from the same method and target detaches the handler
			// that Init attached.
			Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
		}

		public DelegateCommand<object> ChangePlaceCommand { get; set; }

		public DelegateCommand<object> CancelPlaceCommand { get; set; }

		public DelegateCommand<object> ChangeLoginAccount { get; set; }

		/// <summary>
		/// The setter is reached from the worker thread started in Init, so the PlaceAutoCompletion
		/// notification is raised on that thread.
		/// </summary>
		public IAutoCompleteProvider PlaceAutoCompletion
		{
			get { return placeAutoCompletion; }
			private set
			{
				if (!ReferenceEquals(placeAutoCompletion, value))
				{
					placeAutoCompletion = value;
					OnPropertyChanged("PlaceAutoCompletion");
				}
			}
		}

		/// <summary>
		/// True only when Caller equals CallerChangePlace.Login.
		/// </summary>
		public bool IsLoginCaller
		{
			get
			{
				if(CallerChangePlace.Login.Equals(Caller))
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Changing account is offered only on the login page and only when the configuration
		/// service has no service principal name.
		/// </summary>
		public bool IsItPossibleToChangeAccount
		{
			get
			{
				if(String.IsNullOrEmpty(configurationService.ServicePrincipalName))
				{
					if(CallerChangePlace.Login.Equals(Caller))
						return true;
					else
						return false;
				}
				else
					return false;
			}
		}

		public ICollection<CfgPlace> CfgPlaces
		{
			get
			{
				return null;
			}
			set { }
		}

		public ArrayList Places { get; set; }

		#region Private
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Returns the first entry of the list for which media.Equals is true, or null when none
		/// matches or the list is empty.
		/// </summary>
		private IMedia GetMedia(IMedia media, ObservableCollection<IMedia> list)
		{
			foreach (IMedia m in list)
			{
				if (media.Equals(m))
				{
					return m;
				}
			}
			return null;
		}

		public bool IsLoaded
		{
			get;
			private set;
		}

		/// <summary>
		/// Copies IsSelected from each media of the agent's current place onto the matching media
		/// of the given place. Prompt-information media also go through the IMediaExtension
		/// registered under the media's type name, which refines the target from the source. A
		/// failed resolution is swallowed, so only the selection is copied. Media that are neither
		/// prompt-information nor selectable, and media with no match, are left alone.
		/// </summary>
		private void RefreshLogOnMediaInformation(IPlace place)
		{
			if (agent.Place != null)
			{
				foreach (IMedia msm in agent.Place.ListOfMedia)
				{
					if (msm.IsPromptInformation)
					{
						IMedia me = GetMedia(msm, place.ListOfPossibleMedia);
						IMediaExtension mme = null;
						try
						{
							mme = container.Resolve<IMediaExtension>(msm.Type);
						}
						catch { }

						if (me != null)
						{
							me.IsSelected = msm.IsSelected;
							if (mme != null)
							{
								mme.RefineMedia(me, msm);
							}
						}
					}
					else if (msm.IsSelectable)
					{
						IMedia me = GetMedia(msm, place.ListOfPossibleMedia);
						if (me != null)
						{
							me.IsSelected = msm.IsSelected;
						}
					}
				}
			}
		}

		/// <summary>
		/// Validity is decided by the first media that is both available and selected; its SIP
		/// cluster number alone sets IsPlaceValid. Without such media, the place is valid when
		/// login without a channel is enabled or any management task of a registered
		/// media-management extension is enabled. Every media gets a change handler so that later
		/// selection changes revalidate through CheckIsValidPlace.
		/// </summary>
		private void place_Loaded(object sender, EventArgs e)
		{
			log.Debug("Place_Loaded()");

			if (place != null)
			{
				// Alerts are refreshed before validation so the login area shows the new place's
				// warnings even when a later step returns early.
				SetAlertMessageOnChangePlace();

				if (!IsLoginCaller)
				{
					RefreshLogOnMediaInformation(place);
				}

				// The handlers are attached to all media before the validity loop below, because
				// that loop returns on the first available and selected media.
				if (place.ListOfPossibleMedia.Count > 0)
				{
					foreach (IMedia media in place.ListOfPossibleMedia)
					{
						media.PropertyChanged += new PropertyChangedEventHandler(media_PropertyChanged);
					}
					foreach (IMedia media in place.ListOfPossibleMedia)
					{
						if(media.IsAvailbleMedia && media.IsSelected)
						{
							if(!IsValidSIPClusterPhoneNumber(media))
							{
								IsPlaceValid = false;
								return;
							}

							IsPlaceValid = true;
							return;
						}
					}
				}


				if (CoreOptions.Default.LoginEnableLoginWithoutChannel)
				{
					IsPlaceValid = true;
					return;
				}

				var mediaManagementExtensions = container.ResolveAll<IMediaManagementExtension>();
				if (mediaManagementExtensions != null)
				{
					foreach (var mediaManagementExtension in mediaManagementExtensions)
					{
						var tasks = mediaManagementExtension.ManagementTask();
						if (tasks != null)
						{
							foreach (var t in tasks)
							{
								if (WindowsOptions.Default.Task[t])
								{
									IsPlaceValid = true;
									return;
								}
							}
						}
					}
				}
			}

			// Reached only when no rule above made the place valid. Unlike CheckIsValidPlace, this
			// path leaves IsPlaceValid unchanged and raises a change for Place instead.
			OnPropertyChanged("Place");
		}

		/// <summary>
		/// Returns false only when LoginInformation holds the SIPClusterPhoneNumber key with a
		/// null, empty or non-string value. A missing key or missing dictionary counts as valid, so
		/// media without SIP clustering pass.
		/// </summary>
		private bool IsValidSIPClusterPhoneNumber(IMedia media)
		{
			if(media.LoginInformation != null && media.LoginInformation.ContainsKey("SIPClusterPhoneNumber"))
			{
				string sipClusterPhoneNumber = media.LoginInformation["SIPClusterPhoneNumber"] as string;
				if (string.IsNullOrEmpty(sipClusterPhoneNumber))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Applies the same rules as place_Loaded, but any case that no rule accepts, including a
		/// null place, ends with IsPlaceValid set to false.
		/// </summary>
		private void CheckIsValidPlace()
		{
			if (place != null)
			{
				if (place.ListOfPossibleMedia.Count > 0)
				{
					foreach (IMedia media in place.ListOfPossibleMedia)
					{
						if (media.IsAvailbleMedia && media.IsSelected)
						{
							if(!IsValidSIPClusterPhoneNumber(media))
							{
								IsPlaceValid = false;
								return;
							}

							IsPlaceValid = true;
							return;
						}
					}
				}


				if (CoreOptions.Default.LoginEnableLoginWithoutChannel)
				{
					IsPlaceValid = true;
					return;
				}

				var mediaManagementExtensions = container.ResolveAll<IMediaManagementExtension>();
				if (mediaManagementExtensions != null)
				{
					foreach (var mediaManagementExtension in mediaManagementExtensions)
					{
						var tasks = mediaManagementExtension.ManagementTask();
						if (tasks != null)
						{
							foreach (var t in tasks)
							{
								if (WindowsOptions.Default.Task[t])
								{
									IsPlaceValid = true;
									return;
								}
							}
						}
					}
				}
			}

			IsPlaceValid = false;
		}

		/// <summary>
		/// Only a selection change or a SIP cluster number change can alter validity, so other
		/// media properties are ignored.
		/// </summary>
		private void media_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ("IsSelected" == e.PropertyName)
			{
				CheckIsValidPlace();
				return;
			}

			if ("SIPClusterPhoneNumber" == e.PropertyName)
			{
				CheckIsValidPlace();
				return;
			}
		}

		/// <summary>
		/// Clears the login alert section first, so repeated loads do not stack warnings. For the
		/// login caller it adds a logged-in-as notice with the formatted agent name. It warns about
		/// each voice media whose LoginInformation has no LoginId or an empty one. When the place
		/// has no possible media but at least one media extension has an enabled task, it warns
		/// that no channel is available.
		/// </summary>
		protected void SetAlertMessageOnChangePlace()
		{
			container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);

			if (CallerChangePlace.Login.Equals(Caller))
			{
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertInformation(AlertSection.Login)
					{
						Id = "Windows.Common.Label.LoggedInAs",
						Target = "Text",
						Parameters = new object[] { agent.FormattedAgent.FormattedString },
					});
			}
			foreach (IMedia media in Place.ListOfPossibleMedia)
			{
				if (media.Type == "MediaVoice")
				{
					string deviceno = null;
					if (media.LoginInformation.ContainsKey("LoginId"))
						deviceno = media.LoginInformation["LoginId"] as string;

					if (String.IsNullOrEmpty(deviceno))
					{
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
							new AlertWarning(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.NoAgentLogin",
								Target = "Text",
								Parameters = new object[] { media.Name },
							});
					}
				}
			}

			if (place.ListOfPossibleMedia.Count == 0)
			{
				bool haveAMedia = false;
				// The search stops at the first enabled task of any extension, since one is enough
				// to publish the warning.
				foreach (var mediaExtension in agent.MediaExtensions)
				{
					var tasks = mediaExtension.MediaTask();
					if (tasks != null)
					{
						foreach (var t in tasks)
						{
							if (WindowsOptions.Default.Task[t])
							{
								haveAMedia = true;
								break;
							}
						}
					}

					if (haveAMedia)
						break;
				}

				if (haveAMedia)
				{
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertWarning(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.NoAvailableChannelOnPlace",
							Target = "Text",
						});
				}
			}
		}

		/// <summary>
		/// IsEnabledPlace reads agent.Place, so a change to the agent's place is forwarded as a
		/// change to IsEnabledPlace.
		/// </summary>
		private void agent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ("Place".Equals(e.PropertyName))
			{
				OnPropertyChanged("IsEnabledPlace");
			}
		}

		/// <summary>
		/// Returns true when at least one media is selectable; an empty collection returns false.
		/// </summary>
		protected bool IsLessOneSelectableMedia(ObservableCollection<IMedia> medias)
		{
			if (medias.Count == 0)
			{
				return false;
			}

			foreach (var media in medias)
			{
				if (media.IsSelectable)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Detaches the media handlers added in place_Loaded, marks the place as free and invalid,
		/// and restores the login alert section to just the logged-in-as notice for the login
		/// caller.
		/// </summary>
		private void place_Unloaded(object sender, EventArgs e)
		{
			if(place != null && place.ListOfPossibleMedia.Count > 0)
			{
				foreach (IMedia media in place.ListOfPossibleMedia)
				{
					media.PropertyChanged -= new PropertyChangedEventHandler(media_PropertyChanged);
				}
			}
			IsFreePlace = true;
			IsPlaceValid = false;
			container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);

			if (CallerChangePlace.Login.Equals(Caller))
			{
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertInformation(AlertSection.Login)
					{
						Id = "Windows.Common.Label.LoggedInAs",
						Target = "Text",
						Parameters = new object[] { agent.FormattedAgent.FormattedString },
					});
			}
		}

		/// <summary>
		/// Runs on the thread started in Init; the provider's constructor starts the index load.
		/// </summary>
		protected void InitPlaceAutoCompleteProvider()
		{
			PlaceAutoCompletion = new PlaceAutoCompleteProvider(this, log);
		}

		/// <summary>
		/// Only a culture or dictionary change affects the translated watermark. Any failure while
		/// updating it is logged instead of propagating into the localization context.
		/// </summary>
		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
				{
					UdpateLabel();
				}
			}
			catch (Exception exc)
			{
				log.Error("Instance_PropertyChanged PagePlaceViewModel, Exception", exc);
			}
		}

		/// <summary>
		/// Looks up the localized watermark text for the place box in the dictionary of the current
		/// culture and stores it as a string.
		/// </summary>
		private void UdpateLabel()
		{
			WatermarkMyAutoCompleteTextBoxPlace = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture).Translate("Windows.ChannelInformationView.LabelPlace", "Content", "Place", typeof(string)) as string;
		}
		#endregion

		/// <summary>
		/// Name and kind of one searchable entry; instances are collected during loading and later
		/// stored in the shared Places list.
		/// </summary>
		private class SearchPlace
		{
			public TypePlace Type { get; set; }
			public string Name { get; set; }
		}

		/// <summary>
		/// Each entry has two parts: a document in an in-memory Lucene index, searched by prefix,
		/// and an entry in a plain name list used for exact matches. The index searcher is swapped
		/// in under a lock on the directory, and completion requests take the same lock. Until
		/// loading ends, requests return no suggestions.
		/// </summary>
		class PlaceAutoCompleteProvider : IAutoCompleteProvider
		{

			PagePlaceViewModel pagePlaceViewModel;
			// Logging Object
			ILogger log;

			/// <summary>
			/// Static, so once any search with the numeric sort fails, every later search in the
			/// process sorts by PlaceName with the invariant culture instead.
			/// </summary>
			static bool execptionSearchSort = false;

			// lucen.net
			private ArrayList placeByName = ArrayList.Synchronized(new ArrayList());
			/// <summary>
			/// Exact-match lists for group and place names. RequestCompletion checks placeByName
			/// first, so a name in both lists is treated as a place.
			/// </summary>
			private ArrayList placeGroupByName = ArrayList.Synchronized(new ArrayList());
			private ArrayList searchablePlace = ArrayList.Synchronized(new ArrayList());
			/// <summary>
			/// Everything is indexed in memory; nothing is written to disk except the XML name
			/// caches.
			/// </summary>
			private Lucene.Net.Store.Directory directory = new RAMDirectory();
			private Analyzer indexAnalyzer = new LuceneIndexAnalyzer();
			private Analyzer searchAnalyzer = new LuceneSearchAnalyzer();

			public PlaceAutoCompleteProvider(PagePlaceViewModel pagePlaceViewModel, ILogger log)
			{
				this.log = log.CreateChildLogger("PlaceAutoCompleteProvider");
				this.pagePlaceViewModel = pagePlaceViewModel;
				this.LoadAllElements();
			}

			/// <summary>
			/// When called off the UI thread, it reposts itself to the dispatcher at ContextIdle
			/// priority, so loading starts only after the UI settles. On the UI thread it starts a
			/// lowest-priority background thread, which does not keep the process alive.
			/// </summary>
			void LoadAllElements()
			{
				if (!Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(LoadAllElements));
					return;
				}

				Thread threadLoadAllElements = new Thread(new ThreadStart(LoadAllElementsAction))
				{
					IsBackground = true,
					Priority = ThreadPriority.Lowest
				};
				threadLoadAllElements.Start();
			}

			/// <summary>
			/// Reset marks the group load as pending, and Set releases ReadPlaces. It is set right
			/// away when group selection is not configured. With an explicit group list, the names
			/// are indexed directly. With $All$, names come from a fresh local cache or from the
			/// configuration server, filtered by the working tenant. If an exception is caught here
			/// after the reset, the event stays reset and ReadPlaces waits until its timeout.
			/// </summary>
			private void GetPlaceGroups(ManualResetEventSlim manualResetEvent, IndexWriter indexWriter)
			{
				try
				{
					manualResetEvent.Reset();
					if (!CoreOptions.Default.PlaceLocationSelectionType.Contains("PlaceGroup"))
					{
						manualResetEvent.Set();
						return;
					}

					log.Info("Retrieve Config Server Place Groups Begin ");
					if (log.IsDebugEnabled)
					{
						log.Debug("RequestReadObjects CfgPlaceGroup");
					}

					string[] availableGroups = CoreOptions.Default.LoginAvailblePlaceGroups();
					if (availableGroups == null) manualResetEvent.Set();

					List<string> listPlaceGroups = new List<string>(availableGroups);
					// The cache file lives at UserData\DBID<person DBID>\PlaceGroupList.dat under
					// the application data root, so each person gets a separate cache.
					if (listPlaceGroups.Contains("$All$"))
					{
						FileInfo rootFolder = new FileInfo(pagePlaceViewModel.container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
						string folderName = rootFolder.FullName + "\\UserData\\DBID" + pagePlaceViewModel.agent.ConfPerson.DBID;
						string cacheName = folderName + "\\PlaceGroupList.dat";
						int maxLocalCacheAge = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;
						Torravan.Platform.Commons.Collections.KeyValueCollection filters = new Torravan.Platform.Commons.Collections.KeyValueCollection();
						filters["tenant_dbid"] = pagePlaceViewModel.configurationService.WorkingTenant;
						if (maxLocalCacheAge > 0 && File.Exists(cacheName))
						{
							// The cache is fresh while its write time plus the timeout in hours is
							// not earlier than now. Example: a 24-hour timeout and a file written
							// at 10:00 yesterday stays valid until 10:00 today. A timeout of zero
							// or less disables both reading and writing the cache.
							if (File.GetLastWriteTime(cacheName).AddHours(maxLocalCacheAge) >= DateTime.Now)
							{
								ArrayList placeGroupByNameCache = null;
								try
								{
									XmlSerializer serializer = new XmlSerializer(typeof(string[]));
									using (Stream s = new FileStream(cacheName, FileMode.Open, FileAccess.Read, FileShare.None))
									{
										string[] cachedNames = serializer.Deserialize(XmlReader.Create(s)) as string[];
										if (cachedNames != null)
											placeGroupByNameCache = new ArrayList(cachedNames);
									}
								}
								catch (Exception e)
								{
									log.Error("Read local cache: Exception", e);
								}


								// A cache that could not be read or deserialized leaves this null,
								// and the method still returns without asking the server.
								if (placeGroupByNameCache != null)
								{
									foreach (string pgname in placeGroupByNameCache)
									{
										if (!String.IsNullOrEmpty(pgname))
										{
											Document doc = new Document();
											doc.Add(new Field("PlaceName", pgname, Field.Store.YES, Field.Index.ANALYZED));
											doc.Add(new Field("Type", "PlaceGroup", Field.Store.YES, Field.Index.NOT_ANALYZED));

											searchablePlace.Add(new SearchPlace { Name = pgname, Type = TypePlace.PlaceGroup });

											placeGroupByName.Add(pgname);
											indexWriter.AddDocument(doc);
										}
									}
								}

								manualResetEvent.Set();
								return;
							}
						}

						// Called once for each batch the server pushes. Each batch adds its named
						// groups to the index and the lists, and the batch flagged IsFinished sets
						// the event and then rewrites the cache from the names collected so far.
						Action<IEventConfReadObjects> handlerRequestPushObjects = null;
						handlerRequestPushObjects = new Action<IEventConfReadObjects>(
							(eventCom) =>
							{
								if (eventCom.Elements != null)
								{
									log.Info("New Set Config Server PlaceGroups Begin ");
									foreach (XElement dataCom in eventCom.Elements)
									{
										XElement childCom = HelperConfReadObjects.GetChild(dataCom, "CfgGroup");
										string pgName = HelperConfReadObjects.GetProperty(childCom, "name");

										if (!String.IsNullOrEmpty(pgName))
										{
											Document doc = new Document();
											doc.Add(new Field("PlaceName", pgName, Field.Store.YES, Field.Index.ANALYZED));
											doc.Add(new Field("Type", "PlaceGroup", Field.Store.YES, Field.Index.NOT_ANALYZED));

											searchablePlace.Add(new SearchPlace { Name = pgName, Type = TypePlace.PlaceGroup });

											placeGroupByName.Add(pgName);
											indexWriter.AddDocument(doc);
										}
									}
									log.Info("New Set Config Server PlaceGroups End ");
								}
								// The event is set before the cache is written, so ReadPlaces may
								// continue while the file is still being saved.
								if (eventCom.IsFinished)
								{
									log.Info("All Sets Config Server PlaceGroups Done");
									manualResetEvent.Set();

									if (maxLocalCacheAge > 0)
									{
										try
										{
											XmlSerializer serializer = new XmlSerializer(typeof(string[]));

											if (!System.IO.Directory.Exists(folderName))
											{
												System.IO.Directory.CreateDirectory(folderName);
											}

											using (Stream s = new FileStream(cacheName, FileMode.Create, FileAccess.Write, FileShare.None))
											{
												serializer.Serialize(s, placeGroupByName.ToArray(typeof(string)));
											}
										}
										catch (Exception exc)
										{
											log.Error("Write local cache: Exception", exc);
										}

									}
								}
							});

						// The request returns before the batches arrive, so completion is reported
						// only through the event set in the handler.
						pagePlaceViewModel.configurationService.RequestReadObjects(
							handlerRequestPushObjects,
							CfgObjectType.CFGPlaceGroup,
							filters, false);
					}
					else
					{
						// Explicitly configured group names are indexed without a server call or
						// cache; empty names are skipped.
						foreach (string pgname in listPlaceGroups)
						{
							if (!String.IsNullOrEmpty(pgname))
							{
								Document doc = new Document();

								doc.Add(new Field("PlaceName", pgname, Field.Store.YES, Field.Index.ANALYZED));
								doc.Add(new Field("Type", "PlaceGroup", Field.Store.YES, Field.Index.NOT_ANALYZED));

								searchablePlace.Add(new SearchPlace { Name = pgname, Type = TypePlace.PlaceGroup });

								placeGroupByName.Add(pgname);
								indexWriter.AddDocument(doc);
							}
						}
						manualResetEvent.Set();
					}
				}
				catch (Exception exc)
				{
					log.Error("GetPlaceGroups: Exception", exc);
				}
			}

			/// <summary>
			/// Loads every place name of the working tenant into the index, following the same
			/// event protocol as GetPlaceGroups: reset on entry, set immediately when place
			/// selection is not configured, and otherwise set after the fresh cache is read or the
			/// last server batch arrives. Its cache file is PlacesList.dat in the same per-person
			/// folder.
			/// </summary>
			private void GetPlaces(ManualResetEventSlim manualResetEvent, IndexWriter indexWriter)
			{
				try
				{
					manualResetEvent.Reset();
					if (!CoreOptions.Default.PlaceLocationSelectionType.Contains("Place"))
					{
						manualResetEvent.Set();
						return;
					}

					log.Info("Retrieve Config Server Places Begin ");
					if (log.IsDebugEnabled)
					{
						log.Debug("RequestReadObjects CfgPlace");
					}

					FileInfo rootFolder = new FileInfo(pagePlaceViewModel.container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
					string folderName = rootFolder.FullName + "\\UserData\\DBID" + pagePlaceViewModel.agent.ConfPerson.DBID;
					string cacheName = folderName + "\\PlacesList.dat";
					int maxLocalCacheAge = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;
					Torravan.Platform.Commons.Collections.KeyValueCollection filters = new Torravan.Platform.Commons.Collections.KeyValueCollection();
					filters["tenant_dbid"] = pagePlaceViewModel.configurationService.WorkingTenant;

					// The same freshness rule as for groups applies: the write time plus the
					// timeout in hours must not be earlier than now.
					if (maxLocalCacheAge > 0 && File.Exists(cacheName))
					{
						if (File.GetLastWriteTime(cacheName).AddHours(maxLocalCacheAge) >= DateTime.Now)
						{
							ArrayList placeByNameCache = null;
							try
							{
								XmlSerializer serializer = new XmlSerializer(typeof(string[]));
								using (Stream s = new FileStream(cacheName, FileMode.Open, FileAccess.Read, FileShare.None))
								{
									string[] cachedNames = serializer.Deserialize(XmlReader.Create(s)) as string[];
									if (cachedNames != null)
										placeByNameCache = new ArrayList(cachedNames);
								}
							}
							catch (Exception e)
							{
								log.Error("Read local cache: Exception", e);
							}


							if (placeByNameCache != null)
							{
								foreach (string pgname in placeByNameCache)
								{
									if (!String.IsNullOrEmpty(pgname))
									{
										Document doc = new Document();
										doc.Add(new Field("PlaceName", pgname, Field.Store.YES, Field.Index.ANALYZED));
										doc.Add(new Field("Type", "Place", Field.Store.YES, Field.Index.NOT_ANALYZED));

										searchablePlace.Add(new SearchPlace { Name = pgname, Type = TypePlace.Place });

										placeByName.Add(pgname);
										indexWriter.AddDocument(doc);
									}
								}
							}

							manualResetEvent.Set();
							return;
						}
					}

					// Place records are read for their name property directly, while group records
					// are first unwrapped through their CfgGroup child.
					Action<IEventConfReadObjects> handlerRequestPushObjects = null;
					handlerRequestPushObjects = new Action<IEventConfReadObjects>(
						(eventCom) =>
						{
							if (eventCom.Elements != null)
							{
								log.Info("New Set Config Server Places Begin ");
								foreach (XElement data in eventCom.Elements)
								{
									string pname = HelperConfReadObjects.GetProperty(data, "name");
									if (!String.IsNullOrEmpty(pname))
									{
										Document doc = new Document();
										doc.Add(new Field("PlaceName", pname, Field.Store.YES, Field.Index.ANALYZED));
										doc.Add(new Field("Type", "Place", Field.Store.YES, Field.Index.NOT_ANALYZED));
										searchablePlace.Add(new SearchPlace { Name = pname, Type = TypePlace.Place });

										placeByName.Add(pname);
										indexWriter.AddDocument(doc);
									}
								}
								log.Info("New Set Config Server Places End ");
							}
							// As with groups, the event is released before the cache file is
							// rewritten.
							if (eventCom.IsFinished)
							{
								log.Info("All Sets Config Server Places Done");
								manualResetEvent.Set();

								if (maxLocalCacheAge > 0)
								{
									try
									{
										XmlSerializer serializer = new XmlSerializer(typeof(string[]));

										if (!System.IO.Directory.Exists(folderName))
										{
											System.IO.Directory.CreateDirectory(folderName);
										}

										using (Stream s = new FileStream(cacheName, FileMode.Create, FileAccess.Write, FileShare.None))
										{
											serializer.Serialize(s, placeByName.ToArray(typeof(string)));
										}
									}
									catch (Exception exc)
									{
										log.Error("Write local cache: Exception", exc);
									}

								}
							}
						});

					pagePlaceViewModel.configurationService.RequestReadObjects(
						handlerRequestPushObjects,
						CfgObjectType.CFGPlace,
						filters, false);
				}
				catch (Exception exc)
				{
					log.Error("GetPlaces: Exception", exc);
				}
			}

			/// <summary>
			/// Builds the search index when place completion is enabled in the performance options.
			/// The first provider fetches places and groups, waits for both, and saves the
			/// collected entries in the shared Places list. A later provider rebuilds the index
			/// from that list without contacting the server and raises Loaded.
			/// </summary>
			private void ReadPlaces()
			{
				log.Info("ReadPlaces Begin");

				if (!WindowsOptions.Default.PerformanceGetPlaces)
				{
					log.Info("ReadPlaces End, login.enable-place-completion is false");
					return;
				}

				// Passing true creates a new index, replacing anything already in the directory.
				IndexWriter indexWriter = new IndexWriter(directory, indexAnalyzer, true);

				if (pagePlaceViewModel.Places.Count == 0)
				{
					// Both events start signaled; each Get method resets its own on entry, so
					// WaitAll blocks until both loads have set them again.
					ManualResetEventSlim manualResetEvent4Place = new ManualResetEventSlim(true);
					ManualResetEventSlim manualResetEvent4PlaceGroup = new ManualResetEventSlim(true);
					WaitHandle[] waitHandle = new WaitHandle[2] { manualResetEvent4Place.WaitHandle, manualResetEvent4PlaceGroup.WaitHandle };

					// All Places
					GetPlaces(manualResetEvent4Place, indexWriter);
					// All Place Groups
					GetPlaceGroups(manualResetEvent4PlaceGroup, indexWriter);

					// The return value is not checked, so after 10 minutes the index is finished
					// with whatever entries have arrived, even if a load never signaled.
					WaitHandle.WaitAll(waitHandle, TimeSpan.FromMinutes(10));

					// Storing the entries in the view model's Places list lets providers created
					// later skip the server round trip.
					pagePlaceViewModel.Places.AddRange(searchablePlace);

					indexWriter.Close();

					// The searcher is created only after the writer is closed and is published
					// under the lock that RequestCompletion holds, so a search never sees a
					// half-built index.
					lock (directory)
					{
						indexSearcher = new IndexSearcher(directory);
					}
				}
				// We need to create a lucene index from the places just loaded by the autocompletion text box.
				else
				{
					// A copy of the shared list is iterated, so concurrent changes to Places do
					// not disturb the loop.
					ArrayList listSelectablePlace = new ArrayList(pagePlaceViewModel.Places);

					placeByName.Clear();
					foreach (SearchPlace searchablePlace in listSelectablePlace)
					{
						Document doc = new Document();
						doc.Add(new Field("PlaceName", searchablePlace.Name, Field.Store.YES, Field.Index.ANALYZED));
						if (searchablePlace.Type == TypePlace.Place)
						{
							doc.Add(new Field("Type", "Place", Field.Store.YES, Field.Index.NOT_ANALYZED));
							placeByName.Add(searchablePlace.Name);
						}
						else
						{
							doc.Add(new Field("Type", "PlaceGroup", Field.Store.YES, Field.Index.NOT_ANALYZED));
							placeGroupByName.Add(searchablePlace.Name);
						}

						indexWriter.AddDocument(doc);
					}

					indexWriter.Close();
					lock (directory)
					{
						indexSearcher = new IndexSearcher(directory);
					}
					this.OnLoadedEvent();
				}

				log.Info("ReadPlaces End");

			}

			void LoadAllElementsAction()
			{
				try
				{
					ReadPlaces();
				}
				catch (Exception exc)
				{
					log.Error("LoadAllElementsAction, Exception ", exc);
				}
			}

			/// <summary>
			/// Occurs when [loaded].
			/// </summary>
			public event EventHandler<EventArgs> Loaded;

			/// <summary>
			/// Called when [loaded event].
			/// </summary>
			public void OnLoadedEvent()
			{
				if (Loaded != null)
				{
					if (Application.Current == null)
						return;

					if (Application.Current.Dispatcher != null)
					{
						if (!Application.Current.Dispatcher.CheckAccess())
						{
							Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, Loaded, this, new object[] { new EventArgs() });
							return;
						}
					}

					Loaded(this, new EventArgs());
				}
			}

			public object Tag { get; set; }

			IndexSearcher indexSearcher;

			public void RequestCompletion(string wordToAutoComplete, IList<object> autoCompleteList, out bool isAutoCompleted)
			{
				lock (directory)
				{
					if (indexSearcher != null && !String.IsNullOrEmpty(wordToAutoComplete))
					{
						try
						{
							SortField sortField = null;

							// After one failed search, the sort switches to an invariant-culture
							// string comparison of PlaceName.
							if (execptionSearchSort)
							{
								log.Debug("PlaceAutoCompleteProvider, Use CultureInfo.InvariantCulture to sort");
								sortField = new SortField("PlaceName", CultureInfo.InvariantCulture);
							}

							if (sortField == null)
							{
								sortField = new SortField("PlaceName", SortField.DOUBLE);
							}

							Sort sortFiledTerm = new Sort(sortField);

							Hits hits = null;

							// The failure is logged and rethrown, and the outer catch logs it
							// again and ends the request without suggestions.
							try
							{
								hits = indexSearcher.Search(GetParsedQuery(wordToAutoComplete), sortFiledTerm);
							}
							catch (Exception search)
							{
								execptionSearchSort = true;
								log.Error("RequestCompletion Search , Exception ", search);
								throw search;
							}


							// At most ten hits are returned; they are then re-sorted as strings,
							// so the order is alphabetical rather than by relevance or index sort.
							int length = Math.Min(10, hits.Length());
							for (int i = 0; i < length; i++)
							{
								Document doc = hits.Doc(i);
								string wordReturn = doc.GetField("PlaceName").StringValue();

								autoCompleteList.Add(wordReturn);
							}

							// Sort Place
							var list = autoCompleteList as IList;
							// ArrayList.Adapter sorts the caller's list in place, which also
							// reorders any items that were already in it.
							if(list != null)
								ArrayList.Adapter(list).Sort();

						}
						catch (Exception exc)
						{
							log.Error("RequestCompletion, Exception ", exc);
						}
					}
				}
				// The exact-match step runs outside the lock and even when no searcher exists yet,
				// so a fully typed name is applied before loading ends.
				isAutoCompleted = true;
				// An exact match sets the place's type and name, and any other text unloads the
				// current place. Example: typing "Sales" when only a group named "Sales" exists
				// makes the place a PlaceGroup named "Sales"; typing "Sal" unloads it.
				if (placeByName.Contains(wordToAutoComplete) || placeGroupByName.Contains(wordToAutoComplete))
				{
					if (placeByName.Contains(wordToAutoComplete))
					{
						pagePlaceViewModel.Place.TypePlace = TypePlace.Place;
					}
					else
					{
						pagePlaceViewModel.Place.TypePlace = TypePlace.PlaceGroup;
					}
					pagePlaceViewModel.Place.PlaceName = wordToAutoComplete;
				}
				else
				{
					if (pagePlaceViewModel.Place.IsLoaded)
						pagePlaceViewModel.Place.Unload();
				}
			}

			/// <summary>
			/// Splits the input with the search analyzer and joins the tokens with MUST, so every
			/// token must match the start of a word in PlaceName. Example: if the analyzer yields
			/// north and bay, the query requires both north* and bay*.
			/// </summary>
			private Query GetParsedQuery(String text)
			{
				QueryParser parser = new QueryParser("PlaceName", searchAnalyzer);
				BooleanQuery query = new BooleanQuery();

				// Split the string to be analyzied by the same analyser used for indexing 
				// the CfgPlace and CfgGroup Name. 
				TokenStream stream = searchAnalyzer.TokenStream("PlaceName", new StringReader(text));

				Token token = stream.Next();
				while (token != null)
				{
					string word = token.TermText();
					// A trailing asterisk is added only when the token lacks one, so a wildcard
					// the user typed is not doubled.
					if (!word.EndsWith("*"))
					{
						query.Add(parser.Parse(token.TermText() + "*"), BooleanClause.Occur.MUST);
					}
					else
					{
						query.Add(parser.Parse(token.TermText()), BooleanClause.Occur.MUST);
					}

					token = stream.Next();
				}
				// The stream is closed once the tokens are read, because the query holds only the
				// parsed clauses.
				stream.Close();
				stream = null;

				if (log.IsDebugEnabled)
				{
					log.DebugFormat("QueryPlace:'{0}'", query.ToString());
				}
				return query;
			}

			/// <summary>
			/// Picking a suggestion assigns its name directly, without the exact-match type lookup
			/// that RequestCompletion performs.
			/// </summary>
			public void AutoCompleted(string autoCompletedWord)
			{
				pagePlaceViewModel.Place.PlaceName = autoCompletedWord;
			}
		}
	}
}
