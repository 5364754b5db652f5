/*
 * Annotation that keeps one ContainerElement14 as state, built either for a new annotation with a
 * rectangle or around a native handle.
 */
#pragma warning disable CS0108 // XX hides inherited member YY.
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
#nullable disable
internal sealed class AtomLayer : Annotation2
{
	private ContainerElement14 _state;

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public AtomLayer(Document2 a, XRect2 b) : base(a, ManifestStrings.ResolveString(-42374114))
	{
		// Assigned first, since the next line calls SetRect on whatever GetState() returns.
		SetState(new ContainerElement14(GetAppearance().GetOwningDocument()));
		GetState().SetRect(new RectangleElement(ArrayAtom.FindArray(b), this));
	}

	internal AtomLayer(NativeThingHandle a, ObjectCollection b) : base(a, b)
	{
		SetState(new ContainerElement14(this));
	}

	public ContainerElement14 GetState() => _state;

	private void SetState(ContainerElement14 a) => _state = a;
}
