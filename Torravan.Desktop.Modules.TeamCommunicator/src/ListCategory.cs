using System.Collections.Generic;
using System.Linq;
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// ListCategory is a List of Category
    /// </summary>
    public class ListCategory : List<Category>    
    {
        public ListCategory()
        {

        }

        /// <summary>
        /// Items go through the ordered Add that drops duplicates, so the result is sorted and free
        /// of duplicates whatever the input order.
        /// </summary>
        public ListCategory(List<Category> listCategory)
        {
            foreach (Category cat in listCategory)
            {
                Add(cat);
            }
        }

        /// <summary>
        /// This hides List.Add, so calls made through a List&lt;Category&gt; reference skip both
        /// the duplicate check and the ordering.
        /// </summary>
        new public void Add(Category category)
        {
            // Insert category if it doesn't already exist
            if (!this.Any(categor => categor.Selection.Equals(category.Selection)))
            {
                // Sort by alpha order ("group" goes before "personal", just to respect existing order, but anyway it doesn't matter)
                int pos = 0;

                // Inserts before the first entry whose name sorts at or after the new one, which
                // keeps names in ascending culture order. An equal name with the other flag lands
                // just before the existing entry.
                foreach (var item in this)
                {
                    if (item.Selection.Key.CompareTo(category.Selection.Key) >= 0)
                        break;

                    pos++;
                }

                base.Insert(pos, category);
            }
        }

        public void Add(string oCategoryName, bool bIsCorporate)
        {
            foreach (Category category in this)
            {
                if (category.Selection.Key == oCategoryName)
                {
                    if (category.Selection.Value == bIsCorporate)
                        return;
                }
            }

            {
                Category cat = new Category(new KeyValuePair<string, bool>(oCategoryName, bIsCorporate));
                Add(cat);
            }
        }
        /// <summary>
        /// Return if the category which name is passed as parameter is corporate
        /// </summary>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public bool IsCorporate(string categoryName)
        {
            // The first entry with that name decides; an unknown name returns false.
            foreach (Category category in this)
            {
                if (category.Selection.Key == categoryName)
                    return category.Selection.Value;
            }

            return false;
        }
        /// <summary>
        /// Return if none of the list is corporate
        /// </summary>
        /// <returns></returns>
        public bool IsNoCorporate()
        {
            // Also true for an empty list.
            foreach (Category category in this)
            {
                if (category.Selection.Value)
                    return false;
            }

            return true;
        }
    }
}
