// Restored for the build: fields of Evaluator2 missing from every copy; their types follow from what the code stores in them.
partial class Evaluator2
{
	private SequenceNode currentObject;
}
