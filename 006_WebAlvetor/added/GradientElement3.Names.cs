using System.Collections.Generic;

sealed partial class GradientElement3
{
	List<ScaledBox> aiau => Boxes;

	string aiaw { set { referenceId = value; } }

	bool aiax { get { return active; } set { active = value; } }
}
