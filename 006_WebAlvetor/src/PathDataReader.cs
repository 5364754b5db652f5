/*
 * Turns a path-data string of M, L, C and Z commands into a PathBuilder3. Points are passed
 * through an optional transform parsed from text and then through the context transform. It then
 * checks whether the result is a closed axis-aligned rectangle and, if so, caches its bounds.
 * Callers set the public fields first and then call GetPath or GetBounds. The result is built
 * once, so later field changes do not rebuild it.
 */
using System;
using System.Collections.Generic;
internal sealed class PathDataReader {
	public PathDataReader() {}
	public PageContents Element;
	public int order;
	public AffineTransform context;
	public string name;
	public string pathData;
	public string transformData;
	private PathBuilder3 pathBuilder;
	private RectangleD? bounds;
	public PathBuilder3 GetPath() {
		// Nothing is built while context is null. If BuildPath returns null because pathData is
		// empty, pathBuilder stays null and the build is tried again on the next call.
		if (pathBuilder==null && context!=null) { pathBuilder=BuildPath(pathData,true,context,transformData);
			bounds=FindRectangle(pathBuilder); }
		return pathBuilder; }
	public RectangleD? GetBounds() {
		GetPath();
		return bounds; }
	/// <summary>
	/// The values cycle Right, Down, Left, Up. FindRectangle steps forward by adding one and
	/// backward by subtracting one, with Up wrapping to Right and Right wrapping to Up.
	/// </summary>
	private enum RectEdge { Left=2,Right=0,Up=3,Down=1 }
	private static PathBuilder3 BuildPath(string data,bool closeOpen,AffineTransform transform,string transformText) {
		if (data!=null && data.Length>0) {
		TransformParser parser=String.IsNullOrEmpty(transformText)?null:new TransformParser(transformText);
		// The parsed text transform is ignored when IsClipped() is true.
		AffineMatrix3 matrix=parser!=null && !parser.GetTransform().IsClipped() ? parser.GetTransform():null;
		PathBuilder3 builder=new PathBuilder3();
		int position=0;
		Point2D current=default(Point2D);
		Point2D[] points;
		bool open=false;
		char[] commands=new char[] { 'M','L','C','Z' };
		while (position>=0 && position<data.Length) {
			int start=position;
			// Each pass finds one command letter and the next letter after it, and parses the text
			// between them as points. For example, in "M0,0L10,0" the M is at index 0, the end is
			// at index 4, and "0,0" is parsed.
			int command=start<data.Length?data.IndexOfAny(commands,start):-1;
			if (command<0) break;
			int end=command+1<data.Length?data.IndexOfAny(commands,command+1):-1;
			if (end<0) end=data.Length;
			points=GeometryHelpers.ParsePoints(end>command ? data.Substring(command+1,end-command-1):String.Empty);
			if (points.Length>0) {
				if (matrix!=null) GeometryHelpers.TransformPoints(matrix,points);
				// The text transform is applied before the context's native matrix. KeepAlive
				// keeps transform reachable until its native matrix has been used.
				if (transform!=null) { GeometryHelpers.TransformPoints(transform.NativeMatrix,points); GC.KeepAlive(transform); } }
			switch(data[command]) {
			case 'M': if (open) builder.ClosePath();
				current=points[0]; open=false; break;
			// Points added to the builder are scaled by 100, while current keeps the unscaled
			// point for the next segment's start.
			case 'L': builder.AddLine(GeometryHelpers.Scale(current,100),GeometryHelpers.Scale(points[0],100)); current=points[0]; open=true; break;
			case 'C': builder.AddCurve(GeometryHelpers.Scale(current,100),GeometryHelpers.Scale(points[0],100),GeometryHelpers.Scale(points[1],100),GeometryHelpers.Scale(points[2],100)); current=points[2]; open=true; break;
			case 'Z': if (open) builder.BeginPath(); open=false; break; }
			position=end>command ? end:command+1; }
		// When closeOpen is set, a subpath left open at the end gets the same BeginPath call that
		// Z makes.
		if (closeOpen && open) builder.BeginPath();
		return builder; } return null; }
	private static RectangleD? FindRectangle(PathBuilder3 path) {
		// Only paths of 4 to 10 points qualify. The first point must be type 0, the rest type 1
		// (straight lines), and the last point must carry the 128 flag.
		if (path!=null && path.GetPointCount()>=4 && path.GetPointCount()<=10) {
		List<Point2D> points=new List<Point2D>(path.GetPointCount()+1);
		int i;
		for (i=0;i<path.GetPointCount();++i) { int type=path.GetBytes()[i] & 7;
			if (i==0 && type!=0) return null;
			if (i>0 && type!=1) return null;
			if (i==path.GetPointCount()-1 && (path.GetBytes()[i] & 128)==0) return null;
			points.Add(path.GetSegments().GetSegment(i)); }
		// Appending the first point again lets the loop check the closing edge.
		points.Add(path.GetSegments().GetSegment(0));
		RectEdge? direction=null;
		bool? clockwise=null;
		int turns=0;
		Point2D point;
		// A coordinate change smaller than this tolerance counts as no movement, so near-duplicate
		// points are skipped.
		double tolerance=RuntimeSettings.GetScale();
		double minX=Double.MaxValue;
		double maxX=Double.MinValue;
		double minY=Double.MaxValue;
		double maxY=Double.MinValue;
		for (i=0;i<points.Count;++i) {
			point=points[i];
			minX=Math.Min(minX,point.X);
			maxX=Math.Max(maxX,point.X);
			minY=Math.Min(minY,point.Y);
			maxY=Math.Max(maxY,point.Y);
			// The first point only seeds turns=1; the assignment inside the condition always makes
			// it true.
			if (turns==0 && (turns=1)!=0) continue;
			Point2D previous=points[i-1];
			bool horizontal=Math.Abs(point.X-previous.X)>=tolerance;
			bool vertical=Math.Abs(point.Y-previous.Y)>=tolerance;
			if (!horizontal && !vertical) continue;
			// A diagonal edge means the shape is not an axis-aligned rectangle.
			if (horizontal & vertical) return null;
			RectEdge edge=horizontal ? (point.X>previous.X ? RectEdge.Right:RectEdge.Left):(point.Y<previous.Y ? RectEdge.Up:RectEdge.Down);
			if (direction!=null) {
				RectEdge nextEdge=direction.Value==RectEdge.Up ? RectEdge.Right:(RectEdge)((int)direction.Value+1);
				RectEdge previousEdge=direction.Value==RectEdge.Right ? RectEdge.Up:(RectEdge)((int)direction.Value-1);
				// The first change of direction fixes which way the path turns. Any later turn
				// must go the same way, while a straight continuation is allowed.
				if (clockwise==null) {
				if (edge==nextEdge) clockwise=true;
				else if (edge==previousEdge) clockwise=false;
				else if (edge!=direction.Value) return null; }
				if (clockwise!=null) {
					RectEdge expected=clockwise.Value ? nextEdge:previousEdge;
					if (edge==expected) ++turns;
					else if (edge!=direction.Value) return null; }
			} else turns=2;
			direction=edge; }
		// A square traced 0,0 → 10,0 → 10,10 → 0,10 → 0,0 ends with turns=5, and 5%4==1 returns
		// the rectangle 0,0,10,10.
		if (turns>1 && turns%4==1)
			return new RectangleD(minX,minY,maxX-minX,maxY-minY);
		} return null; }
}
