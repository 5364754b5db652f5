/*
 * Presents the stream data of an ordered list of indirect objects as one continuous content
 * stream. Only one object is loaded at a time, into a single reused inner UnmanagedContentStream.
 * ReadOperator moves to the next object whenever the inner stream reaches its end, so the operands
 * gathered for one operator can begin in an earlier object. Offsets use a concatenated raw scale
 * in which _streamStart is where the loaded object begins, while Position and Length add two bytes
 * for each object boundary. Operand readers that find an operand in an earlier object reset the
 * inner stream onto that object, read forward, then restore its saved DataState.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.Render {
	internal class UnmanagedConcatenatedStream : ContentStream {
		/// <summary>
		/// Objects whose stream data are joined, in order.
		/// </summary>
		private IndirectObject[] _objList;
		/// <summary>
		/// Raw data length of each object, filled lazily by GetStreamRawData.
		/// </summary>
		private uint[] _lengthList;
		/// <summary>
		/// Number of leading _lengthList entries known to be filled.
		/// </summary>
		private int _lengthListSize;
		/// <summary>
		/// One more than the index of the object loaded into _stream; 0 means no object has been
		/// loaded yet.
		/// </summary>
		private int _objIndex;
		/// <summary>
		/// Sum of the raw lengths of the objects before the loaded one, with no separator bytes
		/// counted.
		/// </summary>
		private long _streamStart;
		/// <summary>
		/// Starts with no data; each object is loaded into it with Reset.
		/// </summary>
		private UnmanagedContentStream _stream;
		public UnmanagedConcatenatedStream(IndirectObject[] objList) {
			_objList = objList;
			_lengthList = new uint[objList.Length];
			_stream = new UnmanagedContentStream();
			}

		// For stream length calculations and seeks we need to know lengths without realising full stream data
		// We limit GetStreamRawData calls to those needed by the operands we're trying to read
		private IntPtr GetStreamRawData(int i) {
			IndirectObject o = _objList[i];
			IntPtr result;
			// The out parameter stores the length directly into _lengthList[i]. A failure is
			// reported only when a validator is set and i is at or after _objIndex, that is, for
			// an object not yet entered.
			if (!o.GetStreamRawData(out result, out _lengthList[i]) && _validator != null && i >= _objIndex) _validator.ReportStreamRawDataFailure(o);
			return result;
			}
		public override PdfValidator Validator {
			get { return base.Validator; }
			set {
				// The inner stream gets the same validator, so problems it detects are reported
				// too.
				_stream.Validator = value;
				base.Validator = value;
				}
			}
		public override long Length {
			get {
				if (_objList.Length == 0) return 0;
				while (_lengthListSize < _lengthList.Length) GetStreamRawData(_lengthListSize++);
				long l = _lengthList[0];
				// For lengths 10, 20 and 30 the result is 10 + (2 + 20) + (2 + 30) = 64.
				for (int i = 1; i < _lengthList.Length; i++) {
					l += 2 + _lengthList[i]; // assume a space (0x20) delimiter
					}
				return l;
				}
			}
		public override long Position {
			// Adds two bytes for each boundary already crossed. With lengths 10 and 20, while in
			// the second object (_objIndex 2, _streamStart 10) at inner position 5, the result is
			// 10 + 5 + 2 = 17.
			get { return _streamStart + _stream.Position + 2 * Math.Max(0, _objIndex - 1); }
			}
		public override int OperandCount {
			get { return _stream.OperandCount; }
			}
		protected int CurrentObjectIndex {
			// Returns 0 both before any object is loaded and while the first object is loaded.
			get { return _objIndex > 1 ? _objIndex - 1 : 0; }
			}

		public override void SeekToBegin() {
			// With at most one object entered, rewinding the inner stream is enough. Otherwise
			// everything returns to the empty start state, and the next ReadOperator reloads
			// object 0. Cached lengths in _lengthList are kept.
			if (_objIndex <= 1) _stream.SeekToBegin(); else { // heavy
				_stream.Reset(IntPtr.Zero, 0, 0);
				_objIndex = 0;
				_streamStart = 0;
				}
			}
		public override void ClearStreamRawData() {
			// Applies to every object, including ones not yet entered.
			for (int i = 0; i < _objList.Length; i++)
				_objList[i].ClearStreamRawData();
			}
		public override IndirectObject GetCurrentObject(out long outPos, out long outLength) {
			// outPos is the position inside the loaded object, not the concatenated Position.
			outPos = _stream.Position;
			if (_objList.Length > 0) {
				// Before any object is loaded this reports object 0, measuring it first if needed.
				int i = Math.Max(1, _objIndex);
				while (_lengthListSize < i)
					GetStreamRawData(_lengthListSize++);
				outLength = _lengthList[i - 1];
				return _objList[i - 1];
				}
			outLength = 0;
			return null;
			}
		private string ReadDictAtomOnOpenDict(Page page, out DictAtom outDict) {
			long i = Position - 2; // approx
			// A position outside the uint range yields an error string without reading. On the
			// other path the method returns null whether or not the page read succeeded.
			if (i > uint.MaxValue || i < uint.MinValue) { outDict = null; return "Position out of uint range for ReadDictAtom."; }
			uint pos = (uint)i;
			int objIndex;
			// The page reads over the whole object list. It returns the index of the object where
			// the dictionary ended and the position within it, which SetDataStateForward uses to
			// move past the dictionary.
			string res = page.ReadDictAtom(_validator, _objList, ref pos, out outDict, out objIndex);
			if (res == null) SetDataStateForward(objIndex, pos);
			return null;
			}
		public override string ReadPixMapOnBI(Page page, bool skipOnly, out PixMap outPixMap) {
			long i = Position;
			if (i > uint.MaxValue || i < uint.MinValue) { outPixMap = null; return "Position out of uint range for ReadPixMapOnBI."; }
			int objIndex;
			uint pos = (uint)i;
			string res = page.ReadPixMapOnProcessBI(_validator, skipOnly, _objList, ref pos, out outPixMap, out objIndex);

			if (res == null) SetDataStateForward(objIndex, pos);
			while (!_stream.SeekToEI() && _objIndex < _objList.Length) SeekToNextObject();
			return null;
			}
		public override string ReadDictOnBI(Page page, out DictAtom outDict) {
			long i = Position;
			if (i > uint.MaxValue || i < uint.MinValue) { outDict = null; return "Position out of uint range for ReadDictOnBI."; }
			int objIndex;
			uint pos = (uint)i;
			string res = page.ReadDictOnProcessBI(_validator, _objList, ref pos, out outDict, out objIndex);

			if (res == null) SetDataStateForward(objIndex, pos);
			while (!_stream.SeekToEI() && _objIndex < _objList.Length) SeekToNextObject();
			return null;
			}
		private void SetDataStateForward(int objIndex, uint position) {
			// Targets before the loaded object, or beyond the list, are ignored; the stream only
			// moves forward.
			if (objIndex >= _objList.Length || objIndex + 1 < _objIndex) return;
			if (objIndex < _objIndex) {
				// Still within the current object - just move the position within it
				if (position <= _stream.Length) _stream.ResetPosition(position);
				return;
				}
			// Read object raw data as necessary and use normal forward seek path
			while (_lengthListSize < objIndex) GetStreamRawData(_lengthListSize++);
			// _objIndex now names the loaded object, and _streamStart advances over it and every
			// object before the target. Example with lengths 10, 20, 30, _objIndex 1, _streamStart
			// 0 and target object 2 at position 5: _streamStart becomes 30, object 2 is loaded at
			// offset 5, and _objIndex becomes 3.
			_objIndex--;
			while (_objIndex < objIndex) {
				_streamStart += _lengthList[_objIndex];
				_objIndex++;
				}
			IntPtr p = GetStreamRawData(_objIndex);
			_stream.Reset(p, _lengthList[_objIndex], position);
			_objIndex++; // _objIndex is basis for other calcs - keep it ready for new max
			if (_lengthListSize < _objIndex) _lengthListSize = _objIndex;
			}
		/// <summary>
		/// Every operand reader follows the same pattern. It fetches the earliest operand needed,
		/// where index 1 is the operand nearest the operator. If that operand starts inside the
		/// loaded object, it reads directly. Otherwise it saves the inner DataState, repositions,
		/// reads, and restores the state so reading can continue from where it was.
		/// </summary>
		public override bool ReadOperandDouble(out double outV) {
			OperandInStream o;
			if (!_stream.GetOperandInStream(1, out o) || o.TokenType != TokenType.Number) { outV = 0.0; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) return _stream.ReadDouble(_streamStart, ref o, out outV);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			// The operand lies in an earlier object, so the inner stream is moved onto that object
			// before reading.
			SetStreamBackward(ref streamStart, ref o);
			bool ret = _stream.ReadDouble(streamStart, ref o, out outV);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDouble(out double outV0, out double outV1) {
			outV1 = 0.0;
			OperandInStream o;
			if (!_stream.GetOperandInStream(2, out o) || o.TokenType != TokenType.Number) { outV0 = 0.0; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart)
				return
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV0, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref o, out outV1);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			// iObj tracks which object is loaded while later operands are read, so
			// SetStreamForward can step across boundaries between them.
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret =
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV0, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref o, out outV1);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2) {
			outV1 = outV2 = 0.0;
			OperandInStream o;
			if (!_stream.GetOperandInStream(3, out o) || o.TokenType != TokenType.Number) { outV0 = 0.0; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart)
				return
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV0, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV1, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref o, out outV2);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret =
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV0, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV1, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref o, out outV2);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3) {
			outV1 = outV2 = outV3 = 0.0;
			OperandInStream o;
			if (!_stream.GetOperandInStream(4, out o) || o.TokenType != TokenType.Number) { outV0 = 0.0; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart)
				return
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV0, TokenType.Number, 3) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV1, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV2, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref o, out outV3);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret =
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV0, TokenType.Number, 3, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV1, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV2, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref o, out outV3);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3, out double outV4, out double outV5) {
			outV1 = outV2 = outV3 = outV4 = outV5 = 0.0;
			OperandInStream o;
			if (!_stream.GetOperandInStream(6, out o) || o.TokenType != TokenType.Number) { outV0 = 0.0; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) 
				return
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV0, TokenType.Number, 5) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV1, TokenType.Number, 4) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV2, TokenType.Number, 3) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV3, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV4, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref o, out outV5);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret =
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV0, TokenType.Number, 5, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV1, TokenType.Number, 4, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV2, TokenType.Number, 3, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV3, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV4, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref o, out outV5);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDouble(ref double[] outV) {
			int operandCount = _stream.OperandCount;
			OperandInStream o;
			if (!_stream.GetOperandInStream(operandCount, out o) || o.TokenType != TokenType.Number) return false;
			// The caller's array is reused when its length already equals the operand count.
			if (outV == null || outV.Length != operandCount) outV = new double[operandCount];

			int i;

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) {
				// The loop reads operands from the earliest (index operandCount) down to index 2,
				// and the final ReadDouble takes operand 1.
				for (i = 0; i < operandCount - 1; i++)
					if (!ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV[i], TokenType.Number, operandCount - 1 - i))
						return false;
				return _stream.ReadDouble(_streamStart, ref o, out outV[operandCount - 1]);
				}

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			for (i = 0; i < operandCount - 1; i++)
				if (!ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV[i], TokenType.Number, operandCount - 1 - i, ref iObj)) {
					_stream.DataState = dataState;
					return false;
					}
			bool ret = _stream.ReadDouble(streamStart, ref o, out outV[operandCount - 1]);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDoubleArray(out double[] outV0, out double outV1) {
			outV0 = null;
			outV1 = 0.0;
			OperandInStream o0, o1;
			// Expects an array as operand 2 followed by a number as operand 1.
			if (!_stream.GetOperandInStream(1, out o0) || o0.TokenType != TokenType.Number ||
				!_stream.GetOperandInStream(2, out o1) || o1.TokenType != TokenType.Array) return false;
			List<double> outList = null;
			bool ret = false;
			// Assume no crossing of stream boundaries for correctness of layout
			if (o1.Start >= _streamStart) {
				if (!_stream.ReadDouble(_streamStart, ref o0, out outV1) ||
					!_stream.ReadDoubleArray(_streamStart, ref ret, ref o1, ref outList) ||
					ret) return false;
				if (outList != null) outV0 = outList.ToArray();
				return true;
				}

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o1);
			while (true) {
				// While ret reports the array as unfinished, the next object is loaded and array
				// reading continues there, with streamStart advanced by the finished object's
				// length.
				if (!_stream.ReadDoubleArray(streamStart, ref ret, ref o1, ref outList)) { _stream.DataState = dataState; return false; }
				if (!ret) break;
				streamStart += _lengthList[iObj];
				IntPtr p; uint len;
				_objList[++iObj].GetStreamRawData(out p, out len);
				_stream.Reset(p, len, (uint)(o1.Start - streamStart));
				}
			// The trailing number comes after the array, so the stream moves forward to whichever
			// object holds it.
			SetStreamForward(ref streamStart, ref o0, ref iObj);
			ret = _stream.ReadDouble(streamStart, ref o0, out outV1);
			_stream.DataState = dataState;
			return ret;
			} 
		public override bool ReadOperandName(out string outV) {
			OperandInStream o;
			if (!_stream.GetOperandInStream(1, out o) || o.TokenType != TokenType.Name) { outV = null; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) return _stream.ReadName(_streamStart, ref o, out outV);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			SetStreamBackward(ref streamStart, ref o);
			bool ret = _stream.ReadName(streamStart, ref o, out outV);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandNameDouble(out string outV0, out double outV1) {
			outV1 = 0.0;
			OperandInStream o;
			// Expects a name as operand 2 and a number as operand 1.
			if (!_stream.GetOperandInStream(2, out o) || o.TokenType != TokenType.Name) { outV0 = null; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart)
				return
					_stream.ReadName(_streamStart, ref o, out outV0) &&
					_stream.GetOperandInStream(1, out o) && o.TokenType == TokenType.Number &&
					_stream.ReadDouble(_streamStart, ref o, out outV1);

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret = false;
			if (_stream.ReadName(streamStart, ref o, out outV0) &&
				_stream.GetOperandInStream(1, out o) && o.TokenType == TokenType.Number) {
				SetStreamForward(ref streamStart, ref o, ref iObj);
				ret = _stream.ReadDouble(streamStart, ref o, out outV1);
				}
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDoubleOptionalName(ref double[] outV0, out string outV1) {
			outV1 = null;
			int operandCount = _stream.OperandCount;
			if (operandCount <= 0) {
				// With no operands the result is an empty array and no name, which counts as
				// success.
				if (outV0 == null || outV0.Length > 0) outV0 = new double[0];
				return true;
				}
			OperandInStream oFirst, oLast;
			if (!_stream.GetOperandInStream(1, out oFirst) ||
				!_stream.GetOperandInStream(operandCount, out oLast)) return false;
			// A name as the last operand is optional. Example: four operands ending in a name give
			// three numbers, read from operands 4, 3 and 2.
			int numCount = oFirst.TokenType == TokenType.Name ? operandCount - 1 : operandCount;

			int i;

			// Assume no crossing of stream boundaries for correctness of layout
			if (oLast.Start >= _streamStart) {
				if (oFirst.TokenType == TokenType.Name && !_stream.ReadName(_streamStart, ref oFirst, out outV1)) return false;
				if (outV0 == null || outV0.Length != numCount) outV0 = new double[numCount];
				if (numCount <= 0) return true;
				// Fails when the earliest operand is not a number while numbers are expected.
				if (oLast.TokenType != TokenType.Number) return false;
				for (i = 0; i < numCount - 1; i++)
					if (!ReadDoubleAndGetNextOperand(_streamStart, ref oLast, out outV0[i], TokenType.Number, operandCount - 1 - i))
						return false;
				return _stream.ReadDouble(_streamStart, ref oLast, out outV0[numCount - 1]);
				}

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref oLast);
			if (outV0 == null || outV0.Length != numCount) outV0 = new double[numCount];
			if (numCount > 0) {
				for (i = 0; i < numCount - 1; i++)
					if (!ReadDoubleAndForwardNextOperand(ref streamStart, ref oLast, out outV0[i], TokenType.Number, operandCount - 1 - i, ref iObj)) {
						_stream.DataState = dataState;
						return false;
						}

				if (!_stream.ReadDouble(streamStart, ref oLast, out outV0[numCount - 1])) { _stream.DataState = dataState; return false; }
				}
			bool retv = true;
			// The name follows the numbers, so it is read after moving forward from the last
			// number's object.
			if (oFirst.TokenType == TokenType.Name) {
				SetStreamForward(ref streamStart, ref oFirst, ref iObj);
				retv = _stream.ReadName(streamStart, ref oFirst, out outV1);
				}
			_stream.DataState = dataState;
			return retv;
			}
		/// <summary>
		/// Expects a name as operand 2, then either a name or a dictionary as operand 1.
		/// </summary>
		public override bool ReadOperandNameNameOrDict(out string outV0, out string outV1, out DictAtom outV1Dict) {
			outV1 = null;
			outV1Dict = null;
			OperandInStream o;
			if (!_stream.GetOperandInStream(2, out o) || o.TokenType != TokenType.Name) { outV0 = null; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) {
				if (_stream.ReadName(_streamStart, ref o, out outV0) && _stream.GetOperandInStream(1, out o)) {
					if (o.TokenType != TokenType.Name) {
						// A dictionary operand is taken from the operand itself and needs no
						// stream read; success means the dictionary is non-null.
						if (o.TokenType == TokenType.Dictionary) return (outV1Dict = o.Dict) != null;
						return false;
						}
					return _stream.ReadName(_streamStart, ref o, out outV1);
					}
				return false;
				}

			UnmanagedDataState dataState = _stream.DataState; {
			long streamStart = _streamStart; {
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret = false;
			if (_stream.ReadName(streamStart, ref o, out outV0) && _stream.GetOperandInStream(1, out o)) {
				if (o.TokenType == TokenType.Name) {
					SetStreamForward(ref streamStart, ref o, ref iObj);
					ret = _stream.ReadName(streamStart, ref o, out outV1);
					}
				else ret = (outV1Dict = o.Dict) != null;
				}
			_stream.DataState = dataState;
			return ret;
			} }
			}
		public override bool ReadOperandString(out string outV) {
			OperandInStream o;
			// A string token shorter than two bytes is rejected before its type is checked.
			if (!_stream.GetOperandInStream(1, out o) || o.Length < 2) { outV = null; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) {
				if (o.TokenType == TokenType.LiteralString) return _stream.ReadLiteralString(_streamStart, ref o, out outV);
				if (o.TokenType == TokenType.HexString) return _stream.ReadHexString(_streamStart, ref o, out outV);
				outV = null;
				return false;
				}

			if (o.TokenType != TokenType.LiteralString && o.TokenType != TokenType.HexString) { outV = null; return false; }
			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			SetStreamBackward(ref streamStart, ref o);
			bool ret = o.TokenType == TokenType.LiteralString ?
				_stream.ReadLiteralString(streamStart, ref o, out outV) :
				_stream.ReadHexString(streamStart, ref o, out outV);
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDoubleString(out double outV0, out double outV1, out string outV2) {
			outV1 = 0.0; outV2 = null;
			OperandInStream o;
			// Operand 3 must be a number. Operand 2 is read as a double with no type check on the
			// next operand. Operand 1 must be a literal or hex string.
			if (!_stream.GetOperandInStream(3, out o) || o.TokenType != TokenType.Number) { outV0 = 0.0; return false; }

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) {
				if (ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV0, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref o, out outV1, 1)) {
					if (o.TokenType == TokenType.LiteralString) return _stream.ReadLiteralString(_streamStart, ref o, out outV2);
					if (o.TokenType == TokenType.HexString) return _stream.ReadHexString(_streamStart, ref o, out outV2);
					}
				return false;
				}

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			bool ret =
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV0, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref o, out outV1, 1, ref iObj) &&
				(o.TokenType == TokenType.LiteralString ?
					_stream.ReadLiteralString(streamStart, ref o, out outV2) :
					o.TokenType == TokenType.HexString &&
					_stream.ReadHexString(streamStart, ref o, out outV2));
			_stream.DataState = dataState;
			return ret;
			}
		public override bool ReadOperandDoubleStringArray(out List<double> outList, out List<String> outStringList) {
			outList = null;
			outStringList = null;
			OperandInStream o;
			// The array is the only operand considered, as operand 1; success requires the array
			// to finish.
			if (!_stream.GetOperandInStream(1, out o) || o.TokenType != TokenType.Array) return false;
			bool ret = false;

			// Assume no crossing of stream boundaries for correctness of layout
			if (o.Start >= _streamStart) return _stream.ReadDoubleStringArray(_streamStart, ref ret, ref o, ref outList, ref outStringList) && !ret;

			UnmanagedDataState dataState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref o);
			while (true) {
				if (!_stream.ReadDoubleStringArray(streamStart, ref ret, ref o, ref outList, ref outStringList)) { _stream.DataState = dataState; return false; }
				if (!ret) break;
				// Same continuation across objects as in ReadOperandDoubleArray.
				streamStart += _lengthList[iObj];
				IntPtr p; uint len;
				_objList[++iObj].GetStreamRawData(out p, out len);
				_stream.Reset(p, len, (uint)(o.Start - streamStart));
				}
			_stream.DataState = dataState;
			return true;
			}
		public override ContentOperator ReadOperator(Page page, out string outOp) {
			// Operands are cleared only here, so those gathered before an object's end stay
			// attached to the operator found in a later object.
			_stream.ClearOperands();
			OperatorReadState orState = new OperatorReadState();
			while (true) {
				// Offsets recorded for operands are compared with _streamStart by the readers, so
				// the start of the loaded object is set before each object's tokens are read.
				orState.StreamStart = _streamStart;
				while (true) {
					uint pos;
					TokenType tt = _stream.ReadOperatorToken(page, out outOp, ref orState, out pos);
					if (tt == TokenType.End) {
						// At the end of an object's data, reading continues in the next object if
						// one remains. On the last object, End is passed on to operator
						// conversion.
						if (_objIndex < _objList.Length) break;
						}
					else if (tt == 0) { CheckError(ContentOperator.Error, outOp); return ContentOperator.Error; }
					
					ContentOperator op = UnmanagedContentStream.ToContentOperator(outOp, tt);
					CheckError(op, outOp);
					if (op != ContentOperator.NotAnOperator && op != ContentOperator.Unknown) return op;
					// Tokens that are neither a known nor an unknown operator are kept as operands
					// of the coming operator.
					_stream.AddOperand(tt, ref orState, pos, null);
					}
				SeekToNextObject();
				}
			}
		private bool ReadDoubleAndGetNextOperand(long streamStart, ref OperandInStream operand, out double outV, int iNext) {
			// iNext is the index of the operand to fetch after reading this one; its result
			// replaces operand.
			return _stream.ReadDouble(streamStart, ref operand, out outV) && _stream.GetOperandInStream(iNext, out operand);
			}
		private bool ReadDoubleAndGetNextOperand(long streamStart, ref OperandInStream operand, out double outV, TokenType nextTokenType, int iNext) {
			// Additionally requires the next operand to have the given token type.
			return ReadDoubleAndGetNextOperand(streamStart, ref operand, out outV, iNext) && operand.TokenType == nextTokenType;
			}
		private bool ReadDoubleAndForwardNextOperand(ref long streamStart, ref OperandInStream operand, out double outV, int iNext, ref int iObj) {
			if (!ReadDoubleAndGetNextOperand(streamStart, ref operand, out outV, iNext)) return false;
			// Moves the inner stream to the object holding the next operand, if that is a
			// different object.
			SetStreamForward(ref streamStart, ref operand, ref iObj);
			return true;
			}
		private bool ReadDoubleAndForwardNextOperand(ref long streamStart, ref OperandInStream operand, out double outV, TokenType nextTokenType, int iNext, ref int iObj) {
			if (!ReadDoubleAndGetNextOperand(streamStart, ref operand, out outV, nextTokenType, iNext)) return false;
			SetStreamForward(ref streamStart, ref operand, ref iObj);
			return true;
			}
		private int SetStreamBackward(ref long streamStart, ref OperandInStream operand) {
			// Called only when the operand starts before _streamStart, so at least one earlier
			// object exists. The loop stops at object 0. Example: lengths 10, 20, 30, _objIndex 3,
			// _streamStart 30 and operand start 12 give iObj 1, streamStart 10 and a reset at
			// offset 2.
			int iObj = _objIndex - 1;
			do streamStart -= _lengthList[--iObj];
			while (operand.Start < streamStart && iObj > 0);
			IntPtr p; uint len;
			_objList[iObj].GetStreamRawData(out p, out len); // We know its cached, cost null
			_stream.Reset(p, len, (uint)(operand.Start - streamStart));
			return iObj;
			}
		private void SetStreamForward(ref long streamStart, ref OperandInStream operand, ref int iObj) {
			Debug.Assert(operand.Start >= streamStart);
			// Nothing is reloaded while the operand is still in object iObj. Example: streamStart
			// 10, lengths 10, 20, 30, iObj 1 and operand start 35 move on to iObj 2 with
			// streamStart 30, and object 2 is reset at offset 5.
			if (operand.Start < streamStart + _lengthList[iObj]) return;
			do {
				streamStart += _lengthList[iObj];
				++iObj;
				} while (operand.Start >= streamStart + _lengthList[iObj]);
			IntPtr p; uint len;
			_objList[iObj].GetStreamRawData(out p, out len);
			_stream.Reset(p, len, (uint)(operand.Start - streamStart));
			}
		private void SeekToNextObject() {
			// Advances by the length of the loaded data, which is zero while nothing is loaded, so
			// the first call loads object 0 at offset 0.
			_streamStart += _stream.Length;
			IntPtr p = GetStreamRawData(_objIndex);
			_stream.Reset(p, _lengthList[_objIndex], 0);
			_objIndex++;
			// Loading an object also records its length, so the count of known lengths is raised
			// to match.
			if (_lengthListSize < _objIndex) _lengthListSize = _objIndex;
			}
		}
	}
