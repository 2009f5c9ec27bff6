using System.Reflection;
using Torravan.Enterprise.Model.ServiceModel;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The service hands out itself as its provider: loading goes to its own container.
    /// </summary>
    public partial class PSTServiceImpl
    {
        public bool Load() { return m_LocalContainer != null && m_LocalContainer.Load(); }

        public bool Load(string filename) { return m_LocalContainer != null && m_LocalContainer.Load(filename); }

        public bool Load(Assembly asssembly) { return m_LocalContainer != null && m_LocalContainer.Load(asssembly); }
    }
}
