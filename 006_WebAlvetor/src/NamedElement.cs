/*
 * Dictionary-backed element holding a target name as a string under one key and an inner group
 * child under another. Initialize succeeds only when the base accepts and the atom is a DictAtom.
 * Accept reports the target name as an operator and then visits the child group, with the visitor
 * set only for the length of the walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class NamedElement:Element {
	public NamedElement () {
		
	}
	public NamedElement (Atom anchor_, IndirectObject document_) : this () {
		if (!Initialize (anchor_, document_)) {
			throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
		}
	}
	public NamedElement (IndirectObject document_) : this () {
		if (!Initialize (document_)) {
			throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
		}
	}
	public NamedElement (Element first_, CreateMode mode_ = CreateMode.None) : this () {
		if (mode_ == CreateMode.KeepSelf) SetOwnsAtom (true);
		if (mode_ == CreateMode.KeepOther) SetOwnsAtom (false);
		AttachDocument (first_.GetDocument ());
	}
	/// <summary>
	/// Base initialization runs first, and a non-dictionary atom then fails it; the two binding
	/// constructors turn that failure into ArgumentException.
	/// </summary>
	public override bool Initialize (Atom anchor_, IndirectObject document_) {
		return base.Initialize (anchor_, document_) && GetAtom () is DictAtom;
	}
	/// <summary>
	/// Adds the child key after the base keys; the target-name key is not added here.
	/// </summary>
	internal override void CollectKeys (List<string> members_) {
		base.CollectKeys (members_);
		members_.AddRange (new string[] {
			ManifestStrings.ResolveString (-42009317)
		});
	}
	/// <summary>
	/// Both keys are classified as timeline children only when the base returns None.
	/// </summary>
	public override ElementFlags GetKeyKind (string member_) {
		ElementFlags t_ = base.GetKeyKind (member_);
		if (t_ != ElementFlags.None) return t_;
		if (member_ == ManifestStrings.ResolveString (-42045466) || member_ == ManifestStrings.ResolveString (-42009317)) t_ = ElementFlags.TimelineChild;
		return t_;
	}
	public override void Accept (ContentVisitor owner_) {
		try {
			if (!owner_.BeginElement (this)) return;
			base.Accept (owner_);
			SetVisitor (owner_);
			owner_.BeginKey (ManifestStrings.ResolveString (-42045466));
			string action_ = GetTargetName ();
			// Skipped when the name is null or equals the resolved string.
			if (action_ != ManifestStrings.ResolveString (-42011968) && action_ != null) owner_.ProcessOperator (action_);
			owner_.BeginKey (ManifestStrings.ResolveString (-42009317));
			GroupElement4 contents_ = GetInnerNode ();
			if (contents_ == null) {
				owner_.BeginBlock ();
			}
			if (contents_ != null) {
				// When the child has no reference, EndBlock is called on the visitor set above
				// before the child is visited.
				if (contents_.GetReference () == null && GetVisitor () != null) GetVisitor ().EndBlock ();
				contents_.Accept (owner_);
			}
		}
		catch (Exception e_) {
			owner_.ReportError (this, e_);
		}
		finally {
			SetVisitor (null);
			owner_.EndElement (this);
		}
	}
	public string GetTargetName () {
		return GetStringValue (ManifestStrings.ResolveString (-42045466));
	}
	public void SetTargetName (string action_) {
		SetStringValue (ManifestStrings.ResolveString (-42045466), action_);
	}
	/// <summary>
	/// Drops the cached inner node after the base reset so it is not kept past the reset.
	/// </summary>
	public override void ResetElements () {
		base.ResetElements ();
		innerNode = null;
	}
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	protected GroupElement4 innerNode;
}
