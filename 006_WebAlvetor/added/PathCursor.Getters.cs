using System;

internal partial struct PathCursor
{
	public double GetLeft() { double value = this.view.GetLeft(); GC.KeepAlive(this.owner); return value; }
	public double GetBottom() { double value = this.view.GetBottom(); GC.KeepAlive(this.owner); return value; }
	public double GetRight() { double value = this.view.GetRight(); GC.KeepAlive(this.owner); return value; }
	public double GetTop() { double value = this.view.GetTop(); GC.KeepAlive(this.owner); return value; }
	public double GetWidth() { double value = this.view.GetWidth(); GC.KeepAlive(this.owner); return value; }
	public double GetHeight() { double value = this.view.GetHeight(); GC.KeepAlive(this.owner); return value; }
}
