/*
 * Presents the stream data of several indirect objects as one content stream, loading one object
 * at a time into a single UnmanagedContentStream and moving to the next when tokens run out.
 * ReadOperator collects tokens as operands until an operator appears, and the ReadOperand methods
 * then decode those operands, which may have started in earlier objects. Operand starts and
 * _streamStart count object bytes only, while Length and Position also count two bytes for each
 * boundary between objects. When a read needs an earlier object, the inner stream is pointed at it
 * for a while and its saved DataState is put back afterward, so the operator read position is not
 * disturbed.
 */
using System;

using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;

namespace WebAlvetor.ABCpdf7.Internal.Render
{
    internal sealed class UnmanagedConcatenatedStream : ContentStream
	{
		/// <summary>
		/// Objects whose raw stream data is read in order as one stream; index i here matches index
		/// i in _lengthList.
		/// </summary>
		IndirectObject[]	_objList;
		/// <summary>
		/// Raw data length of each object, filled lazily; only the first _lengthListSize entries
		/// are known to be set.
		/// </summary>
		uint[]				_lengthList;
		/// <summary>
		/// Count of leading _lengthList entries already fetched, so Length and SetDataStateForward
		/// fetch each object's length once.
		/// </summary>
		int					_lengthListSize;

		/// <summary>
		/// Number of objects loaded so far, so the object in _stream is _objIndex - 1; 0 means
		/// nothing is loaded yet.
		/// </summary>
		int					_objIndex;
		/// <summary>
		/// Offset of the loaded object's first byte within the joined data, summed from earlier
		/// lengths without separators; operand starts are compared with it to tell whether they lie
		/// in the loaded object.
		/// </summary>
		long				_streamStart;

		/// <summary>
		/// One reader reused for every object via Reset; it also holds the operand list built by
		/// ReadOperator.
		/// </summary>
		UnmanagedContentStream	_stream;

		public UnmanagedConcatenatedStream(IndirectObject[] objList)
		{
			_objList	= objList;
			_lengthList = new uint[objList.Length];
			// The inner stream starts with no data; object 0 is loaded later by SeekToNextObject
			// or SetDataStateForward.
			_stream		= new UnmanagedContentStream();
		}

		public override long Length
		{
			get
			{
				// An empty list reports 0, which also keeps the read of _lengthList[0] below in
				// range.
				if (_objList.Length <= 0)
					return 0;
				// Fetches any lengths not cached yet, resuming at _lengthListSize.
				for (; _lengthListSize < _lengthList.Length; _lengthListSize++)
				{
					IntPtr dummy;

					_objList[_lengthListSize].GetStreamRawData(out dummy, out _lengthList[_lengthListSize]);
				}
				// The first object counts alone and each later one adds two bytes before it;
				// lengths 100, 50, 30 give 100 + 52 + 32 = 184.
				long length = _lengthList[0];

				for (int i = 1; i < _lengthList.Length; i++)
					length += 2 + _lengthList[i];
				return length;
			}
		}

		public override long Position
		{
			// Adds two bytes per boundary already crossed to match Length: with object 2 loaded
			// (_objIndex 3), _streamStart 150 and inner position 10, the result is 150 + 10 + 4 =
			// 164.
			get { return _streamStart + _stream.Position + 2 * Math.Max(0, _objIndex - 1); }
		}

		public override int OperandCount
		{
			get { return _stream.OperandCount; }
		}

		public override void SeekToBegin()
		{
			// With at most the first object loaded, rewinding the inner stream is enough;
			// otherwise the reader is emptied and the counters cleared so object 0 is loaded again
			// from its start, while cached lengths are kept.
			if (_objIndex <= 1)
				_stream.SeekToBegin();
			else
			{
				_stream.Reset(IntPtr.Zero, 0, 0);
				_objIndex = 0;
				_streamStart = 0;
			}
		}
		/// <summary>
		/// Calls ClearStreamRawData on every object in the list, loaded or not.
		/// </summary>
		public override void ClearStreamRawData()
		{
			for (int i = 0; i < _objList.Length; i++)
				_objList[i].ClearStreamRawData();
		}

