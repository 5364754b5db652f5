using WebAlvetor.IG.Internal;

// Restored for the build: the private getters RenderOptionsHandle's own accessors call (GetDouble/GetString/GetInt by
// key; GetBool reads GetInt), missing beside the setters: NRenderOpts_GetDouble/GetString/GetInt, declared in its
// NativeMethods and wrapped nowhere, called as the setters call theirs.
internal partial struct RenderOptionsHandle
{
	private double GetDouble( int key ) {
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NRenderOpts_GetDouble( handle, key ) : NativeMethods.NRenderOpts_GetDouble64( handle, key );
	}

	private string GetString( int key ) {
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NRenderOpts_GetString( handle, key ) : NativeMethods.NRenderOpts_GetString64( handle, key );
	}

	private int GetInt( int key ) {
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NRenderOpts_GetInt( handle, key ) : NativeMethods.NRenderOpts_GetInt64( handle, key );
	}
}
