/*
 * Wraps one AtomWriter over a ColorSpaceBase2 atom and exposes the writer's atom, context, target
 * and key strings through getters. As<DefT> builds a writer typed to a derived definition from the
 * held writer, passing it by reference. The write methods forward to that writer, and auto layout
 * lets the runtime order the struct's fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct StateHandle
{
	private AtomWriter<ColorSpaceBase2> writer;

	public StateHandle(ColorSpaceBase2 a, IndirectObject b, ImageState e)
	{
		writer = new AtomWriter<ColorSpaceBase2>(a, b, e);
	}

	public StateHandle(ColorSpaceBase2 a, IndirectObject b, ImageState e, string g, string i)
	{
		writer = new AtomWriter<ColorSpaceBase2>(a, b, e, g, i);
	}

	public StateHandle(ref AtomWriter<ColorSpaceBase2> a, ImageState b)
	{
		writer = new AtomWriter<ColorSpaceBase2>(ref a, b);
	}

	public ColorSpaceBase2 GetTarget()
	{
		return writer.Atom;
	}

	public IndirectObject GetSource()
	{
		return writer.Context;
	}

	public ImageState GetOwner()
	{
		return writer.Target;
	}

	public string GetLabel()
	{
		return writer.GetKey();
	}

	public string GetText()
	{
		return writer.Prefix;
	}

	public string GetCaption()
	{
		return writer.GetFullKey();
	}

	public AtomWriter<DefT> As<DefT>() where DefT : ColorSpaceBase2
	{
		return new AtomWriter<DefT>(ref writer);
	}

	public void WriteEntry(ActionResolver a, OperatorToken b, string e)
	{
		writer.WriteEntry(a, b, e);
	}

	public void WriteValue(ActionResolver a)
	{
		writer.WriteValue(a);
	}
}
