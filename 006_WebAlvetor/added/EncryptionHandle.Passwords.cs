using System;
using WebAlvetor.IG.Internal;

// The password getters beside SetPassword/SetOwnerPassword.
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
