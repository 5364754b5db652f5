/*
 * Binds a content atom to a script object and exposes the atom's transform and paint settings as
 * script-facing properties in user units. The constructor links the script object back to this
 * binding and gives it two permanent members: one points at the parent container's context when
 * there is a parent, and one points at the object itself. Most getters read the owner's stroke or
 * fill paint and fall back to defaults when that paint is missing, while setters create the paint
 * on demand through EnsureStrokePaint or EnsureFillPaint. Subclasses supply styling, hit testing
 * and enablement.
 */
using System;
using int32 = System.Int32;
using Exception = System.Exception;

abstract internal partial class ElementBinding {
	public abstract ScriptDocument GetStyle();
	public abstract Rectangle2 GetHitResult(Evaluator2 context, AffineMatrix3 p);
	public abstract bool HitTest(Evaluator2 context, double width, double height);
	public abstract bool HitTest(Evaluator2 context, Rectangle2 p);
	protected abstract void SetEnabled(Evaluator2 context, bool enabled);
	// Instance Variables
	protected AtomBase Owner;
	/// <summary>
	/// Container this binding sits under; null marks a top-level binding, which GetRoot,
	/// GetCurrentNode and GetPath handle separately.
	/// </summary>
	protected NamedChildContainer Parent;
	protected Expression2.ScriptObject Context;
	protected bool Hidden;
	protected bool Visible;
	// Constructors
	public ElementBinding(AtomBase content, NamedChildContainer graphics, Expression2.ScriptObject resources) { Owner = content; Parent = graphics; Context = resources; resources.Source2 = this; if(graphics != null) resources.SetMember(ManifestStrings.ResolveString(-42056073), graphics.Context, Expression2.ScriptObject.PropertyFlags.Permanent); resources.SetMember(ManifestStrings.ResolveString(-42046485), resources, Expression2.ScriptObject.PropertyFlags.Permanent); Visible = true; }
	// Properties
	public AtomBase GetOwner() { return Owner; }
	public NamedChildContainer GetParent() { return Parent; }
	public virtual SequenceNode GetRoot() { return Parent == null ? null : Parent.GetRoot(); }
	public virtual SequenceNode GetCurrentNode() { return Parent == null ? null : Parent.GetCurrentNode(); }
	public Expression2.ScriptObject GetContext() { return Context; }
	public bool IsHidden() { return Hidden; }
	/// <summary>
	/// Stored offsets are 20 times the degree value, so a stored 900 reads back as 45; the setter
	/// multiplies by 20.
	/// </summary>
	public double GetRotationDegrees() { return Owner != null && Owner._strokePaint != null ? Owner._strokePaint.GetLeft() / 20 : 0; }
	/// <summary>
	/// The range test is false for NaN and both infinities, so such inputs are ignored and no paint
	/// is created.
	/// </summary>
	public void SetRotationDegrees(double a) { if(Owner != null && a >= double.MinValue && a <= double.MaxValue) Owner.EnsureStrokePaint().SetOffsetX(a * 20); }
	public double GetSkewDegrees() { return Owner != null && Owner._strokePaint != null ? Owner._strokePaint.GetTop() / 20 : 0; }
	public void SetSkewDegrees(double a) { if(Owner != null && a >= double.MinValue && a <= double.MaxValue) Owner.EnsureStrokePaint().SetOffsetY(a * 20); }
	/// <summary>
	/// Scale and opacity are stored as fractions and shown as percentages: a stored 0.5 reads as
	/// 50, and 100 is returned when there is no paint.
	/// </summary>
	public double GetScalePercent() { return Owner != null && Owner._strokePaint != null ? Owner._strokePaint.GetMarginLeft() * 100 : 100; }
	public void SetScalePercent(double a) { if(Owner != null && a >= double.MinValue && a <= double.MaxValue) Owner.EnsureStrokePaint().SetNormX(a / 100); }
	public double GetOpacityPercent() { return Owner != null && Owner._strokePaint != null ? Owner._strokePaint.GetMarginTop() * 100 : 100; }
	public void SetOpacityPercent(double a) { if(Owner != null && a >= double.MinValue && a <= double.MaxValue) Owner.EnsureStrokePaint().SetNormY(a / 100); }
	public virtual bool HasSequence() { return false; }
	public virtual int32 GetNextIndex() { return 0; }
	public virtual void SetIndex(int32 a) { }
	public virtual bool CanRetreat() { return false; }
	public virtual int32 GetCount() { return 0; }
	public virtual void SetCount(int32 a) { }
	public double GetBlurPercent() { return Owner != null && Owner._fillPaint != null ? 100 * Owner._fillPaint.GetRatio() : 100; }
	public void SetBlurPercent(double a) { if(Owner != null && a >= double.MinValue && a <= double.MaxValue) Owner.EnsureFillPaint().SetValue(a / 100); }
	public bool IsVisible() { return Visible; }
	public void SetVisible(bool a) { Visible = a; }
	/// <summary>
	/// Width is the hit result for the current transform divided by 20, and 0 when there is no hit
	/// result; the returned error is always null.
	/// </summary>
	public virtual Expression2 GetWidth(Evaluator2 context, out double size) {
		var bounds = GetHitResult(context, Owner == null || Owner._strokePaint == null ? null : Owner._strokePaint.GetBounds());
		size = bounds == null ? 0 : bounds.Width / 20;
		return null;
	}
	/// <summary>
	/// Rescales rather than sets: it divides the requested width by the current one and multiplies
	/// the horizontal scale by that ratio, so a width of 50 with a request of 100 doubles the
	/// scale. A current width of 0 gives an infinite or NaN ratio and a requested 0 gives 0, and
	/// both are ignored.
	/// </summary>
	public virtual Expression2 SetWidth(Evaluator2 context, double size) {
		if(Owner == null || size < double.MinValue || size > double.MaxValue || double.IsNaN(size)) return null;
		double oldSize;
		var error = GetWidth(context, out oldSize);
		if(error != null) return error;
		size = size / oldSize;
		if(size == 0 || size < double.MinValue || size > double.MaxValue || double.IsNaN(size)) return null;
		var p = Owner.EnsureStrokePaint();
		p.SetNormX(p.GetMarginLeft() * size);
		return null;
	}
	public virtual Expression2 GetHeight(Evaluator2 context, out double size) {
		var bounds = GetHitResult(context, Owner == null || Owner._strokePaint == null ? null : Owner._strokePaint.GetBounds());
		size = bounds == null ? 0 : bounds.Height / 20;
		return null;
	}
	public virtual Expression2 SetHeight(Evaluator2 context, double size) {
		if(Owner == null || size < double.MinValue || size > double.MaxValue || double.IsNaN(size)) return null;
		double oldSize;
		var error = GetHeight(context, out oldSize);
		if(error != null) return error;
		size = size / oldSize;
		if(size == 0 || size < double.MinValue || size > double.MaxValue || double.IsNaN(size)) return null;
		var p = Owner.EnsureStrokePaint();
		p.SetNormY(p.GetMarginTop() * size);
		return null;
	}
	/// <summary>
	/// The getter converts the stored value from radians to degrees; the setter converts its
	/// argument from degrees to radians before storing it.
	/// </summary>
	public double GetRotationRadians() { return Owner != null && Owner._strokePaint != null ? Owner._strokePaint.GetMarginRight() * 57.29577951308232 : 0; }
	public void SetRotationRadians(double a) { if(Owner != null && a >= double.MinValue && a <= double.MaxValue) Owner.EnsureStrokePaint().SetAngle(a * 0.017453292519943295); }
	/// <summary>
	/// Joins each ancestor's layer name with the same resolved separator string that stands alone
	/// for a binding with neither owner nor parent. Any ancestor without a layer name or path makes
	/// the whole result null, and a root parent path is not repeated before the token.
	/// </summary>
	public string GetPath() { if(Owner == null && Parent == null) return ManifestStrings.ResolveString(-42045708); if(Parent == null) return null;
		string token = GetLayerName(); if(token == null) return null;
		string parentPath = Parent.GetPath(); if(parentPath == null) return null;
		if(parentPath == ManifestStrings.ResolveString(-42045708)) return ManifestStrings.ResolveString(-42045708) + token;
		return parentPath + ManifestStrings.ResolveString(-42045708) + token;
	}
	public void SetPath(string a) { }
	public virtual bool CanAdvance() { return false; }
	public virtual int32 GetMaxCount() { return 0; }
	public virtual void SetPosition(int32 a) { }
	/// <summary>
	/// Only owners of type BaseOperand carry a name; any other owner yields null.
	/// </summary>
	public string GetLayerName() { return Owner == null ? null : Owner is BaseOperand i ? i.Label : null; }
	public void SetLayerName(string a) { }
	public virtual string GetLabel() { return null; }
	public virtual void SetLabel(string a) { }
	public string GetTypeName() { return GetStyle().GetSourceUri(); }
	public void SetTypeName(string a) { }
	public int32 GetVersion() { return 2; }
	public void SetVersion(int32 a) { }
	public virtual bool AcceptsChildren() { return false; }
	public virtual bool IsEditable() { return true; }
	public virtual void Locked(bool a) { }
	public virtual bool IsConvertible() { return false; }
	public virtual double GetSpacing() { return 0; }
	public virtual void Spacing(double a) { }
	public string GetDefaultName() { return ManifestStrings.ResolveString(-42056127); }
	public void SetDefaultName(string a) { }
	public double GetOffsetX() { return 0; }
	public void SetOffsetX(double a) { }
	public double GetOffsetY() { return 0; }
	public void SetOffsetY(double a) { }
	public virtual bool IsInteractive() { return false; }
	public virtual string KindName() { return null; }
	public virtual void KindName(string a) { }
	public virtual bool IsFilterable() { return false; }
	public virtual bool HasFilterData() { return false; }
	public virtual IDocumentHolder[] GetFilters() { return null; }
	public virtual void Filters(IDocumentHolder[] a) { }
	/// <summary>
	/// Starts from the owner's matrix and walks up the parent chain, composing each ancestor's
	/// stroke paint with the result so far and skipping ancestors without a paint. allIdentity
	/// stays true only while every matrix taken from GetBounds is the paint object itself, and in
	/// that case the result is cloned instead of being returned directly.
	/// </summary>
	public AffineMatrix3 GetEffectiveTransform() { bool allIdentity = true; AffineMatrix3 ctm = null; if(Owner != null && Owner._strokePaint != null) { ctm = Owner._strokePaint.GetBounds(); if(ctm != Owner._strokePaint) allIdentity = false; } for(var here = Parent; here != null; here = here.Parent) { if(here.Owner != null && here.Owner._strokePaint != null) { if(ctm == null) { ctm = here.Owner._strokePaint.GetBounds(); if(ctm != here.Owner._strokePaint) allIdentity = false; } else ctm = new AffineMatrix3(here.Owner._strokePaint, ctm); } } if(allIdentity && ctm != null) return ctm.Clone(); return ctm; }
	public Expression2 FindTarget(Evaluator2 context, string key, out Expression2 error) { Expression2.ScriptObject owner; return Context.GetValue(context, Context, key, out error, out owner); }
	public Expression2 ApplyTarget(Evaluator2 context, string key, Expression2 newValue) { return Context.SetValue(context, key, newValue); }
	/// <summary>
	/// Deletes the key from the script object and reports through had what Delete returned; the
	/// result is always null.
	/// </summary>
	public Expression2 TryFindFlag(Evaluator2 context, string key, out bool had) { had = Context.Delete(key); return null; }
	public virtual void Render(Evaluator2 context) {}
	/// <summary>
	/// Enable and Disable are the public entry points to the subclass's SetEnabled.
	/// </summary>
	public void Enable(Evaluator2 context) { SetEnabled(context, true); }
	public void Disable(Evaluator2 context) { SetEnabled(context, false); }
}
