/*
 * Wraps a SettingsBacking and converts between its fields and PdfConformance. Create maps the enum
 * to the level character 'a' or 'u' and has the backing (qnd) set itself up from store.afnn,
 * rethrowing any exception it returns. EffectiveConformance reads qna, qmw and qmz back into an
 * enum value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

/// <summary>
/// Indicates level of PDF conformance.
/// </summary>
[Category("Settings")]
internal sealed class PdfConformanceSettings
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SettingsBacking settings;

	public PdfConformanceSettings()
	{
	}


	/// <summary>
	/// Schema namespace prefix.
	/// </summary>
	[Category("Settings")]
	[Description("Schema namespace prefix.")]
	public string SchemaPrefix
	{
		get { return settings.qnb(); }
		set { settings.qnc(value); }
	}

	/// <summary>
	/// Conformance version identifier i.e. 1, 3, etc.
	/// </summary>
	[Category("Settings")]
	[Description("Conformance version identifier.")]
	public string ConformanceVersion
	{
		get { return settings.qmw; }
		set { settings.qmw = value; }
	}

	/// <summary>
	/// Conformance amendment identifier.
	/// </summary>
	[Category("Settings")]
	[Description("Conformance amendment identifier.")]
	public string ConformanceAmendment
	{
		get { return settings.qmx; }
		set { settings.qmx = value; }
	}

	/// <summary>
	/// Conformance corrigendum identifier.
	/// </summary>
	[Category("Settings")]
	[Description("Conformance corrigendum identifier.")]
	public string ConformanceCorrigendum
	{
		get { return settings.qmy; }
		set { settings.qmy = value; }
	}

	/// <summary>
	/// Conformance level i.e. A, B, U, or empty.
	/// </summary>
	[Category("Settings")]
	[Description("Conformance level.")]
	public string ConformanceLevel
	{
		get { return settings.qmz; }
		set { settings.qmz = value; }
	}

	/// <summary>
	/// The effective PdfConformance value.
	/// </summary>
	[Category("Settings")]
	[Description("The effective PdfConformance value.")]
	public PdfConformance EffectiveConformance
	{
		get
		{
			// Traces: 'a' with qmw "2" and qmz "a" gives PdfA2A. qmz "" gives PdfA2, and any other
			// qmz, null included, gives PdfA2B. Version "4" gives PdfA1B.
			char conformance = settings.qna();
			switch(conformance)
			{
				case 'a':
					switch(settings.qmw)
					{
						case "1":
							switch(settings.qmz)
							{
								case "":
									return PdfConformance.PdfA;
								case "a":
									return PdfConformance.PdfA1A;
								default:
									return PdfConformance.PdfA1B;
							}
						case "2":
							switch(settings.qmz)
							{
								case "":
									return PdfConformance.PdfA2;
								case "a":
									return PdfConformance.PdfA2A;
								default:
									return PdfConformance.PdfA2B;
							}
						case "3":
							switch(settings.qmz)
							{
								case "":
									return PdfConformance.PdfA3;
								case "a":
									return PdfConformance.PdfA3A;
								default:
									return PdfConformance.PdfA3B;
							}
						case "4":
							return PdfConformance.PdfA1B;
					}
					break;
				// Only versions "1" and "2" are recognized here, and the level is ignored; other
				// versions or characters fall through to None.
				case 'u':
					switch(settings.qmw)
					{
						case "1":
							return PdfConformance.PdfUa1U;
						case "2":
							return PdfConformance.PdfUa2U;
					}
					break;
			}
			return PdfConformance.None;
		}
	}

	[Category("Settings")]
	public static PdfConformanceSettings Create(DocumentStore store, PdfConformance conformance)
	{
		char conformanceLevel;

		// Only the nine PDF/A values and the two PDF/UA values are accepted; anything else throws
		// ArgumentException.
		switch(conformance)
		{
			case PdfConformance.PdfA:
			case PdfConformance.PdfA1A:
			case PdfConformance.PdfA1B:
			case PdfConformance.PdfA2:
			case PdfConformance.PdfA2A:
			case PdfConformance.PdfA2B:
			case PdfConformance.PdfA3:
			case PdfConformance.PdfA3A:
			case PdfConformance.PdfA3B:
				conformanceLevel = 'a';
				break;
			case PdfConformance.PdfUa1U:
			case PdfConformance.PdfUa2U:
				conformanceLevel = 'u';
				break;
			default:
				throw new ArgumentException("Target conformance is invalid.", "conformance");
		}

		PdfConformanceSettings retVal = new PdfConformanceSettings();
		Exception problem = retVal.settings.qnd(store.afnn, conformanceLevel);
		// Keeps store reachable, so it cannot be collected before qnd has returned.
		GC.KeepAlive(store);

		if(problem != null)
		{
			// qnd reports failure by returning an exception, which is thrown here.
			throw problem;
		}

		return retVal;
	}
}
