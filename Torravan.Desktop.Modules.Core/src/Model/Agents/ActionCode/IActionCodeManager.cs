using System.Collections.Generic;
using Torravan.Enterprise.Core;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Core.Model.Agents.ActionCode
{
    /// <summary>
    /// Defines a manager to control ActionCode
    /// </summary>
    public interface IActionCodeManager
    {
        /// <summary>
        /// Gets the action code util.
        /// </summary>
        /// <param name="codeIn">The extension IN.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        IActionCodeUtil GetActionCodeUtil(string codeIn, IList<CfgActionCode> list);

        /// <summary>
        /// Gets the action code.
        /// </summary>
        /// <param name="reasons">The reasons.</param>
        /// <param name="extensions">The extensions.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        string GetActionCode(InteractionData reasons, InteractionData extensions, IList<CfgActionCode> list);

        /// <summary>
        /// Gets the action code.
        /// </summary>
        /// <param name="actionCodeName">Name of the action code.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        string GetActionCode(string actionCodeName, IList<CfgActionCode> list);
    }

    /// <summary>
    /// Defines an object to configuration reasons and extensions KVC
    /// From IN to OUT
    /// </summary>
    public interface IActionCodeUtil
    {
        /// <summary>
        /// Gets or sets the work mode.
        /// </summary>
        /// <value>The work mode.</value>
        Torravan.Enterprise.Model.Identity.WorkMode WorkMode { get; set; }

        /// <summary>
        /// Gets or sets the extensions.
        /// </summary>
        /// <value>The extensions.</value>
        Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get; set; }

        /// <summary>
        /// Gets or sets the reasons.
        /// </summary>
        /// <value>The reasons.</value>
        Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }
    }

    /// <summary>
    /// Defines an object to configuration reasons and extensions KVC
    /// From IN to Out
    /// </summary>
    internal interface IActionCodeUtilReverse
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        string Key { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        object Value { get; set; }
    }
}
