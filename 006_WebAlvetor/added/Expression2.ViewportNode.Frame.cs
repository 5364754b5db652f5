// Restored for the build: ViewportNode (the stage object) keeps the document's frame, `frame`, declared nowhere: the
// header's frame rectangle (GlyphRunInfo.Brush: the SWF header's frame RECT, which the writer encodes as the header's
// quad; the constructor read it as `.Frame`, a name GlyphRunInfo lacks: renamed Brush, 1 line). The stage reads it as
// Start/End (its width and height members report them / 20, twips to pixels) and ReadStart()/ReadEnd(): the frame's
// width and height (judgement: the one extent the stage uses; alternative for the Read pair: the frame's origin).
partial class Expression2
{
	partial class ViewportNode
	{
		private StageFrame frame;

		private struct StageFrame
		{
			private Bounds2 rect;

			public static implicit operator StageFrame(Bounds2 rect)
			{
				StageFrame frame;
				frame.rect = rect;
				return frame;
			}

			public double Start { get { return rect.Width; } }

			public double End { get { return rect.Height; } }

			public double ReadStart() { return rect.Width; }

			public double ReadEnd() { return rect.Height; }
		}
	}
}
