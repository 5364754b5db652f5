using System.Collections.Generic;

internal sealed partial class ToneCurveSampler
{
    private List<ScaledBox> Stops => Boxes;

    private bool IsResolved { get { return active; } set { active = value; } }
}
