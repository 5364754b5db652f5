/*
 * Holds a collection of X509 certificates alongside a parallel list of their hash strings, so a
 * certificate with the same content is stored only once, whatever its source. Files and byte
 * arrays are wrapped in streams and read by the BouncyCastle parser, which can yield several
 * certificates from one stream. Each one is re-encoded as an X509Certificate2 and passes the same
 * hash check. Clear empties both lists together so they stay in step.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.Org.BouncyCastle.X509;


namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Cache of certificates, kept free of duplicates by their hashes.
	/// </summary>
	class CertificateCache
	{
		X509Certificate2Collection mCertificates = new X509Certificate2Collection();
		List<string> mCertificateHashes = new List<string>();

		public X509Certificate2Collection Certificates
		{
			get { return mCertificates; }
		}

		public List<string> CertificateHashes
		{
			get { return mCertificateHashes; }
		}

		void AddInternal(X509Certificate2 cert)
		{
			string hash = cert.GetCertHashString();

			// Comparing hashes rather than objects catches distinct X509Certificate2 instances
			// that hold the same certificate.
			if(mCertificateHashes.Contains(hash)) return;

			mCertificates.Add(cert);
			mCertificateHashes.Add(hash);					
		}

		void AddInternal(Stream stream)
		{
			X509CertificateParser parser = new X509CertificateParser();
			
			WebAlvetor.Org.BouncyCastle.X509.X509Certificate bouncyCert;
			// ReadCertificate returns null once the stream is exhausted, so a file holding several
			// concatenated certificates adds each of them.
			while((bouncyCert = parser.ReadCertificate(stream)) != null)
			{
				X509Certificate2 cert = new X509Certificate2(bouncyCert.GetEncoded());
				AddInternal(cert);
			}
		}

		public void Add(X509Certificate2 cert)
		{
			if(!mCertificates.Contains(cert)) 
			{
				AddInternal(cert);
			}
		}

		public void Add(string filePath)
		{
			using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				AddInternal(fs);
			}
		}

		public void Add(byte[] data)
		{
			using (MemoryStream m = new MemoryStream(data, false))
			{
				AddInternal(m);
			}
		}

		public void Add(string[] filePaths)
		{
			foreach (var path in filePaths)
			{
				Add(path);
			}
		}

		public void Clear()
		{
			mCertificates.Clear();
			mCertificateHashes.Clear();
		}
	}
}
