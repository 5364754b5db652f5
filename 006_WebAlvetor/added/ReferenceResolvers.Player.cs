using System;
using System.Collections.Generic;

// ReferenceResolvers as the movie player of a loaded script document.
internal sealed partial class ReferenceResolvers
{
	private readonly ScriptDocument document;
	private readonly DateTime started;
	private DateTime? timestamp;
	private long frameCount;
	private double stageWidth;
	private double stageHeight;
	private AnchorFlags align;
	private ScaleMode scaleMode;
	private int nextTimerId;
	private readonly Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

	private sealed class Timer
	{
		public bool Repeat;
		public SequenceNode Scope;
		public Expression2.ScriptObject Target;
		public string MethodName;
		public uint Delay;
		public Expression2.ArgumentList Arguments;
	}

	public ReferenceResolvers(ScriptDocument document)
	{
		this.document = document;
		started = DateTime.Now;
	}

	private static Exception PlayerMissing()
	{
		return new NotSupportedException("The movie player is not available in this build: its root clip, evaluator and frame step are missing.");
	}

	public SequenceNode GetTarget()
	{
		throw PlayerMissing();
	}

	public Evaluator2 GetContext()
	{
		throw PlayerMissing();
	}

	public void Step()
	{
		throw PlayerMissing();
	}

	public Rectangle2 GetRegion()
	{
		throw PlayerMissing();
	}

	public long GetFrameCount()
	{
		return frameCount;
	}

	public void SetTimestamp(DateTime? value)
	{
		timestamp = value;
	}

	public double GetTimestamp()
	{
		return ((timestamp ?? DateTime.Now) - started).TotalMilliseconds;
	}

	public void SetOffsetX(double value)
	{
		stageWidth = value;
	}

	public void SetOffsetY(double value)
	{
		stageHeight = value;
	}

	public AnchorFlags GetFillStyle()
	{
		return align;
	}

	public void SetFillStyle(AnchorFlags value)
	{
		align = value;
	}

	public ScaleMode GetStrokeStyle()
	{
		return scaleMode;
	}

	public void SetStrokeStyle(ScaleMode value)
	{
		scaleMode = value;
	}

	private int AddTimer(Timer timer)
	{
		int id = ++nextTimerId;
		timers[id] = timer;
		return id;
	}

	public int SetTimer(bool repeat, SequenceNode scope, Expression2.FunctionObject function, uint delay, Expression2.ArgumentList arguments)
	{
		return AddTimer(new Timer { Repeat = repeat, Scope = scope, Target = function, Delay = delay, Arguments = arguments });
	}

	public int SetTimer(bool repeat, SequenceNode scope, Expression2.ScriptObject target, string methodName, uint delay, Expression2.ArgumentList arguments)
	{
		return AddTimer(new Timer { Repeat = repeat, Scope = scope, Target = target, MethodName = methodName, Delay = delay, Arguments = arguments });
	}

	public void ClearTimer(int id, bool repeat)
	{
		Timer timer;
		if (timers.TryGetValue(id, out timer) && timer.Repeat == repeat)
			timers.Remove(id);
	}
}
