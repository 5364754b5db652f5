/*
 * Checks a dictionary that holds three numeric arrays by walking it with a content visitor: a
 * white point of three entries, a black point of three entries and four coefficients. Accept
 * reports a missing white point, any wrong array length and any out-of-range white or black entry.
 * Each cached array element gets the visitor only while its array is scanned.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

internal sealed partial class ColorCalibrationElement : Element
{


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> WhitePoint;


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> BlackPoint;


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Coefficients;

	public ColorCalibrationElement() : base()
	{
	}











	public ColorCalibrationElement(Atom atom, IndirectObject indirectObject) : this()
	{
		if (!Initialize(atom, indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}







	public ColorCalibrationElement(IndirectObject indirectObject) : this()
	{
		if (!Initialize(indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}












	public ColorCalibrationElement(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.OwnAtom) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.ShareAtom) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject indirectObject)
	{
		// Base initialisation must succeed and the atom must be a DictAtom. Anything else makes
		// the Atom constructor throw ArgumentException.
		return base.Initialize(atom, indirectObject) && (GetAtom() is DictAtom);
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		// Only the first of the three keys that GetKeyKind recognises is added here.
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42074077)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None) {
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42074077)) {
			result = ElementFlags.Known;
		} else if (key == ManifestStrings.ResolveString(-42074064)) {
			result = ElementFlags.Known;
		} else if (key == ManifestStrings.ResolveString(-42064412)) {
			result = ElementFlags.Known;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42074077));
			IList<double> whitePoint = GetWhitePoint();
			// Only the white point triggers BeginBlock when it is absent. A missing black point or
			// coefficient array is simply skipped.
			if (whitePoint == null) {
				visitor.BeginBlock();
			}
			if (whitePoint != null) {
				int whiteCount = whitePoint.Count;
				// The expected length is passed first, so a white point with two entries gives
				// SetSize(3, 2).
				if (whiteCount != 3) {
					visitor.SetSize(3, whiteCount);
				}
				try {
					WhitePoint.SetVisitor(GetVisitor());
					for (int i = 0; i < whiteCount; i++) {
						double whiteValue = whitePoint[i];
						// White values must be strictly positive, so 0 is reported. The
						// black-point check below lets 0 through and reports only negatives.
						if (whiteValue <= 0) {
							visitor.ProcessOperator(whiteValue.ToString());
						}
					}
				} finally {
					// The visitor is cleared in finally, so the array element does not keep it
					// after an exception; the outer catch then reports that exception.
					WhitePoint.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074064));
			IList<double> blackPoint = GetBlackPoint();
			if (blackPoint != null) {
				int blackCount = blackPoint.Count;
				if (blackCount != 3) {
					visitor.SetSize(3, blackCount);
				}
				try {
					BlackPoint.SetVisitor(GetVisitor());
					for (int j = 0; j < blackCount; j++) {
						double blackValue = blackPoint[j];
						if (blackValue < 0) {
							visitor.ProcessOperator(blackValue.ToString());
						}
					}
				} finally {
					BlackPoint.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42064412));
			IList<double> coefficients = GetCoefficients();
			if (coefficients != null) {
				int coefficientCount = coefficients.Count;
				// Four coefficients are expected. Their values are read but not range-checked.
				if (coefficientCount != 4) {
					visitor.SetSize(4, coefficientCount);
				}
				try {
					Coefficients.SetVisitor(GetVisitor());
					for (int k = 0; k < coefficientCount; k++) {
						_ = coefficients[k];
					}
				} finally {
					Coefficients.SetVisitor(null);
				}
			}
		} catch (Exception ex) {
			// Any exception from the scans goes to the visitor instead of propagating. Keys after
			// the failing one are not visited.
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		// After the base reset, the three cached array elements are dropped.
		base.ResetElements();
		WhitePoint = null;
		BlackPoint = null;
		Coefficients = null;
	}
}
