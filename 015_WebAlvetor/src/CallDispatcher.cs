/*
 * Routes calls that arrive as native argument and result buffers to methods of a TokenReaderBase.
 * Invoke first looks the reader up through its owner, while InvokeDirect is handed one; both check
 * the buffers with cjg.acms before passing them to Dispatch. Dispatch reads a selector from the
 * arguments, checks the layout that selector needs, copies values out of native memory, casts them
 * and then either calls one reader method or writes values into the result buffer. Every path
 * returns 0 on success or a negative status code.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Dispatches native calls to a token reader
/// </summary>
internal static class CallDispatcher
{
    /// <summary>
    /// Returns the status from Dispatch, or a negative code before any reader method runs if the
    /// buffers fail the check or no reader is found.
    /// </summary>
    public static int Invoke(dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd owner, nint args, cyj[] argTypes, nint results, cyj[] resultTypes)
    {
        if (!cjg.acms(args, argTypes))
        {
            return -2147024809; // illegal argument
        }

        // The lookup uses selector (ckq)6 and the pointer-sized value read at the start of args.
        // Because of the 'as' cast, a null result and an object of any other type both lead to the
        // same error below.
        TokenReaderBase reader = owner.amce((ckq)6, NativeMemory.yna(args)) as TokenReaderBase;

        if (reader == null)
        {
            return -2147467259; // not a token reader
        }

        return Dispatch(reader, args, argTypes, results, resultTypes);
    }

    /// <summary>
    /// Runs the same checks and dispatch as Invoke, for a caller that already holds the reader, so
    /// no lookup through an owner is made.
    /// </summary>
    public static int InvokeDirect(TokenReaderBase reader, nint args, cyj[] argTypes, nint results, cyj[] resultTypes)
    {
        if (!cjg.acms(args, argTypes))
        {
            return -2147024809; // illegal argument
        }

        return Dispatch(reader, args, argTypes, results, resultTypes);
    }

    /// <summary>
    /// Each case checks its own argument and result layout before it touches the reader, so a
    /// rejected call leaves the reader unchanged.
    /// </summary>
    private static int Dispatch(TokenReaderBase reader, nint args, cyj[] argTypes, nint results, cyj[] resultTypes)
    {
        System.IntPtr reg, reg2;
        // Scalar slots in the acnb block are each the size of a long, eight bytes, so a case that
        // reads three slots reads offsets 0, 8 and 16.
        int mediumReg = Marshal.SizeOf(typeof(long));
        // Built from the pointer width and int width of the running process, which are 8 and 4 in
        // a 64-bit process.
        cjg.cjh layout = new cjg.cjh(Marshal.SizeOf(typeof(System.IntPtr)), Marshal.SizeOf(typeof(int)));

        // The selector picks the case; any value without a case falls to the default and is
        // rejected.
        int nIndex = layout.acmx(args);

        switch (nIndex)
        {
            case 63:
                {
                    // Writes the reader's length into the result buffer. It needs exactly two
                    // argument types and a result that passes acmw for type (cyj)9.
                    if (!layout.acmw(results, resultTypes, (cyj)9) || argTypes.Length != 2)
                    {
                        return -2147024809; // illegal argument
                    }

                    NativeMemory.yne(results, reader.GetLength());
                }
                break;

            case 64:
                {
                    // Checks the result buffer by hand: it must exist and hold exactly three
                    // entries, all of type (cyj)7, and there must be exactly two argument types.
                    if (results == System.IntPtr.Zero || resultTypes == null || resultTypes.Length != 3 ||
                        resultTypes[0] != (cyj)7 || resultTypes[1] != (cyj)7 ||
                        resultTypes[2] != (cyj)7 || argTypes.Length != 2)
                    {
                        return -2147024809; // illegal argument
                    }

                    int first;
                    int second;
                    TokenReaderBase.wz kind;

                    // When no token can be read, nothing is written to results, so the caller gets
                    // only the failure code.
                    if (!reader.TryReadToken(out first, out second, out kind))
                    {
                        return -2147418113; // unexpected catastrophic failure
                    }

                    // Writes first, second and kind in that order, at offsets 0, acmu and 2 *
                    // acmu, with the kind enum stored as its int value.
                    NativeMemory.ynd(results, first);
                    NativeMemory.ynd(results, layout.acmu, second);
                    NativeMemory.ynd(results, 2 * layout.acmu, (int)kind);
                }
                break;

            case 0:
                {
                    // In every case, the counts passed to acna match how many values are later
                    // read from the acnb, acnc, acnd and acne blocks, in that order, and the fifth
                    // count is always 0. Here that means four scalar slots from acnb.
                    if (!layout.acmv(argTypes, resultTypes) || !layout.acna(args, 4, 0, 0, 0, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    if (reg == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Slot 0 is passed as an unsigned 64-bit value, slots 1 and 2 are cut to int,
                    // and slot 3 becomes true for any nonzero value. A long cast to int keeps only
                    // its low 32 bits, so a slot holding 0x100000005 arrives as 5.
                    reader.__n70ebef756d217c4cf26ff921((ulong)NativeMemory.ymy(reg),
                                                      (int)NativeMemory.ymy(reg, mediumReg),
                                                      (int)NativeMemory.ymy(reg, 2 * mediumReg),
                                                      NativeMemory.ymy(reg, 3 * mediumReg) != 0);
                }
                break;

            case 1:
                {
                    // acng checks the arguments and returns both blocks in one step, where the
                    // other cases call acnb and acne separately.
                    if (!layout.acng(argTypes, resultTypes, args, out reg, out reg2))
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.OnBegin(NativeMemory.yna(reg2), (ulong)NativeMemory.ymy(reg));
                }
                break;

            case 2:
                {
                    if (!layout.acng(argTypes, resultTypes, args, out reg, out reg2))
                    {
                        return -2147024809; // illegal argument
                    }

                    // Uses the same layout as case 1 and differs only in the reader method it
                    // calls.
                    reader.__n9e85edde17309f5fce891516(NativeMemory.yna(reg2), (ulong)NativeMemory.ymy(reg));
                }
                break;

            case 3:
                {
                    // Needs only one pointer, taken from the acne block; the acnb block is not
                    // read.
                    if (!layout.acmv(argTypes, resultTypes) || !layout.acna(args, 0, 0, 0, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg2 = layout.acne(args);
                    if (reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.OnReset(NativeMemory.yna(reg2));
                }
                break;

            case 4:
                {
                    // Cases that build an object for the reader also pass results and require
                    // result type (cyj)9, because acmy and acmz receive the result buffer along
                    // with 1L.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) || !layout.acna(args, 2, 0, 0, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Unlike the 'as' lookup in Invoke, this direct cast throws
                    // InvalidCastException if acmy returns another type.
                    reader.OnObject((ulong)NativeMemory.ymy(reg),
                                    (AtomDictionary)layout.acmy(reg2, results, 1L),
                                    NativeMemory.ymy(reg, mediumReg) != 0);
                }
                break;

            case 5:
                {
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) || !layout.acna(args, 2, 0, 0, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Has the same shape as case 4, but the object comes from acmz, which also
                    // receives the reader's source from GetSource.
                    reader.OnStream((ulong)NativeMemory.ymy(reg),
                                    (ContentStream)layout.acmz(reg2, reader.GetSource(), results, 1L),
                                    NativeMemory.ymy(reg, mediumReg) != 0);
                }
                break;

            case 6:
                {
                    // Reads two pointers from the acne block, one at offset 0 and one at offset
                    // layout.acmt.
                    if (!layout.acmv(argTypes, resultTypes) || !layout.acna(args, 0, 0, 0, 2, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg2 = layout.acne(args);
                    if (reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.__n2810ed61ea59998395bffa92(NativeMemory.yna(reg2),
                                                      NativeMemory.yna(reg2, layout.acmt));
                }
                break;

            case 7:
                {
                    // Cases 7 and 8 share one layout: three scalar slots and one pointer.
                    if (!layout.acmv(argTypes, resultTypes) || !layout.acna(args, 3, 0, 0, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Passes the pointer first, then slot 0 as unsigned 64-bit, then slots 1 and 2
                    // cut to int.
                    reader.OnSpan(NativeMemory.yna(reg2),
                                  (ulong)NativeMemory.ymy(reg),
                                  (int)NativeMemory.ymy(reg, mediumReg),
                                  (int)NativeMemory.ymy(reg, mediumReg * 2));
                }
                break;

            case 8:
                {
                    if (!layout.acmv(argTypes, resultTypes) || !layout.acna(args, 3, 0, 0, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Here slots 0 and 1 are cut to int and slot 2 is passed as unsigned 64-bit,
                    // the reverse of case 7, which widens slot 0.
                    reader.__n14df7977ee4fa2108a4ddea3((int)NativeMemory.ymy(reg),
                                                      (int)NativeMemory.ymy(reg, mediumReg),
                                                      NativeMemory.yna(reg2),
                                                      (ulong)NativeMemory.ymy(reg, mediumReg * 2));
                }
                break;

            case 9:
                {
                    // Combines the object building of case 4 with the two-pointer block of case 6.
                    // acmy receives the start of the acne block, and the pointer at offset acmt is
                    // passed on as it is.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) || !layout.acna(args, 3, 0, 0, 2, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.OnNestedObject((int)NativeMemory.ymy(reg),
                                          (int)NativeMemory.ymy(reg, mediumReg),
                                          (AtomDictionary)layout.acmy(reg2, results, 1L),
                                          NativeMemory.yna(reg2, layout.acmt),
                                          (ulong)NativeMemory.ymy(reg, mediumReg * 2));
                }
                break;

            case 10:
                {
                    // The widest scalar case: six slots from the acnb block and no pointers.
                    if (!layout.acmv(argTypes, resultTypes) || !layout.acna(args, 6, 0, 0, 0, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    if (reg == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Slots 0 and 3 are cast through int to the reader's wy and wz enums, so only
                    // their low 32 bits count. Slot 5 is passed without a cast.
                    reader.OnToken((TokenReaderBase.wy)(int)NativeMemory.ymy(reg),
                                   (int)NativeMemory.ymy(reg, mediumReg),
                                   (int)NativeMemory.ymy(reg, mediumReg * 2),
                                   (TokenReaderBase.wz)(int)NativeMemory.ymy(reg, mediumReg * 3),
                                   (ulong)NativeMemory.ymy(reg, mediumReg * 4),
                                   NativeMemory.ymy(reg, mediumReg * 5));
                }
                break;

            case 11:
                {
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) || !layout.acna(args, 2, 0, 0, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // OnData gets the built object first, then slots 0 and 1 as unsigned 64-bit
                    // values.
                    reader.OnData(layout.acmz(reg2, reader.GetSource(), results, 1L),
                                  (ulong)NativeMemory.ymy(reg),
                                  (ulong)NativeMemory.ymy(reg, mediumReg));
                }
                break;

            case 12:
                {
                    // Cases 12 to 16 share a pattern: slot 0 of acnb becomes a KnownNames value,
                    // each pointer in the acnd block goes through ymm, and the remaining arguments
                    // differ by case.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) ||
                        !layout.acna(args, 1, 0, 1, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    System.IntPtr reg3 = layout.acnd(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero || reg3 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.OnNamedText(layout.acmz(reg2, reader.GetSource(), results, 1L),
                                       (KnownNames)(int)NativeMemory.ymy(reg),
                                       NativeMemory.ymm(NativeMemory.yna(reg3)));
                }
                break;

            case 13:
                {
                    // Reads two pointers from the acnd block, at offset 0 and at acmt, and passes
                    // each one through ymm.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) ||
                        !layout.acna(args, 1, 0, 2, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    System.IntPtr reg3 = layout.acnd(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero || reg3 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.OnNamedText(layout.acmz(reg2, reader.GetSource(), results, 1L),
                                       (KnownNames)(int)NativeMemory.ymy(reg),
                                       NativeMemory.ymm(NativeMemory.yna(reg3)),
                                       NativeMemory.ymm(NativeMemory.yna(reg3, layout.acmt)));
                }
                break;

            case 14:
                {
                    // Adds a second acnb slot, cut to int, as the last argument.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) ||
                        !layout.acna(args, 2, 0, 1, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    System.IntPtr reg3 = layout.acnd(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero || reg3 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.OnNamedText(layout.acmz(reg2, reader.GetSource(), results, 1L),
                                       (KnownNames)(int)NativeMemory.ymy(reg),
                                       NativeMemory.ymm(NativeMemory.yna(reg3)),
                                       (int)NativeMemory.ymy(reg, mediumReg));
                }
                break;

            case 15:
                {
                    // The only case that uses the acnc block; its single slot is reinterpreted as
                    // a double.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) ||
                        !layout.acna(args, 1, 1, 1, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    System.IntPtr reg3 = layout.acnd(args);
                    var reg4 = layout.acnc(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero || reg3 == System.IntPtr.Zero || reg4 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    // Int64BitsToDouble keeps the bit pattern instead of converting the number, so
                    // a slot holding 0x3FF0000000000000 arrives as 1.0.
                    reader.OnNamedText(layout.acmz(reg2, reader.GetSource(), results, 1L),
                                       (KnownNames)(int)NativeMemory.ymy(reg),
                                       NativeMemory.ymm(NativeMemory.yna(reg3)),
                                       System.BitConverter.Int64BitsToDouble(NativeMemory.ymy(reg4)));
                }
                break;

            case 16:
                {
                    // Takes two more int slots and calls a different reader method from cases 12
                    // to 15.
                    if (!layout.acmv(argTypes, results, resultTypes, (cyj)9) ||
                        !layout.acna(args, 3, 0, 1, 1, 0))
                    {
                        return -2147024809; // illegal argument
                    }

                    reg = layout.acnb(args);
                    reg2 = layout.acne(args);
                    System.IntPtr reg3 = layout.acnd(args);
                    if (reg == System.IntPtr.Zero || reg2 == System.IntPtr.Zero || reg3 == System.IntPtr.Zero)
                    {
                        return -2147024809; // illegal argument
                    }

                    reader.__ne2ddeeb7ca7bd91e465154f6(layout.acmz(reg2, reader.GetSource(), results, 1L),
                                                      (KnownNames)(int)NativeMemory.ymy(reg),
                                                      NativeMemory.ymm(NativeMemory.yna(reg3)),
                                                      (int)NativeMemory.ymy(reg, mediumReg),
                                                      (int)NativeMemory.ymy(reg, mediumReg * 2));
                }
                break;

            // Any selector without a case, such as 17 or 62, is rejected without touching the
            // reader.
            default:
                {
                    return -2147024809; // illegal argument
                }
        }
        // Reached only after a case has called its reader method or written its results.
        return 0;
    }
}
