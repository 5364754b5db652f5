/*
 * Holds per-object validation state that every ValidationContext pointing at the same dictionary
 * shares. That state is the signals raised during validation and per-slot array constraint data,
 * each kept in fixed 16-slot arrays allocated on first use. Lifetime is reference counted: the
 * creator holds the first reference, each sharer calls AddRef, and each finishing context calls
 * SubtractRef. When the count falls to zero the Completed handlers run. Atom and Parent record the
 * validated atom and the atom it was reached from, where one was given.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

#endregion

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal sealed class DefScope
    {
        public delegate void CompleteMethod();

        /// <summary>
        /// Starts at 1 for the creator; reaching zero in SubtractRef runs the Completed handlers
        /// stored in qi.
        /// </summary>
        private int _refCount;
        private CompleteMethod qi;

        public readonly Atom Atom;
        public readonly Atom Parent;

        public DefScope(Atom atom, Atom parent)
        {
            _refCount = 1;
            Atom = atom;
            Parent = parent;
        }

        public event CompleteMethod Completed
        {
            // Synchronized instance accessors lock on this DefScope while combining or removing
            // delegates in qi.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                qi += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                qi -= value;
            }
        }

        public void AddRef()
        {
            _refCount++;
        }

        public void SubtractRef()
        {
            // Pre-decrement: after construction and one AddRef the count is 2, so the second
            // SubtractRef brings it to 0 and runs the handlers.
            if (--_refCount <= 0)
            {
                if (qi != null) { qi(); }
            }
        }

        #region DefScope: Signals

        /// <summary>
        /// Indexed directly by Signal.Index, so indices must fall in 0..15; a null slot means that
        /// signal has not been raised in this scope.
        /// </summary>
        private Signal[] _signalList;

        public Signal GetSignal(int i)
        {
            if (_signalList != null)
            {
                return _signalList[i];
            }
            return null;
        }

        public void Signal(Signal signal)
        {
            if (_signalList == null)
            {
                _signalList = new Signal[16];
            }
            _signalList[signal.Index] = signal;
        }

        #endregion

        #region DefScope: Array Constraints

        /// <summary>
        /// Parallel to _arrayConstraintDataList: the constraint in slot i owns data slot i. Slots
        /// are filled from 0 upward, which the search below relies on when it stops at the first
        /// empty slot.
        /// </summary>
        private Constraint[] _arrayConstraintList;

        [StructLayout(LayoutKind.Auto)]
        private struct ArrayConstraintData
        {
            public double Value;
            public int Index;
            public double[] Values;
        }

        private ArrayConstraintData[] _arrayConstraintDataList;

        /// <summary>
        /// Returns the slot holding this exact constraint instance, or else the bitwise complement
        /// of the first free slot, so callers recover the slot with ~. Example: with slots [c0, c1,
        /// null, ...], c1 gives 1 and an unknown c2 gives ~2 (-3); with no list yet the result is
        /// -1, which is ~0, slot 0.
        /// </summary>
        public int GetArrayConstraintIndex(Constraint constraint)
        {
            if (_arrayConstraintList == null)
                return -1;
            for (int i = 0; i < _arrayConstraintList.Length; i++)
            {
                if ((object)_arrayConstraintList[i] == (object)constraint)
                    return i;
                if (_arrayConstraintList[i] == null)
                    return ~i;
            }
            // All 16 slots are taken, so the complement points one past the end.
            return ~_arrayConstraintList.Length;
        }

        public double GetArrayValue(int i)
        {
            return _arrayConstraintDataList[i].Value;
        }

        public int GetArrayIndex(int i)
        {
            return _arrayConstraintDataList[i].Index;
        }

        public double GetArrayValue(int i, int index)
        {
            return _arrayConstraintDataList[i].Values[index];
        }

        public void SetArray(int i, double value)
        {
            _arrayConstraintDataList[i].Value = value;
        }

        public void SetArray(int i, int index, double value)
        {
            // Index records the last element written, and GetArrayIndex reads it back.
            _arrayConstraintDataList[i].Index = index;
            _arrayConstraintDataList[i].Values[index] = value;
        }

        public void AddArrayConstraint(int i, Constraint constraint, double value)
        {
            if (_arrayConstraintList == null)
            {
                _arrayConstraintList = new Constraint[16];
                _arrayConstraintDataList = new ArrayConstraintData[16];
            }
            _arrayConstraintList[i] = constraint;
            SetArray(i, value);
        }

        public void AddArrayConstraint(int i, Constraint constraint, int index, int capacity, double value)
        {
            if (_arrayConstraintList == null)
            {
                _arrayConstraintList = new Constraint[16];
                _arrayConstraintDataList = new ArrayConstraintData[16];
            }
            _arrayConstraintList[i] = constraint;
            // capacity only matters on the first indexed call for a slot; later calls keep the
            // existing Values array whatever its size.
            if (_arrayConstraintDataList[i].Values == null)
            {
                _arrayConstraintDataList[i].Values = new double[capacity];
            }
            SetArray(i, index, value);
        }

        #endregion
    }
}
