/*
 * Computes MD5 digests of a string or byte array and keeps one as a hex-string key for derived
 * objects. The default CreateHash digests ToString(), and the Hash setter lets a derived class
 * assign a key directly, rejecting any value that contains a space.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace WebAlvetor.ABCpdf8.Internal.Exporters
{
	abstract class HashableObject
	{
		string mHash;

		protected virtual void CreateHash()
		{
			CreateHash(ToString());
		}

		protected void CreateHash(string identifier)
		{
			mHash = MakeHash(identifier);
		}

		protected void CreateHash(byte[] data)
		{
			mHash = MakeHash(data);
		}

		protected string MakeHash(string identifier)
		{
			var x = new MD5CryptoServiceProvider();
			// ASCII encoding turns each non-ASCII character into '?', so identifiers that differ
			// only in such characters get the same hash.
			byte[] data = Encoding.ASCII.GetBytes(identifier);
			byte[] hash = x.ComputeHash(data);
			return ConvertToString(hash);
		}

		protected string MakeHash(byte[] data)
		{
			var x = new MD5CryptoServiceProvider();
			byte[] hash = x.ComputeHash(data);
			return ConvertToString(hash);
		}

		protected string ConvertToString(byte[] hash)
		{
			StringBuilder sb = new StringBuilder(hash.Length);

			foreach (byte b in hash)
			{
				sb.Append(TextUtils.MakeStringHex(b));
			}

			return sb.ToString();
		}

		public virtual string Hash
		{
			get { return mHash; }
			set
			{
				if (value.Contains(" "))
				{
					throw new ArgumentException("Hash cannot contain spaces.");
				}

				mHash = value;
			}
		}
	}
}