		string ReadDictAtomOnOpenDict(Page page, out DictAtom outDict)
		{
			// Backs up two bytes from the current position, to where the `<<` just read by
			// ReadOperator starts, and hands the whole object list to Page so the dictionary can
			// span objects.
			long pos = Position - 2;
			// Page works with a uint position, so values outside that range are reported as an
			// error message instead of being cast.
			if (pos > uint.MaxValue || pos < 0)
			{
				outDict = null;
				return "Position out of uint range for ReadDictAtom.";
			}
			uint streamPos = (uint)pos;
			int objIndex;
			string msg = page.ReadDictAtom(_objList, ref streamPos, out outDict, out objIndex);
			// On success, moves this stream to the object and offset where the dictionary ended.
			if (msg == null)
				SetDataStateForward(objIndex, streamPos);
			return null;
		}

		public override string ReadPixMapOnBI(Page page, bool skipOnly, out PixMap outPixMap)
		{
			// Same pattern as ReadDictAtomOnOpenDict but starting at the current position, for the
			// image data that follows.
			long pos = Position;
			if (pos > uint.MaxValue || pos < 0)
			{
				outPixMap = null;
				return "Position out of uint range for ReadPixMapOnBI.";
			}
			uint streamPos = (uint)pos;
			int objIndex;
			string msg = page.ReadPixMapOnProcessBI(skipOnly, _objList, ref streamPos, out outPixMap, out objIndex);

			if (msg == null)
				SetDataStateForward(objIndex, streamPos);

			// Then scans for the end-of-image marker, moving on to following objects while it is
			// not found and objects remain.
			while (!_stream.SeekToEI() && _objIndex < _objList.Length)
				SeekToNextObject();

			return null;
		}

		/// <summary>
		/// Moves the reader to offset position within object objIndex, as reported by Page. Indexes
		/// beyond the list or before the loaded object are ignored; the loaded object itself
		/// (objIndex == _objIndex - 1) only gets its inner stream repositioned, and only if
		/// position is within its length.
		/// </summary>
		void SetDataStateForward(int objIndex, uint position)
		{
			if (objIndex >= _objList.Length || objIndex + 1 < _objIndex)
				return;
			// Moving ahead: fetch the lengths of skipped objects, add the loaded object and every
			// skipped one to _streamStart, then load objIndex. Example with lengths 100, 50, 30,
			// object 0 loaded, objIndex 2 and position 10: _streamStart becomes 100 then 150,
			// object 2 is loaded at offset 10 and _objIndex becomes 3.
			if (objIndex >= _objIndex)
			{
				while (_lengthListSize < objIndex)
				{
					IntPtr dummy;

					_objList[_lengthListSize].GetStreamRawData(out dummy, out _lengthList[_lengthListSize]);
					_lengthListSize++;
				}
				IntPtr dataPtr;

				_streamStart += _stream.Length;
				while (_objIndex < objIndex)
				{
					_streamStart += _lengthList[_objIndex];
					_objIndex++;
				}
				_objList[_objIndex].GetStreamRawData(out dataPtr, out _lengthList[_objIndex]);
				_stream.Reset(dataPtr, _lengthList[_objIndex], position);

				_objIndex++;

				// _lengthListSize now covers every entry up to the object just loaded.
				if (_lengthListSize < _objIndex)
					_lengthListSize = _objIndex;
			}
			else
			{
				if (position <= _stream.Length)
					_stream.ResetPosition(position);
			}
		}

		/// <summary>
		/// Operand index 1 is the last operand read before the operator; higher indexes go back
		/// toward the first.
		/// </summary>
		public override bool ReadOperandDouble(out double outV)
		{
			OperandInStream	operand;
			if (!_stream.GetOperandInStream(1, out operand) || operand.TokenType != TokenType.Number)
			{
				outV = 0;
				return false;
			}
			// If the operand starts at or after _streamStart it lies in the loaded object and is
			// read in place; otherwise the reader is pointed back at its object and the saved
			// DataState is restored afterward.
			if (operand.Start >= _streamStart)
				return _stream.ReadDouble(_streamStart, ref operand, out outV);
			UnmanagedDataState	oldState = _stream.DataState;
			long				streamStart	= _streamStart;

			SetStreamBackward(ref streamStart, ref operand);
			bool isOK = _stream.ReadDouble(streamStart, ref operand, out outV); 
			_stream.DataState = oldState;
			return isOK;
		}

