using System;
using WebAlvetor.IG.Internal;

// Restored for the build: the password getters beside SetPassword/SetOwnerPassword (DocumentEncryption's
// UserPassword/OwnerPassword are read by its StateString): wrappers of the declared, unwrapped
// NEncryption_get_Password / NEncryption_get_OwnerPassword, in the style of GetEncryptionType.
internal partial struct EncryptionHandle
{
	public string GetPassword()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_Password(handle);
		}
		return NativeMethods.GetPassword64(handle);
	}

	public string GetOwnerPassword()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_OwnerPassword(handle);
		}
		return NativeMethods.GetOwnerPassword64(handle);
	}
}
