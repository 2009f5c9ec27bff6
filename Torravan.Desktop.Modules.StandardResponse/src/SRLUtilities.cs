/*
 * Collapses a list of category strings to the distinct shortest prefixes found in that same list,
 * kept in first-seen order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.StandardResponse
{
	public class SRLUtilities
	{
		public static List<string> EliminateDuplicateCategories( List<string> categories )
		{
			List<string> theResult = new List<string>();
			string theCategoryPath = "";

			foreach (string theCategory in categories)
			{
				theCategoryPath = GetCategoryPath(theCategory, categories);

				if (!theResult.Contains(theCategoryPath))
				{
					theResult.Add(theCategoryPath);
				}
			}

			return theResult;
		}



		public static string GetCategoryPath( string category, List<string> categories )
		{
			string theBestPath = category;

			if (categories.Count == 0)
			{
				return category;
			}

			foreach (string theCategory in categories)
			{
				// Each match shortens the result to a listed prefix, so it ends at the shortest
				// one: "A/B/C" with ["A/B", "A"] becomes "A/B", then "A". The test is a plain
				// string prefix, so "AB" also reduces to "A".
				if ( theBestPath.StartsWith(theCategory) && theBestPath.Length > theCategory.Length )
				{
					theBestPath = theCategory;
				}
			}

			return theBestPath;
		}
	}
}
