using System;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
   /// <summary>
   /// SWF header reader helper
   /// </summary>
    internal sealed class SwfHeaderReader
    {
        #region Instance Variables

        private SwfHeader _header;
        /// <summary>
        /// The last character Id in the SWF header.
        /// </summary>
        private ushort _maxCharacterId;
        /// <summary>
        /// True if a show frame tag is required after the last frame
        /// </summary>
        private bool _needsEndingShowFrame;
        /// <summary>
        /// The length of SWF header, not compressed.
        /// </summary>
        private int _headerLength;
	private long _bodyLength;
        #endregion

        #region Properties

        /// <summary>
        /// Get SWF header
        /// </summary>
        public SwfHeader Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Get the last definition character ID defined in the SWF header.
        /// </summary>
        public ushort MaxCharacterId
        {
            get { return _maxCharacterId; }
        }

        /// <summary>
        /// True if a showframe tag is necessary at the end of last frame (even if content is missing)
        /// </summary>
        /// <remarks>May be the case in some malformed content</remarks>
        public bool NeedsEndingShowFrame
        {
            get { return _needsEndingShowFrame; }
        }

        /// <summary>
        /// Get the length of SWF header, not compressed.
        /// </summary>
        /// <remarks>If SWF is not compressed, it is the offset off the start of tag body.</remarks>
        public int HeaderLength
        {
            get { return _headerLength; }
        }

        /// <summary>
	/// Returns the length of the body (No header)
	/// </summary>
	public long BodyLength
	{
	    get { return _bodyLength; }
	}	
	#endregion

        /// <summary>
        /// Get decompressed SWF body data from data stream.
        /// </summary>
        /// <param name="stream">Input SWF data stream</param>
        /// <returns>If SWF data is not compressed, return specified stream; 
        /// Otherwise, return a new memory stream containing decompressed SWF data not including Signature, FileSize and FRAME_SIZE.</returns>
        public Stream GetBodyStream(Stream stream)
        {
            if (!_header.Compressed)
            {
                // For uncompressed data the stream is left positioned at the first tag.
                stream.Seek(_headerLength, SeekOrigin.Begin);
                return stream; 
            }

            // Skip signature, file size
            stream.Seek(8 + 2, SeekOrigin.Begin);
            PositionDeflateStream deStream = new PositionDeflateStream(stream, System.IO.Compression.CompressionMode.Decompress, true);
	    deStream.ResetPosition(8);//Since stream does not have a signature

            // FrameSize FrameRate FrameCount
	    byte[] por = new byte[_headerLength - 8];
            // The frame size, rate and count are read and discarded so the returned stream starts
            // at the first tag. A short read returns null after disposing the stream.
            if (deStream.Read(por, 0, _headerLength - 8) != _headerLength - 8)
            {
                deStream.Dispose();
                return null; // unexpected file format
            }

            return deStream;
        }

        /// <summary>
        /// Reads SWF header and skips body.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public string Read(Stream stream)
        {
            SwfTagReader reader = new SwfTagReader(new BitStream(stream));

            // skip the signature, version and file length
            string parsingError = reader.ReadHeader(ref _header);
            if (parsingError != null)
            {
                return parsingError;
            }

            // It MUST contain supported version, valid signature and frame size.
            bool allParsed = true;
            parsingError = SwfReader.ProcessHeader(ref _header, reader, ref allParsed);
            if (parsingError != null)
            {
                return parsingError;
            }
            _headerLength = 8; // signature, version, length

            // Remember the rest fields of SWF header
            parsingError = reader.ReadMovieHeader(ref _header, ref _headerLength);
            if (parsingError != null)
            {
                return parsingError;
            }
            int frameCount;
            SwfTagType tagType;
            // Skip the body
            parsingError = ReadBody(reader, out frameCount, out tagType);
            // Only the truncated-stream error is checked here. The identity test works because
            // identical string literals are interned, so this literal and the one returned by
            // ReadBody are the same object. Any other error is returned unchanged.
            if (parsingError != null && object.ReferenceEquals(parsingError, "The stream does not contain SWF tag."))
            {
                BitStream stm = reader.BaseStream;
                long size = stm.BaseStream.Position;
                // If the data ends exactly at the declared movie length, the missing tags are
                // accepted as an absent end marker instead of an error.
                if (size != _header.MovieLength)
                {
                    parsingError = string.Format("{0} Expected decompressed size: {1}, Actual size = {2}.", parsingError, _header.MovieLength, size);
                }
                else
                {
                    parsingError = null;
                    if (tagType != SwfTagType.ShowFrame && (ushort)tagType != 0)
                    {
                        frameCount++;//Add to the count since we will manually add a show frame to the end
                        _needsEndingShowFrame = true;//It will always be true
                    }
                    // The header frame count is only ever lowered to the frames actually found,
                    // never raised.
                    if (frameCount < _header.FrameCount)
                    {
                        _header.FrameCount = (ushort)(frameCount);
                    }
                }
            }
	    // _bodyLength holds the stream position where the last tag read started, so subtracting
	    // the header length leaves the body size.
	    if (parsingError == null)
	      _bodyLength -= _headerLength;

            return parsingError;
        }

        private string ReadBody(SwfTagReader reader, out int outFrameCount, out SwfTagType outTagType)
        {
            // A count of zero is raised to 1, so the first ShowFrame ends the scan.
            if (_header.FrameCount < 1)// Prevent read more frames than defined in the header.
                _header.FrameCount = 1;

            // Array.BinarySearch below needs this array kept sorted by ascending SwfTagType value;
            // adding a tag out of order makes lookups fail silently.
            SwfTagType[] resourceTags = new SwfTagType[] {// should match contents of ResourceDefiningTag
                SwfTagType.DefineShape,
                SwfTagType.DefineBitsJpeg,
                SwfTagType.DefineButton,
                SwfTagType.DefineFont,
                SwfTagType.DefineText,
                SwfTagType.DefineSound,
                SwfTagType.DefineBitsLossLess,
                SwfTagType.DefineBitsJpeg2,
                SwfTagType.DefineShape2,
                SwfTagType.DefineShape3,
                SwfTagType.DefineText2,
                SwfTagType.DefineButton2,
                SwfTagType.DefineBitsJpeg3,
                SwfTagType.DefineBitsLossLess2,
                SwfTagType.DefineEditText,
                SwfTagType.DefineSprite,
                SwfTagType.DefineMorphShape,
                SwfTagType.DefineFont2,
                SwfTagType.DefineVideoStream,
                SwfTagType.DefineFont3,
                // Flash Player 8 or later:
                SwfTagType.DefineShape4,
                SwfTagType.DefineMorphShape2,
                SwfTagType.DefineBinaryData,
                SwfTagType.DefineBitsJpeg4,
                SwfTagType.DefineFont4
            };

            outTagType = SwfTagType.ShowFrame;
            outFrameCount = 0;
            // This starts as End, so an End tag that is the very first tag still counts one frame
            // and flags a missing ShowFrame.
            SwfTagType previousTagType = SwfTagType.End;

            BitStream bits = reader.BaseStream;
            Stream stream = bits.BaseStream;
            ushort tagTypeAndLength;
            uint tagLength;
            do 
            {
		    // The start of each tag is recorded, so on a later failure this marks where the last
		    // complete tag ended.
		    _bodyLength = stream.Position;
                // check if tag type and length are complete
                tagTypeAndLength = 0;
                if (!reader.ReadUInt16(ref tagTypeAndLength))
                {
                    return "The stream does not contain SWF tag.";
                }

                // The upper 10 bits give the tag type and the lower 6 the length. For example,
                // 0x04BF gives type 18 and length 63.
                outTagType = (SwfTagType)((ushort)(tagTypeAndLength >> 6));
                tagLength = (uint)(tagTypeAndLength & 63);

                // A short length of 63 means the real length follows as a 32-bit value.
                if (tagLength == 63
                    && !reader.ReadUInt32(ref tagLength))
                {
                    return "The stream does not contain SWF tag.";
                }

                // Update character ID if required
                int index = Array.BinarySearch(resourceTags, outTagType);
                if (index >= 0)
                {
                    if (2 > tagLength)
                    {
                        // loss the character ID.
                        return "The stream contains an invalid SWF tag.";
                    }

                    ushort characterID = 0;
                    if (!reader.ReadUInt16(ref characterID))
                    {
                        return "The stream does not contain SWF tag.";
                    }

                    // Ids of 65530 and above never become the maximum.
                    if (characterID > _maxCharacterId && characterID < 65530)
                    {
                        _maxCharacterId = characterID;
                    }

                    // skip the rest body
                    tagLength -= 2;
                }
                else
                {
                    if (outTagType == SwfTagType.ShowFrame)
                    {
                        // Scanning stops once the frame count from the header is reached, even if
                        // more tags follow.
                        if (++outFrameCount >= _header.FrameCount)
                        {
                            if (tagLength > 0 && !reader.Skip(tagLength))
                            {
                                _needsEndingShowFrame = true;//Since we know its missing an end show frame because this wasn't defined.
                                return "The stream does not contain SWF tag.";
                            }
                            // This adds the skipped tag data and 2 more bytes to the tag start
                            // position. The End tag itself is not read.
                            _bodyLength += tagLength;
                            _bodyLength += 2; // for the 2 byte length of the null tag
                            // stop when all required frames were read.
                            return null;
                        }
                    }
                    else if ((ushort)outTagType == 0)
                    {
                        // An End tag not preceded by a ShowFrame means the last frame was never
                        // closed, so it is counted and flagged.
                        if (previousTagType != SwfTagType.ShowFrame)
                        {
                            ++outFrameCount;
                            _needsEndingShowFrame = true;
                        }
                        if (tagLength > 0 && !reader.Skip(tagLength))
                        {
                            return "The stream does not contain SWF tag.";
                        }
                        // _bodyLength stays at the start of the End tag, so the End tag is not
                        // counted in the body.
                        return null;
                    }
                }

                // Skip the tag body
                previousTagType = outTagType;

            } while (tagLength <= 0 || reader.Skip(tagLength));

            // The loop only exits when skipping a tag body fails. If that tag was a ShowFrame, the
            // closing marker is treated as missing.
            if (outTagType == SwfTagType.ShowFrame)
            {
                _needsEndingShowFrame = true;
            }

            return "The stream does not contain SWF tag.";
        }
    }
}
