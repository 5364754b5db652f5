/*
 * Holds a few small object types and ObjectFactory, which turns a native object handle into the
 * matching managed wrapper, chosen by the kind the handle reports, and stamps that kind on the
 * result.
 */
using System;
using System.ComponentModel;

[Category("Component")]
internal sealed class Outline : Bookmark, IEquatable<Outline>
{
	internal Outline(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
	{
	}

	/// <summary>
	/// Test whether the two Outlines are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two Outlines are the same.")]
	public bool Equals(Outline outline)
	{
		return base.Equals(outline);
	}
}

internal sealed class ConstantKindProvider : ContainerBase
{
	public ConstantKindProvider()
	{
	}

	public override ElementKind3 GetDocument()
	{
		return ElementKind3.Constant;
	}
}

internal static class ObjectFactory
{
	/// <summary>
	/// The type is read once, and the same value picks the wrapper class and becomes its Kind, so
	/// every factory result carries its native type.
	/// </summary>
	internal static IndirectObject CreateObject(NativeThingHandle handle, ObjectCollection collection)
	{
		PackedValue type = handle.GetObjectType();
		IndirectObject obj = CreateObject(handle, collection, type);
		obj.Kind = type.Value;
		return obj;
	}

	private static IndirectObject CreateObject(NativeThingHandle handle, ObjectCollection collection, PackedValue type)
	{
		switch (type.Value)
		{
		case ObjectKind2.Catalog:
			return new Catalog(handle, collection);
		case ObjectKind2.Pages:
			return new PageNode(handle, collection);
		case ObjectKind2.Page:
			return new PageRef(handle, collection);
		case ObjectKind2.Annotation:
			{
				// Annotation2.Create may return null, and such annotations are wrapped as
				// FormField3.
				Annotation2 annotation = Annotation2.Create(handle, collection, false);
				if (annotation != null)
					return annotation;
				return new FormField3(handle, collection);
			}
		case ObjectKind2.Stream:
			return new StreamObject(handle, collection);
		case ObjectKind2.Outline:
			return new Outline(handle, collection);
		case ObjectKind2.Font:
			return new FontObject(handle, collection);
		case ObjectKind2.Bookmark:
			return new Bookmark(handle, collection);
		case ObjectKind2.Image:
			return new ImageLayer(handle, collection);
		case ObjectKind2.Jpeg:
			return new PixMap(handle, collection);
		case ObjectKind2.Text:
			return new TextLayer(handle, collection);
		case ObjectKind2.Line:
			return new GraphicLayer(handle, collection);
		case ObjectKind2.Wemf:
			return new ImageMetrics(handle, collection);
		case ObjectKind2.Geko:
			return new LayerInfo2(handle, collection);
		case ObjectKind2.Layer:
			return new LayerInfo2(handle, collection);
		case ObjectKind2.Grid:
			return new StreamObject(handle, collection);
		case ObjectKind2.Weps:
			return new StreamObject(handle, collection);
		case ObjectKind2.ColorSpace:
			return new ColorSpaceConverter(handle, collection);
		case ObjectKind2.IccProfile:
			return new IccProfile(handle, collection);
		case ObjectKind2.XRef:
			return new StreamObject(handle, collection);
		case ObjectKind2.GraphicsState:
			return new GraphicsState(handle, collection);
		case ObjectKind2.ObjectStream:
			return new StreamObject(handle, collection);
		case ObjectKind2.FormXObject:
			return new FormXObject(handle, collection);
		case ObjectKind2.Tipa:
			return new StreamObject(handle, collection);
		case ObjectKind2.Shading:
			return new StreamObject(handle, collection);
		case ObjectKind2.Function:
			return new StreamObject(handle, collection);
		case ObjectKind2.FileSpec:
			return new FileSpecification(handle, collection);
		case ObjectKind2.EmbeddedFile:
			return new EmbeddedFile(handle, collection);
		case ObjectKind2.Metadata:
			return new DocumentMetadata(handle, collection);
		case ObjectKind2.Stream3D:
			return new D3DStream(handle, collection);
		default:
			// Unlisted kinds become a StreamObject when HighFlag is set and a plain IndirectObject
			// otherwise.
			if (!type.HighFlag)
				return new IndirectObject(handle, collection);
			return new StreamObject(handle, collection);
		}
	}

	/// <summary>
	/// Wraps a detached clone of the handle with no owning collection.
	/// </summary>
	internal static IndirectObject CreateDetached(NativeThingHandle handle)
	{
		return CreateObject(handle.CloneDetached(), null);
	}

	internal static IndirectObject TryCreate(NativeThingHandle handle, ObjectCollection collection)
	{
		NativeThingHandle copy = handle.Duplicate();
		// Wraps a duplicate of the handle, and returns null when the duplicate reports
		// IsSatisfied() or IsInvalid().
		if (!copy.IsSatisfied() && !copy.IsInvalid())
			return CreateObject(copy, collection);
		return null;
	}
}
