namespace Renraro.ExporterStandardItems
{
	/// <summary>
	/// When you have hierarchical data, you have to export both the data like "{Food|Fruity|Apple}", 
	/// but you also need the parent path like so: "{Food|Fruity}". This enum defines if you need the 
	/// parent-path or want the complete path
	/// </summary>
	public enum ParentPathOrHierarchicalFeature
	{
		/// <summary>
		/// ParentPath when you need the path to the parent-node.
		/// </summary>
		ParentPath,
	
		/// <summary>
		/// If the value-set is hierarchical and we want the complete path then use HierarchicalFeature
		/// </summary>
		HierarchicalFeature,
	}
}
