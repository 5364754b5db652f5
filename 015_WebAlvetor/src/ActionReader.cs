/// <summary>
/// Decodes a byte stream of action records into a list of OperatorBase nodes, turning every jump
/// distance, code size and try-block length from a byte distance into a count of actions. Each
/// record starts with a one-byte code. Codes below 0x80 map to shared instances from a lazily built
/// 128-slot table, and code 0 ends the list. Higher codes carry a 16-bit length and are parsed by
/// the Read* helper for that code. Backward targets are looked up at once in the recorded action
/// offsets, while forward targets wait in pendingJumps until reading reaches them. Helpers return
/// null on success and an error string on failure.
/// </summary>
internal sealed class ActionReader
{
    /// <summary>
    /// Static, so it is shared by every reader; the same entry is added to the list each time its
    /// code appears, so no state for a single occurrence can be kept on it.
    /// </summary>
    private static OperatorBase[] operators;
    /// <summary>
    /// Created on the first Call record and reused for every later Call record read by this reader.
    /// </summary>
    private che callAction;
    private BinaryRecordReader reader;
    /// <summary>
    /// Byte offset of the action being read; it grows by 1 for a single-byte code and by 3 plus the
    /// declared length in Finish or ReadUnknown.
    /// </summary>
    private uint offset;
    /// <summary>
    /// Added to offsets.Count by GetActionIndex and to aifi's result by ResolveBackward;
    /// incremented on each aifc call once offsets holds 32768 entries.
    /// </summary>
    private uint baseIndex;
    /// <summary>
    /// Set by the latest ConstantPool record; constant-index push values fail while it is null and
    /// are checked against its length.
    /// </summary>
    private string[] constants;
    /// <summary>
    /// Start offset of each action, recorded before that action is parsed; ResolveBackward finds
    /// targets in it with aifi.
    /// </summary>
    private deb<uint> offsets;
    /// <summary>
    /// Forward targets keyed by byte offset. ReadActions treats the first key as the smallest, so
    /// ResolveForward inserts each entry at the position txs reports.
    /// </summary>
    private CountMap<uint, PendingJump> pendingJumps;

    public ActionReader(BinaryRecordReader a)
    {
        reader = a;
        offsets = new();
        pendingJumps = new();
    }

    /// <summary>
    /// The type object serves as the lock, so it is shared by every instance.
    /// </summary>
    private static object GetLock() => typeof(ActionReader);

    private static OperatorBase[] GetOperators()
    {
        // After the first build the field is read without locking; CreateOperators is reached only
        // while it is still null.
        return operators ?? CreateOperators();
    }

