/*
 * Wraps an external contact whose data lives in a string-keyed dictionary and presents it as an
 * ObjectTC. The constructor reads voice and IM channel names from optional keys, adds the value
 * under each channel and its numbered variants as media, picks the default media, and builds a
 * formatted display object carrying the display name. Most properties read the dictionary on every
 * access. Tool tips and media states are built once and then cached in fields. Destroy empties
 * those caches and the dictionary, marks the object destroyed and releases the display object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.DisplayFormat;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Pairs one tool-tip key with every value found for it: the base key first, then its numbered
    /// variants.
    /// </summary>
    public class ToolTipInfos
    {
        public String Key { get; set; }
        public ObservableCollection<String> Values { get; set; }
    }

    public class ExternalTC : ObjectTC, IExternalTC
    {
        /// <summary>
        /// With this constructor Informations is empty, so DisplayName returns "Unknow", no media
        /// are added, and the display object gets no name.
        /// </summary>
        public ExternalTC()
        {
            FormattedObjecTC formatted = new FormattedObjecTC(null);
            DisplayObject = formatted as IFormattedObject;
            Informations = new Dictionary<string, object>();
        }

        /// <summary>
        /// content is stored by reference, so later changes made by the caller show through these
        /// properties, and Destroy clears the caller's dictionary.
        /// </summary>
        public ExternalTC(string dbid, IAgent agent, IDictionary<string, object> content)
            : base(dbid, agent)
        {
            Id = dbid;

            Informations = content;

            // MediaVoiceTCKey names the key that holds the voice addresses. A value that is not a
            // string makes sChannel null, and the block below is then skipped.
            string sChannel = "";
            if (Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.MediaVoiceTCKey))
                sChannel = Informations[ExternalTCKeys.OptionalsKeys.MediaVoiceTCKey] as string;

            // Example: MediaVoiceTCKey = "Phone", Phone = "100", Phone1 = "101", Phone2 = "102"
            // adds three voice media. Numbering starts at 1 and stops at the first missing index,
            // so Phone4 is ignored when Phone3 is absent.
            if (!string.IsNullOrEmpty(sChannel) && Informations.ContainsKey(sChannel))
            {
                AddMedia(eMedia.Voice, sChannel, Informations[sChannel] as string);
                for (int i = 1; Informations.ContainsKey(string.Format("{0}{1}", sChannel, i)); i++)
                {
                    AddMedia(eMedia.Voice, sChannel, Informations[string.Format("{0}{1}", sChannel, i)] as string);
                }
            }

            // Reset so that the voice channel name is not reused when the IM key is missing.
            sChannel = "";
            if (Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.MediaIMTCKey))
                sChannel = Informations[ExternalTCKeys.OptionalsKeys.MediaIMTCKey] as string;

            if (!string.IsNullOrEmpty(sChannel) && Informations.ContainsKey(sChannel))
            {
                AddMedia(eMedia.IM, sChannel, Informations[sChannel] as string);
                for (int i = 1; Informations.ContainsKey(string.Format("{0}{1}", sChannel, i)); i++)
                {
                    AddMedia(eMedia.IM, sChannel, Informations[string.Format("{0}{1}", sChannel, i)] as string);
                }
            }

            WhatIsDefaultMedia(null);

            // The formatted object takes the dictionary's display name, or "Unknow" when that key
            // is absent.
            FormattedObjecTC formatted = new FormattedObjecTC(null);
            formatted.DisplayName = DisplayName;
            DisplayObject = formatted as IFormattedObject;
        }

       

        /// <summary>
        /// Re-copies DisplayName only when the display object is a FormattedObjecTC, then
        /// recomputes the default media. The media themselves are not rebuilt from Informations.
        /// </summary>
        public override void RefreshMediaList()
        {
            var tc = DisplayObject as FormattedObjecTC;
            if (tc != null) tc.DisplayName = DisplayName;

            WhatIsDefaultMedia(null);
        }


        /// <summary>
        /// Only the constructors assign this property. Destroy empties it but keeps the same
        /// instance.
        /// </summary>
        public IDictionary<string, object> Informations { get; private set; }

        [ReadOnly(true)]
        public override string DisplayName
        {
            get
            {
                // A value that is not a string under this key yields null rather than "Unknow".
                if (Informations != null && Informations.ContainsKey(ExternalTCKeys.MandatoryKeys.DisplayName))
                    return Informations[ExternalTCKeys.MandatoryKeys.DisplayName] as string;
                return "Unknow";
            }
        }

        /// <summary>
        /// True whenever the BitmapImage key is present, whatever its value.
        /// </summary>
        public bool IsUsedBitmap
        {
            get
            {
                return Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.BitmapImage);
            }
        }

        /// <summary>
        /// Returns empty when the key is missing. TypeTC uses a non-empty value as the type name.
        /// </summary>
        public string SubType
        {
            get
            {
                if (Informations != null && Informations.ContainsKey(ExternalTCKeys.MandatoryKeys.SubType))
                    return Informations[ExternalTCKeys.MandatoryKeys.SubType] as string;
                return "";
            }
        }

        /// <summary>
        /// Unlike SubType, returns null rather than empty when the key is missing.
        /// </summary>
        public string ExternalId
        {
            get
            {
                if (Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.ExternalID))
                    return Informations[ExternalTCKeys.OptionalsKeys.ExternalID] as string;
                return null;
            }
        }

        /// <summary>
        /// Filled on the first read and never rebuilt. Destroy empties it without resetting it to
        /// null, so it stays empty afterwards.
        /// </summary>
        private ObservableCollection<ToolTipInfos> toolTipInfos;
        public ObservableCollection<ToolTipInfos> ToolTipInfos
        {
            get
            {
                if (toolTipInfos == null)
                {
                    toolTipInfos = new ObservableCollection<ToolTipInfos>();

                    // ToolTip holds a comma-separated list of key names. Example: ToolTip =
                    // "Dept,Mail", Dept = "Sales", Mail = "a", Mail1 = "b" gives Dept with [Sales]
                    // and Mail with [a, b]. Listed names that are not keys are skipped.
                    if (Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.ToolTip))
                    {
                        string sTT = Informations[ExternalTCKeys.OptionalsKeys.ToolTip] as string;
                        string[] sTTs = sTT.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                        if (sTTs != null)
                        {
                            foreach (string sToolTip in sTTs)
                            {
                                if (Informations.ContainsKey(sToolTip))
                                {
                                    ToolTipInfos toolTip = new ToolTipInfos()
                                        {
                                            Key = sToolTip,
                                            Values = new ObservableCollection<string>(),
                                        };
                                    toolTip.Values.Add(Informations[sToolTip] as string);

                                    for (int i = 1; Informations.ContainsKey(string.Format("{0}{1}", sToolTip, i)); i++)
                                    {
                                        toolTip.Values.Add(Informations[string.Format("{0}{1}", sToolTip, i)] as string);
                                    }

                                    toolTipInfos.Add(toolTip);
                                }
                            }
                        }
                    }
                }
                return toolTipInfos;
            }
        }

        /// <summary>
        /// A null value or one that cannot be unboxed to IWMediaStatus makes the cast throw. The
        /// exception is swallowed and null is returned.
        /// </summary>
        public IWMediaStatus? StateObject
        {
            get
            {
                if (Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.StateObject))
                {
                    try
                    {
                        return (IWMediaStatus)Informations[ExternalTCKeys.OptionalsKeys.StateObject];
                    }
                    catch { }
                }
                return null;
            }
        }

        public String StateObjectLabel
        {
            get
            {
                if (Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.StateObjectLabel))
                {
                    return Informations[ExternalTCKeys.OptionalsKeys.StateObjectLabel] as string;
                }
                return "";
            }
        }

        /// <summary>
        /// Checks only that the key is present, so this can be true while StateObject returns null.
        /// </summary>
        public bool IsUsedStateObject
        {
            get
            {
                return Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.StateObject);
            }
        }

        /// <summary>
        /// Built on first read as an empty collection, which is replaced by the stored collection
        /// when the key exists. A stored value of another type leaves the field null, so the next
        /// read tries again. The stored collection is shared, so Destroy also empties the copy held
        /// in the dictionary.
        /// </summary>
        private ObservableCollection<AgentMediaPresenceInfo> mediasState;
        public ObservableCollection<AgentMediaPresenceInfo> MediasState
        {
            get
            {
                if (mediasState == null)
                {
                    mediasState = new ObservableCollection<AgentMediaPresenceInfo>();

                    if (Informations != null && Informations.ContainsKey(ExternalTCKeys.OptionalsKeys.MediasState))
                    {
                        mediasState = Informations[ExternalTCKeys.OptionalsKeys.MediasState] as ObservableCollection<AgentMediaPresenceInfo>;
                    }
                }
                return mediasState;
            }
        }

        /// <summary>
        /// Always null for this type, whatever agent was passed to the constructor.
        /// </summary>
        public override IAgent Agent
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// typeTC is inherited and built once. It uses the runtime class name, which is
        /// "ExternalTC" unless the class is subclassed, or SubType when SubType is non-empty. A
        /// SubType added after the first read is not picked up.
        /// </summary>
        [ReadOnly(true)]
        public override TypeTC TypeTC
        {
            get
            {
                if (typeTC == null)
                {
                    string type = GetType().Name.ToString();
                    if (!String.IsNullOrEmpty(SubType))
                    {
                        type = SubType;
                    }
                    typeTC = new TypeTC(type);
                }
                return typeTC;
            }
        }

        /// <summary>
        /// Fixed to false for this type, as is IsManagedRecent below.
        /// </summary>
        public bool IsManagedFavorit
        {
            get { return false; }
        }

        public bool IsManagedRecent
        {
            get { return false; }
        }

        /// <summary>
        /// The caches stay non-null after Clear, so their getters return empty collections instead
        /// of rebuilding them. The display object is released last.
        /// </summary>
        public override void Destroy()
        {
            if (mediasState != null)
            {
                mediasState.Clear();
            }
            if (toolTipInfos != null)
            {
                toolTipInfos.Clear();
            }
            if (Informations != null)
            {
                Informations.Clear();
            }
            IsDestroyed = true;
            if (DisplayObject != null)
            {
                DisplayObject.Release();
            }
        }

        public override void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
        {
            // pas de code
        }

    }
}
