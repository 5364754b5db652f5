/// <summary>
/// Base for nodes that produce a RenderCommand; IsEnabled stays false unless the bool constructor
/// sets it.
/// </summary>
internal abstract class SceneNode
{
	public readonly bool IsEnabled;

	public abstract RenderCommand CreateCommand();

	public SceneNode()
	{
	}

	public SceneNode(bool nop)
	{
		IsEnabled = nop;
	}
}
