namespace Torravan.Desktop.Modules.Contacts.Search
{
    /// <summary>
    /// Interface for content of interaction
    /// </summary>
    internal interface IInteractionContentSearch
    {
        /// <summary>
        /// Gets or sets the interaction content.
        /// </summary>
        /// <value>The interaction content.</value>
        string interactionContent { get; set; }

        /// <summary>
        /// check if a string is find in the interaction text.
        /// </summary>
        /// <param name="find">The find.</param>
        /// <returns></returns>
        bool isContainSubString(string find);

        /// <summary>
        /// check that a  interaction text containt a specical criteria
        /// </summary>
        /// <param name="sc">The sc.</param>
        /// <returns></returns>
        bool isMetSearchCriteria(IContactsearchCriteria sc);

    }
}
