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
