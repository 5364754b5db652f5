/*
 * Scene node whose pending state holds a scale, a link color parser and a size. Load reads them
 * from attributes. OnAdvance recomputes them for a session and keeps the previous state's values
 * for attributes the session does not resolve. WithScale returns a copy with another scale, and
 * Write is empty, so the node writes nothing itself.
 */
using System;

internal sealed class ScaledBox : ElementNode2
{
  public ScaledBox(XmlSceneLoader loader)
    : base(loader, new ScaledBox.ScaledBoxState())
  {
    // This constructor disables the node and loads its attributes at once; the other constructor
    // sets scale and link directly and never calls Load.
    this.Enabled = false;
    this.Load();
  }

  public ScaledBox(double scale, ColorParser link, XmlSceneLoader loader)
    : base(loader, new ScaledBox.ScaledBoxState())
  {
    ScaledBox.ScaledBoxState state = (ScaledBox.ScaledBoxState) this.Pending;
    state.Scale = scale;
    state.Link = link;
  }

  public ColorParser GetHyperlink() => ((ScaledBox.ScaledBoxState) this.Pending).Link;

  public double GetSize() => ((ScaledBox.ScaledBoxState) this.Pending).Size;

  public double GetScale() => ((ScaledBox.ScaledBoxState) this.Pending).Scale;

  public ScaledBox WithScale(double scale)
  {
    // MemberwiseClone alone would share Pending with this box, so the copy gets the result of
    // Pending.Clone, and only that state's Scale changes.
    ScaledBox copy = (ScaledBox) this.MemberwiseClone();
    ScaledBox.ScaledBoxState state = (ScaledBox.ScaledBoxState) this.Pending.Clone();
    copy.Pending = state;
    state.Scale = scale;
    return copy;
  }

  public override void Load()
  {
    base.Load();
    ScaledBox.ScaledBoxState state = (ScaledBox.ScaledBoxState) this.Pending;
    string scaleText = this.ResolveAttribute(ManifestStrings.ResolveString(-42041381), (ColorSpace3) 131072);
    if (scaleText != null)
    {
      // A value containing the marker is a percentage: the marker is removed and the number
      // divided by 100, so 150 with the marker gives 1.5.
      if (scaleText.IndexOf(ManifestStrings.ResolveString(-42218794), StringComparison.Ordinal) >= 0)
        state.Scale = ValueParser.ParseNumber(scaleText.Replace(ManifestStrings.ResolveString(-42218794), string.Empty)) / 100.0;
      else
        state.Scale = ValueParser.ParseNumber(scaleText);
    }
    string linkText = this.ResolveAttribute(ManifestStrings.ResolveString(-42218534), (ColorSpace3) 262144);
    // A missing link attribute still yields a parser, built from a fixed default text.
    state.Link = new ColorParser(this, null, linkText ?? ManifestStrings.ResolveString(-42218962), ManifestStrings.ResolveString(-42218534));
    string sizeText = this.ResolveAttribute(ManifestStrings.ResolveString(-42217634), (ColorSpace3) 524288);
    // Without a size attribute Size stays -1, the unset value from ScaledBoxState.
    if (sizeText == null)
      return;
    state.Size = ValueParser.ParsePercent(sizeText);
  }

  protected override void OnAdvance(SessionState session, ElementNode2.PendingState previous)
  {
    base.OnAdvance(session, previous);
    ScaledBox.ScaledBoxState current = (ScaledBox.ScaledBoxState) this.Pending;
    ScaledBox.ScaledBoxState prior = (ScaledBox.ScaledBoxState) previous;
    string scaleText;
    // When an attribute is not resolved, the previous state's value is kept; when it resolves to
    // null, Scale resets to 0.0, Link to the default text and Size to -1.
    if (!session.TryResolve(ManifestStrings.ResolveString(-42041381), (ColorSpace3) 131072, out scaleText))
      current.Scale = prior.Scale;
    else if (scaleText == null)
      current.Scale = 0.0;
    else if (scaleText.IndexOf(ManifestStrings.ResolveString(-42218794), StringComparison.Ordinal) >= 0)
      current.Scale = ValueParser.ParseNumber(scaleText.Replace(ManifestStrings.ResolveString(-42218794), string.Empty)) / 100.0;
    else
      current.Scale = ValueParser.ParseNumber(scaleText);
    string linkText;
    if (!session.TryResolve(ManifestStrings.ResolveString(-42218534), (ColorSpace3) 262144, out linkText))
      current.Link = prior.Link;
    else
      current.Link = new ColorParser(this, session, linkText ?? ManifestStrings.ResolveString(-42218962), ManifestStrings.ResolveString(-42218534));
    string sizeText;
    if (!session.TryResolve(ManifestStrings.ResolveString(-42217634), (ColorSpace3) 524288, out sizeText))
      current.Size = prior.Size;
    else
      current.Size = sizeText == null ? -1.0 : ValueParser.ParsePercent(sizeText);
  }

  public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scopes)
  {
  }

  public sealed class ScaledBoxState : ElementNode2.PendingState
  {
    public ColorParser Link;
    public double Size;
    public double Scale;

    public ScaledBoxState() => this.Size = -1.0;

    public override ElementNode2.PendingState CreateEmpty() => new ScaledBox.ScaledBoxState();
  }
}
