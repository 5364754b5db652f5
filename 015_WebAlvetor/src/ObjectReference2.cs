/*
 * Record holding a label, an order number and metadata, which may instead point at another record
 * by index. A label in reference form is parsed into referenceIndex rather than stored.
 * MergeReference later resolves that index against a RecordList, filling this record's empty
 * fields from the target. ToString writes the record's order in that same reference form, and
 * HasComponent reports which parts are set.
 */
using System;
using System.Globalization;
sealed partial class ObjectReference2 {
	private string label;
	private int? referenceIndex;
	private int order;
	private ReferenceMetadata metadata = new ReferenceMetadata();
	public ObjectReference2(int order) {
		this.order = order;
	}
	public string GetLabel() {
		return label;
	}
	public ReferenceMetadata GetMetadata() {
		return metadata;
	}
	public void SetLabel(string value) {
		// A reference-form label sets referenceIndex and leaves any existing label unchanged.
		if (IsReference(value)) {
			referenceIndex = ParseReference(value);
			return;
		}
		label = value;
	}
	public int GetReferenceIndex() {
		// Throws InvalidOperationException when no reference is pending, including after
		// MergeReference has cleared it.
		return referenceIndex.Value;
	}
	public int GetOrder() {
		return order;
	}
	public void SetOrder(int value) {
		order = value;
	}
	public static bool IsReference(string text) {
		return text != null && text.StartsWith(StringTable.Get(1990204205), StringComparison.Ordinal);
	}
	public static int ParseReference(string text) {
		// Skips the first ten characters and parses the rest as an invariant-culture integer.
		return int.Parse(text.Substring(10), CultureInfo.InvariantCulture);
	}
	private static void AssignIfNull<T>(ref T target, T value) where T : class {
		// Fills target only while it is still null, so a value already present is kept.
		if (value != null && target == null) {
			target = value;
		}
	}
	public bool HasComponent(SearchMode mode) {
		switch (mode) {
			case SearchMode.Label:
				return GetLabel() != null;
			case SearchMode.Name:
				return metadata.Name != null;
			case SearchMode.Value:
				return metadata.Value != null;
			case SearchMode.Description:
				return metadata.Description != null;
			case SearchMode.Extra:
				return metadata.Extra != null;
			default:
				return false;
		}
	}
	public void MergeReference(RecordList records) {
		if (!referenceIndex.HasValue) {
			return;
		}
		ObjectReference2 source = records[referenceIndex.Value];
		// Cleared before recursing, so any later MergeReference call on this record returns at
		// once.
		referenceIndex = null;
		// The source is resolved before copying, so values inherited along a chain of references
		// reach this record. A cycle of references stops at a record already being resolved.
		source.MergeReference(records);
		AssignIfNull<string>(ref label, source.label);
		AssignIfNull<string>(ref GetMetadata().Name, source.GetMetadata().Name);
		AssignIfNull<string>(ref GetMetadata().Description, source.GetMetadata().Description);
		// Unlike label, name and description, Value is overwritten whenever the source has one.
		if (source.GetMetadata().Value != null) {
			GetMetadata().Value = source.GetMetadata().Value;
		}
	}
	public override string ToString() {
		// Uses the same StringTable prefix that IsReference tests for, followed by this record's
		// order.
		return StringTable.Get(1990204205) + order.ToString(CultureInfo.InvariantCulture);
	}
}
