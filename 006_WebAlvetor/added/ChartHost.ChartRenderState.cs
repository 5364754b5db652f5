using System;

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
            _session.SetTimestamp(_host.scriptTimeout.HasValue ? DateTime.Now + _host.scriptTimeout.Value : null);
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
