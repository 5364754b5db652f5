/*
 * Declares the class's shared static state (string-keyed pair tables, node and record arrays, and
 * a public Sentinel value) with no logic of its own.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

internal static partial class FormulaBuilder
{
	/// <summary>
	/// Public but readonly, so only an initializer or static constructor of this class can assign
	/// it.
	/// </summary>
	public static readonly ColorSpaceBase2 Sentinel;

	private static readonly TemplateCatalog Current;

	/// <summary>
	/// Pair arrays keep entry order and allow repeated keys, unlike a dictionary.
	/// </summary>
	private static readonly KeyValuePair<string, ExpressionBuilder3>[] DefaultPrefix;

	private static readonly KeyValuePair<string, ExpressionBuilder3>[] AliasHandlers;

	private static readonly KeyValuePair<string, ExpressionBuilder3>[] AlternateTail;

	private static readonly LabeledNode[] Rules;

	private static readonly LabeledNode[] ExtraRules;

	private static readonly KeyValuePair<string, ExpressionBuilder3>[] NumericTable;

	private static readonly KeyValuePair<string, ExpressionBuilder3>[] AltNumericTable;

	private static readonly KeyValuePair<string, ExpressionBuilder3>[] NumericTail;

	private static readonly KeyValuePair<string, ExpressionBuilder3>[] LeadingTable;

	private static readonly ColorSpaceBase2[] Entries;

	private static readonly PrefixRecord[] PrefixRules;

	/// <summary>
	/// Slots alone is not readonly, so class code may replace it anytime.
	/// </summary>
	private static PdfObjectKind[] Slots;
}
