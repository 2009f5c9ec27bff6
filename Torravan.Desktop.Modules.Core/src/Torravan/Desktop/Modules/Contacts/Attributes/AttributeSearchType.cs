/*
 * Lists the kinds of attribute search, sharing explicit values with the display kinds up to
 * TCAgent and numbering further kinds after it.
 */
namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    /// <summary>
    /// Mirrors AttributeDisplayType value for value.
    /// </summary>
    public enum AttributeSearchType
    {
        String = 0,
        Date = 1,
        Int = 2,
        Custom = 4,
        Boolean = 8,
        TCContact = 16,
        TCAgent = 32,
        /// <summary>
        /// Members without a value count up from TCAgent, so DateTime is 33 and IntEnum 34.
        /// </summary>
        DateTime,
        IntEnum,
        QuickSearch,
        None,
        Logical,
        text,
        StringEnum,
        MultipleDropdown,
        List,
        Flag,
        Dropdown,
        CustomEnum,
        Contact,
        Agent,
        UserDefined,
        Range,
        NORMAL,
        Digit
    }
}
