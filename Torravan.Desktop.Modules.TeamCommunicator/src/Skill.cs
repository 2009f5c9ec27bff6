/*
 * Wraps a skill, a target with no number and no presence. The skill name doubles as Number, so
 * RefreshMediaList offers voice, IM and SMS, all aimed at the name. The container overloads
 * resolve a formatted configuration object and copy id, name, annex text and level data into it.
 * The other overload wraps an existing configuration object.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class Skill : ObjectTC, ISkillTC
    {
        public IFormattedfgSkill cfgSkill;
        string name;
        string number;

        public Skill(IFormattedfgSkill cfgSkill)
        {
        }

        /// <summary>
        /// Runs the level overload first, then applies an explicit category list and display
        /// category. A null list or an empty display category keeps what the chained constructor
        /// set.
        /// </summary>
        public Skill(IUnityContainer container, string dbid, string levelType, string levelDbid, string category, ListCategory categories, string displayCategory, string recentDateTime, string name, IAgent agent, string annexDisplayName)
                        : this(container, dbid, levelType, levelDbid, category, recentDateTime, name, agent, annexDisplayName)
        {
            if (categories != null)
            {
                Categories = categories;
            }

            if (!string.IsNullOrEmpty(displayCategory))
            {
                DisplayCategory = displayCategory;
            }
        }

        public Skill(IUnityContainer container, string dbid, string levelType, string levelDbid, string category, 
                        string recentDateTime, string name, IAgent agent, string annexDisplayName)
            : base(dbid, agent)
        {
            // Used as the DisplayObject. DisplayName reads its FormattedString.
            cfgSkill = container.Resolve<IFormattedfgSkill>();
            DisplayObject = cfgSkill;
            cfgSkill.Id = dbid;
            if (category != null)
            {
                SetCategorySelection(category, false);
            }
            if (levelType != null)
            {
                LevelType = levelType;
            }
            if (levelDbid != null)
            {
                LevelDbid = levelDbid;
            }
            if (recentDateTime != null)
            {
                RecentDateTime = recentDateTime;
            }

            // The name goes into both the configuration object and the Name property, and the
            // property raises a change notification.
            cfgSkill.Name = Name = name;

            // Number copies the name just stored. Name "Billing" makes Number "Billing", which
            // then becomes the target of every media entry.
            Number = cfgSkill.Name;
            cfgSkill.AnnexValue = annexDisplayName;
        }

        /// <summary>
        /// The base id comes from cfgSkill.Id, so a null object throws before the body runs. Number
        /// and Name are both taken from cfgSkill.Name.
        /// </summary>
        public Skill(IFormattedfgSkill cfgSkill, string name, IAgent agent)
            : base(cfgSkill.Id, agent)
        {
            this.cfgSkill = cfgSkill;
            DisplayObject = cfgSkill;
            Number = cfgSkill.Name;
            Name = cfgSkill.Name;
        }

        public override void RefreshMediaList()
        {
            // Clearing first stops repeated refreshes from stacking duplicate entries. The default
            // is picked after all three entries are added.
            listMedias.Clear();
            AddMedia(eMedia.Voice, "PhoneNumber", Number);
            AddMedia(eMedia.IM, "IM", Number);
            AddMedia(eMedia.Sms, "Sms", Number);
            WhatIsDefaultMedia(null);
        }

        [ReadOnly(true)]
        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        [ReadOnly(true)]
        public virtual string Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// The getter returns the configuration object's formatted string while the setter writes
        /// to the base class, so an assigned value is not what this getter returns.
        /// </summary>
        [ReadOnly(true)]
        public override string DisplayName
        {
            get
            {
                return cfgSkill.FormattedString;
            }
            set
            {
                base.DisplayName = value;
            }
        }

        public override void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
        {
        }
    }
}
