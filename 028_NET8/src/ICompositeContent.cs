/// <summary>
/// Resource content that also reports an opacity as a double.
/// </summary>
internal interface ICompositeContent : IResourceContent, IContentNode, IResourceHolder
{
	double GetOpacity();
}
