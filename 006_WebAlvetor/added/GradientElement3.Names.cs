using System.Collections.Generic;

// Restored for the build: GradientElement3 reads ContainerElement13's state under obfuscated names, its twin
// ToneCurveSampler (LevelsSettings.cs) under others; the base's GetNormalizedBoxes is the same loop over `Boxes`.
// aiau = Boxes (the List<ScaledBox> of stops, counted and indexed); aiaw = referenceId: the constructor stores the
// href target ContainerElement13.ReadAttributeSuffix gives it (XmlSceneLoader), which ResolveReference looks up and
// nothing else assigns; aiax = active, the base's one bool, assigned and read nowhere else: the inherit-once flag
// ("aiax ensures values are inherited from the referenced gradient only once").
sealed partial class GradientElement3
{
	List<ScaledBox> aiau => Boxes;

	string aiaw { set { referenceId = value; } }

	bool aiax { get { return active; } set { active = value; } }
}