		/// <summary>
		/// Multi-operand reads start at the first operand (index n) and step toward index 1. Only
		/// the first start is checked, since later operands start further on; in the slow path
		/// SetStreamForward follows them into later objects, updating streamStart and iObj.
		/// </summary>
		public override bool ReadOperandDouble(out double outV0, out double outV1)
		{
			outV1 = 0;
			OperandInStream operand;
			if (!_stream.GetOperandInStream(2, out operand) || operand.TokenType != TokenType.Number)
			{
				outV0 = 0;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				return ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV0, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref operand, out outV1);
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref operand);
			bool isOK = ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV0, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref operand, out outV1);
			_stream.DataState = oldState;

			return isOK;
		}

		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2)
		{
			outV1 = 0;
			outV2 = 0;
			OperandInStream operand;
			if (!_stream.GetOperandInStream(3, out operand) || operand.TokenType != TokenType.Number)
			{
				outV0 = 0;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				return ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV0, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV1, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref operand, out outV2);
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref operand);
			bool isOK = ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV0, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV1, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref operand, out outV2);
			_stream.DataState = oldState;

			return isOK;
		}

		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3)
		{
			outV1 = 0;
			outV2 = 0;
			outV3 = 0;
			OperandInStream operand;
			if (!_stream.GetOperandInStream(4, out operand) || operand.TokenType != TokenType.Number)
			{
				outV0 = 0;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				return ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV0, TokenType.Number, 3) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV1, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV2, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref operand, out outV3);
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref operand);
			bool isOK = ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV0, TokenType.Number, 3, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV1, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV2, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref operand, out outV3);
			_stream.DataState = oldState;

			return isOK;
		}

		/// <summary>
		/// Each call names the index of the operand to fetch next, counting down to 1 for the last
		/// value.
		/// </summary>
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3,
											   out double outV4, out double outV5)
		{
			outV1 = 0;
			outV2 = 0;
			outV3 = 0;
			outV4 = 0;
			outV5 = 0;
			OperandInStream operand;
			if (!_stream.GetOperandInStream(6, out operand) || operand.TokenType != TokenType.Number)
			{
				outV0 = 0;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				return ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV0, TokenType.Number, 5) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV1, TokenType.Number, 4) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV2, TokenType.Number, 3) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV3, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV4, TokenType.Number, 1) &&
					_stream.ReadDouble(_streamStart, ref operand, out outV5);
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref operand);
			bool isOK = ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV0, TokenType.Number, 5, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV1, TokenType.Number, 4, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV2, TokenType.Number, 3, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV3, TokenType.Number, 2, ref iObj) &&
				ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV4, TokenType.Number, 1, ref iObj) &&
				_stream.ReadDouble(streamStart, ref operand, out outV5);
			_stream.DataState = oldState;

			return isOK;
		}

		/// <summary>
		/// Reads all OperandCount operands as numbers, reusing outV when it already has the right
		/// length; the first operand must be a number and each later one is type-checked as it is
		/// fetched.
		/// </summary>
		public override bool ReadOperandDouble(ref double[] outV)
		{
			int count = _stream.OperandCount;
			OperandInStream	operand;
			if (!_stream.GetOperandInStream(count, out operand) || operand.TokenType != TokenType.Number)
				return false;
			if (outV == null || outV.Length != count)
				outV = new double[count];
			int i;
			if (operand.Start >= _streamStart)
			{
				for (i = 0; i < count - 1; i++)
					if (!ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV[i], TokenType.Number, count - 1 - i))
						return false;
				return _stream.ReadDouble(_streamStart, ref operand, out outV[count - 1]);
			}
			UnmanagedDataState	oldState	 = _stream.DataState;
			long				streamStart  = _streamStart;
			int					iObj		 = SetStreamBackward(ref streamStart, ref operand);

			// On any failure the saved state is restored before returning, just as on success.
			for (i = 0; i < count - 1; i++)
				if (!ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV[i], TokenType.Number, count - 1 - i, ref iObj))
				{
					_stream.DataState = oldState;
					return false;
				}
			bool isOK = _stream.ReadDouble(streamStart, ref operand, out outV[count - 1]);
			_stream.DataState = oldState;
			return isOK;
		}

		/// <summary>
		/// Expects the array as operand 2 and a number as operand 1.
		/// </summary>
		public override bool ReadOperandDoubleArray(out double[] outV0, out double outV1)
		{
			outV0 = null;
			outV1 = 0;
			OperandInStream operand, paramArray;
			if (!_stream.GetOperandInStream(1, out operand) || operand.TokenType != TokenType.Number ||
				!_stream.GetOperandInStream(2, out paramArray) || paramArray.TokenType != TokenType.Array)
				return false;
			System.Collections.Generic.List <double> outList = null;
			bool isWait = false;
			if (paramArray.Start >= _streamStart)
			{
				// In the fast path the array must finish within the loaded object; isWait still
				// set afterward is treated as failure.
				if (!_stream.ReadDouble(_streamStart, ref operand, out outV1) ||
					!_stream.ReadDoubleArray(_streamStart, ref isWait, ref paramArray, ref outList) || isWait)
					return false;
				if (outList != null)
					outV0 = outList.ToArray();
				return true;
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref paramArray);
			IntPtr dataPtrList;
			uint lengthList;
			// ReadDoubleArray sets isWait when the array runs past the end of the loaded object;
			// the next object is then loaded and reading resumes there, with streamStart advanced
			// by the finished object's length and outList carrying the values read so far.
			while (true)
			{
				if (!_stream.ReadDoubleArray(streamStart, ref isWait, ref paramArray, ref outList))
				{
					_stream.DataState = oldState;
					return false;
				}
				if (!isWait)
					break;
				streamStart += _lengthList[iObj];
				_objList[++iObj].GetStreamRawData(out dataPtrList, out lengthList);
				_stream.Reset(dataPtrList, lengthList, (uint)(paramArray.Start - streamStart));
			}
			// The trailing number may lie in a later object than the one where the array ended.
			SetStreamForward(ref streamStart, ref operand, ref iObj);
			bool isOK = _stream.ReadDouble(streamStart, ref operand, out outV1);
			_stream.DataState = oldState;

			return isOK;
		}

		public override bool ReadOperandName(out string outV)
		{
			OperandInStream operand;
			if (!_stream.GetOperandInStream(1, out operand) || operand.TokenType != TokenType.Name)
			{
				outV = null;
				return false;
			}
			if (operand.Start >= _streamStart)
				return _stream.ReadName(_streamStart, ref operand, out outV);
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			SetStreamBackward(ref streamStart, ref operand);
			bool isOk = _stream.ReadName(streamStart, ref operand, out outV);
			_stream.DataState = oldState;

			return isOk;
		}

		/// <summary>
		/// A name at operand 2 followed by a number at operand 1, each type-checked before it is
		/// read.
		/// </summary>
		public override bool ReadOperandNameDouble(out string outV0, out double outV1)
		{
			outV1 = 0;
			OperandInStream operand;
			if (!_stream.GetOperandInStream(2, out operand) || operand.TokenType != TokenType.Name)
			{
				outV0 = null;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				return _stream.ReadName(_streamStart, ref operand, out outV0) &&
					_stream.GetOperandInStream(1, out operand) && operand.TokenType == TokenType.Number && 
					_stream.ReadDouble(_streamStart, ref operand, out outV1);
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref operand);
			bool isOk = false;
			if (_stream.ReadName(streamStart, ref operand, out outV0) &&
				_stream.GetOperandInStream(1, out operand) && operand.TokenType == TokenType.Number)
			{
				SetStreamForward(ref streamStart, ref operand, ref iObj);
				isOk = _stream.ReadDouble(streamStart, ref operand, out outV1);
			}
			_stream.DataState = oldState;

			return isOk;
		}

		/// <summary>
		/// Numbers optionally followed by one name as the last operand. With operands 1 2 3 /N,
		/// count is 4 and countV 3: numbers are read from indexes 4, 3 and 2, and the name from
		/// index 1.
		/// </summary>
		public override bool ReadOperandDoubleOptionalName(ref double[] outV0, out string outV1)
		{
			outV1 = null;
			int count = _stream.OperandCount;
			// No operands yields an empty array and success; an existing empty array is kept.
			if (count <= 0)
			{
				if (outV0 == null || outV0.Length > 0)
					outV0 = new double[0];
				return true;
			}
			OperandInStream	operand, operandLast;
			if (!_stream.GetOperandInStream(1, out operand) || !_stream.GetOperandInStream(count, out operandLast))
				return false;
			// Only the last operand (index 1) can be the name, so it is left out of the number
			// count.
			int	countV			= operand.TokenType == TokenType.Name ? count - 1 : count;
			int i;
			if (operandLast.Start >= _streamStart)
			{
				if (operand.TokenType == TokenType.Name)
				{
					if (!_stream.ReadName(_streamStart, ref operand, out outV1))
						return false;
				}
				if (outV0 == null || outV0.Length != countV)
					outV0 = new double[countV];
				// Only a name was present; the empty array is returned with it.
				if (countV <= 0)
					return true;
				if (operandLast.TokenType != TokenType.Number)
					return false;
				for (i = 0; i < countV - 1; i++)
					if (!ReadDoubleAndGetNextOperand(_streamStart, ref operandLast, out outV0[i], TokenType.Number, count - 1 - i))
						return false;
				return _stream.ReadDouble(_streamStart, ref operandLast, out outV0[countV - 1]);
			}
			UnmanagedDataState	oldState	 = _stream.DataState;
			long				streamStart  = _streamStart;
			// The backward walk starts from the first operand so the numbers are read before the
			// name, which is then reached with SetStreamForward.
			int					iObj		 = SetStreamBackward(ref streamStart, ref operandLast);
			if (outV0 == null || outV0.Length != countV)
				outV0 = new double[countV];
			if (countV > 0)
			{
				for (i = 0; i < countV - 1; i++)
					if (!ReadDoubleAndForwardNextOperand(ref streamStart, ref operandLast, out outV0[i], TokenType.Number, count - 1 - i, ref iObj))
					{
						_stream.DataState = oldState;
						return false;
					}
				if (!_stream.ReadDouble(streamStart, ref operandLast, out outV0[countV - 1]))
				{
					_stream.DataState = oldState;
					return false;
				}
			}
			bool isOK = true;
			if (operand.TokenType == TokenType.Name)
			{
				SetStreamForward(ref streamStart, ref operand, ref iObj);
				isOK = _stream.ReadName(streamStart, ref operand, out outV1);
			}
			_stream.DataState = oldState;

			return isOK;
		}

		public override bool ReadOperandString(out string outV)
		{
			OperandInStream operand;
			// A string token shorter than two cannot hold both delimiters and is rejected.
			if (!_stream.GetOperandInStream(1, out operand) || operand.Length < 2)
			{
				outV = null;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				switch (operand.TokenType)
				{
					case TokenType.LiteralString:
						return _stream.ReadLiteralString(_streamStart, ref operand, out outV);
					case TokenType.HexString:
						return _stream.ReadHexString(_streamStart, ref operand, out outV);
				}
				outV = null;
				return false;
			}
			// The type is checked before leaving the loaded object, so a wrong token does not move
			// the reader.
			if (operand.TokenType != TokenType.LiteralString && operand.TokenType != TokenType.HexString)
			{
				outV = null;
				return false;
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			SetStreamBackward(ref streamStart, ref operand);
			bool isOk = operand.TokenType == TokenType.LiteralString ?
						_stream.ReadLiteralString(streamStart, ref operand, out outV) : _stream.ReadHexString(streamStart, ref operand, out outV);
			_stream.DataState = oldState;

			return isOk;
		}

		/// <summary>
		/// Two numbers and then a literal or hex string; the operand after the second number is
		/// fetched without a type filter because either string kind is allowed, and its type is
		/// tested afterward.
		/// </summary>
		public override bool ReadOperandDoubleString(out double outV0, out double outV1, out string outV2)
		{
			outV1 = 0;
			outV2 = null;
			OperandInStream operand;
			if (!_stream.GetOperandInStream(3, out operand) || operand.TokenType != TokenType.Number)
			{
				outV0 = 0;
				return false;
			}
			if (operand.Start >= _streamStart)
			{
				if (ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV0, TokenType.Number, 2) &&
					ReadDoubleAndGetNextOperand(_streamStart, ref operand, out outV1, 1))
				{
					if (operand.TokenType == TokenType.LiteralString)
						return _stream.ReadLiteralString(_streamStart, ref operand, out outV2);
					if (operand.TokenType == TokenType.HexString)
						return _stream.ReadHexString(_streamStart, ref operand, out outV2);
				}
				return false;
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref operand);
			bool isOk = ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV0, TokenType.Number, 2, ref iObj) &&
						ReadDoubleAndForwardNextOperand(ref streamStart, ref operand, out outV1, 1, ref iObj) &&
						(operand.TokenType == TokenType.LiteralString ? _stream.ReadLiteralString(streamStart, ref operand, out outV2) :
							(operand.TokenType == TokenType.HexString ? _stream.ReadHexString(streamStart, ref operand, out outV2) : false));
			_stream.DataState = oldState;

			return isOk;
		}

		/// <summary>
		/// The only operand is an array of numbers and strings, read into two lists and continued
		/// across objects the same way as in ReadOperandDoubleArray.
		/// </summary>
		public override bool ReadOperandDoubleStringArray(out System.Collections.Generic.List <double> outList,
														  out System.Collections.Generic.List <string> outStringList)
		{
			outList = null;
			outStringList = null;
			OperandInStream paramArray;
			if (!_stream.GetOperandInStream(1, out paramArray) || paramArray.TokenType != TokenType.Array)
				return false;
			bool isWait = false;
			if (paramArray.Start >= _streamStart)
			{
				return _stream.ReadDoubleStringArray(_streamStart, ref isWait, ref paramArray, ref outList, ref outStringList) && !isWait;
			}
			UnmanagedDataState oldState = _stream.DataState;
			long streamStart = _streamStart;
			int iObj = SetStreamBackward(ref streamStart, ref paramArray);
			IntPtr dataPtrList;
			uint lengthList;

			while (true)
			{
				if (!_stream.ReadDoubleStringArray(streamStart, ref isWait, ref paramArray, ref outList, ref outStringList))
				{
					_stream.DataState = oldState;
					return false;
				}
				if (!isWait)
					break;
				streamStart += _lengthList[iObj];
				_objList[++iObj].GetStreamRawData(out dataPtrList, out lengthList);
				_stream.Reset(dataPtrList, lengthList, (uint)(paramArray.Start - streamStart));
			}
			_stream.DataState = oldState;

			return true;
		}

		/// <summary>
		/// Reads tokens until an operator is found, storing each non-operator token as an operand
		/// for the ReadOperand methods.
		/// </summary>
		public override ContentOperator ReadOperator(Page page, out string outOp)
		{
			// Operands of the previous operator are dropped first, so operand indexes refer only
			// to this operator.
			_stream.ClearOperands();
			OperatorReadState operatorReadState = new OperatorReadState();
			uint startPos;
			TokenType type;
			while (true)
			{
				// The read state gets the start of the loaded object, set again here after each
				// move to a new object.
				operatorReadState.StreamStart = _streamStart;
				do
				{
					type = _stream.ReadOperatorToken(out outOp, ref operatorReadState, out startPos);
					// At the end of an object with more objects left, leave the inner loop so the
					// next one is loaded; at the end of the last object the End token goes on to
					// ToContentOperator.
					if (type == TokenType.End && _objIndex < _objList.Length)
						break;
					// An inline dictionary is parsed through Page and may end in a later object,
					// so StreamStart is set again after it; the parsed dictionary is only checked
					// and then disposed, and the token is still stored as an operand below.
					if (type == TokenType.Dictionary)
					{
						DictAtom dict = null;
						try
						{
							string msg = ReadDictAtomOnOpenDict(page, out dict);
							if (msg != null)
							{
								outOp = msg;
								return ContentOperator.Error;
							}
							if (dict == null)
							{
								outOp = "<<";
								return ContentOperator.Error;
							}
						}
						finally
						{
							if (dict != null)
								dict.Dispose();
						}
						operatorReadState.StreamStart = _streamStart;
					}
					else
					{
						if (type == TokenType.Invalid)
							return ContentOperator.Error;
						ContentOperator op = UnmanagedContentStream.ToContentOperator(outOp, type);

						// NotAnOperator and Unknown results fall through and are stored as
						// operands, with their start position.
						if (op != ContentOperator.NotAnOperator && op != ContentOperator.Unknown)
							return op;
					}
					_stream.AddOperand(type, ref operatorReadState, startPos);
				}
				while (true);
				SeekToNextObject();
			}
		}
		#region Read Operand As Double and get next operand
		/// <summary>
		/// Reads the current operand as a number, then fetches operand iNext into the same
		/// variable, so chained calls walk down the operand indexes.
		/// </summary>
		bool ReadDoubleAndGetNextOperand(long streamStart, ref OperandInStream operand, out double outV, int iNext)
		{
			return _stream.ReadDouble(streamStart, ref operand, out outV) && _stream.GetOperandInStream(iNext, out operand);
		}

		bool ReadDoubleAndGetNextOperand(long streamStart, ref OperandInStream operand, out double outV, TokenType nextTokenType, int iNext)
		{
			return ReadDoubleAndGetNextOperand(streamStart, ref operand, out outV, iNext) && operand.TokenType == nextTokenType;
		}

		/// <summary>
		/// After fetching the next operand, moves the reader to the object holding it, for operands
		/// that started in earlier objects.
		/// </summary>
		bool ReadDoubleAndForwardNextOperand(ref long streamStart, ref OperandInStream operand, out double outV, int iNext, ref int iObj)
		{
			if (!ReadDoubleAndGetNextOperand(streamStart, ref operand, out outV, iNext))
				return false;
			SetStreamForward(ref streamStart, ref operand, ref iObj);
			return true;
		}

		bool ReadDoubleAndForwardNextOperand(ref long streamStart, ref OperandInStream operand, out double outV, TokenType nextTokenType, int iNext, ref int iObj)
		{
			if (!ReadDoubleAndGetNextOperand(streamStart, ref operand, out outV, nextTokenType, iNext))
				return false;
			SetStreamForward(ref streamStart, ref operand, ref iObj);
			return true;
		}
		#endregion
		/// <summary>
		/// Points the reader at the earlier object holding operand.Start and returns its index;
		/// streamStart ends as that object's offset. It expects the operand to start before the
		/// loaded object, so at least one step back is taken. With lengths 100, 50, 30, object 2
		/// loaded (streamStart 150) and operand.Start 90, it steps to object 1 (100), then object 0
		/// (0), and resets at offset 90.
		/// </summary>
		int SetStreamBackward(ref long streamStart, ref OperandInStream operand)
		{
			int iObj = _objIndex - 1;

			do { streamStart -= _lengthList[--iObj]; } while (operand.Start < streamStart && iObj > 0);
			IntPtr dataPtrList;
			uint lengthList;
			_objList[iObj].GetStreamRawData(out dataPtrList, out lengthList);
			_stream.Reset(dataPtrList, lengthList, (uint)(operand.Start - streamStart));

			return iObj;
		}

		/// <summary>
		/// Advances iObj and streamStart past whole objects until operand.Start falls inside object
		/// iObj, then loads it; with lengths 100, 50, object 0 and operand.Start 105, it moves to
		/// object 1 at offset 5. Nothing is loaded when the operand is already in iObj.
		/// </summary>
		void SetStreamForward(ref long streamStart, ref OperandInStream operand, ref int iObj)
		{
			if (operand.Start >= streamStart + _lengthList[iObj])
			{
				do { streamStart += _lengthList[iObj++]; }
				while (operand.Start >= streamStart + _lengthList[iObj]);
				IntPtr dataPtrList;
				uint lengthList;
				_objList[iObj].GetStreamRawData(out dataPtrList, out lengthList);
				_stream.Reset(dataPtrList, lengthList, (uint)(operand.Start - streamStart));
			}
		}

		/// <summary>
		/// Loads the object after the current one at offset 0, adding the finished object's length
		/// to _streamStart and caching the new object's length. Callers check _objIndex &lt;
		/// _objList.Length first.
		/// </summary>
		void SeekToNextObject()
		{
			_streamStart += _stream.Length;

			IntPtr dataPtrList;
			_objList[_objIndex].GetStreamRawData(out dataPtrList, out _lengthList[_objIndex]);
			_stream.Reset(dataPtrList, _lengthList[_objIndex], 0);
			_objIndex++;

			if (_lengthListSize < _objIndex)
				_lengthListSize = _objIndex;
		}
	}
}
