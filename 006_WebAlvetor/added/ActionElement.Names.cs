// ActionElement (the widget's appearance characteristics, MK: R, BC, BG, CA, RC, AC, I, RI, IX, IF, TP).
// SetTarget(FormFields.SharedAction) (PageLayerFactory: a two-state button widget whose on/off appearances are the form's
// shared glyph appearances, FormDocument.GetPrimaryStream/GetSecondaryStream, drawn with the ZapfDingbats glyph
// FormDocument keeps). Judgement: the normal caption CA (SetNormalCaption), the one MK entry a check box / radio button
// widget carries besides its colours (the glyph character, PDF 32000-1 12.5.6.19), set from a form-wide value; the
// colours (BC/BG: number arrays), rotation/position (integers) and icons (pushbuttons only) do not fit a shared value
// handed to a state button. Alternative: no entry (the value is not shown; FormDocument.SharedAction is declared nowhere).
internal sealed partial class ActionElement {
	internal void SetTarget(string value) { SetNormalCaption(value); }
}
