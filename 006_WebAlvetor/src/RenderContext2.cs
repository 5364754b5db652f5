/*
 * Bundles a canvas image with a theme, a title and X and Y DPI values (96 each unless given), and
 * owns the canvas: Dispose or ReleaseCanvas disposes it and clears the field, so a second call
 * finds nothing to dispose.
 */
using System;
sealed class RenderContext2: IDisposable {
	ManagedImage canvas;
	ImportModuleKind theme;
	String title;
	Double dpiX;
	Double dpiY;
	public RenderContext2(Double dpiX = 96d, Double dpiY = 96d) {
		SetDpiX(dpiX);
		SetDpiY(dpiY);
	}

	public ManagedImage GetCanvas() {
		return canvas;
	}

	public void SetCanvas(ManagedImage value) {
		canvas = value;
	}

	public ImportModuleKind GetTheme() {
		return theme;
	}

	public void SetTheme(ImportModuleKind value) {
		theme = value;
	}

	public String GetTitle() {
		return title;
	}

	public void SetTitle(String value) {
		title = value;
	}

	public Double GetDpiX() {
		return dpiX;
	}

	public void SetDpiX(Double value) {
		dpiX = value;
	}

	public Double GetDpiY() {
		return dpiY;
	}

	public void SetDpiY(Double value) {
		dpiY = value;
	}
	public void Dispose() {
		if (GetCanvas() != null) {
			GetCanvas().Dispose();
			SetCanvas(null);
		}
	}

	/// <summary>
	/// With keep set, the canvas is left alive and assigned.
	/// </summary>
	internal void ReleaseCanvas(Boolean keep) {
		if (GetCanvas() != null && !keep) {
			GetCanvas().Dispose();
			SetCanvas(null);
		}
	}
}
