/*
 * Element that reports its calibration child to a ContentVisitor after the base class content,
 * under one fixed key. The constructors either bind to an atom and document, throwing
 * ArgumentException when Initialize fails, or take an ownership mode and the document of another
 * element. Keys the base class does not classify are reported as timeline children.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class ContainerElement3:ColorSpaceElement2 {
	public ContainerElement3 () {
		
	}
	public ContainerElement3 (Atom anchor_, IndirectObject document_) : this () {
		if (!Initialize (anchor_, document_)) {
			throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
		}
	}
	public ContainerElement3 (IndirectObject document_) : this () {
		if (!Initialize (document_)) {
			throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
		}
	}
	/// <summary>
	/// KeepSelf and KeepOther set atom ownership, and None leaves it unchanged; only first_'s
	/// document is taken, not its atom.
	/// </summary>
	public ContainerElement3 (Element first_, CreateMode mode_ = CreateMode.None) : this () {
		if (mode_ == CreateMode.KeepSelf) SetOwnsAtom (true);
		if (mode_ == CreateMode.KeepOther) SetOwnsAtom (false);
		AttachDocument (first_.GetDocument ());
	}
	public override ElementFlags GetKeyKind (string member_) {
		ElementFlags t_ = base.GetKeyKind (member_);
		if (t_ != ElementFlags.None) return t_;
		return ElementFlags.TimelineChild;
	}
	/// <summary>
	/// The finally block clears the visitor and calls EndElement even when BeginElement returns
	/// false or the walk throws, and thrown errors go to ReportError. With no calibration,
	/// BeginBlock is called instead of the child's own visit.
	/// </summary>
	public override void Accept (ContentVisitor owner_) {
		try {
			if (!owner_.BeginElement (this)) return;
			base.Accept (owner_);
			SetVisitor (owner_);
			owner_.BeginKey (ManifestStrings.ResolveString (-42074111));
			ColorCalibrationElement contents_ = GetCalibration ();
			if (contents_ == null) {
				owner_.BeginBlock ();
			}
			if (contents_ != null) {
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
}
