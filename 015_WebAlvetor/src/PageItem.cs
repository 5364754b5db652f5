/*
 * Abstract item with a label and a priority that starts at -1. Resolve uses the primary result
 * unless it is 0, in which case it falls back to the secondary result.
 */
#pragma warning disable

internal abstract class PageItem {
	
	public string Label;
	
	public int Priority = -1;
	
	protected PageItem() {
	}
	
	public int Resolve() {
		int result = this.ResolvePrimary();
		return result == 0 ? this.ResolveSecondary() : result;
	}
	
	public abstract int ResolveSecondary();
	
	public abstract int ResolveTertiary();
	
	public abstract int ResolvePrimary();
}
