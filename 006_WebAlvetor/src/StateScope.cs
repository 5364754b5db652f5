/// <summary>
/// Turns off a document's MeasureFromTop and sets its units to points, remembering the prior
/// values; Restore writes back only those it changed, so it must follow the scoped work.
/// </summary>
internal sealed class StateScope {
	private Document2 document;
	private bool measureFromTop;
	private UnitType units;

	private StateScope(){}
	public StateScope( Document2 doc ){
		document =doc;
		measureFromTop =doc.MeasureFromTop;
		units =doc.MeasurementUnits;
		if( measureFromTop ) doc.MeasureFromTop =false;
		if( units != 0 ) doc.MeasurementUnits =UnitType.Points;
	}
	public void Restore(){
		if( measureFromTop ) document.MeasureFromTop =measureFromTop;
		if( units != 0 ) document.MeasurementUnits =units;
	}
}
