/*
 * Declares identity management: creating identities by name, with or without a controller, looking
 * them up, nesting them under group identities and tying devices to them. It builds on the
 * strategy and role management inherited from its two generic base interfaces.
 */
using System;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Identity;

using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Device;

namespace Torravan.Enterprise.Services
{   
    public interface IIdentityDomain : IStrategyManager<IIdentity>, IRoleManager<IIdentity>
    {
        IIdentity CreateIdentity(string name);
        IIdentity CreateIdentity(string name, object controller);
        
        IIdentity GetIdentity(string name);
        IIdentity[] GetIdentities();
        IIdentity[] ListIdentities(IIdentity identity);
        /// <summary>
        /// Member and group are both IIdentity, so a group can hold other groups; RemoveIdentity
        /// takes the same pair to undo the link.
        /// </summary>
        IIdentityDomain AddIdentity(IIdentity identity, IIdentity group, bool allowEvents);
        IIdentityDomain RemoveIdentity(IIdentity identity, IIdentity group);
        IIdentityDomain DeleteIdentity(IIdentity identity);
        IIdentityDomain SetDevice(IIdentity identity, IDevice device);
        IDevice[] GetDevices(IIdentity identity);
        IIdentityDomain RemoveDevice(IIdentity identity, IDevice device);
        Boolean IsIdentity(string name);
        Boolean IsIdentity(IIdentity identity);

    }
}
