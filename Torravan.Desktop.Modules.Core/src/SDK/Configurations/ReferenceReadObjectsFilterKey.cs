/*
 * String keys for filtering configuration object reads by tenant, agent flag, state, user name, DN
 * type and switch.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    public static class ReferenceReadObjectsFilterKey
    {
        public const string TenantDbid = "tenant_dbid";
        public const string IsAgent = "is_agent";
        public const string State = "state";
        public const string UserName = "user_name";
        public const string DnType = "dn_type";
        public const string SwitchDbid = "switch_dbid";
    }
}
