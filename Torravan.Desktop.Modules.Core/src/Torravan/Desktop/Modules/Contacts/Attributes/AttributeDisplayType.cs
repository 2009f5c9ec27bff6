/*
 * Lists the display kinds for attribute field values.
 */
namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    public enum AttributeDisplayType
    {
        String = 0,
        Date = 1,
        Int = 2,
        Custom = 4,
        Boolean = 8,
        TCContact = 16,
        TCAgent = 32,
        /// <summary>
        /// Members without values continue from TCAgent: Text is 33 and SaType_CustomerDefinedID is
        /// 39.
        /// </summary>
        Text,
        Integer,
        TEXT,
        DATE,
        CHECK,
        Short,
        SaType_CustomerDefinedID
    }
}
