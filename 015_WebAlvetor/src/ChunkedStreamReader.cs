/// <summary>
/// Returns a ReadState for a byte position in the operand data by starting from the nearest earlier
/// state it already holds and advancing a new state built from it. It draws on two caches. The
/// first is checkpoints, one state per 64-byte chunk boundary, filled in order up to the furthest
/// chunk requested. The second is recentStates, at most 16 states keyed by 4-aligned positions,
/// where a full map drops its first entry before adding. The dirty flag and the tag accessors are
/// separate from this lookup.
/// </summary>
internal sealed class ChunkedStreamReader : StreamSource
{
	private OperandContext context;

	private bool dirty;

	/// <summary>
	/// checkpoints[k] holds the state at position k*64. Slot 0 is never filled, and
	/// checkpointCount, which starts at 1 once the array is allocated, is the next free index.
	/// </summary>
	private ReadState[] checkpoints;

	private int checkpointCount;

	private CountMap<int, ReadState> recentStates;

	public ChunkedStreamReader(ImageSource source, string path, OperandContext context) : base(source, path)
	{
		this.context = context;
	}

	public int GetSourceLength()
	{
		return context.Data.Length;
	}

	public bool IsDirty()
	{
		return dirty;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	internal OperandContext GetSource()
	{
		return context;
	}

	public int ReadLength()
	{
		return GetSourceLength();
	}

	public void SetReadLength(int value)
	{
	}

	public int ReadPosition()
	{
		return ReadLength();
	}

	public void SetReadPosition(int value)
	{
	}

	public string GetTag()
	{
		return Options.GetTag();
	}

	public void SetTag(string value)
	{
		Options.SetTag(value);
	}

	public ReadState ReadBlock(int position)
	{
		int bestPosition = -1;
		ReadState state = null;
		if (recentStates != null)
		{
			var keys = recentStates.GetKeys();
			int bestIndex = -1;
			// Scans from newest to oldest. An exact key returns at once after being removed and
			// re-added at the end; otherwise the largest key not above position becomes the
			// starting state.
			for (int count = keys.Count; count > 0; count--)
			{
				int key = keys[count - 1];
				if (key <= position)
				{
					if (key == position)
					{
						state = recentStates.GetValueAt(count - 1);
						if (count - 1 < keys.Count - 1)
						{
							recentStates.RemoveAt(count - 1);
							recentStates.Add(key, state);
						}
						return state;
					}
					if (key > bestPosition)
					{
						bestPosition = key;
						bestIndex = count - 1;
					}
				}
			}
			if (bestIndex >= 0)
			{
				state = recentStates.GetValueAt(bestIndex);
			}
		}
		// Example: position 150 gives chunk 2 and remainder 22, so target is 150 - 22 % 4 = 148.
		int chunk = System.Math.DivRem(position, 64, out int remainder);
		if (checkpoints != null && chunk > 0)
		{
			if (chunk < checkpointCount)
			{
				// A checkpoint replaces the cached start only when it lies later; at an exact
				// chunk boundary it is returned as is.
				if (bestPosition < position - remainder)
				{
					if (remainder == 0)
					{
						return checkpoints[chunk];
					}
					bestPosition = position - remainder;
					state = checkpoints[chunk];
				}
			}
			else if (checkpointCount > 1)
			{
				int lastChunk = checkpointCount - 1;
				int lastChunkStart = lastChunk * 64;
				if (bestPosition < lastChunkStart)
				{
					bestPosition = lastChunkStart;
					state = checkpoints[lastChunk];
				}
			}
		}
		int target = position - remainder % 4;
		if (chunk <= 0 || chunk < checkpointCount)
		{
			if (target > 0 && target > bestPosition)
			{
				state = ((state == null) ? new ReadState() : new ReadState(state));
				state.Advance(null, null, context, target, bestPosition);
			}
		}
		else
		{
			int chunkStart = ((checkpointCount <= 0) ? 64 : (checkpointCount * 64));
			state = ((state == null) ? new ReadState() : new ReadState(state));
			state.Advance(null, null, context, chunkStart, bestPosition);
			if (checkpoints == null)
			{
				// Sized as Data.Length/64 + 1 so that index chunk stays in range for a position in
				// the final partial chunk.
				checkpoints = new ReadState[context.Data.Length / 64 + 1];
				checkpointCount = 1;
			}
			// Example from an empty array with chunk 3: states at 64, 128 and 192 land in slots 1,
			// 2 and 3, and checkpointCount ends at 4.
			while (checkpointCount < chunk)
			{
				checkpoints[checkpointCount] = state;
				checkpointCount++;
				state = new ReadState(state);
				state.Advance(null, null, context, chunkStart + 64, chunkStart);
				chunkStart += 64;
			}
			checkpoints[checkpointCount] = state;
			checkpointCount++;
			if (target > chunkStart)
			{
				state = new ReadState(state);
				state.Advance(null, null, context, target, chunkStart);
			}
		}
		// Only positions actually reached by advancing are cached, keyed by the 4-aligned target
		// that the state was advanced to.
		if (target > 0 && target > bestPosition)
		{
			if (recentStates == null)
			{
				recentStates = new CountMap<int, ReadState>(16);
				recentStates.Add(target, state);
			}
			else if (recentStates.Count < 16)
			{
				recentStates.Add(target, state);
			}
			else
			{
				recentStates.RemoveAt(0);
				recentStates.Add(target, state);
			}
		}
		if (state == null)
		{
			state = new ReadState();
			state.Advance(null, null, context, position, bestPosition);
		}
		else if (position > target)
		{
			// The exact position is reached on a new ReadState, so the state cached under target
			// is not itself advanced past its key.
			state = new ReadState(state);
			state.Advance(null, null, context, position, target);
		}
		return state;
	}
}
