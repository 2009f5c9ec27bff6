using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Commons;
using IController = Torravan.Enterprise.Model.ComponentModel.IController;

namespace Torravan.Enterprise.Services.Strategy
{
	/// <summary>
	/// A filtering strategy that passes an agent envelope only when the agent's controller state
	/// matches one of a given set of state names.
	/// </summary>
	[Serializable]
	public class AgentCallBackFilterStrategy
		: IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
	{
		string m_name;
		string m_description;
		bool m_EventAllowed = true;
		bool m_ExitOnError;
		bool m_Spawn;

        StrategyType m_type = StrategyType.Filtering;

        bool m_Enabled = true;

        public AgentCallBackFilterStrategy(string name)
		{
            m_name = name;
		}

        public AgentCallBackFilterStrategy(string name, string description)
		{
            m_name = name;
            m_description = description;
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="AgentCallBackFilterStrategy"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event can be transmitted.
        /// </summary>
        /// <value><c>true</c> if event allowed; otherwise, <c>false</c>.</value>
        public bool EventAllowed
        {
            get { return m_EventAllowed; }
            set { m_EventAllowed = value; }
        }

        /// <summary>
        /// Gets a value indicating if an error will stop strategy state machine to transition.
        /// </summary>
        /// <value><c>true</c> if exit on error; otherwise, <c>false</c>.</value>
        public bool ExitOnError
        {
            get { return m_ExitOnError; }
            set { m_ExitOnError = value; }
        }

        /// <summary>
        /// Gets the target strategy type.
        /// </summary>
        /// <value>The target strategy.</value>
        public StrategyType TargetStrategy
        {
            get { return m_type; }
            
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AgentCallBackFilterStrategy"/> is spawn.
        /// </summary>
        /// <value><c>true</c> if spawn; otherwise, <c>false</c>.</value>
        public bool Spawn
        {
            get { return m_Spawn; }
            set { m_Spawn = value; }
        }

        /// <summary>
        /// Gets the strategy state.
        /// </summary>
        /// <value>The state.</value>
        public StrategyStateType State
        {
            // Always reports ChangedState, whatever has been evaluated.
            get { return StrategyStateType.ChangedState; }
        }

        /// <summary>
        /// Gets the reasons.
        /// </summary>
        /// <value>The reasons.</value>
        public Model.Interaction.ReasonTypes Reasons
        {
            // Always reports Initial as the reason.
            get { return Model.Interaction.ReasonTypes.Initial; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// The data argument is read as a string array of accepted controller state names, and item
        /// as an agent envelope. If item is null, is not an IEnvelope&lt;IAgent&gt;, or its agent
        /// has no IController, the result is false. If data is not a string array, any agent with a
        /// controller passes.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
		{
			bool result = false;
            string[] state = data as string[];

			if(item != null)
			{
				IEnvelope<IAgent> agentEnvelope = item as IEnvelope<IAgent>; 
				if (agentEnvelope != null)
				{
					IController controller = (agentEnvelope.Body).Controller() as IController;
					if (controller != null)
					{
                        // testing the controller with the state
                        if (state != null)
                        {
                            // we use a list
                            foreach (string s in state)
                            {
                                // The match is an exact, case-sensitive comparison against the
                                // enum's name as returned by ToString. A null entry in the array
                                // throws here.
                                if (s.Equals(controller.State.ToString()))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        else result = true;
                    }
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public IStrategy ShallowCopy()
		{
			// The clone shares field references with this instance, which makes no difference here
			// because every field is a value type or a string.
			return this.MemberwiseClone() as IStrategy;
		}

		/// <summary>
		/// Creates a new object that is a full copy of the current instance.
		/// All fields are values or immutable strings, so a member-wise clone is complete.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public IStrategy DeepCopy()
		{
			// Identical to ShallowCopy; a new field that holds a mutable reference would make the
			// two copies share it.
			return this.MemberwiseClone() as IStrategy;
		}
	}
}
