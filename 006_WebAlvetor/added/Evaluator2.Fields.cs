partial class Evaluator2
{
	private SequenceNode currentObject;
}