    private static OperatorBase[] CreateOperators()
    {
        lock (GetLock())
        {
            // Rechecked inside the lock so that two threads racing on the first call build the
            // table only once.
            if (operators is not null) return operators;
            OperatorBase[] arr = new OperatorBase[128];
            arr[0] = new dbz();
            arr[4] = new NextFrameCommand();
            arr[5] = new PreviousFrameStep();
            arr[6] = new bzb();
            arr[7] = new StopAction();
            arr[8] = new ToggleQualityOperation();
            arr[9] = new StopSoundAction();
            arr[10] = new bxl();
            arr[11] = new deu();
            arr[12] = new bzm();
            arr[13] = new coz();
            arr[14] = new EqualityCondition();
            arr[15] = new LessThanOperator2();
            arr[16] = new AndExpression();
            arr[17] = new OrOperator();
            arr[18] = new def();
            arr[19] = new ch();
            arr[20] = new StringLengthFunction();
            arr[21] = new StringExtractOperation();
            arr[23] = new cyr();
            arr[24] = new dey();
            arr[28] = new VariableLookupNode();
            arr[29] = new SetVariableAction();
            arr[32] = new SetTargetOperation();
            arr[33] = new bai();
            arr[34] = new DateGetterOperator();
            arr[35] = new SetPropertyCommand();
            arr[36] = new CloneSpriteAction();
            arr[37] = new cog();
            arr[38] = new bdo();
            arr[39] = new cbb();
            arr[40] = new EndDragAction();
            arr[41] = new apf();
            arr[42] = new cwr();
            arr[43] = new CastAction();
            arr[44] = new bso();
            arr[45] = new bvs();
            arr[48] = new RandomNumberFunction();
            arr[49] = new StringLengthOperator();
            arr[50] = new CharToAsciiOperator();
            arr[51] = new AsciiToCharOperator();
            arr[52] = new bdj();
            arr[53] = new ExtractStringAction();
            arr[54] = new MbCharToAsciiFunction();
            arr[55] = new hi();
            arr[58] = new qv();
            arr[59] = new ReferenceOperator();
            arr[60] = new bks();
            arr[61] = new CallFunctionAction();
            arr[62] = new ReturnResolver();
            arr[63] = new coy();
            arr[64] = new NewExpression();
            arr[65] = new DefineLocalOperation();
            arr[66] = new InitArrayAction();
            arr[67] = new cwm();
            arr[68] = new TypeOfFunction();
            arr[69] = new dfw();
            arr[70] = new ant();
            arr[71] = new AddOperator();
            arr[72] = new LessThanOperator();
            arr[73] = new EqualsOperator();
            arr[74] = new azf();
            arr[75] = new ToStringOperator();
            arr[76] = new DuplicateOp();
            arr[77] = new StackSwapOp();
            arr[78] = new GetMemberOperator();
            arr[79] = new MemberSetBinder();
            arr[80] = new IncrementOperator();
            arr[81] = new baj();
            arr[82] = new bkt();
            arr[83] = new NewValueResolver();
            arr[84] = new LogicalOperator();
            arr[85] = new aio();
            arr[96] = new qx();
            arr[97] = new BitwiseOrOperator();
            arr[98] = new cnh();
            arr[99] = new ShiftLeftAction();
            arr[100] = new BitRightShiftOperator();
            arr[101] = new bey();
            arr[102] = new StrictEqualityOperator();
            arr[103] = new GreaterOperator();
            arr[104] = new cqi();
            arr[105] = new ExtendsExpression();

            // Each code left unassigned gets a GotoFrameCommand carrying its own code, so the
            // table has no null entry.
            for (int i = 0; i < 128; i++)
            {
                if (arr[i] is not null) continue;
                arr[i] = new GotoFrameCommand((OperatorKind)(byte)i);
            }

            // Keeps the array's contents from becoming visible later than the reference to threads
            // that read operators without the lock.
            System.Threading.Thread.MemoryBarrier();
            return operators = arr;
        }
    }

    public uint GetCurrentOffset() => offset;

    /// <summary>
    /// A new value shifts the offsets recorded for later actions and the positions at which pending
    /// targets are matched.
    /// </summary>
    public void SetCurrentOffset(uint a) => offset = a;

    /// <summary>
    /// Inside a Read* helper this is one past the index of the action being parsed, because that
    /// action's offset is recorded before parsing.
    /// </summary>
    private uint GetActionIndex() => baseIndex + (uint)offsets.Count;

