using System;

namespace WebAlvetor.ImageGlue9
{
    public sealed class Halftone
    {
        /// <summary>Gets or sets the spot function.</summary>
        public SpotFunction SpotFunction { get; set; } = SpotFunction.CosineDot;

        /// <summary>Gets or sets the spot angle.</summary>
        public int SpotAngle { get; set; } = 30;

        /// <summary>Gets or sets the spot frequency.</summary>
        public int SpotFrequency = 100;

        /// <summary>Gets or sets the threshold.</summary>
        public int Threshold { get; set; } = 50;

        /// <summary>Creates a new Halftone.</summary>
        public Halftone()
        {
        }

        /// <summary>Gets or sets the type of halftone.</summary>
        public HalftoneType Type { get; set; }

        /// <summary>Returns a string representation of the object.</summary>
        public override string ToString()
        {
            // The fields written depend on the type. Spot gives type, angle, frequency and
            // function; Threshold gives type and threshold; other types give only the name. For
            // example, the defaults with the Spot type print "Spot:30:100:CosineDot".
            switch (Type)
            {
                case HalftoneType.Spot:
                    return $"{Type.ToString()}:{SpotAngle}:{SpotFrequency}:{this.SpotFunction.ToString()}";
                case HalftoneType.Threshold:
                    return $"{Type.ToString()}:{Threshold}";
                default:
                    return Type.ToString();
            }
        }
    }
}
