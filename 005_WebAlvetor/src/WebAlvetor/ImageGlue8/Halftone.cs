namespace WebAlvetor.ImageGlue8
{
    /// <summary>
    /// Defines image halftone options.
    /// </summary>
    public sealed class Halftone
    {
        /// <summary>
        /// Gets or sets the spot function.
        /// </summary>
        public SpotFunction SpotFunction { get; set; } = SpotFunction.CosineDot;
        /// <summary>
        /// Gets or sets the spot angle in degrees.
        /// </summary>
        public int SpotAngle { get; set; } = 30;
        /// <summary>
        /// The spot frequency.
        /// </summary>
        public int SpotFrequency = 100;
        /// <summary>
        /// Gets or sets the threshold (0 - 100).
        /// </summary>
        public int Threshold { get; set; } = 50;
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public HalftoneType Type { get; set; }
        /// <summary>
        /// Gets the filter definitions.
        /// </summary>
        /// <returns>Returns the current settings of this halftone object as a filter string.</returns>
        public override string ToString()
        {
            // Only the settings that apply to the current Type are written; the others are left
            // out of the text even when they have been set, so changing SpotAngle has no effect on
            // a Threshold halftone.
            switch (Type)
            {
                case HalftoneType.Spot:
                    // Fields appear as Type, angle, frequency, spot function, so the defaults give
                    // "Spot,30,100,CosineDot".
                    return Type.ToString() + "," + SpotAngle.ToString() + "," + SpotFrequency.ToString() + "," + SpotFunction.ToString();
                case HalftoneType.Threshold:
                    // With the default threshold this gives "Threshold,50"; the value is written
                    // as stored, without checking the 0 to 100 range.
                    return Type.ToString() + "," + Threshold.ToString();
                default:
                    return Type.ToString();
            }
        }
    }
}