    /// <summary>
    /// Returns null after reading up to and including the 0 code, or an error string otherwise. The
    /// list is created or cleared first, and on an error it keeps whatever was already added.
    /// </summary>
    public string ReadActions(ref System.Collections.Generic.List<OperatorBase> a)
    {
        var i = reader.GetSource();
        var buf = reader.GetBuffer();
        var b = GetOperators();
        if (a == null) a = new();
        else a.Clear();
        OperatorBase c = null;
        System.Collections.Generic.IList<uint> e = pendingJumps.twv();
        System.Collections.Generic.IList<PendingJump> g = pendingJumps.tww();
        while (true)
        {
            // Running out of bytes before the 0 code is an error.
            if (i.ReadBytes(buf, 0, 1) != 1) return StringTable.adwg(1990521466);
            // offset still holds the start of the action whose code was just read, so targets
            // equal to it resolve here, before that action is recorded; this includes a target on
            // the 0 code.
            if ((pendingJumps.Count > 0) && (e[0] <= offset))
            {
                // A smallest target below offset points inside an action already read and is
                // rejected.
                if (e[0] < offset) return StringTable.adwg(1990521517);
                int k = 1;
                int l = pendingJumps.Count;
                // Counts the leading entries whose target is exactly offset.
                while (k < l)
                {
                    if (e[k] != offset)
                    {
                        if (e[k] >= offset) break;
                        return StringTable.adwg(1990521517);
                    }
                    k++;
                }

                // Each callback gets the target's index minus the value queued with it: a jump at
                // action 3 queued 4, and a target at action 7 gets 3. Callbacks may queue new
                // targets past offset; those sort after these k entries and survive the removal.
                for (int j = 0; j < k; j++)
                {
                    PendingJump m = g[j];
                    if (!m.Callback((ushort)(GetActionIndex() - m.Offset))) return StringTable.adwg(1990521517);
                }

                // Removes only the k entries just resolved.
                pendingJumps.txh(0, k);
            }

            // Up to 32768 offsets go through aife. Past that, aifc is used and baseIndex is
            // incremented.
            if (offsets.Count < 32768) offsets.aife(offset, 32768);
            else
            {
                offsets.aifc(offset);
                baseIndex++;
            }

            var beg = (OperatorKind)buf[0];
            // Codes below 0x80 have no length or payload. Code 0 ends the loop without being
            // added, although offset still counts it.
            if ((byte)beg < 0x80)
            {
                c = b[(byte)beg];
                offset++;
                if ((byte)beg == 0) break;
            }
            else
            {
                string err;
                switch (beg)
                {
                    // Codes of 0x80 and above that are not listed here are kept as raw bytes.
                    default: err = ReadUnknown(this, ref c, beg); break;

                    case OperatorKind.GoToFrame: err = ReadGoToFrame(this, ref c, beg); break;

                    case OperatorKind.GetUrl: err = ReadGetUrl(this, ref c, beg); break;

                    case OperatorKind.StoreRegister: err = ReadStoreRegister(this, ref c, beg); break;

                    case OperatorKind.ConstantPool: err = ReadConstantPool(this, ref c, beg); break;

                    case OperatorKind.StrictMode: err = ReadStrictMode(this, ref c, beg); break;

                    case OperatorKind.WaitForFrame: err = ReadWaitForFrame(this, ref c, beg); break;

                    case OperatorKind.SetTarget: err = ReadSetTarget(this, ref c, beg); break;

                    case OperatorKind.GoToLabel: err = ReadGoToLabel(this, ref c, beg); break;

                    case OperatorKind.WaitForFrame2: err = ReadWaitForFrame2(this, ref c, beg); break;

                    case OperatorKind.DefineFunction2: err = ReadDefineFunction2(this, ref c, beg); break;

                    case OperatorKind.Try: err = ReadTry(this, ref c, beg); break;

                    case OperatorKind.With: err = ReadWith(this, ref c, beg); break;

                    case OperatorKind.Push: err = ReadPush(this, ref c, beg); break;

                    case OperatorKind.Jump: err = ReadJump(this, ref c, beg); break;

                    case OperatorKind.GetUrl2: err = ReadGetUrl2(this, ref c, beg); break;

                    case OperatorKind.DefineFunction: err = ReadDefineFunction(this, ref c, beg); break;

                    case OperatorKind.If: err = ReadIf(this, ref c, beg); break;

                    case OperatorKind.Call: err = ReadCall(this, ref c, beg); break;

                    case OperatorKind.GoToFrame2: err = ReadGoToFrame2(this, ref c, beg); break;
                }
                if (err is not null) return err;
            }
            a.Add(c);
        }

        // A forward target that was never reached fails the whole read.
        if (pendingJumps.Count > 0) return StringTable.adwg(1990521517);
        return null;
    }

