// Restored for the build: RecordParser stores a lossless bitmap's format byte as `bitmap.Format = (ColorBuffer2.Payload)…`
// and ShapeRenderer switches on `element.Format`: ColorBuffer2's one Payload field is Data.
internal sealed partial class ColorBuffer2
{
	public Payload Format { get { return Data; } set { Data = value; } }
}
