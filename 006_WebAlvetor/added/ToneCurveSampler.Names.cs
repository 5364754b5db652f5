using System.Collections.Generic;

// Restored for the build: ToneCurveSampler reads ContainerElement13's stops and inherit-once flag as Stops and
// IsResolved (its twin GradientElement3 as aiau/aiax, the base's own GetNormalizedBoxes as Boxes): Boxes and the
// base's one bool `active`, assigned and read nowhere else.
internal sealed partial class ToneCurveSampler
{
    private List<ScaledBox> Stops => Boxes;

    private bool IsResolved { get { return active; } set { active = value; } }
}
