using System;
using System.Collections.Generic;

internal sealed class MemberSetBinder : OperatorBase
{
	public MemberSetBinder()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990502671);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind GetBindingKind()
	{
		return OperatorKind.SetMember;
	}

	public override ScriptValue BindSetMember(EvalContext context)
	{
		ScriptValue returnValue;
		ScriptValue.FixedValueObject argument;
		ScriptValue member, argument0, instance;
		// A non-null result from usn ends the assignment and is passed back unchanged.
		returnValue = context.usn(out member, out argument0, out instance);
		if (returnValue is not null)
			return returnValue;
		// If the member cannot be converted, assigning onto either of the two constant instances
		// yields null instead of the conversion result.
		returnValue = member.ToRange(context.upw(), out ScriptValue.JsObject metaDynamic);
		if (returnValue is not null)
		{
			if (ReferenceEquals(member, ScriptValue.ValueConstants.Instance) || ReferenceEquals(member, ScriptValue.NullValue.Instance))
					return null;
			return returnValue;
		}
		argument = argument0 as ScriptValue.FixedValueObject;
		// A non-negative fixed value uses the uint index overload. A negative one, such as -1,
		// falls through and is set by its text name.
		if (argument is not null && argument.Value >= 0)
				return metaDynamic.ran(context, (uint)argument.Value, instance);
		returnValue = argument0.ToText(context, out string memberName);
		if (returnValue is not null)
				return returnValue;
		returnValue = metaDynamic.ran(context, memberName, instance);
		if (returnValue is null)
				return null;
		// A Label result is mapped to null, so callers never receive it from a set.
		if (returnValue is ScriptValue.Label)
				return null;
		return returnValue;
	}
}

/// <summary>
/// Holds the binding info and the binder list for one call site. The list passed in is stored as a
/// reference, not copied.
/// </summary>
internal sealed class CallSiteInfo
{
	public BindingInfo binder;

	public List<OperatorBase> binders;

	public CallSiteInfo()
	{
	}

	public CallSiteInfo(List<OperatorBase> binders)
	{
		this.binders = binders;
	}
}

internal class ResolvedItem<T0, T1> : RendererBase where T0 : Codecs.Builder<T0, T1>, new()
{
	protected Candidate source;

	protected ScopeStack<T0, T1>.ScopeFrame itemPair;

	protected ResolvedItem()
	{
	}

	public ResolvedItem(ScopeStack<T0, T1>.ScopeFrame frame)
	{
		// The stored frame is built from the given one, and the source is read from the given
		// frame when the item is created.
		itemPair = new ScopeStack<T0, T1>.ScopeFrame(frame);
		source = frame.GetStyle();
		aemk();
	}

	public override string ToString()
	{
		// A null source is formatted as an empty string.
		return string.Format(StringTable.adwg(1990213610), source is null ? string.Empty : source.aafd(), itemPair.ToString());
	}

	public Candidate GetSource()
	{
		return source;
	}

	public ScopeStack<T0, T1>.ScopeFrame GetItemPair()
	{
		return itemPair;
	}

	public ColorValue2 GetPrimaryType()
	{
		return itemPair.GetStart().akfw();
	}

	public dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd.dje_zEMWRNDF3_ejd GetSecondaryType()
	{
		return itemPair.GetStart().akfy();
	}

	public ColorValue2 GetOtherType()
	{
		return itemPair.GetEnd().akfw();
	}

	public Codecs.CodecItem<T0, T1> GetItemList()
	{
		return itemPair.GetNode();
	}
}

internal sealed class NormalGenerator : Geometry
{
	public NormalGenerator()
	{
		pua((NativeInvoker2.Source)3);
	}

