using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// This is a private internal class that encapsulates a role.
    /// </summary>
    internal class RoleResolver
       
    {
                /// <summary>
        /// It Constructs a new role resolver.
        /// </summary>
        /// <param name="to">To DataModel Type</param>
        /// <param name="from">From DataModel Type</param>
        /// <param name="role">Role to encapsulate</param>
        public RoleResolver(System.Type to, System.Type from, IRole role)
        {
            // Any argument may be null; the constructor stores all three as given.
            m_to = to;
            m_from = from;
            m_role = role;
        }

        /// <summary>
        /// Gives the target object type.
        /// </summary>
        /// <value>The output object type.</value>
        public System.Type To
        {
            get { return m_to; }
        }        
        
        /// <summary>
        /// Gives the source object type.
        /// </summary>
        /// <value>The output object type.</value>
        public System.Type From
        {
            get { return m_from; }
        }

        /// <summary>
        /// Gives or sets the encapsulated role.
        /// </summary>
        /// <value>The output as a role.</value>
        public IRole Role
        {
            // Only the role can be replaced after construction; To and From stay fixed for the
            // life of the instance.
            get { return m_role; }
            set{m_role = value;}
        }
        
        /// <summary>
        /// Internal target type.
        /// </summary>
        private System.Type m_to;
        
        /// <summary>
        /// Internal source type.
        /// </summary>
        private System.Type m_from;

        /// <summary>
        /// Internal encapsulated role.
        /// </summary>
        private IRole m_role;
    }
}
