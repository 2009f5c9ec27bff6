/*
 * Declares a serializable favorite or recent record. It holds string properties for the target's
 * type and id, level, favorite category, recent media details, custom contact fields, user name,
 * number, tenant and switch. Implementers must also satisfy ISerializable.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public interface ITCFavoriteRecord: ISerializable {
        String Type { get; set; }

        String Id { get; set; }

        String LevelType { get; set; }

        String LevelDbid { get; set; }

        String FavoriteCategory { get; set; }

        String RecentDateTime { get; set; }

        String RecentMediaStartDate { get; set; }

        String RecentMediaType { get; set; }

        String RecentMediaState { get; set; }

        String RecentMediaDirection { get; set; }

        string RecentMediaStatus { get; set; }

        String CustomFirstName { get; set; }

        String CustomLastName { get; set; }

        String CustomPhoneNumber { get; set; }

        String CustomEmailAddress { get; set; }

        String UserName { get; set; }

        /// <summary>
        /// This is the only list-valued member, so one record can carry several corporate
        /// categories.
        /// </summary>
        List<String> CorporateCategories { get; set; }
        String Number { get; set; }
        String Name { get; set; }
        String TenantName { get; set; }
        String SwitchName { get; set; }
    }
}
