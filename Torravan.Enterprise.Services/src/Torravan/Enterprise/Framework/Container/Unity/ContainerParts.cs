using System;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Attributes;

namespace Torravan.Enterprise.Framework.Container.Unity
{
    /// <summary>
    /// The parameters the container extension hands to its build strategies (the container).
    /// </summary>
    public interface ICreationParametersPolicy
    {
        object[] Parameters { get; }
    }

    public class CreationParameterPolicy : ICreationParametersPolicy
    {
        public CreationParameterPolicy(object[] parameters) { Parameters = parameters; }
        public object[] Parameters { get; private set; }
    }

    /// <summary>
    /// One instance for the whole process, whatever thread resolves it.
    /// </summary>
    public class GlobalThreadLifeTimeManager : LifetimeManager
    {
        private readonly object sync = new object();
        private object value;

        public override object GetValue() { lock (sync) return value; }
        public override void SetValue(object newValue) { lock (sync) value = newValue; }
        public override void RemoveValue() { lock (sync) value = null; }
    }

    /// <summary>
    /// Gives each built object a unique id: its string properties marked [EnterpriseUid] that
    /// are still empty or the empty Guid get a new Guid.
    /// </summary>
    public class UidAttributeStrategy : BuilderStrategy
    {
        public override void PostBuildUp(IBuilderContext context)
        {
            if (context.Existing == null) return;
            foreach (var p in context.Existing.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (p.PropertyType != typeof(string) || !p.IsDefined(typeof(EnterpriseUidAttribute), true)) continue;
                var setter = p.GetSetMethod(true);
                var current = p.GetValue(context.Existing, null) as string;
                if (setter != null && (string.IsNullOrEmpty(current) || current == Guid.Empty.ToString()))
                    setter.Invoke(context.Existing, new object[] { Guid.NewGuid().ToString() });
            }
        }
    }
}
