using System;

// Restored for the build: ChartHost's per-import state (Import/BeginMultiFrame/ImportFrame pass it by ref), declared in
// no copy. Its twin is RenderCache<T0,T1> (src/RenderCache.cs), the same state for a codec/options pair that nothing
// instantiates (no type implements IValueCodec or IRenderOptions), whose settings ChartHost keeps itself (script
// timeout, scale mode, alignment, region, colour): GetModel = GetHost (the script document), GetLayout = GetSession
// (the player session made for the document, which StageSettings.ApplyTo takes), IsVisibleAt = AdvanceTo (false below
// frame 1 or below the frames already played, else steps the session to the frame; the clock set from the script
// timeout as AdvanceTo sets it from the codec's duration: now + timeout, none = the real clock), GetSelectedRange =
// GetExpiry (the root clip's background), SetSeriesOptions = SetState (the frame's info, held only while it renders).
// RenderSeries is Render's twin (ScaleInfo for MarginSet); it draws the player's root clip into the player's region,
// and the player (root clip, region, frame step) is missing from every copy (see ReferenceResolvers): it fails plainly.
internal sealed partial class ChartHost
{
    internal struct ChartRenderState
    {
        private readonly ChartHost _host;

        private readonly ScriptDocument _document;

        private readonly ReferenceResolvers _session;

        private ProcessingInfo _options;

        public ChartRenderState(ChartHost host, ScriptDocument document)
        {
            _host = host;
            _document = document;
            _session = new ReferenceResolvers(document);
            _options = null;
        }

        public ScriptDocument GetModel()
        {
            return _document;
        }

        public ReferenceResolvers GetLayout()
        {
            return _session;
        }

        public bool IsVisibleAt(long frame)
        {
            if (frame < 1L || frame < _session.GetFrameCount())
            {
                return false;
            }
            _session.SetTimestamp(_host.scriptTimeout.HasValue ? DateTime.Now + _host.scriptTimeout.Value : (DateTime?)null);
            while (_session.GetFrameCount() < frame)
            {
                _session.Step();
            }
            return true;
        }

        public Color32? GetSelectedRange()
        {
            return _session.GetTarget().GetProperties().GetRootLevel();
        }

        public void SetSeriesOptions(ProcessingInfo info)
        {
            _options = info;
        }

        public IndirectObject RenderSeries(Document2 document, Rectangle2 background, Rectangle2 clip, int index, ObjectKind2 kind, StreamObject stream, IndirectObject target, XRect2 rect, AffineTransform transform, RenderFlags flags, ref ScaleInfo scale)
        {
            throw new NotSupportedException("The movie player is not available in this build: its root clip, region and frame step are missing.");
        }
    }
}
