/// <summary>
/// Wraps LayerBase without adding any state of its own, and its typed equality check defers to the
/// base comparison.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class GraphicLayer : LayerBase, System.IEquatable<GraphicLayer> {
    /// <summary>
    /// Both handles pass unchanged to the LayerBase constructor.
    /// </summary>
    internal GraphicLayer(NativeHandle2 PixelStack, HandleWrapper Header) : base(PixelStack, Header) {
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Test whether the two GraphicLayers are the same.")]
    public bool Equals(GraphicLayer Layer) {
        return base.Equals(Layer);
    }
}
