using WebAlvetor.IG.Internal;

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
