/*
 * Implements IStrategy as a pass-through filter. Evaluate accepts every data and device pair
 * without reading either argument, State and Reasons report None, and ExitOnError reports true
 * whatever m_ExitOnError holds. Description, Enabled and Spawn have setters. Name, EventAllowed
 * and TargetStrategy keep their field initialisers unless they are set through the private
 * constructor, which only DeepCopy calls. ShallowCopy and DeepCopy both return separate instances
 * with the same settings.
 */
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// <c>DefaultEventFilterStrategy</c> class.
    /// </summary>
    public class DefaultEventFilterStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// These initialisers are all a public-constructor instance gets: it is enabled, lets
        /// events through, targets inbound and does not spawn.
        /// </summary>
        private string m_Name = "ForwardStrategy";
        private string m_Description;
        private bool m_ExitOnError = true;
        private bool m_Enabled = true;
        private bool m_EventAllowed = true;
        private StrategyType m_type = StrategyType.Inbound;
        private bool m_spawn;

        #region Constructor
        public DefaultEventFilterStrategy()
        {
            
        }

        /// <summary>
        /// Only DeepCopy calls this, so it can carry over Name, EventAllowed and TargetStrategy,
        /// which have no setters.
        /// </summary>
        private DefaultEventFilterStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
        {
            m_Name = name;
            m_Description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_spawn = spawn;
        }

        #endregion

        #region IStrategy implementation
        /// <summary>
        /// <see cref="IStrategy.Name"/>
        /// </summary>
        public string Name
        {
            get { return (m_Name); }
        }

        /// <summary>
        /// <see cref="IStrategy.Description"/>
        /// </summary>
        public string Description
        {
            get { return (m_Description); }
            set { m_Description = value; }
        }

        /// <summary>
        /// <see cref="IStrategy.ExitOnError"/>
        /// </summary>
        public bool ExitOnError
        {
            // Returns the constant true, not m_ExitOnError, and DeepCopy reads this getter, so a
            // copy's field is true as well.
            get { return (true); }
        }

        /// <summary>
        /// <see cref="IStrategy.Enabled"/>
        /// </summary>
        public bool Enabled
        {
            get { return (m_Enabled); }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// <see cref="IStrategy.EventAllowed"/>
        /// </summary>
        public bool EventAllowed
        {
            get { return (m_EventAllowed); }
        }

        /// <summary>
        /// <see cref="IStrategy.TargetStrategy"/>
        /// </summary>
        public StrategyType TargetStrategy
        {
            get { return (m_type); }
        }

        /// <summary>
        /// <see cref="IStrategy.Spawn"/>
        /// </summary>
        public bool Spawn
        {
            get { return (m_spawn); }
            set { m_spawn = value; }
        }

        /// <summary>
        /// <see cref="IStrategy.State"/>
        /// </summary>
        public StrategyStateType State
        {
            get { return (StrategyStateType.None); }
        }

        /// <summary>
        /// <see cref="IStrategy.Reasons"/>
        /// </summary>
        public ReasonTypes Reasons
        {
            get { return (ReasonTypes.None); }
        }
        
        /// <summary>
        /// <see cref="IStrategy.Evaluate"/>
        /// </summary>
        /// <typeparam name="D">Data object type. </typeparam>
        /// <typeparam name="T">Object subject type. </typeparam>
        public bool Evaluate<D, T>(D data, T device)
        {
            // Neither argument is read, so null or any type of data and device yields true.
            return true;
        }

        #endregion

        #region IShallowCopy<IStrategy> Members

        /// <summary>
        /// <see cref="IStrategy.ShallowCopy"/>
        /// </summary>
        public IStrategy ShallowCopy()
        {
            // MemberwiseClone copies each field value, and the fields here are strings, bools and
            // an enum, so the clone and this instance cannot change each other.
            return this.MemberwiseClone() as IStrategy;
        }

        #endregion

        #region IDeepCopy<IStrategy> Members

        /// <summary>
        /// <see cref="IStrategy.DeepCopy"/>
        /// </summary>
        public IStrategy DeepCopy()
        {
            // Values are read through the properties, so the copy gets ExitOnError's constant true
            // rather than the field.
            return new DefaultEventFilterStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn);
        }

        #endregion
    }
}
