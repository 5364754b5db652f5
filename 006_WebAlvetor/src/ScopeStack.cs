/*
 * Keeps a stack of attribute scopes read from XML, so a name resolves to its innermost definition.
 * The root scope is seeded with one default attribute; ReadScope pushes each newly read scope and
 * PopScope removes the top one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.IG.Atoms;

internal sealed class ScopeStack
{
	private XmlSceneLoader loader;
	private List<AttributeReader2> scopes;

	public ScopeStack(XmlSceneLoader loader)
	{
		this.loader = loader;
		AttributeReader2 scope = new AttributeReader2(this.loader);
		scope.GetAttributes().Add(ManifestStrings.ResolveString(-42218598), ManifestStrings.ResolveString(-42218962));
		scopes = new List<AttributeReader2>();
		scopes.Add(scope);
	}

	public ScopeStack(ScopeStack other)
	{
		loader = other.loader;
		// The copy gets its own list but holds the same scope objects, so pushing or popping one
		// stack leaves the other alone.
		scopes = new List<AttributeReader2>(other.scopes.Count);
		scopes.AddRange(other.scopes);
	}

	public AttributeReader2 ReadScope(XmlReader reader)
	{
		AttributeReader2 scope = new AttributeReader2(loader);
		scope.ReadAttributes(reader);
		PushScope(scope);
		return scope;
	}

	public void PushScope(AttributeReader2 scope)
	{
		scopes.Add(scope);
	}

	public void PopScope()
	{
		// Nothing protects the root scope; popping an empty stack throws
		// ArgumentOutOfRangeException.
		scopes.RemoveAt(scopes.Count - 1);
	}

	public string FindValue(string name)
	{
		int val = -1;
		return FindValue(name, scopes.Count - 1, ref val);
	}

	/// <summary>
	/// A negative start means the top scope, and a start at or past Count returns null. Null scopes
	/// are skipped, and found receives the index that answered, e.g. 0 when only the root scope
	/// defines the name out of three.
	/// </summary>
	public string FindValue(string name, int start, ref int found)
	{
		if (start < 0)
		{
			start = scopes.Count - 1;
		}
		if (scopes.Count > start)
		{
			int num = start;
			while (num >= 0)
			{
				AttributeReader2 scope = scopes[num];
				if (scope != null)
				{
					string text = scope.ResolveValue(name);
					if (text != null)
					{
						found = num;
						return text;
					}
				}
				num--;
			}
		}
		return null;
	}
}
