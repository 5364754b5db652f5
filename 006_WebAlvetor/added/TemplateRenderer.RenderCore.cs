internal sealed partial class TemplateRenderer<T0, T1>
{
	private string RenderCore()
	{
		transform.GetBounds(0, 0, renderer.GetScaleX(), renderer.GetScaleY(), out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
		return string.Join("|", new string[] {
			InvariantNumbers.FormatNumber(transform.M11), InvariantNumbers.FormatNumber(transform.M12),
			InvariantNumbers.FormatNumber(transform.M21), InvariantNumbers.FormatNumber(transform.M22),
			InvariantNumbers.FormatNumber(transform.OffsetX), InvariantNumbers.FormatNumber(transform.OffsetY),
			InvariantNumbers.FormatNumber(scale), kind.ToString() });
	}
}