    /// <summary>
    /// Reads one push value of kind b and adds the bytes it used to e. g is the record's declared
    /// length, which only the unknown-kind case needs.
    /// </summary>
    private string ReadValue(ref ExpressionBase a, ValueKind b, ref int e, ushort g)
    {
        int h;
        var i = reader;
        switch (b)
        {
            case ValueKind.String:
                ScriptValue.StringLiteral str = new();
                // TryReadPrefixedString advances e itself, so this case adds nothing to e.
                if (!i.TryReadPrefixedString(ref str.rgx, ref e)) return StringTable.adwg(1990521466);
                a = str;
                break;
            case ValueKind.Single:
                ScriptValue.arf s = new();
                if (!i.TryReadFloat(ref s.qtv)) return StringTable.adwg(1990521466);
                e = e + 4;
                a = s;
                break;
            case ValueKind.Null: a = ScriptValue.NullValue.Instance; break;
            case ValueKind.Undefined: a = ScriptValue.ValueConstants.Instance; break;
            case ValueKind.Register:
                ExpressionBase.aim reg = new();
                if (!i.TryReadByte(ref reg.nrc)) return StringTable.adwg(1990521466);
                e = e + 1;
                a = reg;
                break;
            case ValueKind.Boolean:
                byte bol = 0;
                if (!i.TryReadByte(ref bol)) return StringTable.adwg(1990521466);
                e = e + 1;
                // Any nonzero byte counts as true.
                a = ScriptValue.BooleanValue2.rxj(bol != 0);
                break;
            case ValueKind.Double:
                ScriptValue.DoubleValue d = new();
                if (!i.TryReadDouble(ref d.Value)) return StringTable.adwg(1990521466);
                e = e + 8;
                a = d;
                break;
            case ValueKind.Int32:
                ScriptValue.FixedValueObject int32 = new();
                if (!i.TryReadInt(ref int32.Value)) return StringTable.adwg(1990521466);
                e = e + 4;
                a = int32;
                break;
            case ValueKind.ConstantIndex8:
                // Constant indices need an earlier ConstantPool record; without one, or with an
                // index past its end, the value is rejected.
                if (constants is null) return StringTable.adwg(1990521517);
                byte q1 = 0;
                if (!i.TryReadByte(ref q1)) return StringTable.adwg(1990521466);
                if (q1 >= constants.Length) return StringTable.adwg(1990521517);
                e = e + 1;
                ScriptValue.StringLiteral c1 = new();
                c1.rgx = constants[(int)q1];
                a = c1;
                break;
            case ValueKind.ConstantIndex16:
                if (constants is null) return StringTable.adwg(1990521517);
                ushort q2 = 0;
                if (!i.TryReadUShort(ref q2)) return StringTable.adwg(1990521466);
                if (q2 >= constants.Length) return StringTable.adwg(1990521517);
                e = e + 2;
                ScriptValue.StringLiteral c2 = new();
                c2.rgx = constants[(int)q2];
                a = c2;
                break;
            default:
                // An unknown kind takes every byte left in the record: with g at 10 and e at 3 it
                // reads 7. This is why ReadPush stops after such a value.
                if (e > g) return StringTable.adwg(1990521517);
                h = g - e;
                byte[] buf = new byte[h];
                if (i.GetSource().ReadBytes(buf, 0, h) != h) return StringTable.adwg(1990521466);
                e = e + h;
                ExpressionBase.ain data = new(b);
                data.nre = buf;
                a = data;
                break;
        }
        return null;
    }

    /// <summary>
    /// Stores the action index of the recorded offset a, minus b, in e. For a jump at action 5 (b
    /// is 6) to action 2, e becomes -4. Fails when a is not the start of a recorded action.
    /// </summary>
    private bool ResolveBackward(uint a, uint b, ref short e)
    {
        int t = offsets.aifi(a);
        if (t < 0) return false;
        e = (short)(baseIndex + t - b);
        return true;
    }

    /// <summary>
    /// Calls e with the target's action index minus b, either now if offset a is already recorded,
    /// or later from ReadActions. Returns false when a matches no recorded start or when e refuses
    /// the value.
    /// </summary>
    private bool ResolveForward(uint a, uint b, ResolveOffset e)
    {
        if (a > offset) // The target lies ahead, so it is resolved once reading gets there.
        {
            int i = pendingJumps.txs(a);
            // ~i turns a negative search result into the insertion point, keeping the keys in
            // ascending order; ReadActions resolves all entries sharing a key together.
            pendingJumps.txe(i < 0 ? ~i : i, a, new PendingJump(b, e));
            return true;
        }

        int t = offsets.aifi(a);
        if (t < 0) return false;
        return e((ushort)(baseIndex + t - b));
    }

    /// <summary>
    /// Keeps the whole payload of an unrecognised code as raw bytes. offset moves past the code
    /// byte, the two length bytes and the payload.
    /// </summary>
    private static string ReadUnknown(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        ushort length = 0;
        if (!r.TryReadUShort(ref length)) return StringTable.adwg(1990521466);
        byte[] data = new byte[length];
        if (r.GetSource().ReadBytes(data, 0, length) != length) return StringTable.adwg(1990521466);
        HexDump dump = new(e);
        dump.Data = data;
        b = dump;
        a.offset += 3u + length;
        return null;
    }

