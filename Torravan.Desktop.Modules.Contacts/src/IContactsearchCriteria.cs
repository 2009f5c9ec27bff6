/*
 * One search criterion made of a field, a value, an operator and a combination, set directly or
 * through Init.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    public interface IContactsearchCriteria
    {
         string field { get;set; }
         string value { get; set; }
         SearchCriteriaOperators criterion { get; set; }
         SearchCriteriaCombine combine { get; set; }
         string searchOperator { get; set; }

         void Init(string searchField, string searchValue, string searchOperator, SearchCriteriaCombine searchCombine);
         /// <summary>
         /// Init takes the operator as a string, held beside the SearchCriteriaOperators criterion;
         /// this overload adds isSQL.
         /// </summary>
         void Init(string searchField, string searchValue, string searchOperator, SearchCriteriaCombine searchCombine, bool isSQL);

         string AppendSearchSymbols(string value);
    }
}
