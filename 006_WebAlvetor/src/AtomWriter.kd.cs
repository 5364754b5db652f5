/// <summary>
/// Wraps one atom together with the indirect object and image state it is being checked against,
/// and sends that atom's diagnostics to an ActionResolver. The short key and the prefixed full key
/// are each computed on first request and then cached in the struct's own fields. The caching only
/// sticks on the copy the method is called on, so callers should hold the writer in a variable or
/// pass it by ref. The two by-ref constructors and ToBaseAtom convert between this typed form and
/// the AtomWriter&lt;ColorSpaceBase2&gt; form and keep any cached keys.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct AtomWriter<T0> where T0 : ColorSpaceBase2
{
	public readonly T0 Atom;

	public readonly IndirectObject Context;

	public readonly ImageState Target;

	private string key;

	public readonly string Prefix;

	private string fullKey;

	public AtomWriter(T0 atom, IndirectObject context, ImageState target)
	{
		Atom = atom;
		Context = context;
		Target = target;
		key = null;
		Prefix = null;
		fullKey = null;
	}

	public AtomWriter(T0 atom, IndirectObject context, ImageState target, string key, string prefix)
	{
		Atom = atom;
		Context = context;
		Target = target;
		this.key = key;
		Prefix = prefix;
		fullKey = null;
	}

	public AtomWriter(ref AtomWriter<ColorSpaceBase2> other)
	{
		// The cast through object throws InvalidCastException when the stored atom is not a T0.
		Atom = (T0)(object)other.Atom;
		Context = other.Context;
		Target = other.Target;
		key = other.key;
		Prefix = other.Prefix;
		fullKey = other.fullKey;
	}

	public AtomWriter(ref AtomWriter<ColorSpaceBase2> other, ImageState state)
	{
		// The atom is taken from the new state's Filter rather than from other, and Target becomes
		// that state, while context, keys and prefix are carried over.
		Atom = (T0)(object)state.Filter;
		Context = other.Context;
		Target = state;
		key = other.key;
		Prefix = other.Prefix;
		fullKey = other.fullKey;
	}

	public string GetKey()
	{
		if (key == null)
		{
			key = ActionResolver.FormatMessage(Atom.DisplayName);
		}
		return key;
	}

	public string GetFullKey()
	{
		if (fullKey == null)
		{
			// key is passed by ref, so BuildMessage can fill or change the cached short key while
			// it builds the full one.
			fullKey = ActionResolver.BuildMessage(ref key, Prefix, Atom.DisplayName);
		}
		return fullKey;
	}

	public AtomWriter<ColorSpaceBase2> ToBaseAtom()
	{
		// The constructor always resets fullKey to null, so the initializer copies it across to
		// keep a key that was already built.
		return new AtomWriter<ColorSpaceBase2>(Atom, Context, Target, key, Prefix)
		{
			fullKey = fullKey
		};
	}

	public void WriteEntry(ActionResolver resolver, OperatorToken token, string message)
	{
		resolver.ReportError(token, GetKey(), new object[] { Context.ObjectId, Prefix, message });
	}

	public void WriteMessage(ActionResolver resolver, string message)
	{
		resolver.ReportWarning(GetKey(), new object[] { Context.ObjectId, Prefix, message });
	}

	public void WriteAtom(ActionResolver resolver, OperatorToken token)
	{
		// This passes the raw key field rather than GetKey(), so it is still null unless GetKey or
		// GetFullKey ran earlier on this same copy.
		resolver.ReportResourceError(Atom, key, Prefix, token, Context);
	}

	public void WriteValue(ActionResolver resolver)
	{
		resolver.ReportFieldValue(Atom.Kind, GetKey(), Context.ObjectId, Prefix, Atom.Name, true);
	}

	public void WriteValue(ActionResolver resolver, SpecVersion version, string value)
	{
		resolver.ReportFieldValue(version, GetKey(), Context.ObjectId, Prefix, value, false);
	}
}