    /// <summary>
    /// Compares the a payload bytes consumed with the declared length b. Extra declared bytes are
    /// skipped, and consuming more than declared is an error. With 5 declared and 1 consumed, 4
    /// bytes are skipped and offset grows by 8.
    /// </summary>
    private string Finish(int a, ushort b)
    {
        if (b != a)
        {
            if (b < a) return StringTable.adwg(1990521517);
            if (!reader.SkipBytes((uint)(b - a))) return StringTable.adwg(1990521466);
        }
        offset += 3u + b;
        return null;
    }

    private static string ReadGoToFrame(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        // Reads the length and the 16-bit frame in one go into the shared buffer; the frame counts
        // as 2 consumed bytes.
        if (r.GetSource().ReadBytes(buf, 0, 4) != 4) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        GoToFrameNode node = new();
        node.FrameIndex = BinaryStreamReader.ReadUInt16(buf, 2);
        b = node;
        return a.Finish(2, length);
    }

    private static string ReadGetUrl(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        ushort length = 0;
        if (!r.TryReadUShort(ref length)) return StringTable.adwg(1990521466);
        int read = 0;
        dex node = new();
        // Both strings add their sizes to read, which Finish then checks against length.
        if (!r.TryReadPrefixedString(ref node.aiok, ref read)) return StringTable.adwg(1990521466);
        if (!r.TryReadPrefixedString(ref node.aiol, ref read)) return StringTable.adwg(1990521466);
        b = node;
        return a.Finish(read, length);
    }

