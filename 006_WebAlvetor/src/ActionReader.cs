/*
 * Decodes a byte stream of actions into a list of Operation objects, and also defines
 * TargetPathAction, StageSettings and AtomContainer. ReadActions reads one code byte per action.
 * Codes below 128 map to shared instances from a lazily built static table. Higher codes go to
 * Read* handlers, which parse a 16-bit length and a payload and then call FinishAction to skip
 * unread bytes and advance offset. Branch, With, Try and function-definition targets are byte
 * offsets. They become action-count distances either at once, by binary search over recorded
 * action offsets, or later, through pending fixups that ReadActions fires when it reaches the
 * target offset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Keeps decoding state in instance fields that ReadActions does not reset. Offset, recorded action
/// offsets, indexBase, pending fixups and the constant pool therefore carry over from one call to
/// the next, and SetOffset is the only way to move offset from outside.
/// </summary>
internal sealed class ActionReader
{
    /// <summary>
    /// Shared by every reader once built. Its entries are single instances, so the same Operation
    /// object appears wherever its code occurs in any list.
    /// </summary>
    private static Operation[] s_actionTable;

    /// <summary>
    /// Created on the first Call action and reused afterwards, so every Call action this reader
    /// produces is the same object.
    /// </summary>
    private CallOperation callOperation;
    private RecordParser parser;
    /// <summary>
    /// Byte offset of the start of the action being decoded. It advances only by 1 for short codes
    /// or by 3 plus the record length in FinishAction, so handlers still see the action's start
    /// offset while they run.
    /// </summary>
    private uint offset;
    /// <summary>
    /// Count of action offsets dropped from the front of actionOffsets. Adding it to a ring-buffer
    /// position gives the absolute action index.
    /// </summary>
    private uint indexBase;
    /// <summary>
    /// Strings from the most recent constant-pool action. They are looked up by the ConstantIndex8
    /// and ConstantIndex16 push values, which fail while this is null.
    /// </summary>
    private string[] constantPool;
    /// <summary>
    /// Start offsets of the actions read so far, in ascending order, which lets BinarySearch map a
    /// byte offset back to an action position. At most 32768 are kept.
    /// </summary>
    private RingBuffer<uint> actionOffsets;
    /// <summary>
    /// Forward targets not reached yet, kept sorted by target byte offset. Several entries may
    /// share one key.
    /// </summary>
    private ParallelKeyValueList<uint, PendingFixup> pendingFixups;
    public ActionReader(RecordParser recordParser)
    {
        parser = recordParser;
        actionOffsets = new RingBuffer<uint>();
        pendingFixups = new ParallelKeyValueList<uint, PendingFixup>();
    }

    private static object GetLockObject()
    {
        return typeof(ActionReader);
    }
    /// <summary>
    /// Returns the published table without locking. Only when it is still null does it fall through
    /// to BuildActionTable, which checks again under the lock.
    /// </summary>
    private static Operation[] GetActionTable()
    {
        if (s_actionTable != null)
        {
            return s_actionTable;
        }
        return BuildActionTable();
    }

    /// <summary>
    /// Double-checked build: a second thread that waited on the lock finds the table already set
    /// and returns it, so the table is built once.
    /// </summary>
    private static Operation[] BuildActionTable()
    {
        lock (GetLockObject())
        {
            if (s_actionTable != null)
            {
                return s_actionTable;
            }
            // Indexed directly by the code byte. Codes 0 to 127 carry no payload, so one instance
            // per code can serve every occurrence.
            Operation[] table = new Operation[128];
            table[0] = new EndToken();
            table[4] = new NextFrameAction();
            table[5] = new PreviousFrameOperator();
            table[6] = new PlayCommand();
            table[7] = new StopToken();
            table[8] = new ToggleQualityOption();
            table[9] = new StopSoundsAction();
            table[10] = new AddExpression();
            table[11] = new SubtractExpression();
            table[12] = new MultiplyOperator();
            table[13] = new DivideOperator();
            table[14] = new EqualsOperator();
            table[15] = new LessThanExpression();
            table[16] = new AndOperator();
            table[17] = new OrExpression();
            table[18] = new NotOperator();
            table[19] = new StringEqualityNode();
            table[20] = new StringLengthFunction2();
            table[21] = new StringExtractFunction();
            table[23] = new PopAction();
            table[24] = new TruncateFunction();
            table[28] = new VariableFunction();
            table[29] = new SetVariableAction();
            table[32] = new SetTargetOperation();
            table[33] = new StringConcatOperator();
            table[34] = new GetPropertyAction();
            table[35] = new PropertySetter();
            table[36] = new ClonePageRule();
            table[37] = new RemoveSpriteOperator();
            table[38] = new TraceAction();
            table[39] = new DragStartCommand();
            table[40] = new DragEndCommand();
            table[41] = new StringLessThanOperator();
            table[42] = new ThrowOperator();
            table[43] = new CastOperation();
            table[44] = new ImplementsOperator();
            table[45] = new FSCommand2Action();
            table[48] = new RandomNode();
            table[49] = new StringLengthFunction();
            table[50] = new CharCodeFunction();
            table[51] = new AsciiCharOperator();
            table[52] = new GetTimeNode();
            table[53] = new ExtractStringOperator();
            table[54] = new AsciiCharMapper();
            table[55] = new AsciiEncodingProvider();
            table[58] = new DeleteOperation();
            table[59] = new DeleteOperator();
            table[60] = new LocalResolver();
            table[61] = new FunctionCallNode();
            table[62] = new ReturnStatement();
            table[63] = new ModuloOperator();
            table[64] = new ConcatOperator();
            table[65] = new DefineLocalOperator();
            table[66] = new ExpressionResolver();
            table[67] = new InitObjectOperator();
            table[68] = new TypeOfFunction();
            table[69] = new TargetPathAction();
            table[70] = new ForInOperator();
            table[71] = new AddOperator();
            table[72] = new LessThanOperator();
            table[73] = new EqualityOperator();
            table[74] = new ToNumberFunction();
            table[75] = new ToStringOperator();
            table[76] = new StackBehavior();
            table[77] = new StackSwapOperation();
            table[78] = new GetMemberOperation();
            table[79] = new MemberSetBinding();
            table[80] = new IncrementOperator();
            table[81] = new DecrementOperator();
            table[82] = new CallMethodOperator();
            table[83] = new NewMethodOperator();
            table[84] = new InstanceOfOperator();
            table[85] = new InheritedMemberResolver();
            table[96] = new BitAndOperator();
            table[97] = new BitOrOperator();
            table[98] = new BitXorOperator();
            table[99] = new BitShiftOperator();
            table[100] = new RightShiftOperation();
            table[101] = new ShiftRightExpression();
            table[102] = new StrictEqualsOperator();
            table[103] = new GreaterThanOperator();
            table[104] = new StringGreaterOperator();
            table[105] = new ExtendsOperator();
            // Fills every unassigned code with an UnknownNode that remembers its code, so table
            // lookups in ReadActions never yield null.
            for (int code = 0; code < 128; code++)
            {
                if (table[code] == null)
                {
                    table[code] = new UnknownNode((OperatorKind)(byte)code);
                }
            }
            // The barrier orders the array writes before the publishing store. A thread reading
            // s_actionTable without the lock then sees a fully filled table.
            Thread.MemoryBarrier();
            s_actionTable = table;
            return table;
        }
    }

    /// <summary>
    /// Holds the DefineFunction2 signature so a deferred fixup can write the function body's action
    /// count into it once the end offset is reached.
    /// </summary>
    private sealed class ActionContext
    {
        public FunctionSignature target;
        internal bool SetTargetOffset(ushort value)
        {
            target.Index = value;
            return true;
        }
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }
    /// <summary>
    /// Absolute index of the next action to be recorded. Even after the ring buffer starts dropping
    /// old offsets, indexBase keeps this value counting up by one per action.
    /// </summary>
    private uint GetActionIndex()
    {
        return indexBase + (uint)actionOffsets.Count;
    }

    /// <summary>
    /// Returns null on success or an error string. The list is reused when one is passed in. The
    /// loop ends at code 0, and that end action is recorded in actionOffsets but not added to the
    /// list. Reaching the end of data first is an error, as is any fixup still pending at the end.
    /// </summary>
    public string ReadActions(ref List<Operation> actions)
    {
        OperatorKind kind;
        string error;
        int count, total;
        IList<uint> keys;
        int index;
        byte[] buffer;
        Operation action;
        PendingFixup fixup;
        Operation[] table;
        IList<PendingFixup> fixups;
        int limit;
        BitStreamReader reader = parser.GetReader();
        buffer = parser.GetBytes();
        table = GetActionTable();
        if (actions == null)
        {
            actions = new List<Operation>();
        }
        else
        {
            actions.Clear();
        }
        action = null;
        // Live views over the fixup list. Entries removed or inserted later show through them
        // without fetching them again.
        keys = pendingFixups.GetKeyList();
        fixups = pendingFixups.GetValueList();
        while (true)
        {
            if (reader.ReadRaw(buffer, 0, 1) != 1)
            {
                return ManifestStrings.ResolveString(-42048684);
            }
            // Fixups are fired before this action is recorded, so GetActionIndex still equals the
            // index of the action that starts at offset.
            if (pendingFixups.Count > 0 && keys[0] <= offset)
            {
                // A pending target below the current offset points into the middle of an earlier
                // action, which can never be reached, so decoding fails.
                if (keys[0] < offset)
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                // Counts the leading entries whose key equals offset. Because keys are sorted,
                // these are exactly the fixups that target this action.
                count = 1;
                total = pendingFixups.Count;
                for (limit = total; count < limit; count++)
                {
                    if (keys[count] != offset)
                    {
                        if (keys[count] < offset)
                        {
                            return ManifestStrings.ResolveString(-42048637);
                        }
                        break;
                    }
                }
                // A callback may register a further fixup, as TryContext does. Its key then lies
                // beyond offset, so it is inserted after these count entries and leaves indexes 0
                // to count-1 unchanged.
                for (index = 0; index < count; index++)
                {
                    fixup = fixups[index];
                    // The value is the distance in actions from the fixup's base index. For
                    // example, with base 6 and the current action at index 9, it passes 3.
                    if (!fixup.Callback((ushort)(GetActionIndex() - fixup.Offset)))
                    {
                        return ManifestStrings.ResolveString(-42048637);
                    }
                }
                // Only the fired entries are removed. Fixups added by the callbacks stay pending.
                pendingFixups.RemoveRange(0, count);
            }
            // Below 32768 entries the buffer grows. After that each new offset replaces the
            // oldest, and indexBase rises so that absolute indexes stay correct.
            if (actionOffsets.Count < 32768)
            {
                actionOffsets.AddGrowing(offset, 32768);
            }
            else
            {
                actionOffsets.ReplaceFront(offset);
                indexBase++;
            }
            // Codes below 128 have no length field and take one byte. Higher codes are followed by
            // a 16-bit length that each handler reads.
            kind = (OperatorKind)buffer[0];
            if ((byte)kind < 128)
            {
                action = table[(byte)kind];
                offset++;
                // Code 0 ends the list. The break skips actions.Add, so the end action itself
                // never appears in the result.
                if (kind == 0)
                {
                    break;
                }
            }
            else
            {
                // Each handler sets action and returns null, or returns an error. Unlisted high
                // codes are kept as raw bytes by ReadUnknownAction.
                switch (kind)
                {
                    case OperatorKind.GoToFrame: error = ReadGoToFrame(this, ref action, kind); break;
                    case OperatorKind.GetUrl: error = ReadGetUrl(this, ref action, kind); break;
                    case OperatorKind.StoreRegister: error = ReadStoreRegister(this, ref action, kind); break;
                    case OperatorKind.ConstantPool: error = ReadConstantPool(this, ref action, kind); break;
                    case OperatorKind.StrictMode: error = ReadStrictMode(this, ref action, kind); break;
                    case OperatorKind.WaitForFrame: error = ReadWaitForFrame(this, ref action, kind); break;
                    case OperatorKind.SetTarget: error = ReadSetTarget(this, ref action, kind); break;
                    case OperatorKind.GoToLabel: error = ReadGoToLabel(this, ref action, kind); break;
                    case OperatorKind.WaitForFrame2: error = ReadWaitForFrame2(this, ref action, kind); break;
                    case OperatorKind.DefineFunction2: error = ReadDefineFunction2(this, ref action, kind); break;
                    case OperatorKind.Try: error = ReadTry(this, ref action, kind); break;
                    case OperatorKind.With: error = ReadWith(this, ref action, kind); break;
                    case OperatorKind.Push: error = ReadPush(this, ref action, kind); break;
                    case OperatorKind.Jump: error = ReadJump(this, ref action, kind); break;
                    case OperatorKind.GetUrl2: error = ReadGetUrl2(this, ref action, kind); break;
                    case OperatorKind.DefineFunction: error = ReadDefineFunction(this, ref action, kind); break;
                    case OperatorKind.If: error = ReadIf(this, ref action, kind); break;
                    case OperatorKind.Call: error = ReadCall(this, ref action, kind); break;
                    case OperatorKind.GoToFrame2: error = ReadGoToFrame2(this, ref action, kind); break;
                    default:
                        error = ReadUnknownAction(this, ref action, kind); break;
                }
                if (error != null)
                {
                    return error;
                }
            }
            actions.Add(action);
        }
        if (pendingFixups.Count > 0)
        {
            return ManifestStrings.ResolveString(-42048637);
        }
        return null;
    }

    /// <summary>
    /// Reads one push value of the given kind and adds its payload size to length. Length is the
    /// running byte count of the enclosing record and already includes the kind byte.
    /// </summary>
    private string ReadPushValue(ref RegisterOperandBase value, ValueKind2 valueKind, ref int length, ushort recordLength)
    {
        int remaining;
        Expression2.StringValue stringValue;
        Expression2.FloatValue floatValue;
        RegisterOperandBase.RegisterOperand register;
        Expression2.NumberValue numberValue;
        Expression2.IntegerValue integerValue;
        byte index8;
        Expression2.StringValue constant8;
        ushort index16;
        Expression2.StringValue constant16;
        byte[] payload;
        RegisterOperandBase.UnknownRegisterOperand unknown;
        switch (valueKind)
        {
            case ValueKind2.String:
                stringValue = new Expression2.StringValue();
                // The string reader gets length by reference, so the running total includes the
                // string.
                if (!parser.ReadStringInStream(ref stringValue.Value, ref length))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                value = stringValue;
                break;
            case ValueKind2.Single:
                floatValue = new Expression2.FloatValue();
                if (!parser.ReadSingle(ref floatValue.Value))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                length += 4;
                value = floatValue;
                break;
            case ValueKind2.Null:
                value = Expression2.NullValue.Empty;
                break;
            case ValueKind2.Undefined:
                value = Expression2.Undefined.Instance;
                break;
            case ValueKind2.Register:
                register = new RegisterOperandBase.RegisterOperand();
                if (!parser.ReadByte(ref register.RegisterIndex))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                length += 1;
                value = register;
                break;
            case ValueKind2.Boolean:
                byte flag = 0;
                if (!parser.ReadByte(ref flag))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                length += 1;
                value = Expression2.BooleanValue2.FromBool(flag != 0);
                break;
            case ValueKind2.Double:
                numberValue = new Expression2.NumberValue();
                if (!parser.ReadDouble(ref numberValue.Value))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                length += 8;
                value = numberValue;
                break;
            case ValueKind2.Int32:
                integerValue = new Expression2.IntegerValue();
                if (!parser.ReadInt32(ref integerValue.Value))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                length += 4;
                value = integerValue;
                break;
            // Constant indexes depend on an earlier constant-pool action. Because constantPool is
            // never cleared, a pool from a previous ReadActions call still applies.
            case ValueKind2.ConstantIndex8:
                if (constantPool == null)
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                index8 = 0;
                if (!parser.ReadByte(ref index8))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                // An index past the end of the pool fails. For example, a pool of 3 strings
                // accepts indexes 0 to 2 only.
                if (index8 >= constantPool.Length)
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                length += 1;
                constant8 = new Expression2.StringValue();
                constant8.Value = constantPool[index8];
                value = constant8;
                break;
            case ValueKind2.ConstantIndex16:
                if (constantPool == null)
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                index16 = 0;
                if (!parser.ReadUInt16(ref index16))
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                if (index16 >= constantPool.Length)
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                length += 2;
                constant16 = new Expression2.StringValue();
                constant16.Value = constantPool[index16];
                value = constant16;
                break;
            // An unrecognised kind consumes every byte left in the record as an opaque payload.
            // For example, with recordLength 10 and length 4, it reads 6 bytes. No further values
            // can follow it.
            default:
                if (length > recordLength)
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                remaining = recordLength - length;
                payload = new byte[remaining];
                if (parser.GetReader().ReadRaw(payload, 0, remaining) != remaining)
                {
                    return ManifestStrings.ResolveString(-42048684);
                }
                length += remaining;
                unknown = new RegisterOperandBase.UnknownRegisterOperand(valueKind);
                unknown.Payload = payload;
                value = unknown;
                break;
        }
        return null;
    }

    /// <summary>
    /// Converts an earlier target offset into a signed action distance. The target must be the
    /// exact start of a still-recorded action, or the search fails.
    /// </summary>
    private bool TryGetBackwardOffset(uint target, uint baseIndex, ref short relative)
    {
        int position = actionOffsets.BinarySearch(target);
        if (position < 0)
        {
            return false;
        }
        // The position is counted from the ring buffer's front, so indexBase is added first. For
        // example, if the target's absolute index is 2 and the base is 6, relative is -4.
        relative = (short)((int)indexBase + position - (int)baseIndex);
        return true;
    }

    /// <summary>
    /// Makes sure callback eventually receives the action distance from baseIndex to the action at
    /// target. It returns false when an earlier target is not a recorded action start, or when the
    /// callback rejects the value.
    /// </summary>
    private bool RegisterFixup(uint target, uint baseIndex, OffsetCallback callback)
    {
        int position;
        // A target beyond the current action's start cannot be resolved yet. It is queued in key
        // order, with the complemented search result giving the insertion point when no equal key
        // exists.
        if (target > offset)
        {
            int slot = pendingFixups.BinarySearchKey(target);
            pendingFixups.InsertPair(slot < 0 ? ~slot : slot, target, new PendingFixup(baseIndex, callback));
            return true;
        }
        // A target at or before the current action is resolved at once. It must match a recorded
        // start offset exactly.
        position = actionOffsets.BinarySearch(target);
        if (position < 0)
        {
            return false;
        }
        return callback((ushort)((int)indexBase + position - (int)baseIndex));
    }

    /// <summary>
    /// Keeps an unrecognised high-code action as its raw payload. It advances offset itself, by the
    /// code byte, the length field and the payload, instead of calling FinishAction.
    /// </summary>
    private static string ReadUnknownAction(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        ushort length = 0;
        if (!recordParser.ReadUInt16(ref length))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        var data = new byte[length];
        if (recordParser.GetReader().ReadRaw(data, 0, length) != length)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        var value = new ByteArrayValue(kind);
        value.Bytes = data;
        action = value;
        owner.offset += 3u + length;
        return null;
    }

    /// <summary>
    /// Reconciles the bytes a handler parsed with the record's declared length. Overrunning the
    /// length is an error, and any unread remainder is skipped. For example, with length 5 and
    /// consumed 3, it skips 2 bytes and advances offset by 8.
    /// </summary>
    private string FinishAction(int consumed, ushort length)
    {
        if (length != consumed)
        {
            if (length < consumed)
            {
                return ManifestStrings.ResolveString(-42048637);
            }
            if (!parser.Skip((uint)(length - consumed)))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
        }
        offset += 3u + length;
        return null;
    }

    /// <summary>
    /// The 4 bytes read are the record length and a 16-bit frame index, so the payload parsed is 2
    /// bytes.
    /// </summary>
    private static string ReadGoToFrame(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 4) != 4)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var operation = new GoToFrameOperator();
        operation.FrameIndex = BitStreamReader.GetUInt16LittleEndian(buffer, 2);
        action = operation;
        return owner.FinishAction(2, length);
    }

    /// <summary>
    /// The payload is two strings. Their sizes are summed in consumed by the string reader.
    /// </summary>
    private static string ReadGetUrl(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        ushort length = 0;
        if (!recordParser.ReadUInt16(ref length))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        int consumed = 0;
        var pair = new NameValuePair();
        if (!recordParser.ReadStringInStream(ref pair.Name, ref consumed))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        if (!recordParser.ReadStringInStream(ref pair.Value, ref consumed))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        action = pair;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// The 3 bytes read are the length and one register byte, so consumed is 1.
    /// </summary>
    private static string ReadStoreRegister(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 3) != 3)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var operand = new StoreRegisterOperand();
        operand.Register = buffer[2];
        action = operand;
        return owner.FinishAction(1, length);
    }

    /// <summary>
    /// Reads a count followed by that many strings. They replace the reader's constant pool for
    /// later push values, and the same array is attached to the returned action.
    /// </summary>
    private static string ReadConstantPool(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        int index;
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 4) != 4)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        // Starts at 2 to cover the 16-bit count already read.
        int consumed = 2;
        ushort count = BitStreamReader.GetUInt16LittleEndian(buffer, 2);
        string[] strings = new string[count];
        for (index = 0; index < count; index++)
        {
            if (!recordParser.ReadStringInStream(ref strings[index], ref consumed))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
            // Checked after each string, so a count larger than the record can hold fails as soon
            // as the strings run past length.
            if (consumed > length)
            {
                return ManifestStrings.ResolveString(-42048637);
            }
        }
        var pool = new TextBundle();
        var bundle = pool; string[] names;
        owner.constantPool = names = strings;
        bundle.Names = names;
        action = pool;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// Reads a single byte of payload into a ByteConstantAction.
    /// </summary>
    private static string ReadStrictMode(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 3) != 3)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var constant = new ByteConstantAction();
        constant.Value = buffer[2];
        action = constant;
        return owner.FinishAction(1, length);
    }

    /// <summary>
    /// Holds the DefineFunction node so a deferred fixup can write the body's action count into
    /// Index.
    /// </summary>
    private sealed class DefineFunctionContext
    {
        public DefineFunctionNode definition;
        internal bool SetBodyLength(ushort value)
        {
            definition.Index = value;
            return true;
        }
    }

    /// <summary>
    /// The 5 bytes read are the length, a 16-bit frame number and one byte, so consumed is 3.
    /// </summary>
    private static string ReadWaitForFrame(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 5) != 5)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var condition = new FrameWaitCondition();
        condition.frameNumber = BitStreamReader.GetUInt16LittleEndian(buffer, 2);
        condition.slotIndex = buffer[4];
        action = condition;
        return owner.FinishAction(3, length);
    }

    /// <summary>
    /// The payload is one string naming the target. Its size is counted in consumed.
    /// </summary>
    private static string ReadSetTarget(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        ushort length = 0;
        if (!recordParser.ReadUInt16(ref length))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        int consumed = 0;
        var assignment = new TargetAssignment();
        if (!recordParser.ReadStringInStream(ref assignment.targetName, ref consumed))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        action = assignment;
        return owner.FinishAction(consumed, length);
    }

    private static string ReadGoToLabel(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        ushort length = 0;
        if (!recordParser.ReadUInt16(ref length))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        int consumed = 0;
        var statement = new GoToLabelStatement();
        string label = null;
        if (!recordParser.ReadStringInStream(ref label, ref consumed))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        // Hands the label and the new statement to the delegate supplied by the record parser
        // before the action is returned.
        recordParser.GetValueSink()(label, statement);
        action = statement;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// The 3 bytes read are the length and one byte stored as the rule's Index.
    /// </summary>
    private static string ReadWaitForFrame2(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 3) != 3)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var rule = new FrameWaitRule();
        rule.Index = buffer[2];
        action = rule;
        return owner.FinishAction(1, length);
    }

    /// <summary>
    /// Parses the name, parameter count, arity byte, 16-bit flags, and a register byte plus a name
    /// for each parameter, then a body length. The body's end offset is turned into an action count
    /// through a fixup.
    /// </summary>
    private static string ReadDefineFunction2(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var context = new ActionContext();
        byte[] buffer;
        var recordParser = owner.parser;
        int index, unused;
        ushort parameterCount;
        int consumed;
        ushort length;
        byte[] registers;
        string[] names;
        ushort bodyLength;
        BitStreamReader reader = recordParser.GetReader();
        buffer = recordParser.GetBytes();
        if (reader.ReadRaw(buffer, 0, 2) != 2)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        consumed = 0;
        context.target = new FunctionSignature();
        if (!recordParser.ReadStringInStream(ref context.target.Name, ref consumed))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        // These 5 bytes are the parameter count (2), the value stored as Arity (1) and the 16-bit
        // value passed to Kind2.
        if (reader.ReadRaw(buffer, 0, 5) != 5)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        parameterCount = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        context.target.Arity = buffer[2];
        context.target.Kind2.SetRawValue(BitStreamReader.GetUInt16LittleEndian(buffer, 3));
        registers = new byte[parameterCount];
        names = new string[parameterCount];
        for (index = 0; index < parameterCount; index++)
        {
            if (!recordParser.ReadByte(ref registers[index]))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
            if (!recordParser.ReadStringInStream(ref names[index], ref consumed))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
        }
        context.target.Payload = registers;
        context.target.Parameters = names;
        if (reader.ReadRaw(buffer, 0, 2) != 2)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        bodyLength = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        // Adds the bytes read outside the string reader: 5 header bytes, 2 for the body length,
        // and one register byte per parameter. For example, 3 parameters add 10.
        consumed += 7 + parameterCount;
        // A body length of 0 sets Index to 0 at once. Otherwise the body ends bodyLength bytes
        // after this record, and the fixup measures it in actions from the next action's index.
        if (bodyLength <= 0)
        {
            context.target.Index = 0;
        }
        else if (!owner.RegisterFixup(owner.offset + 3u + length + bodyLength, owner.GetActionIndex(), new OffsetCallback(context.SetTargetOffset)))
        {
            return ManifestStrings.ResolveString(-42048637);
        }
        action = context.target;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// Offset holds the base action index that the resolved distance is measured from, not a byte
    /// offset.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct PendingFixup
    {
        public uint Offset;
        public OffsetCallback Callback;
        public PendingFixup(uint offset, OffsetCallback callback)
        {
            Offset = offset;
            Callback = callback;
        }
    }

    /// <summary>
    /// Holds the With operand so a deferred fixup can write the block's action count into Index.
    /// </summary>
    private sealed class WithContext
    {
        public IndexOperand scope;
        internal bool SetEndOffset(ushort value)
        {
            scope.Index = value;
            return true;
        }
    }

    /// <summary>
    /// Resolves the try, catch and finally block ends in sequence. Each callback registers the next
    /// fixup, because each block's base index depends on where the previous block ended.
    /// </summary>
    private sealed class TryContext
    {
        private ActionReader owner;
        private TryNode node;
        public uint tryStart;
        /// <summary>
        /// Absolute index of the first action after the try record. The try block's length in
        /// actions is measured from here.
        /// </summary>
        public uint pcBase;
        public ushort tryLength;
        public ushort catchLength;
        public ushort finallyLength;
        public TryContext(ActionReader reader, TryNode tryNode)
        {
            owner = reader;
            node = tryNode;
        }
        /// <summary>
        /// A zero try length skips straight to the catch step with 0. The chain always continues
        /// through OnTryResolved so that the later blocks are still resolved.
        /// </summary>
        public bool Resolve()
        {
            if (tryLength <= 0)
            {
                return OnTryResolved(0);
            }
            return owner.RegisterFixup(tryStart + tryLength, pcBase, new OffsetCallback(OnTryResolved));
        }
        /// <summary>
        /// BeginLine is the try block's length in actions. The catch block is measured from pcBase
        /// + BeginLine. For example, with pcBase 11 and a try block ending at index 14, BeginLine
        /// is 3 and the catch block starts counting at 14.
        /// </summary>
        private bool OnTryResolved(ushort value)
        {
            node.BeginLine = value;
            if (catchLength <= 0)
            {
                return OnCatchResolved(0);
            }
            // This registration runs from inside a fixup callback when the try block had a length.
            // Its key lies beyond the current offset, so ReadActions's firing loop is not
            // disturbed.
            return owner.RegisterFixup(tryStart + tryLength + catchLength, pcBase + value, new OffsetCallback(OnCatchResolved));
        }
        private bool OnCatchResolved(ushort value)
        {
            node.EndLine = value;
            if (finallyLength <= 0)
            {
                return OnFinallyResolved(0);
            }
            // The finally block starts after both earlier blocks, so its base is pcBase +
            // BeginLine + EndLine.
            return owner.RegisterFixup(tryStart + tryLength + catchLength + finallyLength, pcBase + node.BeginLine + value, new OffsetCallback(OnFinallyResolved));
        }
        private bool OnFinallyResolved(ushort value)
        {
            node.Nesting = value;
            return true;
        }
    }

    /// <summary>
    /// The 9 bytes read are the length, a flag byte and three 16-bit block lengths. The fixup chain
    /// is started before the catch name or register is read, and offset is still the record's
    /// start, so tryStart points just past this record.
    /// </summary>
    private static string ReadTry(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 9) != 9)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var tryNode = new TryNode();
        tryNode.Target.SetValue(buffer[2]);
        var context = new TryContext(owner, tryNode);
        context.tryStart = owner.offset + 3u + length;
        context.pcBase = owner.GetActionIndex();
        context.tryLength = BitStreamReader.GetUInt16LittleEndian(buffer, 3);
        context.catchLength = BitStreamReader.GetUInt16LittleEndian(buffer, 5);
        context.finallyLength = BitStreamReader.GetUInt16LittleEndian(buffer, 7);
        // Fails when an immediate resolution fails. Resolution only happens here when a block
        // length is zero and that block's base points to an earlier offset.
        if (!context.Resolve())
        {
            return ManifestStrings.ResolveString(-42048637);
        }
        int consumed;
        if (tryNode.Target.IsCatchInRegister())
        {
            // Counts the flag byte, the three 16-bit lengths and the register byte: 1 + 6 + 1.
            consumed = 8;
            if (!recordParser.ReadByte(ref tryNode.Kind3))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
        }
        else
        {
            // Counts the flag byte and the three lengths. The catch name's size is added by the
            // string reader.
            consumed = 7;
            if (!recordParser.ReadStringInStream(ref tryNode.Label, ref consumed))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
        }
        action = tryNode;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// The 4 bytes read are the length and the block length in bytes. A zero block length stores 0
    /// at once. Otherwise a fixup counts the block's actions from the next action's index.
    /// </summary>
    private static string ReadWith(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var context = new WithContext();
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 4) != 4)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        context.scope = new IndexOperand();
        ushort blockLength = BitStreamReader.GetUInt16LittleEndian(buffer, 2);
        if (blockLength <= 0)
        {
            context.scope.Index = 0;
        }
        else if (!owner.RegisterFixup(owner.offset + 3u + length + blockLength, owner.GetActionIndex(), new OffsetCallback(context.SetEndOffset)))
        {
            return ManifestStrings.ResolveString(-42048637);
        }
        action = context.scope;
        return owner.FinishAction(2, length);
    }

    /// <summary>
    /// A record holds one or more typed values. A single value gives a PushValueAction, or a
    /// PushRegisterAction when its kind is unrecognised. Several values give a PushValuesAction,
    /// unless an unrecognised kind appears, which swallows the rest and gives a PushNamesAction.
    /// </summary>
    private static string ReadPush(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        ushort length;
        int consumed;
        List<RegisterOperandBase> values;
        byte[] buffer;
        RegisterOperandBase value;
        string error;
        ValueKind2 valueKind;
        RegisterOperandBase.UnknownRegisterOperand unknown;
        PushAction.PushRegisterAction registerAction;
        PushAction.PushValueAction valueAction;
        PushAction.PushNamesAction namesAction;
        PushAction.PushValuesAction valuesAction;
        BitStreamReader reader = recordParser.GetReader();
        buffer = recordParser.GetBytes();
        if (reader.ReadRaw(buffer, 0, 3) != 3)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        // Counts the first kind byte, which the 3-byte read already consumed.
        consumed = 1;
        valueKind = (ValueKind2)buffer[2];
        value = null;
        error = owner.ReadPushValue(ref value, valueKind, ref consumed, length);
        if (error != null)
        {
            return error;
        }
        // When the first value fills the record, no list is built.
        if (consumed >= length)
        {
            unknown = value as RegisterOperandBase.UnknownRegisterOperand;
            if (unknown != null)
            {
                registerAction = new PushAction.PushRegisterAction();
                registerAction.Register = unknown;
                action = registerAction;
            }
            else
            {
                valueAction = new PushAction.PushValueAction();
                valueAction.Value = value;
                action = valueAction;
            }
            return owner.FinishAction(consumed, length);
        }
        values = new List<RegisterOperandBase>();
        values.Add(value);
        // Each later value costs its kind byte plus its payload. The loop stops once consumed
        // reaches length, and FinishAction rejects an overrun.
        do
        {
            if (reader.ReadRaw(buffer, 0, 1) != 1)
            {
                return ManifestStrings.ResolveString(-42048684);
            }
            consumed++;
            valueKind = (ValueKind2)buffer[0];
            error = owner.ReadPushValue(ref value, valueKind, ref consumed, length);
            if (error != null)
            {
                return error;
            }
            values.Add(value);
            // An unrecognised kind has already consumed the record's remaining bytes, so nothing
            // can follow it.
            if (value is RegisterOperandBase.UnknownRegisterOperand)
            {
                values.TrimExcess();
                namesAction = new PushAction.PushNamesAction();
                namesAction.Names = values;
                action = namesAction;
                return owner.FinishAction(consumed, length);
            }
        } while (consumed < length);
        values.TrimExcess();
        valuesAction = new PushAction.PushValuesAction();
        valuesAction.Values = values;
        action = valuesAction;
        return owner.FinishAction(consumed, length);
    }

    private static string ReadJump(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        return owner.ReadBranch(ref action, kind, new JumpOperation());
    }

    private static string ReadIf(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        return owner.ReadBranch(ref action, kind, new IfNode());
    }

    /// <summary>
    /// Holds the branch operand so a deferred fixup can store its distance. Distances above 32767
    /// are rejected because the operand keeps a short.
    /// </summary>
    private sealed class BranchContext
    {
        public OperandBase branchInfo;
        internal bool SetRelativeOffset(ushort value)
        {
            if (value > 32767)
            {
                return false;
            }
            branchInfo.Value = (short)value;
            return true;
        }
    }

    /// <summary>
    /// Reads the signed 16-bit byte offset of a Jump or If action and stores it as an action
    /// distance measured from the next action. Zero stays 0, negative offsets are resolved at once,
    /// and positive offsets wait on a fixup.
    /// </summary>
    private string ReadBranch(ref Operation action, OperatorKind kind, OperandBase operand)
    {
        var context = new BranchContext();
        context.branchInfo = operand;
        var recordParser = parser;
        ushort length;
        short branchOffset;
        uint distance;
        byte[] buffer;
        uint end;
        BitStreamReader reader = recordParser.GetReader();
        buffer = recordParser.GetBytes();
        if (reader.ReadRaw(buffer, 0, 4) != 4)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        branchOffset = BitStreamReader.GetInt16LittleEndian(buffer, 2);
        // For a positive offset, the target is the end of this record plus branchOffset. The
        // distance is filled in when ReadActions reaches that offset.
        if (branchOffset <= 0)
        {
            if (branchOffset == 0)
            {
                context.branchInfo.Value = 0;
            }
            else
            {
                // End is the offset of the action that follows this one. For example, a branch at
                // offset 100 with length 2 ends at 105, and branchOffset -10 targets offset 95.
                end = offset + 3u + length;
                distance = (uint)(-branchOffset);
                // A backward distance smaller than this record's size would land inside the branch
                // itself, so it is rejected.
                if (distance < (uint)(3 + length))
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
                // A distance reaching before the stream's start is clamped, which makes the target
                // offset 0.
                if (distance > end)
                {
                    distance = end;
                }
                // The result is negative: the target's absolute index minus the index of the
                // action after this branch.
                if (!TryGetBackwardOffset(end - distance, GetActionIndex(), ref context.branchInfo.Value))
                {
                    return ManifestStrings.ResolveString(-42048637);
                }
            }
        }
        else if (!RegisterFixup(offset + 3u + length + (ushort)branchOffset, GetActionIndex(), new OffsetCallback(context.SetRelativeOffset)))
        {
            return ManifestStrings.ResolveString(-42048637);
        }
        action = context.branchInfo;
        return FinishAction(2, length);
    }

    /// <summary>
    /// The 3 bytes read are the length and one byte passed to the node's target.
    /// </summary>
    private static string ReadGetUrl2(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 3) != 3)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        var urlNode = new UrlNode();
        urlNode.target.SetByte(buffer[2]);
        action = urlNode;
        return owner.FinishAction(1, length);
    }

    /// <summary>
    /// Parses the name, a parameter count, that many parameter names and a body length. The body's
    /// end offset is turned into an action count through a fixup, or 0 when the body is empty.
    /// </summary>
    private static string ReadDefineFunction(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        var context = new DefineFunctionContext();
        var recordParser = owner.parser;
        int index, consumed;
        ushort length = 0;
        if (!recordParser.ReadUInt16(ref length))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        consumed = 0;
        context.definition = new DefineFunctionNode();
        if (!recordParser.ReadStringInStream(ref context.definition.FunctionName, ref consumed))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        ushort parameterCount = 0;
        if (!recordParser.ReadUInt16(ref parameterCount))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        string[] names = new string[parameterCount];
        for (index = 0; index < parameterCount; index++)
        {
            if (!recordParser.ReadStringInStream(ref names[index], ref consumed))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
        }
        context.definition.Parameters = names;
        ushort bodyLength = 0;
        if (!recordParser.ReadUInt16(ref bodyLength))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        // Covers the two 16-bit fields, the parameter count and the body length. The strings were
        // counted by the string reader.
        consumed += 4;
        if (bodyLength <= 0)
        {
            context.definition.Index = 0;
        }
        else if (!owner.RegisterFixup(owner.offset + 3u + length + bodyLength, owner.GetActionIndex(), new OffsetCallback(context.SetBodyLength)))
        {
            return ManifestStrings.ResolveString(-42048637);
        }
        action = context.definition;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// Parses nothing, so consumed is 0 and FinishAction skips whatever payload the length
    /// declares.
    /// </summary>
    private static string ReadCall(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        ushort length = 0;
        if (!owner.parser.ReadUInt16(ref length))
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        if (owner.callOperation == null)
        {
            owner.callOperation = new CallOperation();
        }
        action = owner.callOperation;
        return owner.FinishAction(0, length);
    }

    /// <summary>
    /// The flag byte decides whether a 16-bit offset follows. Consumed becomes 1 or 3 to match.
    /// </summary>
    private static string ReadGoToFrame2(ActionReader owner, ref Operation action, OperatorKind kind)
    {
        PageLocation location;
        var recordParser = owner.parser;
        byte[] buffer = recordParser.GetBytes();
        if (recordParser.GetReader().ReadRaw(buffer, 0, 3) != 3)
        {
            return ManifestStrings.ResolveString(-42048684);
        }
        int consumed;
        ushort length = BitStreamReader.GetUInt16LittleEndian(buffer, 0);
        consumed = 1;
        location = new PageLocation();
        location.target.SetRaw(buffer[2]);
        if (location.target.HasSceneBias2())
        {
            if (!recordParser.ReadUInt16(ref location.offset))
            {
                return ManifestStrings.ResolveString(-42048684);
            }
            consumed += 2;
        }
        action = location;
        return owner.FinishAction(consumed, length);
    }

    /// <summary>
    /// Receives a resolved action distance. Returning false makes the fixup fail, and with it the
    /// whole read.
    /// </summary>
    private delegate bool OffsetCallback(ushort value);
}

/// <summary>
/// A payload-free action of kind TargetPath. ToString returns a resolved fixed string, and
/// evaluation asks the evaluator for a statement error, passing true and this action.
/// </summary>
internal sealed class TargetPathAction : Operation
{
    public TargetPathAction()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42059326);
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.TargetPath;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        return evaluator.CreateStatementError(true, this);
    }
}

/// <summary>
/// Optional stage values. Each property left null is skipped by ApplyTo, so unset settings leave
/// the resolvers unchanged.
/// </summary>
[System.ComponentModel.Category("Settings")]
internal sealed class StageSettings
{
    private double? stageWidth;
    private double? stageHeight;
    private ConvertFlags? stageAlign;
    private ConvertMode? scaleMode;
    private IEnumerable<KeyValuePair<string, object>> flashVariables;
    public StageSettings()
    {
    }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The stage width in twips when the scale mode is NoScale.")]
    public double? StageWidth
    {
        get
        {
            return stageWidth;
        }
        set
        {
            stageWidth = value;
        }
    }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The stage height in twips when the scale mode is NoScale.")]
    public double? StageHeight
    {
        get
        {
            return stageHeight;
        }
        set
        {
            stageHeight = value;
        }
    }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The stage alignment.")]
    public ConvertFlags? StageAlign
    {
        get
        {
            return stageAlign;
        }
        set
        {
            stageAlign = value;
        }
    }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The stage scale mode.")]
    public ConvertMode? ScaleMode
    {
        get
        {
            return scaleMode;
        }
        set
        {
            scaleMode = value;
        }
    }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The Flash variables.")]
    public IEnumerable<KeyValuePair<string, object>> FlashVariables
    {
        get
        {
            return flashVariables;
        }
        set
        {
            flashVariables = value;
        }
    }

    /// <summary>
    /// Copies only the values that are set. Width and height are passed on only when
    /// NullableHelper.TryToPositiveInt succeeds and yields a size. The two enums are cast by
    /// underlying value to the enum types the resolvers take.
    /// </summary>
    internal void ApplyTo(ReferenceResolvers resolvers)
    {
        double size;
        if (NullableHelper.TryToPositiveInt(stageWidth, out size))
        {
            resolvers.SetOffsetX(size);
        }
        if (NullableHelper.TryToPositiveInt(stageHeight, out size))
        {
            resolvers.SetOffsetY(size);
        }
        if (stageAlign.HasValue)
        {
            resolvers.SetFillStyle((AnchorFlags)stageAlign.Value);
        }
        if (scaleMode.HasValue)
        {
            resolvers.SetStrokeStyle((ScaleMode)scaleMode.Value);
        }
        if (flashVariables != null)
        {
            NullableHelper.BuildDocument(resolvers, flashVariables);
        }
    }
}

/// <summary>
/// A ResourceContainer built either from a document and a rectangle, or around an existing handle
/// and object collection.
/// </summary>
internal sealed class AtomContainer : ResourceContainer
{
    public AtomContainer(Document2 document, XRect2 rect) : base(document)
    {
        // Looks up an array for the rectangle and attaches a RectangleElement that refers back to
        // this container as the resource context's rectangle.
        GetResourceContext().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
    }

    /// <summary>
    /// Passes the handle and objects to the base constructor and sets nothing else.
    /// </summary>
    internal AtomContainer(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects)
    {
    }
}
