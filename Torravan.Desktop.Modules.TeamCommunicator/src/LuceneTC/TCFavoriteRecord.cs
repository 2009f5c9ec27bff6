/*
 * Carries one favorite entry for the team communicator: its type and id, the level it belongs to,
 * and optional fields filled only for certain kinds such as recent calls, custom contacts, persons
 * and corporate favorites. Every property is a string except CorporateCategories, and nothing here
 * checks or parses values, so dates and numbers stay as the text they were given. Serialization is
 * custom: GetObjectData writes each property under a key equal to its name, and the
 * SerializationInfo constructor reads the same keys back, so the two lists must be kept in step.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    [System.Serializable()]
    public class TCFavoriteRecord : ITCFavoriteRecord, ISerializable
    {
        public string Type { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// LevelDbid holds a database id as text; no conversion to a number happens in this class.
        /// </summary>
        public string LevelType { get; set; }
        public string LevelDbid { get; set; }

        public string FavoriteCategory { get; set; }

        #region For recent calls only
        public string RecentDateTime { get; set; }
        #endregion

        #region For recent calls, contact history, agent history only
        public string RecentMediaStartDate { get; set; }
        public string RecentMediaType { get; set; }
        public string RecentMediaState { get; set; }
        public string RecentMediaDirection { get; set; }
        public string RecentMediaStatus { get; set; }
        #endregion

        #region For custom contact only
        public string CustomFirstName { get; set; }
        public string CustomLastName { get; set; }
        public string CustomPhoneNumber { get; set; }
        public string CustomEmailAddress { get; set; }
        #endregion

        #region For person only
        public string UserName { get; set; }
        #endregion

        #region For corporate favorite only
        public List<string> CorporateCategories { get; set; }
        #endregion
        public string Number { get; set; }
        public string Name { get; set; }
        public string TenantName { get; set; }
        public string SwitchName { get; set; }

        /// <summary>
        /// Leaves every property null, including CorporateCategories, so code adding categories
        /// must create the list first.
        /// </summary>
        public TCFavoriteRecord()
        {
        }

        /// <summary>
        /// Used when the formatter rebuilds a record. GetValue throws SerializationException when a
        /// key is absent, so a stream lacking any one of these keys fails to load instead of
        /// leaving that property null.
        /// </summary>
        public TCFavoriteRecord(SerializationInfo info, StreamingContext context)
        {
            // With a null info the record stays as the parameterless constructor leaves it, every
            // property null.
            if (info != null)
            {
                Type = (string)info.GetValue("Type", typeof(string));
                Id = (string)info.GetValue("Id", typeof(string));
                LevelType = (string)info.GetValue("LevelType", typeof(string));
                LevelDbid = (string)info.GetValue("LevelDbid", typeof(string));

                FavoriteCategory = (string)info.GetValue("FavoriteCategory", typeof(string));

                #region For recent calls only
                RecentDateTime = (string)info.GetValue("RecentDateTime", typeof(string));
                #endregion

                #region For recent calls, contact history, agent history only
                RecentMediaStartDate = (string)info.GetValue("RecentMediaStartDate", typeof(string));
                RecentMediaType = (string)info.GetValue("RecentMediaType", typeof(string));
                RecentMediaState = (string)info.GetValue("RecentMediaState", typeof(string));
                RecentMediaDirection = (string)info.GetValue("RecentMediaDirection", typeof(string));
                RecentMediaStatus = (string)info.GetValue("RecentMediaStatus", typeof(string));
                #endregion

                #region For custom contact only
                CustomFirstName = (string)info.GetValue("CustomFirstName", typeof(string));
                CustomLastName = (string)info.GetValue("CustomLastName", typeof(string));
                CustomPhoneNumber = (string)info.GetValue("CustomPhoneNumber", typeof(string));
                CustomEmailAddress = (string)info.GetValue("CustomEmailAddress", typeof(string));
                #endregion

                #region For person only
                UserName = (string)info.GetValue("UserName", typeof(string));
                #endregion

                #region For corporate favorite only
                // A list stored as null comes back null, so readers of CorporateCategories must
                // allow for that.
                CorporateCategories = (List<string>)info.GetValue("CorporateCategories", typeof(List<string>));
                #endregion

                Number = (string)info.GetValue("Number", typeof(string));
                Name = (string)info.GetValue("Name", typeof(string));
                TenantName = (string)info.GetValue("TenantName", typeof(string));
                SwitchName = (string)info.GetValue("SwitchName", typeof(string));
            }
        }

        /// <summary>
        /// Writes exactly the keys the SerializationInfo constructor reads; a property added to one
        /// method but not the other is either never saved or makes loading throw. Null properties
        /// are stored as null and restored as null.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // With a null info nothing is written and no exception is raised.
            if (info != null)
            {
                info.AddValue("Type", Type);
                info.AddValue("Id", Id);
                info.AddValue("LevelType", LevelType);
                info.AddValue("LevelDbid", LevelDbid);

                info.AddValue("FavoriteCategory", FavoriteCategory);

                #region For recent calls only
                info.AddValue("RecentDateTime", RecentDateTime);
                #endregion

                #region For recent calls, contact history, agent history only
                info.AddValue("RecentMediaStartDate", RecentMediaStartDate);
                info.AddValue("RecentMediaType", RecentMediaType);
                info.AddValue("RecentMediaState", RecentMediaState);
                info.AddValue("RecentMediaDirection", RecentMediaDirection);
                info.AddValue("RecentMediaStatus", RecentMediaStatus);
                #endregion

                #region For custom contact only
                info.AddValue("CustomFirstName", CustomFirstName);
                info.AddValue("CustomLastName", CustomLastName);
                info.AddValue("CustomPhoneNumber", CustomPhoneNumber);
                info.AddValue("CustomEmailAddress", CustomEmailAddress);
                #endregion

                #region For person only
                info.AddValue("UserName", UserName);
                #endregion

                #region For corporate favorite only
                // The whole list is written with the record, so each category string round-trips
                // along with it.
                info.AddValue("CorporateCategories", CorporateCategories);
                #endregion

                info.AddValue("Number", Number);
                info.AddValue("Name", Name);
                info.AddValue("TenantName", TenantName);
                info.AddValue("SwitchName", SwitchName);
            }
        }


    }
}
