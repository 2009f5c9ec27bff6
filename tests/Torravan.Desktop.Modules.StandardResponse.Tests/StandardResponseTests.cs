/*
 * Drives the standard response panel model end to end against the fixture's contact server. Each
 * test sets the server's answer for each method, opens the panel on the fixture's case and acts on
 * it. It then checks both the panel's items and the parameters the server received. The cases are
 * browsing, search, favorites, field-code rendering, a refused response and an expired response
 * used as an email signature.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Xunit;

namespace Torravan.Desktop.Modules.StandardResponse.Tests
{
    /// <summary>
    /// The standard responses jobs through the module's panel model and contact server handling,
    /// the middle layer's contact service asking the contact server on 127.0.0.1.
    /// </summary>
    public class StandardResponseTests : System.IDisposable
    {
        /// <summary>
        /// xUnit creates one class instance per test, so each test gets its own server and
        /// container and disposes them in Dispose.
        /// </summary>
        readonly SrlFixture f = new SrlFixture();

        public void Dispose() { f.Dispose(); }

        /// <summary>
        /// Library layout: category Billing (CAT1) holds response Apology (SR1) and subcategory
        /// Refunds (CAT2), and Refunds holds response Refund (SR2).
        /// </summary>
        static KeyValueCollection Library()
        {
            var refunds = new KeyValueCollection { { "Name", "Refunds" },
                { "ChildrenStdResponses", new KeyValueCollection { { "SR2", new KeyValueCollection { { "TheName", "Refund" } } } } } };
            var billing = new KeyValueCollection { { "Name", "Billing" },
                { "ChildrenCategories", new KeyValueCollection { { "CAT2", refunds } } },
                { "ChildrenStdResponses", new KeyValueCollection { { "SR1", new KeyValueCollection { { "TheName", "Apology" } } } } } };
            return new KeyValueCollection { { "SRLContent", new KeyValueCollection { { "CAT1", billing } } } };
        }

        [Fact]
        public void BrowsesTheLibraryByCategory()
        {
            f.Answer = (method, p) => method == "GetAllCategories" ? Library() : null;
            var panel = f.Panel();
            // Load sends GetAllCategories; any method the answer does not name gets a fault.
            panel.Load();

            var billing = (SRLItemViewModel)panel.ResponsesItems.Single();
            Assert.Equal("Billing", billing.Name);
            // Subcategories are listed before responses, so Refunds comes before Apology.
            Assert.Equal(new[] { "Refunds", "Apology" }, billing.Children.Select(c => c.Name).ToArray());
            Assert.Equal("Refund", ((SRLItemViewModel)billing.Children[0]).Children.Single().Name);

            // The flat view lists every response with its parent category; the names are sorted
            // here because their order is not part of the check.
            panel.TreeViewMode = false;
            Assert.Equal(new[] { "Apology/Billing", "Refund/Refunds" },
                panel.ResponsesItems.Cast<SRLItemViewModel>().Select(r => r.Name + "/" + r.ParentCategoryName).OrderBy(n => n).ToArray());
            // TenantId comes from the agent's person, tenant 101.
            Assert.Equal(101, (int)f.Sent("GetAllCategories").Last()["TenantId"]);
        }
        [Fact]
        public void SearchesTheLibraryAndShowsTheCategoriesLeadingToTheResponsesFound()
        {
            f.Answer = (method, p) => method == "GetAllCategories" ? Library()
                : method == "Search" ? new KeyValueCollection { { "FoundDocuments", 1 }, { "ReturnedDocuments", 1 },
                    { "Documents", new KeyValueCollection { { "0", new KeyValueCollection { { "Id", "SR2" }, { "TheName", "Refund" } } } } } }
                : null;
            var panel = f.Panel();
            panel.Load();

            // The double space still yields two terms joined by a single OR, with no empty term
            // between them.
            panel.SearchedString = "refund  money";

            var sent = f.Sent("Search").Single();
            Assert.Equal("refund OR money", sent["Query"]);
            Assert.Equal("srl", sent["IndexName"]);
            // Only the categories leading to the found response remain (Billing, then Refunds,
            // then Refund), while Apology is left out.
            var billing = (SRLItemViewModel)panel.ResponsesItems.Single();
            var refunds = (SRLItemViewModel)billing.Children.Single();
            Assert.Equal("Refunds", refunds.Name);
            Assert.Equal("Refund", refunds.Children.Single().Name);
        }

        [Fact]
        public void AddsAndRemovesAFavorite()
        {
            // The server-side favorites, changed by the add and delete methods and returned by
            // GetAgentStdRespFavorites as repeated "StdResp" entries.
            var favorites = new List<string>();
            f.Answer = (method, p) =>
            {
                switch (method)
                {
                    case "GetAllCategories": return Library();
                    case "AddAgentStdRespFavorite": favorites.Add(p.GetAsString("StdResp")); return new KeyValueCollection();
                    case "DeleteAgentStdRespFavorite": favorites.Remove(p.GetAsString("StdResp")); return new KeyValueCollection();
                    case "GetAgentStdRespFavorites":
                        var list = new KeyValueCollection();
                        foreach (string id in favorites) list.Add("StdResp", id);
                        return list;
                    case "GetStandardResponse": return new KeyValueCollection { { "Id", p.GetAsString("StandardResponseId") }, { "TheName", "Apology" } };
                }
                return null;
            };
            var panel = f.Panel();
            panel.Load();
            panel.SelectedItem = ((SRLItemViewModel)panel.ResponsesItems[0]).Children.Single(c => c.Name == "Apology");
            Assert.True(panel.AddToFavoritesEnabled);

            panel.AddToFavorites();
            // AgentId is the person's DBID, 7.
            Assert.Equal(7, (int)f.Sent("AddAgentStdRespFavorite").Single()["AgentId"]);
            // Once a response is a favorite, adding is disabled and removing is enabled.
            Assert.False(panel.AddToFavoritesEnabled);
            Assert.True(panel.RemoveFromFavoritesEnabled);
            // The second view choice shows the favorites, and its item is filled from
            // GetStandardResponse.
            panel.SelectedView = panel.ViewChoices[1];
            Assert.Equal("Apology", panel.ResponsesItems.Single().Name);

            panel.SelectedItem = panel.ResponsesItems.Single();
            panel.RemoveFromFavorites();
            Assert.Equal("SR1", f.Sent("DeleteAgentStdRespFavorite").Single()["StdResp"]);
            // After the removal the favorites view holds nothing.
            Assert.Empty(panel.ResponsesItems);
        }

        [Fact]
        public void RendersTheFieldCodesOfTheResponseToInsert()
        {
            f.Answer = (method, p) =>
            {
                switch (method)
                {
                    case "GetAllCategories": return Library();
                    case "GetStandardResponse": return new KeyValueCollection { { "Id", "SR1" }, { "TheName", "Apology" },
                        { "Subject", "About <$ Interaction.Subject $>" }, { "Body", "Dear <$ Contact.FirstName $>" } };
                    // Only the contact's first-name code is replaced; the subject keeps its code,
                    // and only the body is checked.
                    case "RenderFieldCodes": return new KeyValueCollection { { "Text", p.GetAsString("Text").Replace("<$ Contact.FirstName $>", "Ann") } };
                }
                return null;
            };
            var panel = f.Panel();
            panel.Load();
            panel.SelectedItem = ((SRLItemViewModel)panel.ResponsesItems[0]).Children.Single(c => c.Name == "Apology");

            // The case's main interaction, I1.
            string interactionId = panel.GetInteractionIdWhereToInsertResponse();
            var parameters = panel.GetStandardResponseParametersToInsert(interactionId);

            Assert.Equal("I1", interactionId);
            Assert.Equal("Dear Ann", parameters["text"]);
            Assert.Equal("SR1", parameters["StandardResponceId"]);
            // The render request carries the enterprise interaction id, E1.
            Assert.Contains("E1", f.Sent("RenderFieldCodes").Select(p => p.ToString()).First());
        }
        [Fact]
        public void SearchingTheFavoritesOfAnAgentWithoutAnyFindsNothing()
        {
            f.Answer = (method, p) => method == "GetAllCategories" ? Library() : method == "GetAgentStdRespFavorites" ? new KeyValueCollection() : null;
            var panel = f.Panel();
            panel.Load();
            // Favorites view of an agent who has none: searching sends no Search request and
            // leaves the panel showing no data.
            panel.SelectedView = panel.ViewChoices[1];

            panel.SearchedString = "refund";

            Assert.Empty(f.Sent("Search"));
            Assert.Empty(panel.ResponsesItems);
            Assert.True(panel.NoData);
        }

        [Fact]
        public void AResponseTheServerRefusesGivesNothingToInsert()
        {
            f.Answer = (method, p) => method == "GetAllCategories" ? Library() : null;
            var panel = f.Panel();
            panel.Load();
            panel.SelectedItem = ((SRLItemViewModel)panel.ResponsesItems[0]).Children.Single(c => c.Name == "Apology");

            // GetStandardResponse is sent once and faulted; there is no retry and no rendering,
            // and the result is null.
            Assert.Null(panel.GetStandardResponseParametersToInsert(panel.GetInteractionIdWhereToInsertResponse()));
            Assert.Single(f.Sent("GetStandardResponse"));
            Assert.Empty(f.Sent("RenderFieldCodes"));
        }

        [Fact]
        public void AnExpiredResponseIsNotTakenAsEmailSignature()
        {
            f.Answer = (method, p) => method == "GetAllCategories" ? Library()
                : method == "GetStandardResponse" ? new KeyValueCollection { { "Id", "SR1" }, { "TheName", "Apology" }, { "Body", "Regards" },
                    { "ExpirationDate", "2020-01-02T03:04:05.006Z" } }
                : null;
            f.Panel();
            // The command type is internal, so it is looked up by name and created with the
            // container as its only constructor argument.
            var command = (Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)System.Activator.CreateInstance(typeof(IResponsesViewModel).Assembly.GetType(
                "Torravan.Desktop.Modules.StandardResponse.AddSignatureParametersStandardResponseCommand", true), f.Container);
            // The signature option names a response by its category and response name.
            var parameters = new Dictionary<string, object> { { "SignatureOptionValue", "response:Billing/Apology" } };

            command.Execute(parameters, null);

            var signature = (IDictionary<string, object>)parameters["SignatureParameters"];
            // The response's expiration date has passed, so the error mentions it and no text is
            // offered for rendering.
            Assert.Contains("(expired", (string)signature["error"]);
            Assert.False(signature.ContainsKey("textToRender"));
        }
    }
}
