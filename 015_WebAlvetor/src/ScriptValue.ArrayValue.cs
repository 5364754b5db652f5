internal abstract partial class ScriptValue : ExpressionBase {
    internal partial class ArrayValue : ScriptValue.JsObject {
        internal sealed partial class ArrayMembers : ScriptValue.ArrayValue {
            /// <summary>
            /// Removes the element at position 0 and returns it, moving every later element down
            /// one slot while keeping holes as holes. A non-null result from any step below is an
            /// error, and the method stops and returns it through context.ury. For example, with
            /// elements a, b, c the count drops to 2, position 1 (b) is written to 0, position 2
            /// (c) is written to 1, key 2 is deleted, and a is returned.
            /// </summary>
            private ScriptValue FindLastMatch(EvalContext context,ref ScriptValue.CallArguments args) {
                ScriptValue error;
                ScriptValue.JsObject target=args.GetObject();
                if(target==null) {
                    // With no receiver object there is nothing to read, so the method returns the
                    // upj result at once.
                    return context.upj(true,StringTable.adwg(1990522375),StringTable.adwg(1990520904));
                }
                uint length=0;
                // Reads the count property and converts it to a uint; the ?? chain skips the
                // conversion when the read has already failed.
                if((error=target.ram(context,target,StringTable.adwg(1990520979),out var item,out _)??item.qne(context,out length))!=null) {
                    return context.ury(error);
                }
                // The count is unsigned, so this branch runs only for zero; it writes the zero
                // constant back to the count property and returns urx instead of an element.
                if(length<=0) {
                    if((error=target.ran(context,StringTable.adwg(1990520979),(ScriptValue)ScriptValue.FixedValueObject.Zero))!=null) {
                        return context.ury(error);
                    }
                    return context.urx();
                }
                System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
                // From here on, length is the new count, which is also the number of slots the
                // loop shifts down.
                length--;
                // This string-table key is the one the loop treats as the key of position 0, so
                // first is the value at that position before anything moves.
                string previousKey=StringTable.adwg(1990523847);
                if((error=target.__n6bca0b18913cbd0066b38a60(context,target,StringTable.adwg(1990523847),out var previousExists,out var first))!=null) {
                    return context.ury(error);
                }
                // Each pass copies position index+1 into position index; previousKey always names
                // the slot being written, and previousExists records whether that slot currently
                // holds a value.
                for(uint index=0;index<length;index++) {
                    uint nextIndex=index+1u;
                    string key=nextIndex.ToString(format);
                    if((error=target.__n6bca0b18913cbd0066b38a60(context,target,key,out var exists,out item))!=null) {
                        return context.ury(error);
                    }
                    // A missing source means a hole, so the destination is deleted rather than
                    // written, but only if it held something; this keeps holes in the same order
                    // after the shift.
                    if(!exists) {
                        if(previousExists) {
                            target.__n6029f74b2bef518f5fc5f6ec(previousKey);
                        }
                        previousExists=false;
                    } else {
                        if((error=target.ran(context,index,previousKey,item))!=null) {
                            return context.ury(error);
                        }
                        previousExists=true;
                    }
                    previousKey=key;
                }
                // The old last slot has been copied down, so it is deleted here unless it was
                // already a hole.
                if(previousExists) {
                    target.__n6029f74b2bef518f5fc5f6ec(previousKey);
                }
                if((error=target.ran(context,StringTable.adwg(1990520979),length))!=null) {
                    return context.ury(error);
                }
                return context.urs(first);
            }
            /// <summary>
            /// Clamps a numeric argument to the range 0 to limit, truncating toward zero. With
            /// limit 5: 2.7 gives 2, 9 gives 5, and -1 or NaN gives 0.
            /// </summary>
            private static uint ClampTruncate(uint limit,double value) {
                if(value<=0||double.IsNaN(value)) {
                    return 0;
                }
                if(value<limit) {
                    return (uint)System.Math.Truncate(value);
                }
                return limit;
            }
            /// <summary>
            /// Turns a possibly negative offset into a position in the range 0 to limit, where
            /// negative values count back from limit. With limit 5: -2 gives 3, -7 gives 0, 2.9
            /// gives 2, 8 gives 5, and NaN gives 0; -0.5 truncates to -0, which is not below zero,
            /// so it gives 0.
            /// </summary>
            private static uint OffsetWithinRange(uint limit,double value) {
                if(double.IsNaN(value)) {
                    return 0;
                }
                value=System.Math.Truncate(value);
                if(value<0) {
                    if(-value<limit) {
                        return limit-(uint)(-value);
                    }
                    return 0;
                }
                if(value<limit) {
                    return (uint)value;
                }
                return limit;
            }
            /// <summary>
            /// Copies positions start up to end into a new array and leaves the receiver unchanged.
            /// Both bounds go through OffsetWithinRange, so with count 5 and arguments -3 and -1
            /// the copy covers positions 2 and 3 and has 2 elements.
            /// </summary>
            private ScriptValue CollectRange(EvalContext context,ref ScriptValue.CallArguments args) {
                if(args.GetObject()==null) {
                    return context.upj(true,StringTable.adwg(1990522375),StringTable.adwg(1990520924));
                }
                ScriptValue error;
                uint length=0;
                if((error=args.GetObject().ram(context,args.GetObject(),StringTable.adwg(1990520979),out var item,out _)??item.qne(context,out length))!=null) {
                    return context.ury(error);
                }
                uint argCount=args.GetArgCount();
                // A call with no arguments returns a new empty array and skips reading any
                // element.
                if(argCount<=0) {
                    return context.urs(new ScriptValue.ArrayValue(context.upw()));
                }
                double number=0d;
                if((error=args.Invoke(context,0u,out item)??item.__nd28d25205af5359f9297cdd5(context,out number))!=null) {
                    return context.ury(error);
                }
                uint start=OffsetWithinRange(length,number);
                uint end=length;
                if(argCount>1) {
                    if((error=args.Invoke(context,1u,out var endArg))!=null) {
                        return context.ury(error);
                    }
                    // The end bound stays at the full count when the second argument is absent or
                    // is the ValueConstants.Instance value.
                    if(endArg!=ScriptValue.ValueConstants.Instance) {
                        if((error=endArg.__nd28d25205af5359f9297cdd5(context,out number))!=null) {
                            return context.ury(error);
                        }
                        end=OffsetWithinRange(length,number);
                    }
                }
                ScriptValue.ArrayValue result=new ScriptValue.ArrayValue(context.upw());
                // An empty or reversed range yields the empty result.
                if(start>=end) {
                    return context.urs(result);
                }
                System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
                uint count=0;
                // count advances even when a source slot is missing, so holes keep their place in
                // the copy and Length still covers them.
                for(uint index=start;index<end;index++) {
                    if((error=args.GetObject().__n6bca0b18913cbd0066b38a60(context,args.GetObject(),index.ToString(format),out var exists,out item))!=null) {
                        return context.ury(error);
                    }
                    if(exists) {
                        result.raj(count.ToString(format),item);
                    }
                    count++;
                }
                result.Length=count;
                return context.urs(result);
            }
            /// <summary>
            /// Picks a comparer from the arguments and passes the sort to SortEntries. A
            /// NativeFunction first argument becomes a KeyedComparer, with flags read from an
            /// optional second argument. Any other first argument is itself read as the flags for a
            /// PlainComparer, and no arguments means PlainComparer with flags 0. In the comparers,
            /// bit 1 means ignore case, 2 reverse, 4 throw on a tie, and 16 compare as numbers; bit
            /// 8 is handled by SortEntries.
            /// </summary>
            private ScriptValue BuildSortComparer(EvalContext context,ref ScriptValue.CallArguments args) {
                if(args.GetObject()==null) {
                    return context.upj(true,StringTable.adwg(1990522375),StringTable.adwg(1990520928));
                }
                ScriptValue error;
                uint length=0;
                if((error=args.GetObject().ram(context,args.GetObject(),StringTable.adwg(1990520979),out var lengthValue,out var owner)??lengthValue.qne(context,out length))!=null) {
                    return context.ury(error);
                }
                int flags=0;
                System.Collections.Generic.IComparer<ScriptValue> comparer;
                {
                    uint argCount=args.GetArgCount();
                    if(argCount<=0) {
                        comparer=new ScriptValue.ArrayValue.ArrayMembers.PlainComparer(context,0);
                    } else {
                        if((error=args.Invoke(context,0u,out var firstArg))!=null) {
                            return context.ury(error);
                        }
                        ScriptValue.NativeFunction callback=firstArg as ScriptValue.NativeFunction;
                        if(callback==null) {
                            // The flags conversion also returns whether the value was an integer,
                            // but only flags is used.
                            if((error=firstArg.__ncd4b65d9ac64618138b382f4(context,out var isInteger,out flags))!=null) {
                                return context.ury(error);
                            }
                            comparer=new ScriptValue.ArrayValue.ArrayMembers.PlainComparer(context,flags);
                        } else if(argCount<=1) {
                            comparer=new ScriptValue.ArrayValue.ArrayMembers.KeyedComparer(context,0,callback);
                        } else {
                            bool flagsIsInteger=false;
                            if((error=args.Invoke(context,1u,out var flagsArg)??flagsArg.__ncd4b65d9ac64618138b382f4(context,out flagsIsInteger,out flags))!=null) {
                                return context.ury(error);
                            }
                            comparer=new ScriptValue.ArrayValue.ArrayMembers.KeyedComparer(context,flags,callback);
                        }
                    }
                }
                // The flags go to SortEntries as well, because bit 8 changes what SortEntries
                // produces, not how two values are compared.
                return SortEntries(context,args.GetObject(),length,flags,comparer);
            }
            /// <summary>
            /// Sorts object elements by one or more named properties through a MultiKeyComparer.
            /// The first argument gives the property names and an optional second argument gives
            /// the flags. With no arguments, or a first argument equal to ValueConstants.Instance,
            /// the receiver is returned unsorted.
            /// </summary>
            private ScriptValue SortByKeys(EvalContext context,ref ScriptValue.CallArguments args) {
                if(args.GetObject()==null) {
                    return context.upj(true,StringTable.adwg(1990522375),StringTable.adwg(1990520939));
                }
                ScriptValue error;
                uint length=0;
                if((error=args.GetObject().ram(context,args.GetObject(),StringTable.adwg(1990520979),out var item,out var owner)??item.qne(context,out length))!=null) {
                    return context.ury(error);
                }
                uint argCount=args.GetArgCount();
                if(argCount<=0) {
                    return context.urs(args.GetObject());
                }
                if((error=args.Invoke(context,0u,out var keys))!=null) {
                    return context.ury(error);
                }
                if(keys==ScriptValue.ValueConstants.Instance) {
                    return context.urs(args.GetObject());
                }
                int flags=0;
                if(argCount>1) {
                    if((error=args.Invoke(context,1u,out item)??item.__ncd4b65d9ac64618138b382f4(context,out var isInteger,out flags))!=null) {
                        return context.ury(error);
                    }
                }
                System.Collections.Generic.IComparer<ScriptValue> comparer;
                {
                    ScriptValue.JsObject keyObject=keys as ScriptValue.JsObject;
                    // A non-object key list is wrapped in a new one-element array, stored under
                    // the key that is treated as position 0, so one name and a list of names go
                    // down the same comparer path.
                    if(keyObject==null) {
                        ScriptValue.ArrayValue keyList=new ScriptValue.ArrayValue(context.upw());
                        keyList.raj(StringTable.adwg(1990523847),keys);
                        keyList.Length=1;
                        comparer=new ScriptValue.ArrayValue.ArrayMembers.MultiKeyComparer(context,flags,keyList,1u);
                    } else {
                        uint keyCount=0;
                        // For an object key list, the comparer walks positions 0 up to its count
                        // property, so that count decides how many names take part.
                        if((error=keyObject.ram(context,keyObject,StringTable.adwg(1990520979),out item,out owner)??item.qne(context,out keyCount))!=null) {
                            return context.ury(error);
                        }
                        comparer=new ScriptValue.ArrayValue.ArrayMembers.MultiKeyComparer(context,flags,keyObject,keyCount);
                    }
                }
                return SortEntries(context,args.GetObject(),length,flags,comparer);
            }
            /// <summary>
            /// Sorts the first length positions of target with comparer. With flag bit 8, target is
            /// left unchanged and a new array is returned; otherwise target is sorted in place and
            /// returned. Comparers report failure by throwing auj, which both paths turn back into
            /// a returned error.
            /// </summary>
            private ScriptValue SortEntries(EvalContext context,ScriptValue.JsObject target,uint length,int flags,System.Collections.Generic.IComparer<ScriptValue> comparer) {
                if(length<=0u) {
                    return context.urs(target);
                }
                System.Collections.Generic.List<uint> indices=new System.Collections.Generic.List<uint>();
                System.Collections.Generic.List<ScriptValue> values=new System.Collections.Generic.List<ScriptValue>();
                System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
                // The index-result path stores positions as int, so a count above int.MaxValue
                // returns the upn error instead of overflowing the loop counter.
                if((flags&8)!=0) {
                    if(length>int.MaxValue) {
                        return context.upn(true,StringTable.adwg(1990522375),StringTable.adwg(1990520928));
                    }
                    CountMap<int,ScriptValue> entries=new CountMap<int,ScriptValue>();
                    for(int entryIndex=0;entryIndex<length;entryIndex++) {
                        ScriptValue readError;
                        if((readError=target.__n6bca0b18913cbd0066b38a60(context,target,entryIndex.ToString(format),out var exists,out var entryValue))!=null) {
                            return context.ury(readError);
                        }
                        // Each position goes into the CountMap keyed by its index, with null
                        // standing for a hole so the comparers can sort holes last.
                        entries.txb(entryIndex,exists?entryValue:null);
                    }
                    try {
                        entries.txz(0,entries.Count,comparer);
                    } catch(ScriptValue.auj sortFailure) {
                        if(sortFailure.rpc!=null) {
                            return context.ury(sortFailure.rpc);
                        }
                        return context.urv();
                    }
                    ScriptValue.ArrayValue result=new ScriptValue.ArrayValue(context.upw());
                    // Result slot i holds, wrapped in a FixedValueObject, the int that twz returns
                    // for sorted position i, and Length is set to the full count.
                    for(int resultIndex=0;resultIndex<length;resultIndex++) {
                        int originalIndex=entries.twz(resultIndex);
                        string key=resultIndex.ToString(format);
                        result.raj(key,new ScriptValue.FixedValueObject(originalIndex));
                    }
                    result.Length=length;
                    return context.urs(result);
                }
                // Collects the receiver's own properties whose keys parse as a uint below length.
                // Every such position goes into indices, but its value goes into values only when
                // the stored attribute is not ValueConstants.Instance, so those entries end up
                // after the sorted values.
                foreach(System.Collections.Generic.KeyValuePair<string,AttributeValue> ownEntry in target.__n4473f24d8dc63d1ecda0279e()) {
                    if(uint.TryParse(ownEntry.Key,System.Globalization.NumberStyles.AllowLeadingSign,format,out var ownIndex)&&ownIndex<length) {
                        // The binding pairs the entry's own object with target, so the value is
                        // read with target as the receiver.
                        ScriptValue.ParameterBinding ownBinding=new ScriptValue.ParameterBinding(ownEntry.Value.zps.qzt,target);
                        ScriptValue ownError;
                        if((ownError=ownEntry.Value.zpt.__n0d94d01b4b506fb4656126d9(context,ref ownBinding,out var ownValue))!=null) {
                            return context.ury(ownError);
                        }
                        indices.Add(ownIndex);
                        if(ownEntry.Value.zpt!=ScriptValue.ValueConstants.Instance) {
                            values.Add(ownValue);
                        }
                    }
                }
                int sortedCount=0;
                System.Collections.Generic.Comparer<uint> indexComparer=System.Collections.Generic.Comparer<uint>.Default;
                // Walks the prototype chain so inherited elements also fill positions that target
                // does not have itself.
                for(ScriptValue.JsObject prototype=target.qzt;prototype!=null;prototype=prototype.qzt) {
                    // indices is sorted again only after new positions have been added, so the
                    // binary search below covers every position found on the receiver and on
                    // nearer prototypes.
                    if(indices.Count>sortedCount) {
                        indices.Sort();
                        sortedCount=indices.Count;
                    }
                    foreach(System.Collections.Generic.KeyValuePair<string,AttributeValue> inheritedEntry in prototype.__n4473f24d8dc63d1ecda0279e()) {
                        // An inherited position is skipped when it already appears in the sorted
                        // prefix, so a value on the receiver or on a nearer prototype wins over
                        // one further up.
                        if(uint.TryParse(inheritedEntry.Key,System.Globalization.NumberStyles.AllowLeadingSign,format,out var inheritedIndex)&&inheritedIndex<length&&indices.BinarySearch(0,sortedCount,inheritedIndex,indexComparer)<0) {
                            ScriptValue.ParameterBinding inheritedBinding=new ScriptValue.ParameterBinding(inheritedEntry.Value.zps.qzt,target);
                            ScriptValue inheritedError;
                            if((inheritedError=inheritedEntry.Value.zpt.__n0d94d01b4b506fb4656126d9(context,ref inheritedBinding,out var inheritedValue))!=null) {
                                return context.ury(inheritedError);
                            }
                            indices.Add(inheritedIndex);
                            if(inheritedEntry.Value.zpt!=ScriptValue.ValueConstants.Instance) {
                                values.Add(inheritedValue);
                            }
                        }
                    }
                }
                try {
                    // List.Sort calls the comparer, and any auj it throws escapes here; it is
                    // handled the same way as on the index-result path.
                    values.Sort(comparer);
                } catch(ScriptValue.auj sortFailure) {
                    if(sortFailure.rpc!=null) {
                        return context.ury(sortFailure.rpc);
                    }
                    return context.urv();
                }
                // Sorted values are written to positions 0, 1, 2 and so on, which packs them at
                // the front no matter where they came from.
                for(uint position=0,valueCount=(uint)values.Count;position<valueCount;position++) {
                    ScriptValue writeError;
                    if((writeError=target.ran(context,position,values[(int)position]))!=null) {
                        return context.ury(writeError);
                    }
                }
                int indexCount=indices.Count;
                // The positions after the sorted values, up to the number of positions found,
                // receive ValueConstants.Instance, standing in for the entries that had that
                // attribute.
                for(uint position=(uint)values.Count,end=(uint)indexCount;position<end;position++) {
                    ScriptValue clearError;
                    if((clearError=target.ran(context,position,(ScriptValue)ScriptValue.ValueConstants.Instance))!=null) {
                        return context.ury(clearError);
                    }
                }
                // Any old key at or beyond the number of positions found is now stale. In the
                // sorted prefix these start at the binary-search point for indexCount; a result
                // above ~indexCount means at least one such key exists. For example, with indices
                // 0, 3, 7 and three values written to 0, 1, 2, the search finds 3, and keys 3 and
                // 7 are deleted.
                if(sortedCount>0) {
                    int removeFrom=indices.BinarySearch(0,sortedCount,(uint)indexCount,indexComparer);
                    if(removeFrom>~indexCount) {
                        if(removeFrom<0) {
                            removeFrom=~removeFrom;
                        }
                        for(;removeFrom<sortedCount;removeFrom++) {
                            target.__n6029f74b2bef518f5fc5f6ec(indices[removeFrom].ToString(format));
                        }
                    }
                }
                // Positions added after the last sort are not in the sorted prefix, so they are
                // checked one by one.
                for(int position=sortedCount;position<indexCount;position++) {
                    if(indices[position]>=indexCount) {
                        target.__n6029f74b2bef518f5fc5f6ec(indices[position].ToString(format));
                    }
                }
                return context.urs(target);
            }
            /// <summary>
            /// Removes deleteCount elements from start, puts the arguments after the second in
            /// their place, and returns the removed elements as a new array. For example, with
            /// count 5 and arguments 1, 2, x: positions 3 and 4 move to 2 and 3, key 4 is deleted,
            /// x goes to position 1, and the count becomes 4.
            /// </summary>
            private ScriptValue RotateRange(EvalContext context,ref ScriptValue.CallArguments args) {
                ScriptValue error;
                ScriptValue.JsObject target=args.GetObject();
                if(target==null) {
                    return context.upj(true,StringTable.adwg(1990522375),StringTable.adwg(1990520952));
                }
                uint length=0;
                if((error=target.ram(context,target,StringTable.adwg(1990520979),out var item,out _)??item.qne(context,out length))!=null) {
                    return context.ury(error);
                }
                uint argCount=args.GetArgCount();
                // With no arguments, nothing is removed and an empty array is returned.
                if(argCount<=0) {
                    return context.urs(new ScriptValue.ArrayValue(context.upw()));
                }
                double number=0d;
                if((error=args.Invoke(context,0u,out item)??item.__nd28d25205af5359f9297cdd5(context,out number))!=null) {
                    return context.ury(error);
                }
                uint start=OffsetWithinRange(length,number);
                uint deleteCount;
                // A lone start argument removes everything from start to the end; a second
                // argument is clamped to the number of elements left after start.
                if(argCount<=1) {
                    deleteCount=length-start;
                } else {
                    if((error=args.Invoke(context,1u,out item)??item.__nd28d25205af5359f9297cdd5(context,out number))!=null) {
                        return context.ury(error);
                    }
                    deleteCount=ClampTruncate(length-start,number);
                }
                ScriptValue.ArrayValue removed=new ScriptValue.ArrayValue(context.upw());
                // Nothing to remove and nothing to insert leaves the receiver untouched.
                if(deleteCount<=0&&argCount<=2) {
                    return context.urs(removed);
                }
                uint insertCount=0;
                if(argCount>2) {
                    insertCount=argCount-2;
                    // Stops the new count length - deleteCount + insertCount from passing
                    // uint.MaxValue. deleteCount is at most length, so the right side cannot
                    // itself wrap.
                    if(insertCount>uint.MaxValue-length+deleteCount) {
                        return context.upn(true,StringTable.adwg(1990522375),StringTable.adwg(1990520952));
                    }
                }
                System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
                uint removedCount=0;
                // Removed elements keep their relative positions in the result, and holes stay
                // holes because removedCount advances either way.
                for(uint sourceIndex=start;removedCount<deleteCount;sourceIndex++,removedCount++) {
                    if((error=target.__n6bca0b18913cbd0066b38a60(context,target,sourceIndex.ToString(format),out var exists,out item))!=null) {
                        return context.ury(error);
                    }
                    if(exists) {
                        removed.raj(removedCount.ToString(format),item);
                    }
                }
                removed.Length=removedCount;
                // When fewer elements go in than come out, the tail moves left. The copy runs
                // front to back so each source is read before it is overwritten, and the freed
                // slots at the end are deleted.
                if(insertCount<deleteCount) {
                    uint writeIndex=start+insertCount,readIndex=start+deleteCount;
                    while(readIndex<length) {
                        if((error=target.__n6bca0b18913cbd0066b38a60(context,target,readIndex.ToString(format),out var found,out item))!=null) {
                            return context.ury(error);
                        }
                        if(found) {
                            if((error=target.ran(context,writeIndex,item))!=null) {
                                return context.ury(error);
                            }
                        } else {
                            target.__n6029f74b2bef518f5fc5f6ec(writeIndex.ToString(format));
                        }
                        readIndex++;
                        writeIndex++;
                    }
                    for(;writeIndex<length;writeIndex++) {
                        target.__n6029f74b2bef518f5fc5f6ec(writeIndex.ToString(format));
                    }
                } else if(insertCount>deleteCount) {
                    uint writeEnd=length-deleteCount+insertCount;
                    for(uint readEnd=length;readEnd>start+deleteCount;readEnd--,writeEnd--) {
                        if((error=target.__n6bca0b18913cbd0066b38a60(context,target,(readEnd-1).ToString(format),out var present,out item))!=null) {
                            return context.ury(error);
                        }
                        if(present) {
                            if((error=target.ran(context,writeEnd-1,item))!=null) {
                                return context.ury(error);
                            }
                        } else {
                            target.__n6029f74b2bef518f5fc5f6ec((writeEnd-1).ToString(format));
                        }
                    }
                }
                uint insertIndex=start;
                // Inserted values take argument positions 2 and later, placed from start onward
                // into the gap the shift left open.
                for(uint argIndex=2;argIndex<argCount;argIndex++,insertIndex++) {
                    if((error=args.Invoke(context,argIndex,out item)??target.ran(context,insertIndex,item))!=null) {
                        return context.ury(error);
                    }
                }
                if((error=target.ran(context,StringTable.adwg(1990520979),length-deleteCount+insertCount))!=null) {
                    return context.ury(error);
                }
                return context.urs(removed);
            }
            /// <summary>
            /// Inserts all arguments at position 0, moving existing elements up by the number of
            /// arguments, and returns the new count. For example, with count 2 and arguments a, b:
            /// 1 moves to 3, 0 moves to 2, then a goes to 0, b goes to 1, and 4 is returned.
            /// </summary>
            private ScriptValue ShiftElements(EvalContext context,ref ScriptValue.CallArguments args) {
                ScriptValue error;
                ScriptValue.JsObject target=args.GetObject();
                if(target==null) {
                    return context.upj(true,StringTable.adwg(1990522375),StringTable.adwg(1990520973));
                }
                uint length=0;
                if((error=target.ram(context,target,StringTable.adwg(1990520979),out var item,out _)??item.qne(context,out length))!=null) {
                    return context.ury(error);
                }
                uint argCount=args.GetArgCount();
                if(argCount<=0) {
                    // With no arguments, the receiver is left as it is and its current count is
                    // returned.
                    return context.urs(length);
                }
                // Stops length + argCount from passing uint.MaxValue.
                if(argCount>uint.MaxValue-length) {
                    return context.upn(true,StringTable.adwg(1990522375),StringTable.adwg(1990520973));
                }
                System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
                uint readIndex=length;
                // Walks back to front so each element is read before a lower slot's element lands
                // on it; a hole at the source deletes the destination, so holes move along with
                // the elements.
                for(uint writeIndex=length+argCount;readIndex>0;) {
                    readIndex--;
                    writeIndex--;
                    if((error=target.__n6bca0b18913cbd0066b38a60(context,target,readIndex.ToString(format),out var exists,out item))!=null) {
                        return context.ury(error);
                    }
                    if(exists) {
                        if((error=target.ran(context,writeIndex,item))!=null) {
                            return context.ury(error);
                        }
                    } else {
                        target.__n6029f74b2bef518f5fc5f6ec(writeIndex.ToString(format));
                    }
                }
                uint argIndex=0;
                for(uint insertIndex=0;argIndex<argCount;argIndex++,insertIndex++) {
                    if((error=args.Invoke(context,argIndex,out item)??target.ran(context,insertIndex,item))!=null) {
                        return context.ury(error);
                    }
                }
                if((error=target.ran(context,StringTable.adwg(1990520979),length+argCount))!=null) {
                    return context.ury(error);
                }
                return context.urs(length+argCount);
            }
            /// <summary>
            /// Orders values by calling a script function with the two values and reading the sign
            /// of the number it returns. Holes (null) sort after everything, and
            /// ValueConstants.Instance sorts after values but before holes.
            /// </summary>
            internal sealed class KeyedComparer : System.Collections.Generic.IComparer<ScriptValue> {
                private EvalContext context;
                private int flags;
                private ScriptValue.NativeFunction sortKey;
                /// <summary>
                /// Two-slot argument buffer, wrapped once in pairRef and refilled on every
                /// comparison instead of being allocated each time.
                /// </summary>
                private ScriptValue[] pair;
                private ScriptValue.ArgumentSource pairRef;
                public KeyedComparer(EvalContext context,int flags,ScriptValue.NativeFunction sortKey) {
                    this.context=context;
                    this.flags=flags;
                    this.sortKey=sortKey;
                    pair=new ScriptValue[2];
                    pairRef=new ScriptValue.ArgumentSource(pair,0u);
                }
                public int Compare(ScriptValue left,ScriptValue right) {
                    // The same reference on both sides compares equal without calling the
                    // function; under flag 4 that tie throws.
                    if(left==right) {
                        if((flags&4)!=0) {
                            throw new ScriptValue.auj(StringTable.adwg(1990520992));
                        }
                        return 0;
                    }
                    if(left==null) {
                        return 1;
                    }
                    if(right==null) {
                        return -1;
                    }
                    if(left==ScriptValue.ValueConstants.Instance) {
                        return 1;
                    }
                    if(right==ScriptValue.ValueConstants.Instance) {
                        return -1;
                    }
                    pair[0]=left;
                    pair[1]=right;
                    ScriptValue error;
                    // A failure at any of the three steps (the call, fetching its result through
                    // urq, or converting that result to a number) is wrapped in auj, because
                    // IComparer cannot return an error value.
                    if((error=sortKey.qsu(context,pairRef))!=null) {
                        throw new ScriptValue.auj(StringTable.adwg(1990522691),error);
                    }
                    if((error=context.urq(out ScriptValue returned))!=null) {
                        throw new ScriptValue.auj(StringTable.adwg(1990522750),error);
                    }
                    if((error=returned.__nd28d25205af5359f9297cdd5(context,out double difference))!=null) {
                        throw new ScriptValue.auj(StringTable.adwg(1990521017),error);
                    }
                    // Only the sign of the result is kept, so a return of -3.5 counts as -1; NaN
                    // compares false both ways and counts as 0.
                    int result=difference>0?1:difference<0?-1:0;
                    if(result==0&&(flags&4)!=0) {
                        throw new ScriptValue.auj(StringTable.adwg(1990520992));
                    }
                    // Flag 2 reverses the order after the tie check, so holes and Instance values
                    // stay at the end even in reverse order.
                    if((flags&2)!=0) {
                        result=-result;
                    }
                    return result;
                }
            }
            /// <summary>
            /// Orders values either as numbers (flag 16) or as strings compared ordinally, ignoring
            /// case under flag 1. Holes and ValueConstants.Instance are placed the same way as in
            /// KeyedComparer.
            /// </summary>
            internal sealed class PlainComparer : System.Collections.Generic.IComparer<ScriptValue> {
                private EvalContext context;
                private int flags;
                public PlainComparer(EvalContext context,int flags) {
                    this.context=context;
                    this.flags=flags;
                }
                public int Compare(ScriptValue left,ScriptValue right) {
                    if(left==right) {
                        if((flags&4)!=0) {
                            throw new ScriptValue.auj(StringTable.adwg(1990520992));
                        }
                        return 0;
                    }
                    if(left==null) {
                        return 1;
                    }
                    if(right==null) {
                        return -1;
                    }
                    if(left==ScriptValue.ValueConstants.Instance) {
                        return 1;
                    }
                    if(right==ScriptValue.ValueConstants.Instance) {
                        return -1;
                    }
                    int result;
                    ScriptValue error;
                    if((flags&16)!=0) {
                        if((error=left.__nd28d25205af5359f9297cdd5(context,out double leftNumber))!=null) {
                            throw new ScriptValue.auj(StringTable.adwg(1990521017),error);
                        }
                        if((error=right.__nd28d25205af5359f9297cdd5(context,out double rightNumber))!=null) {
                            throw new ScriptValue.auj(StringTable.adwg(1990521017),error);
                        }
                        // NaN on either side is neither less nor greater, so it ties with anything
                        // here.
                        result=leftNumber<rightNumber?-1:leftNumber>rightNumber?1:0;
                    } else {
                        if((error=left.__n3a3c548661d9cb4e323a01d9(context,out string leftText))!=null) {
                            throw new ScriptValue.auj(StringTable.adwg(1990522630),error);
                        }
                        if((error=right.__n3a3c548661d9cb4e323a01d9(context,out string rightText))!=null) {
                            throw new ScriptValue.auj(StringTable.adwg(1990522630),error);
                        }
                        if((flags&1)!=0) {
                            result=string.Compare(leftText,rightText,System.StringComparison.OrdinalIgnoreCase);
                        } else {
                            result=string.CompareOrdinal(leftText,rightText);
                        }
                    }
                    if(result==0&&(flags&4)!=0) {
                        throw new ScriptValue.auj(StringTable.adwg(1990520992));
                    }
                    if((flags&2)!=0) {
                        result=-result;
                    }
                    return result;
                }
            }
            /// <summary>
            /// Orders objects by a list of property names, read from sortKeys at positions 0 up to
            /// keyCount; the first name whose two values differ decides the order. Values that are
            /// not objects sort after objects.
            /// </summary>
            internal sealed class MultiKeyComparer : System.Collections.Generic.IComparer<ScriptValue> {
                private EvalContext context;
                private int flags;
                private ScriptValue.JsObject sortKeys;
                private uint keyCount;
                public MultiKeyComparer(EvalContext context,int flags,ScriptValue.JsObject sortKeys,uint keyCount) {
                    this.context=context;
                    this.flags=flags;
                    this.sortKeys=sortKeys;
                    this.keyCount=keyCount;
                }
                public int Compare(ScriptValue left,ScriptValue right) {
                    if(left==right) {
                        if((flags&4)!=0) {
                            throw new ScriptValue.auj(StringTable.adwg(1990520992));
                        }
                        return 0;
                    }
                    if(left==null) {
                        return 1;
                    }
                    if(right==null) {
                        return -1;
                    }
                    if(left==ScriptValue.ValueConstants.Instance) {
                        return 1;
                    }
                    if(right==ScriptValue.ValueConstants.Instance) {
                        return -1;
                    }
                    ScriptValue.JsObject leftObject=left as ScriptValue.JsObject;
                    ScriptValue.JsObject rightObject=right as ScriptValue.JsObject;
                    // After the as-casts, two non-objects both become null and compare equal here,
                    // so they keep no defined order among themselves.
                    if(leftObject==rightObject) {
                        if((flags&4)!=0) {
                            throw new ScriptValue.auj(StringTable.adwg(1990520992));
                        }
                        return 0;
                    }
                    if(leftObject==null) {
                        return 1;
                    }
                    if(rightObject==null) {
                        return -1;
                    }
                    System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
                    for(uint keyIndex=0;keyIndex<keyCount;keyIndex++) {
                        ScriptValue error;
                        if((error=sortKeys.ram(context,sortKeys,keyIndex.ToString(format),out var keyValue,out var keyOwner))!=null) {
                            throw new ScriptValue.auj(StringTable.adwg(1990522804),error);
                        }
                        // A name slot holding ValueConstants.Instance is skipped, so it adds
                        // nothing to the order.
                        if(keyValue!=ScriptValue.ValueConstants.Instance) {
                            ScriptValue leftValue;
                            if((error=keyValue.__n3a3c548661d9cb4e323a01d9(context,out var keyName))!=null) {
                                throw new ScriptValue.auj(StringTable.adwg(1990522630),error);
                            }
                            if((error=leftObject.__n6bca0b18913cbd0066b38a60(context,leftObject,keyName,out var exists,out leftValue))!=null) {
                                throw new ScriptValue.auj(StringTable.adwg(1990522804),error);
                            }
                            // A missing property becomes null, so objects that lack a name sort
                            // after objects that have it.
                            if(!exists) {
                                leftValue=null;
                            }
                            ScriptValue rightValue;
                            if((error=rightObject.__n6bca0b18913cbd0066b38a60(context,rightObject,keyName,out exists,out rightValue))!=null) {
                                throw new ScriptValue.auj(StringTable.adwg(1990522804),error);
                            }
                            if(!exists) {
                                rightValue=null;
                            }
                            // Only differing references go on to the value comparison; identical
                            // values fall through to the next name.
                            if(leftValue!=rightValue) {
                                if(leftValue==null) {
                                    return 1;
                                }
                                if(rightValue==null) {
                                    return -1;
                                }
                                if(leftValue==ScriptValue.ValueConstants.Instance) {
                                    return 1;
                                }
                                if(rightValue==ScriptValue.ValueConstants.Instance) {
                                    return -1;
                                }
                                int result;
                                if((flags&16)!=0) {
                                    if((error=leftValue.__nd28d25205af5359f9297cdd5(context,out double leftNumber))!=null) {
                                        throw new ScriptValue.auj(StringTable.adwg(1990521017),error);
                                    }
                                    if((error=rightValue.__nd28d25205af5359f9297cdd5(context,out double rightNumber))!=null) {
                                        throw new ScriptValue.auj(StringTable.adwg(1990521017),error);
                                    }
                                    result=leftNumber<rightNumber?-1:leftNumber>rightNumber?1:0;
                                } else {
                                    if((error=leftValue.__n3a3c548661d9cb4e323a01d9(context,out var leftText))!=null) {
                                        throw new ScriptValue.auj(StringTable.adwg(1990522630),error);
                                    }
                                    if((error=rightValue.__n3a3c548661d9cb4e323a01d9(context,out var rightText))!=null) {
                                        throw new ScriptValue.auj(StringTable.adwg(1990522630),error);
                                    }
                                    if((flags&1)!=0) {
                                        result=string.Compare(leftText,rightText,System.StringComparison.OrdinalIgnoreCase);
                                    } else {
                                        result=string.CompareOrdinal(leftText,rightText);
                                    }
                                }
                                // A tie on this name moves on to the next one; flag 2 reverses
                                // only the deciding comparison.
                                if(result!=0) {
                                    if((flags&2)!=0) {
                                        result=-result;
                                    }
                                    return result;
                                }
                            }
                        }
                    }
                    // Every name tied, which counts as a duplicate under flag 4.
                    if((flags&4)!=0) {
                        throw new ScriptValue.auj(StringTable.adwg(1990520992));
                    }
                    return 0;
                }
            }
        }
    }
    /// <summary>
    /// A constant string expression whose conversions all read the stored text rgx.
    /// </summary>
    internal sealed class StringLiteral : ScriptValue.ConstantExpression {
        /// <summary>
        /// The literal's text, which every override below reads; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public string rgx;
        public StringLiteral() {
        }
        public StringLiteral(string text) {
            rgx=text;
        }
        public static readonly ScriptValue.StringLiteral Empty=new ScriptValue.StringLiteral(string.Empty);
        /// <summary>
        /// Each call returns a new literal built from a string-table entry.
        /// </summary>
        public static ScriptValue.StringLiteral CreateDefault() {
            return new ScriptValue.StringLiteral(StringTable.adwg(1990515277));
        }
        /// <summary>
        /// Builds a quoted, escaped form of rgx. Each run of plain characters is copied as it is,
        /// and each control, quote or backslash character is replaced by its string-table escape.
        /// For example, a, tab, b gives the opening text, a, the tab escape, b and a closing double
        /// quote.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder builder=new System.Text.StringBuilder(StringTable.adwg(1990515295));
            int start=0;
            do {
                // Searching from start skips the text already copied, so each character is looked
                // at once.
                int found=rgx.IndexOfAny(new char[]{(char)7,'\b','\t','\r','\v',(char)12,'\n','\0','"','\\'},start);
                // With no special character left, the rest of the text is copied, the closing
                // quote added, and the loop ends.
                if(found<0) {
                    if(rgx.Length>start) {
                        builder.Append(rgx,start,rgx.Length-start);
                    }
                    builder.Append('"');
                    return builder.ToString();
                }
                if(found>start) {
                    builder.Append(rgx,start,found-start);
                }
                switch(rgx[found]) {
                    case (char)7:builder.Append(StringTable.adwg(1990515303));break;
                    case '\b':builder.Append(StringTable.adwg(1990515304));break;
                    case '\t':builder.Append(StringTable.adwg(1990515313));break;
                    case '\r':builder.Append(StringTable.adwg(1990515322));break;
                    case '\v':builder.Append(StringTable.adwg(1990515331));break;
                    case (char)12:builder.Append(StringTable.adwg(1990515348));break;
                    case '\n':builder.Append(StringTable.adwg(1990515357));break;
                    case '\0':builder.Append(StringTable.adwg(1990515366));break;
                    case '"':builder.Append(StringTable.adwg(1990515375));break;
                    case '\\':builder.Append(StringTable.adwg(1990515376));break;
                    default:break;
                }
                // Moves past the escaped character so the next search starts after it.
                start=found+1;
            } while(true);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override ValueKind GetTypeKind() {
            return ValueKind.String;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override ScriptValue.StringLiteral __ncad6eb3acce780ec4563f37b() {
            return new ScriptValue.StringLiteral(StringTable.adwg(1990515385));
        }
        /// <summary>
        /// True for any non-empty text, false for an empty one.
        /// </summary>
        public override bool HasContent() {
            return rgx.Length>0;
        }
        public override string AsString(ScriptValue.Builder builder) {
            return rgx;
        }
        public override double AsDouble(ScriptValue.Builder builder) {
            // The numeric conversions all parse rgx through EvalContext helpers; the uint and
            // ushort forms cast the int that upd returns.
            return EvalContext.upc(rgx);
        }
        public override uint AsUInt32() {
            return (uint)EvalContext.upd(rgx);
        }
        public override ushort __naabe11c308376f05f6a9a2a9() {
            return (ushort)EvalContext.upd(rgx);
        }
        public override int AsInt32() {
            return EvalContext.upd(rgx);
        }
        public override bool TryGetInt32(out int value) {
            return EvalContext.upe(rgx,out value);
        }
        public override bool TryGetIndex(out int value) {
            return EvalContext.upf(rgx,out value);
        }
        /// <summary>
        /// The Evaluate overloads return null to mean no error, the same convention the array
        /// methods above check, and give the converted value through the out parameter.
        /// </summary>
        public override ScriptValue EvaluateString(EvalContext context,out string text) {
            text=rgx;
            return null;
        }
        public override ScriptValue EvaluateDouble(EvalContext context,out double number) {
            number=EvalContext.upc(rgx);
            return null;
        }
        public override ScriptValue EvaluateInt32(EvalContext context,out int number) {
            number=EvalContext.upd(rgx);
            return null;
        }
        public override ScriptValue EvaluateTryInt32(EvalContext context,out bool success,out int number) {
            success=EvalContext.upe(rgx,out number);
            return null;
        }
        public override ScriptValue EvaluateTryIndex(EvalContext context,out bool success,out int number) {
            success=EvalContext.upf(rgx,out number);
            return null;
        }
        /// <summary>
        /// Wraps the text in a new StringValue2 object so it can be used where an object is needed.
        /// </summary>
        public override ScriptValue ToReference(ScriptValue.Builder builder,out ScriptValue.JsObject reference) {
            reference=new ScriptValue.StringValue2(builder,rgx);
            return null;
        }
    }
    internal sealed partial class FunctionObject : ScriptValue.JsObject {
        /// <summary>
        /// Object stored at construction and exposed as read-only.
        /// </summary>
        public readonly ScriptValue.JsObject Receiver;
        private string[] ParamNames;
        /// <summary>
        /// Stores the receiver and the name array as given; the array is kept by reference, not
        /// copied.
        /// </summary>
        public FunctionObject(ScriptValue.Realm realm,ScriptValue.JsObject receiver,string[] paramNames) : base(realm) {
            Receiver=receiver;
            ParamNames=paramNames;
        }
    }
}
