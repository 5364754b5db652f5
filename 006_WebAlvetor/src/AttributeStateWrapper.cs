using System.Runtime.InteropServices;

#nullable enable

[StructLayout(LayoutKind.Auto)]
struct AttributeStateWrapper : IValidatable
{
	NativeHandle5 handle;
	AttributeStateWrapper.State? state;

	internal AttributeStateWrapper(NativeHandle5 e)
	{
		handle = e;
		// State exists only while the handle is not satisfied. The state-backed accessors below
		// need IsSatisfied() to be false, or they dereference null.
		state = handle.IsSatisfied() ? null : new AttributeStateWrapper.State();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsSatisfied() {
		return this.handle.IsSatisfied();
	}

	/// <summary>
	/// Equality and the hash use only the handle. Wrappers with different labels or styles compare
	/// equal.
	/// </summary>
	public override bool Equals(object? obj) {
		return obj is AttributeStateWrapper && this == (AttributeStateWrapper)obj;
	}

	public override int GetHashCode() {
		return handle.GetHashCode();
	}

	public static bool operator ==(AttributeStateWrapper a, AttributeStateWrapper b) {
		return a.handle == b.handle;
	}

	public static bool operator !=(AttributeStateWrapper a, AttributeStateWrapper b) {
		return a.handle != b.handle;
	}

	internal void Reset() {
		// Drops any stored label, description, styles, listener and flags. Copies of this struct
		// share one State object, and this replaces the reference only in this copy.
		this.state = (this.handle.IsSatisfied() ? null : new AttributeStateWrapper.State());
	}

	public bool GetVisible() {
		// The display flags are stored on the handle at index 0 and looked up by name on every
		// call, not cached in State.
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297795));
	}

	public void SetVisible(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297795), value);
	}

	public bool GetLocked() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297856));
	}

	public void SetLocked(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297856), value);
	}

	public bool GetSelectable() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297840));
	}

	public void SetSelectable(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297840), value);
	}

	public bool GetPrintable() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297736));
	}

	public void SetPrintable(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297736), value);
	}

	public bool GetSnapping() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297789));
	}

	public void SetSnapping(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297789), value);
	}

	public bool GetEditable() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297694));
	}

	public void SetEditable(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297694), value);
	}

	public bool GetHidden() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297667));
	}

	public void SetHidden(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297667), value);
	}

	public bool GetFrozen() {
		return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42297726));
	}

	public void SetFrozen(bool value) {
		this.handle.SetBool(0, ManifestStrings.ResolveString(-42297726), value);
	}

	public string GetLabel() {
		return this.state!.Label!;
	}

	public void SetLabel(string value) {
		this.state!.Label = value;
	}

	public string GetDescription() {
		return this.state!.Description!;
	}

	public void SetDescription(string value) {
		this.state!.Description = value;
	}

	public ExportSettings3.GraphicPathMode GetFillStyle() {
		return this.state!.FillStyle;
	}

	public void SetFillStyle(ExportSettings3.GraphicPathMode value) {
		this.state!.FillStyle = value;
	}

	public ExportSettings3.OutputFormatKind GetStrokeStyle() {
		return this.state!.StrokeStyle;
	}

	public void SetStrokeStyle(ExportSettings3.OutputFormatKind value) {
		this.state!.StrokeStyle = value;
	}

	public int GetLevel() {
		return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42297698), null);
	}

	public void SetLevel(int value) {
		this.handle.SetInt(0, ManifestStrings.ResolveString(-42297698), value);
	}

	public AttributeStateWrapper.IChangeListener GetListener() {
		return this.state!.Listener!;
	}

	public void SetListener(AttributeStateWrapper.IChangeListener value) {
		this.state!.Listener = value;
	}

	public bool GetFlagX() {
		return this.state!.FlagX;
	}

	public void SetFlagX(bool value) {
		this.state!.FlagX = value;
	}

	public bool GetFlagY() {
		return this.state!.FlagY;
	}

	public void SetFlagY(bool value) {
		this.state!.FlagY = value;
	}

	private sealed class State
	{
		public string? Label;

		public string? Description;

		public ExportSettings3.GraphicPathMode FillStyle;

		public ExportSettings3.OutputFormatKind StrokeStyle;

		public AttributeStateWrapper.IChangeListener? Listener;

		public bool FlagX;

		public bool FlagY;
	}

	internal interface IChangeListener
	{
		void OnChanged(ChangeInfo change);

		void OnVersionChanged(uint version);
	}
}
