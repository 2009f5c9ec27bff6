using System.Linq;
using Torravan.Desktop.Infrastructure.Collections;
using Xunit;

namespace Torravan.Desktop.Modules.StandardResponse.Tests
{
    public class StandardResponseTests
    {
        static SRLItemViewModel Item(string type, string name, SRLItemViewModel parent)
        {
            var item = new SRLItemViewModel { Type = type, Name = name, Parent = parent };
            if (parent != null)
                parent.Children.Add(item);
            return item;
        }

        // Browsing by category: a category lists its sub-categories first, then its responses,
        // each by name; reaching a response opens every category above it.
        [Fact]
        public void ACategoryListsItsCategoriesThenItsResponsesAndOpensUpToAResponse()
        {
            var root = Item("Category", "Root", null);
            Item("Response", "Welcome", root);
            var billing = Item("Category", "Billing", root);
            Item("Response", "Apology", root);
            var refund = Item("Response", "Refund", Item("Category", "Refunds", billing));

            root.Children.Sort(new SRLItemViewModelComparer());
            refund.ExpandParent();

            Assert.Equal(new[] { "Billing", "Apology", "Welcome" }, root.Children.Select(c => c.Name).ToArray());
            Assert.True(billing.IsExpanded);
            Assert.True(root.IsExpanded);
            Assert.False(refund.IsExpanded);
        }

        [Fact]
        public void AnItemOfAnotherTypeIsNeitherCategoryNorResponse()
        {
            var item = Item("category", "Root", null);
            Assert.False(item.IsCategory());
            Assert.False(item.IsResponse());
        }
    }
}
