using System;
using System.Collections.Generic;
using System.Linq;

using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// A set of import mappings (what to import to what).
	/// May be used to get suggested mappings for a sheet or the actual mappings for import.
	/// For a mapping, only identification of a LanguageSafeAccess value; the 
	/// language is identified by the Language on the ImportMappingSet.
	/// ImportMappingSet.Settings.MarkFeatureToImport will be changed to match the given Mappings on apply.
	/// </summary>
	public class ApiImportMappingSet
	{
		/// <summary>
		/// Import mapping set Id
		/// </summary>
		public int? Id { get; set; }

		/// <summary>
		/// Mapping set name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// UserId of creator of mapping set
		/// </summary>
		public string UserId { get; set; }

		/// <summary>
		/// How the set is shared (unlisted, or shared with everyone)
		/// </summary>
		public ShareKind Shared { get; set; }

		/// <summary>
		/// Base feature this mapping set is associated with
		/// </summary>
		public string BaseFeature { get; set; }

		/// <summary>
		/// Mappings to use or having been applied
		/// </summary>
		public List<ApiImportMapping> Mappings { get; set; }

		/// <summary>
		/// Settings to use or having been applied
		/// </summary>
		public ApiImportMappingSetSettings Settings { get; set; }

		/// <summary>
		/// When this set was created
		/// </summary>
		public DateTimeOffset? Created { get; set; }

		/// <summary>
		/// Last time the mappings in this set was modified
		/// </summary>
		public DateTimeOffset? Modified { get; set; }

		/// <summary>
		/// Intended for deserialization 
		/// </summary>		
		public ApiImportMappingSet()
		{
		}

		/// <summary>
		/// Creates an instance
		/// </summary>
		/// <param name="importMappingSet"></param>
		public ApiImportMappingSet( ImportMappingSet importMappingSet )
		{
			Id = importMappingSet.Id;
			Name = importMappingSet.Name;
			UserId = importMappingSet.UserId;
			Shared = importMappingSet.Shared;
			BaseFeature = importMappingSet.BaseFeature;
			// A missing mapping list becomes an empty list, so clients always get a list. ToModel
			// treats a null list the same way.
			Mappings = importMappingSet.Mappings?.Select( im => new ApiImportMapping( im ) ).ToList() ??
					   new List<ApiImportMapping>();
			// Settings stay null when the model has none. They are not replaced by defaults.
			Settings = importMappingSet.Settings != null ? new ApiImportMappingSetSettings( importMappingSet.Settings ) : null;
			Created = importMappingSet.Created;
			Modified = importMappingSet.Modified;
		}

		/// <summary>
		/// Converts to a model
		/// </summary>
		/// <returns>model</returns>
		public ImportMappingSet ToModel()
		{
			// A null Mappings list, as from a deserialised set without mappings, is treated
			// as an empty list. Created and Modified go back as given.
			ImportMappingSet importMappingSet = new ImportMappingSet( Id,
																	  Name,
																	  UserId,
																	  Shared,
																	  BaseFeature,
																	  new ImportMappings( Mappings?.Select( aip => aip.ToModel() ) ),
																	  Settings?.ToModel(),
																	  Created,
																	  Modified );
			return importMappingSet;
		}
	}
}