	public override void ComputeNormals(Geometry.NormalAttributes param)
	{
		// Nothing is done unless there are vertices and the index count is a non-zero multiple of
		// 3, one triple per triangle.
		if (ptc.Count == 0 || ptd.Count == 0 || ptd.Count % 3 != 0)
				return;
		// When pte already has entries, nothing is computed.
		if (pte.Count > 0)
				return;

		if (param == Geometry.NormalAttributes.PerMesh)
		{
			// In PerMesh mode only the first triangle's normal is used for the whole mesh.
			Vector3D normal = ComputeFaceNormal(ptc[ptd[0]], ptc[ptd[1]], ptc[ptd[2]]);
			ptp(normal);
			return;
		}

		var normals = new Vector3D[ptc.Count];
		for (var h = 0; h < ptd.Count; h += 3)
		{
			var n = ComputeFaceNormal(ptc[ptd[h]], ptc[ptd[h + 1]], ptc[ptd[h + 2]]);
			// A vertex shared by several triangles keeps the normal of the last triangle that
			// lists it; normals are not averaged.
			normals[ptd[h]] = n;
			normals[ptd[h + 1]] = n;
			normals[ptd[h + 2]] = n;
		}
		ptq(normals, param);
	}

	public override void __nada3dba5914f7497a493f082(Geometry.NormalAttributes param, bool always_orthagonal)
	{
		if (ptc.Count == 0 || ptd.Count == 0 || ptd.Count % 3 != 0)
				return;
		if (pte.Count > 0 || ptg.Count > 0 || pth.Count > 0)
				return;

		if (param == Geometry.NormalAttributes.PerMesh)
		{
			ComputeTangentFrame(ptc[ptd[0]], ptc[ptd[1]], ptc[ptd[2]], out var n, out var t, out var b, always_orthagonal);
			ptp(n);
			ptt(t, b);
			return;
		}
		var normals = new Vector3D[ptc.Count];
		var tangents = new Vector3D[ptc.Count];
		var bitangents = new Vector3D[ptc.Count];

		for (var i = 0; i < ptd.Count; i += 3)
		{
			ComputeTangentFrame(ptc[ptd[i]], ptc[ptd[i + 1]], ptc[ptd[i + 2]], out var n2, out var t2, out var b2, always_orthagonal);
			normals[ptd[i]] = n2;
			normals[ptd[i + 1]] = n2;
			normals[ptd[i + 2]] = n2;
			tangents[ptd[i]] = t2;
			tangents[ptd[i + 1]] = t2;
			tangents[ptd[i + 2]] = t2;
			bitangents[ptd[i]] = b2;
			bitangents[ptd[i + 1]] = b2;
			bitangents[ptd[i + 2]] = b2;
		}
		ptq(normals, param);
		ptu(tangents, bitangents);
	}

	private Vector3D ComputeFaceNormal(Vector3D a, Vector3D b, Vector3D e)
	{
		// The normal is (b-a) x (e-a). With a=(0,0,0), b=(1,0,0), e=(0,1,0) it is (0,0,1), so the
		// winding order sets the normal's direction.
		var s = Vector3D.Subtract(in b, in a);
		var t = Vector3D.Subtract(in e, in a);
		var c = Vector3D.Cross(in s, in t);
		c.Normalize();
		return c;
	}

	private void ComputeTangentFrame(Vector3D a, Vector3D b, Vector3D e, out Vector3D normal, out Vector3D tangent, out Vector3D bitangent, bool fixedTangent)
	{
		normal = ComputeFaceNormal(a, b, e);
		if (fixedTangent)
		{
			// The fixed tangent (1,0,0) is not projected into the triangle's plane. It stays the
			// same whatever the triangle's shape.
			tangent = new Vector3D(1d, 0d, 0d);
		}
		else
		{
			// The tangent follows the edge from a to b, so it lies in the triangle and is
			// perpendicular to the normal.
			tangent = Vector3D.Subtract(in b, in a);
			tangent.Normalize();
		}
		// The bitangent n x t is perpendicular to both the normal and the tangent.
		bitangent = Vector3D.Cross(in normal, in tangent);
		bitangent.Normalize();
	}
}
