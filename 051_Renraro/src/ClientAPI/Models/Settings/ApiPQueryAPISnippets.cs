/*
 * Groups query snippets into six named lists by wrapping each library snippet in an API model,
 * keeping the order within each list.
 */
using System.Collections.Generic;
using System.Linq;
using Pims.Api.Queries;

namespace Renraro.ClientAPI.Models.Settings
{
	public class ApiPQueryAPISnippets
	{
		public List<ApiPQueryAPISnippet> BlockSnippets { get; set; }
		public List<ApiPQueryAPISnippet> ClauseSnippets { get; set; }
		public List<ApiPQueryAPISnippet> DefaultSnippets { get; set; }
		public List<ApiPQueryAPISnippet> EcApiSnippets { get; set; }
		public List<ApiPQueryAPISnippet> ExampleSnippets { get; set; }
		public List<ApiPQueryAPISnippet> QuerySnippets { get; set; }

		/// <summary>
		/// Every list argument must be non-null: each is enumerated with Select, and a null one
		/// throws ArgumentNullException, leaving the lists assigned before it already converted.
		/// </summary>
		public ApiPQueryAPISnippets(List<PQueryAPISnippet> blockSnippets, List<PQueryAPISnippet> clauseSnippets, List<PQueryAPISnippet> defaultSnippets, List<PQueryAPISnippet> ecApiSnippets, List<PQueryAPISnippet> exampleSnippets, List<PQueryAPISnippet> querySnippets)
		{
			// ToList materializes each projection once, so the properties hold independent lists
			// rather than lazy queries over the inputs.
			BlockSnippets = blockSnippets.Select(x => new ApiPQueryAPISnippet(x)).ToList();
			ClauseSnippets = clauseSnippets.Select(x => new ApiPQueryAPISnippet(x)).ToList();
			DefaultSnippets = defaultSnippets.Select(x => new ApiPQueryAPISnippet(x)).ToList();
			EcApiSnippets = ecApiSnippets.Select(x => new ApiPQueryAPISnippet(x)).ToList();
			ExampleSnippets = exampleSnippets.Select(x => new ApiPQueryAPISnippet(x)).ToList();
			QuerySnippets = querySnippets.Select(x => new ApiPQueryAPISnippet(x)).ToList();
		}
	}
}
