/*
 * Eight operators numbered 0 to 7, from Equal to Between; an unset value reads Equal.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    public enum SearchCriteriaOperators
    {
        Equal,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Lesser,
        LesserOrEqual,
        Like,
        Between
    }
}
