/*
 * Holds a font description that is filled in by Deserialize and then changed in place by native
 * requests. Deserialize reads the name, style, type, embeddability, substitute file name and an
 * optional font stream in a fixed order. Convert, Subset and Substitute each take thislock, send a
 * RequestId to ExecuteNativeFcn and read the reply from memoryPoolPtr. That reply replaces the
 * stored stream or substitute file name. Convert and Subset also set the flag reported by
 * IsConvertedTopOpenType or IsSubset.
 */
using System;
using System.Text;
using System.IO;

namespace WebAlvetor.ABCpdf7.Internal.Render
{
    class PdfFont : DeserializableCallback
    {
        public override void Deserialize(MessageReader reader)
        {
            // The base data is read first, and the fields that follow must be read in exactly this
            // order and with these encodings to stay aligned with the message.
            base.Deserialize(reader);
            _fullName = reader.ReadStringAnsi();
            _familyName = reader.ReadStringAnsi();
            _bold = reader.ReadBoolean();
            _italic = reader.ReadBoolean();
            _fontType = (TFontType)reader.ReadByte();
            _isEmbeddable = reader.ReadBoolean();
            _substituteFontFileName = reader.ReadStringUTF8();
            // A length of zero or less means no font data follows, so _stream keeps its default of
            // null.
            int length = reader.ReadInt32();
            if (length > 0)
                _stream = reader.ReadIndirectStream(length);
        }

        string _fullName;
        string _familyName;
        string _substituteFontFileName;
        UnmanagedMemoryStream _stream;
        bool _bold;
        bool _italic;
        TFontType _fontType;
        bool _isEmbeddable;
        bool _isConvertedToOpenType = false;
        bool _isSubset = false;

        public bool IsTrueType
        {
            get
            {
                // A byte read in Deserialize that matches no TFontType member still casts to an
                // unnamed value, and this then returns false.
                return FontType == TFontType.TrueType;
            }
        }

        public string FullName
        {
            get
            {
                return _fullName;
            }
        }

        public string FamilyName
        {
            get
            {
                return _familyName;
            }
        }

        public string SubstituteFontFileName
        {
            get
            {
                return _substituteFontFileName;
            }
        }

        public UnmanagedMemoryStream Stream
        {
            get
            {
                return _stream;
            }
        }

        public bool Bold
        {
            get
            {
                return _bold;
            }
        }

        public bool Italic
        {
            get
            {
                return _italic;
            }
        }

        public TFontType FontType
        {
            get
            {
                return _fontType;
            }
        }

        public bool IsEmbeddable
        {
            get
            {
                return _isEmbeddable;
            }
        }

        public bool IsConvertedTopOpenType
        {
            get 
            {
                return _isConvertedToOpenType;
            }
        }

        public Boolean Convert()
        {
            lock (thislock)
            {
                // The converted font is read back from memoryPoolPtr as a stream.
                ExecuteNativeFcn((int)RequestId.Convert);

                UnmanagedMemoryStream stream = MessageReader.ReadIndirectStream(memoryPoolPtr);
                // On a null reply the existing _stream and flag are left unchanged and false is
                // returned.
                if (stream != null)
                {
                    _stream = stream;
                    _isConvertedToOpenType = true;
                    return true;
                }
            }
            return false;
        }

        public Boolean Substitute()
        {
            lock (thislock)
            {
                ExecuteNativeFcn((int)RequestId.Substitute);

                MessageReader reader = MessageReader.ReadMessageReader(memoryPoolPtr);
                // The name is overwritten even when the reply holds null, and then the result is
                // false.
                _substituteFontFileName = reader.ReadStringUTF8();
                return _substituteFontFileName != null;
            }
        }

        public bool IsSubset
        {
            get 
            {
                return _isSubset;
            }
        }

        public Boolean Subset()
        {
            lock (thislock)
            {
                ExecuteNativeFcn((int)RequestId.Subset);

                // As in Convert, a non-null stream replaces _stream and marks the font as subset;
                // otherwise the old stream stays.
                UnmanagedMemoryStream stream = MessageReader.ReadIndirectStream(memoryPoolPtr);
                if (stream != null)
                {
                    _stream = stream;
                    _isSubset = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// These values are cast to int and passed to ExecuteNativeFcn to select the operation.
        /// </summary>
        enum RequestId : int
        {
            Convert = 1,
            Substitute = 2,
            Subset = 3,
        }

        public enum TFontType : byte
        {
            Undefined = 0,
            Type0 = 1,
            Type1 = 2,
            MMType1 = 3,
            TrueType = 4,
            Type3 = 5,
            OpenType = 6,
        }
    }
}
