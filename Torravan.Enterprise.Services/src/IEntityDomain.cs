using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Services
{ 
    /// <summary>
    /// Alias management plus person and role records. Mutating methods return this domain so calls
    /// can be chained. RemovePerson and DeletePerson take only a group entity, with no separate
    /// person argument. CreatePerson returns an IIdentity while ListPersons returns IEntity
    /// records.
    /// </summary>
    public interface IEntityDomain : IAliasManager
    {
        /// <summary>
        /// This method creates a person object with the specified person name, as stated-as the default i(i_base) object within client includes. 
        /// </summary>
        IIdentity CreatePerson(string name);
                
        /// <summary>
        /// Description: This method returns the list of child person objects of the given person group.
        /// </summary>
        IEntity[] ListPersons(IEntity group);

        /// <summary>
        /// Description: This method removes a specified logged physical IPerson from the specified group through device-specific+dn-bound relation. 
        /// </summary>
        IEntityDomain RemovePerson(IEntity group);
        
        /// <summary>
        /// Description: This method deletes a specified IPerson object from all channel. 
        /// </summary>
        IEntityDomain DeletePerson(IEntity group);


        /// <summary>
        /// Description: This method adds the role. 
        /// </summary>
        IEntityDomain AddRole(IRole role);

        /// <summary>
        /// Description: This method lists the roles. 
        /// </summary>
        IRole[] ListRoles();

        /// <summary>
        /// Description: This method removes a specified role. 
        /// </summary>
        IEntityDomain RemoveRole(IRole role);
    }
}
