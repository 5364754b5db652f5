/*
 * A form-field element with two required attributes, three attributes that are both inheritable
 * and required, and one boolean attribute, each keyed by a StringTable entry, which it serializes
 * through an ElementWriter. Constructors either validate a parsed atom and context, throwing
 * ArgumentException on failure, or load another element's parse context with an optional
 * direct-flag override. Write brackets its work between theWriter.Begin(this) and
 * theWriter.End(this) and sets the writer as owner only for that span. Reset clears the four
 * cached child nodes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

  internal sealed partial class CompositeElement7 : FormField
  {
    /// <summary>
    /// Cached child nodes; Reset sets all four back to null together with the base state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContentElement7 ContentNode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element StartNode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element EndNode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element OverrideNode;

    public CompositeElement7()
    {
    }

    /// <summary>
    /// Throws ArgumentException when the atom fails IsValidFor in this context, so every instance
    /// built this way has passed validation.
    /// </summary>
    public CompositeElement7(Atom atom, ParseContext context)
      : this()
    {
      if (!this.IsValidFor(atom, context))
        throw new ArgumentException(StringTable.Get(1990498551));
    }

    public CompositeElement7(ParseContext context)
      : this()
    {
      if (!this.IsValidFor(context))
        throw new ArgumentException(StringTable.Get(1990500139));
    }

    /// <summary>
    /// InitMode.Default keeps the direct flag as the parameterless constructor leaves it; Enabled
    /// and Disabled set it before the other element's parse context is loaded.
    /// </summary>
    public CompositeElement7(Element that, InitMode option = InitMode.Default)
      : this()
    {
      if (option == InitMode.Enabled)
        this.SetDirect(true);
      if (option == InitMode.Disabled)
        this.SetDirect(false);
      this.Load(that.GetParseContext());
    }

    /// <summary>
    /// Adds this type's two keys after the base keys; GetNodeType reports these same two keys as
    /// Required.
    /// </summary>
    internal override void AddKeys(List<string> values)
    {
      base.AddKeys(values);
      values.AddRange((IEnumerable<string>) new string[2]
      {
        StringTable.Get(1990524646),
        StringTable.Get(1990499796)
      });
    }

    /// <summary>
    /// Base flags take priority: a field the base recognizes returns its flags unchanged, and a
    /// field matching none of the local keys falls through to ElementFlags.None.
    /// </summary>
    public override ElementFlags GetNodeType(string field)
    {
      ElementFlags requiredType = base.GetNodeType(field);
      if (requiredType != ElementFlags.None)
        return requiredType;
      if (field == StringTable.Get(1990524646) || field == StringTable.Get(1990499796))
        return ElementFlags.Required;
      if (field == StringTable.Get(1990478823) || field == StringTable.Get(1990483426) || field == StringTable.Get(1990482966))
        return ElementFlags.Inheritable | ElementFlags.Required;
      if (field == StringTable.Get(1990483092))
        return ElementFlags.Boolean;
      return requiredType;
    }

    public override void Write(ElementWriter theWriter)
    {
      try
      {
        // A refused Begin returns early, but finally still runs, so SetOwner(null) and End are
        // called on that path too.
        if (!theWriter.Begin((Element) this))
          return;
        base.Write(theWriter);
        this.SetOwner(theWriter);
        theWriter.Begin(StringTable.Get(1990524646));
        string str = this.GetKind();
        if (str == null)
          theWriter.WriteNull();
        // A non-null kind is written as a name unless it equals one particular StringTable value;
        // a null kind is written as an explicit null.
        if (!(str == StringTable.Get(1990500332)) && str != null)
          theWriter.WriteName(str);
        theWriter.Begin(StringTable.Get(1990499796));
        this.GetContent()?.Write(theWriter);
        theWriter.Begin(StringTable.Get(1990478823));
        this.GetStart()?.Write(theWriter);
        theWriter.Begin(StringTable.Get(1990483426));
        Element end = this.GetEnd();
        // The end and override nodes are not written inline; while an owner is set, their
        // references are added to it as dependencies.
        if (end != null && this.GetOwner() != null)
          this.GetOwner().AddDependency(end.GetReference());
        theWriter.Begin(StringTable.Get(1990482966));
        Element overrideNode = this.GetOverride();
        if (overrideNode != null && this.GetOwner() != null)
          this.GetOwner().AddDependency(overrideNode.GetReference());
        theWriter.Begin(StringTable.Get(1990483092));
        this.GetEnabled();
      }
      catch (Exception ex)
      {
        // Exceptions raised while writing go to the writer's error report instead of propagating
        // to the caller.
        theWriter.ReportError(this, ex);
      }
      finally
      {
        // Clearing the owner here keeps it from outliving this call after a normal, early or
        // failing exit.
        this.SetOwner(null);
        theWriter.End(this);
      }
    }

    public bool? GetEnabled() => this.GetBoolean(StringTable.Get(1990483092));

    public void SetEnabled(bool? value) => this.SetBoolean(StringTable.Get(1990483092), value);

    public override void Reset()
    {
      base.Reset();
      this.ContentNode = (ContentElement7) null;
      this.StartNode = (Element) null;
      this.EndNode = (Element) null;
      this.OverrideNode = (Element) null;
    }

    private static class FallbackStyleHolder
    {
      public static Element.ElementDefault FallbackStyle;
    }
  }