    private static string ReadStoreRegister(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 3) != 3) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        dgo node = new();
        node.aizj = buf[2];
        b = node;
        return a.Finish(1, length);
    }

    private static string ReadConstantPool(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 4) != 4) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        // read starts at 2 for the count field already taken from the buffer.
        int read = 2;
        ushort count = BinaryStreamReader.ReadUInt16(buf, 2);
        string[] pool = new string[count];
        for (int k = 0; k < count; k++)
        {
            if (!r.TryReadPrefixedString(ref pool[k], ref read)) return StringTable.adwg(1990521466);
            // Fails as soon as the strings run past the declared length, not only after the whole
            // count has been read.
            if (read > length) return StringTable.adwg(1990521517);
        }
        NameListValue node = new();
        // Replaces any earlier pool; later records in this reader resolve constant-index values
        // against it.
        a.constants = pool;
        node.agnr = pool;
        b = node;
        return a.Finish(read, length);
    }

    private static string ReadStrictMode(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 3) != 3) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        ByteOption node = new();
        node.Value = buf[2];
        b = node;
        return a.Finish(1, length);
    }

    private static string ReadWaitForFrame(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 5) != 5) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        WaitForFrameCommand node = new();
        node.FrameNumber = BinaryStreamReader.ReadUInt16(buf, 2);
        node.TargetIndex = buf[4];
        b = node;
        return a.Finish(3, length);
    }

    private static string ReadSetTarget(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        ushort length = 0;
        if (!r.TryReadUShort(ref length)) return StringTable.adwg(1990521466);
        int read = 0;
        bxg node = new();
        if (!r.TryReadPrefixedString(ref node.zbz, ref read)) return StringTable.adwg(1990521466);
        b = node;
        return a.Finish(read, length);
    }

    private static string ReadGoToLabel(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        ushort length = 0;
        if (!r.TryReadUShort(ref length)) return StringTable.adwg(1990521466);
        int read = 0;
        GoToAction node = new();
        string label = null;
        if (!r.TryReadPrefixedString(ref label, ref read)) return StringTable.adwg(1990521466);
        // The label is not stored here; it is passed, together with the new node, to the callback
        // supplied by the reader.
        r.GetWarningCallback()(label, node);
        b = node;
        return a.Finish(read, length);
    }

    private static string ReadWaitForFrame2(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 3) != 3) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        FrameWaitOperator node = new();
        node.FrameOffset = buf[2];
        b = node;
        return a.Finish(1, length);
    }

    /// <summary>
    /// Reads a name, a 16-bit count, a byte, a 16-bit field, count register-and-name pairs and a
    /// 16-bit code size. The body follows this record and is read as ordinary actions; its action
    /// count is filled in later through SetOffsetValue.
    /// </summary>
    private static string ReadDefineFunction2(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        FunctionContext context = new();
        var r = a.reader;
        var source = r.GetSource();
        byte[] buf = r.GetBuffer();
        if (source.ReadBytes(buf, 0, 2) != 2) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        int read = 0;
        context.function = new chd();
        if (!r.TryReadPrefixedString(ref context.function.abzs, ref read)) return StringTable.adwg(1990521466);
        if (source.ReadBytes(buf, 0, 5) != 5) return StringTable.adwg(1990521466);
        ushort count = BinaryStreamReader.ReadUInt16(buf, 0);
        context.function.abzt = buf[2];
        context.function.abzu.hun(BinaryStreamReader.ReadUInt16(buf, 3));
        byte[] registers = new byte[count];
        string[] names = new string[count];
        for (int k = 0; k < count; k++)
        {
            if (!r.TryReadByte(ref registers[k])) return StringTable.adwg(1990521466);
            if (!r.TryReadPrefixedString(ref names[k], ref read)) return StringTable.adwg(1990521466);
        }
        context.function.abzv = registers;
        context.function.abzw = names;
        if (source.ReadBytes(buf, 0, 2) != 2) return StringTable.adwg(1990521466);
        ushort codeSize = BinaryStreamReader.ReadUInt16(buf, 0);
        // Adds the bytes not yet counted: 5 fixed bytes, 2 for the code size and one register byte
        // per entry. With count 2 that adds 9.
        read += 7 + count;
        // A zero size stores 0 at once; otherwise the byte codeSize past this record becomes a
        // pending target.
        if (codeSize <= 0) context.function.abzx = 0;
        else if (!a.ResolveForward(a.offset + 3u + length + codeSize, a.GetActionIndex(), context.SetOffsetValue)) return StringTable.adwg(1990521517);
        b = context.function;
        return a.Finish(read, length);
    }

    private static string ReadTry(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 9) != 9) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        TryBlock block = new();
        block.Payload.ahoy(buf[2]);
        // tryStart is the byte just past this record, and tryBase is the index of the action after
        // it; the three block lengths are measured from these.
        TryContext context = new(a, block)
        {
            tryStart = a.offset + 3u + length,
            tryBase = a.GetActionIndex(),
            tryLength = BinaryStreamReader.ReadUInt16(buf, 3),
            catchLength = BinaryStreamReader.ReadUInt16(buf, 5),
            finallyLength = BinaryStreamReader.ReadUInt16(buf, 7)
        };
        // Resolution runs before the rest of the record is read, because it needs only offsets.
        if (!context.Resolve()) return StringTable.adwg(1990521517);
        int read;
        if (block.Payload.ahpd())
        {
            // read counts the seven fixed bytes after the length plus the flag byte; the other
            // branch starts at seven and adds the string's size.
            read = 8;
            if (!r.TryReadByte(ref block.Flags)) return StringTable.adwg(1990521466);
        }
        else
        {
            read = 7;
            if (!r.TryReadPrefixedString(ref block.Label, ref read)) return StringTable.adwg(1990521466);
        }
        b = block;
        return a.Finish(read, length);
    }

    private static string ReadWith(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        WithContext context = new();
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 4) != 4) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        context.with = new ami();
        ushort size = BinaryStreamReader.ReadUInt16(buf, 2);
        if (size <= 0) context.with.pcf = 0;
        else if (!a.ResolveForward(a.offset + 3u + length + size, a.GetActionIndex(), context.SetWithOffset)) return StringTable.adwg(1990521517);
        b = context.with;
        return a.Finish(2, length);
    }

    private static string ReadPush(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        var source = r.GetSource();
        byte[] buf = r.GetBuffer();
        if (source.ReadBytes(buf, 0, 3) != 3) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        int read = 1;
        ValueKind kind = (ValueKind)buf[2];
        ExpressionBase value = null;
        string err = a.ReadValue(ref value, kind, ref read, length);
        if (err != null) return err;
        // A record holding a single value becomes a node of its own type rather than a list.
        if (read >= length)
        {
            if (value is ExpressionBase.ain raw)
            {
                ActionNode.JumpIfTrueAction single = new();
                single.Label = raw;
                b = single;
            }
            else
            {
                ActionNode.EvaluateExpressionAction single = new();
                single.Expression = value;
                b = single;
            }
            return a.Finish(read, length);
        }

        System.Collections.Generic.List<ExpressionBase> values = new();
        values.Add(value);
        do
        {
            // Each further value is preceded by its own kind byte, which is counted in read.
            if (source.ReadBytes(buf, 0, 1) != 1) return StringTable.adwg(1990521466);
            read++;
            kind = (ValueKind)buf[0];
            err = a.ReadValue(ref value, kind, ref read, length);
            if (err != null) return err;
            values.Add(value);
            // An unknown-kind value has already taken the remaining bytes, so the list ends here
            // with a different node type.
            if (value is ExpressionBase.ain)
            {
                values.TrimExcess();
                ActionNode.JumpIfFalseAction partial = new();
                partial.Conditions = values;
                b = partial;
                return a.Finish(read, length);
            }
        } while (read < length);
        values.TrimExcess();
        ActionNode.ActionSequence sequence = new();
        sequence.Statements = values;
        b = sequence;
        return a.Finish(read, length);
    }

    private static string ReadJump(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        return a.ReadBranch(ref b, e, new SettingsFormatter());
    }

    private static string ReadIf(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        return a.ReadBranch(ref b, e, new ConditionalElement());
    }

    /// <summary>
    /// Shared by Jump and If, with e as the node to fill. The signed 16-bit distance, measured from
    /// the end of this record, becomes an action delta: backward targets are found now and forward
    /// ones are queued.
    /// </summary>
    private string ReadBranch(ref OperatorBase a, OperatorKind b, cbu e)
    {
        BranchContext context = new();
        context.branch = e;
        var source = reader.GetSource();
        byte[] buf = reader.GetBuffer();
        if (source.ReadBytes(buf, 0, 4) != 4) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        short jump = BinaryStreamReader.ReadInt16(buf, 2);
        if (jump <= 0)
        {
            if (jump == 0) context.branch.aadd = 0;
            else
            {
                // end is the byte after this record, so a jump of -(3 + length) lands on this
                // record itself.
                uint end = offset + 3u + length;
                uint back = (uint)(-jump);
                // A backward distance shorter than this record would land inside it and is
                // rejected.
                if (back < (uint)(3 + length)) return StringTable.adwg(1990521517);
                // Distances reaching before byte 0 are clamped so that the target becomes byte
                // offset 0.
                if (back > end) back = end;
                if (!ResolveBackward(end - back, GetActionIndex(), ref context.branch.aadd)) return StringTable.adwg(1990521517);
            }
        }
        else if (!ResolveForward(offset + 3u + length + (ushort)jump, GetActionIndex(), context.SetBranchOffset)) return StringTable.adwg(1990521517);
        a = context.branch;
        return Finish(2, length);
    }

    private static string ReadGetUrl2(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 3) != 3) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        GetUrlOperation node = new();
        node.akun.zbs(buf[2]);
        b = node;
        return a.Finish(1, length);
    }

    private static string ReadDefineFunction(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        ClosureContext context = new();
        var r = a.reader;
        ushort length = 0;
        if (!r.TryReadUShort(ref length)) return StringTable.adwg(1990521466);
        int read = 0;
        context.closure = new dch();
        if (!r.TryReadPrefixedString(ref context.closure.ahph, ref read)) return StringTable.adwg(1990521466);
        ushort count = 0;
        if (!r.TryReadUShort(ref count)) return StringTable.adwg(1990521466);
        string[] names = new string[count];
        for (int k = 0; k < count; k++)
        {
            if (!r.TryReadPrefixedString(ref names[k], ref read)) return StringTable.adwg(1990521466);
        }
        context.closure.ahpi = names;
        ushort codeSize = 0;
        if (!r.TryReadUShort(ref codeSize)) return StringTable.adwg(1990521466);
        // Adds the two 16-bit fields, count and code size, because TryReadUShort does not add to
        // read.
        read += 4;
        if (codeSize <= 0) context.closure.ahpj = 0;
        else if (!a.ResolveForward(a.offset + 3u + length + codeSize, a.GetActionIndex(), context.SetEndOffset)) return StringTable.adwg(1990521517);
        b = context.closure;
        return a.Finish(read, length);
    }

    private static string ReadCall(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        ushort length = 0;
        if (!a.reader.TryReadUShort(ref length)) return StringTable.adwg(1990521466);
        // A single node per reader serves every Call record; Finish(0, length) skips the whole
        // payload.
        if (a.callAction == null) a.callAction = new che();
        b = a.callAction;
        return a.Finish(0, length);
    }

    private static string ReadGoToFrame2(ActionReader a, ref OperatorBase b, OperatorKind e)
    {
        var r = a.reader;
        byte[] buf = r.GetBuffer();
        if (r.GetSource().ReadBytes(buf, 0, 3) != 3) return StringTable.adwg(1990521466);
        ushort length = BinaryStreamReader.ReadUInt16(buf, 0);
        int read = 1;
        aip node = new();
        node.nrf.adqh(buf[2]);
        // The extra 16-bit value is read only when adqk reports it for the flag byte, and it adds
        // 2 to read.
        if (node.nrf.adqk())
        {
            if (!r.TryReadUShort(ref node.nrg)) return StringTable.adwg(1990521466);
            read += 2;
        }
        b = node;
        return a.Finish(read, length);
    }

    /// <summary>
    /// Keeps the node reachable so the queued callback can store the body's action count once
    /// reading reaches the end of the body.
    /// </summary>
    private sealed class FunctionContext
    {
        public chd function;

        internal bool SetOffsetValue(ushort a)
        {
            function.abzx = a;
            return true;
        }
    }

    /// <summary>
    /// Plays the same role for ReadDefineFunction's node, storing the count in ahpj.
    /// </summary>
    private sealed class ClosureContext
    {
        public dch closure;

        internal bool SetEndOffset(ushort a)
        {
            closure.ahpj = a;
            return true;
        }
    }

    /// <summary>
    /// Plays the same role for ReadWith's node, storing the count in pcf.
    /// </summary>
    private sealed class WithContext
    {
        public ami with;

        internal bool SetWithOffset(ushort a)
        {
            with.pcf = a;
            return true;
        }
    }

    private sealed class BranchContext
    {
        public cbu branch;

        internal bool SetBranchOffset(ushort a)
        {
            // A forward delta above 32767 cannot fit the signed field, so the callback fails and
            // ReadActions reports an error.
            if (a > short.MaxValue) return false;

            branch.aadd = (short)a;
            return true;
        }
    }

    /// <summary>
    /// Resolves the three block ends in turn: each callback stores its delta, then queues the next
    /// end relative to the index where that block starts. With a try body of 4 actions and a catch
    /// of 2, Major is 4 and Minor is 2.
    /// </summary>
    private sealed class TryContext
    {
        private ActionReader owner;
        private TryBlock block;
        public uint tryStart;
        public uint tryBase;
        public ushort tryLength;
        public ushort catchLength;
        public ushort finallyLength;
        public TryContext(ActionReader a, TryBlock b)
        {
            owner = a;
            block = b;
        }

        public bool Resolve()
        {
            // A block of length 0 stores 0 and moves straight on, so a record with all three
            // lengths at 0 resolves entirely inside Resolve.
            if (tryLength <= 0) return ResolveTry(0);
            return owner.ResolveForward(tryStart + tryLength, tryBase, ResolveTry);
        }

        private bool ResolveTry(ushort a)
        {
            block.Major = a;
            if (catchLength <= 0) return ResolveCatch(0);
            return owner.ResolveForward(tryStart + tryLength + catchLength, tryBase + a, ResolveCatch);
        }

        private bool ResolveCatch(ushort a)
        {
            block.Minor = a;
            if (finallyLength <= 0) return ResolveFinally(0);
            return owner.ResolveForward(tryStart + tryLength + catchLength + finallyLength, tryBase + block.Major + a, ResolveFinally);
        }

        private bool ResolveFinally(ushort a)
        {
            block.Patch = a;
            return true;
        }
    }

    /// <summary>
    /// Receives an action delta; returning false makes the read fail.
    /// </summary>
    private delegate bool ResolveOffset(ushort a);

    /// <summary>
    /// Auto layout lets the runtime arrange the two fields.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct PendingJump
    {
        /// <summary>
        /// Holds the action index from GetActionIndex at queue time, not a byte offset; the delta
        /// given to Callback is measured from it.
        /// </summary>
        public uint Offset;
        public ResolveOffset Callback;

        public PendingJump(uint a, ResolveOffset b)
        {
            Offset = a;
            Callback = b;
        }
    }
}
