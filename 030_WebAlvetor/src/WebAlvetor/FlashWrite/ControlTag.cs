/*
 * ControlTag is the base for SWF control tags that write themselves and report how many bytes they
 * wrote. ExportAssets collects (character id, name) pairs and emits them as ExportAssets tags.
 * Because the export count field is 16-bit, the list is split into chunks of at most 65535
 * entries. A single-asset chunk may use the short tag header; larger chunks always use the long
 * header, whose length is patched in after the names are written.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashWrite
{
	internal abstract class ControlTag
	{
		/// <summary>
		/// return number of bytes has been written.
		/// </summary>
		/// <remarks>
		/// The outDepth passed as 'ref' parameter prevent alot draws happend in 'same' depth, let's avoid this.
		/// </remarks>
		public abstract uint WriteTo(SwfWriter writer, DisplayInfo info);

		/// <summary>
		/// The default leaves outDepth untouched and reports that no display depth is used.
		/// </summary>
		public virtual bool OccupiesDepth(ref ushort outDepth)
		{
			return false;
		}
	}

	internal sealed class ExportAssets : ControlTag
	{
		List<Asset> _assetList;
		
		public ExportAssets()
		{
			_assetList = new List<Asset>();
		}

		public void Add(CharacterId id, string name)
		{
			_assetList.Add(new Asset(id, name));
		}

		public override uint WriteTo(SwfWriter writer, DisplayInfo info)
		{
			if (_assetList.Count <= 0)
				return 0;

			uint total = 0;

			if (_assetList.Count <= ushort.MaxValue)
			{
				total = WriteTo(writer, 0, (ushort)_assetList.Count);
			}
			else
			{
				ushort count = ushort.MaxValue;
				// With 70000 assets this writes one tag of 65535 entries and then one of 4465.
				for (int i = 0; i < _assetList.Count; )
				{
					if (count > _assetList.Count - i)
						count = (ushort)(_assetList.Count - i);

					total += WriteTo(writer, i, count);

					i += count;
				}
			}

			return total;
		}

		uint WriteTo(SwfWriter writer, int i, ushort count)
		{
			if (count == 1)
			{
				Asset a = _assetList[i];

				// The body is a 2-byte count, a 2-byte character id and the encoded name.
				uint bodyLength = (uint)2 + 2 + SwfWriter.GetStringByteCount(a.Name);

				// SWF short headers hold lengths below 0x3F in 6 bits; 0x3F marks a long header
				// followed by a 32-bit length.
				if (bodyLength < 0x3F)
				{
					writer.WriteTagHeader(bodyLength, WebAlvetor.FlashEngine.SwfTagType.ExportAssets);

					// The returned total adds the 2-byte short header here, or 2 header bytes plus
					// the 4-byte length in the long branch.
					bodyLength += 2;
				}
				else // long format
				{
					writer.WriteTagHeader(0x3F, WebAlvetor.FlashEngine.SwfTagType.ExportAssets);
					writer.WriteUInt32(bodyLength);

					bodyLength += 6;
				}

				writer.WriteUInt16((ushort)1);

				writer.WriteUInt16(a.CharacterId.Id);
				writer.WriteString(a.Name);

				return bodyLength;
			}
			else
			{
				writer.WriteTagHeader(0x3f, WebAlvetor.FlashEngine.SwfTagType.ExportAssets);
				// Position of the 32-bit length placeholder, which is overwritten once the real
				// body length is known.
				long posNumExports = writer.Position;
				writer.WriteUInt32((uint)0); // reserve for the body length

				writer.WriteUInt16(count);

				uint bodyLength = 2;

				for (int end = i + count; i < end; i++)
				{
					Asset a = _assetList[i];

					writer.WriteUInt16(a.CharacterId.Id);
					bodyLength += 2 + writer.WriteString(a.Name);
				}

				writer.WriteUInt32At(posNumExports, bodyLength);

				// The 6 covers the tag header and the 32-bit length field.
				return 6 + bodyLength;
			}
			
		}

		struct Asset
		{
			public CharacterId CharacterId;
			public string Name;

			public Asset(CharacterId id, string name)
			{
				CharacterId = id;
				Name = name;
			}
		}

	}


}
