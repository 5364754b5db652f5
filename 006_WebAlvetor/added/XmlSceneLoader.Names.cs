// The scene elements read the loader's members under other names. Under obfuscated names that follow
// XmlSceneLoader's declaration order (GetReader, GetSettings, GetViewport, SetViewport, GetSourcePath,
// GetBaseTransform, GetLoadContext, ReadRoot, ReadChildren): fpt = GetSettings (ExportSettings2), fpu =
// GetViewport (XRect2: Width/Height/Left/Bottom read), fpy = GetLoadContext (ScopeStack: ReadScope/PopScope),
// fqa = ReadChildren; under plain names: GetExportSettings = GetSettings, GetScopes/GetScopeStack =
// GetLoadContext, GetFilePath = GetSourcePath (the one string member, opened as a FileInfo), Register =
// ReadChildren (each group element passes its own tag, itself and its child list, as ViewportElement and
// LevelsSettings call ReadChildren). Each is the loader's one member of that type or parameter list.
using System.Collections.Generic;

internal sealed partial class XmlSceneLoader {
	public ExportSettings2 fpt() { return GetSettings(); }
	public ExportSettings2 GetExportSettings() { return GetSettings(); }
	public XRect2 fpu() { return GetViewport(); }
	public ScopeStack fpy() { return GetLoadContext(); }
	public ScopeStack GetScopes() { return GetLoadContext(); }
	public ScopeStack GetScopeStack() { return GetLoadContext(); }
	public string GetFilePath() { return GetSourcePath(); }
	internal void fqa(string endElement, ElementNode2 parent, List<ElementNode2> list) { ReadChildren(endElement, parent, list); }
	internal void Register(string endElement, ElementNode2 parent, List<ElementNode2> list) { ReadChildren(endElement, parent, list); }
}
