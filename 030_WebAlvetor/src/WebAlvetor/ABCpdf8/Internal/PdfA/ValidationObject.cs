/*
 * Tracks the validation work queued for one indirect object. Contexts are kept in arrival order
 * with equivalent ones dropped, and a cursor separates those already validated from those still
 * pending. Each context is completed once: when it is dropped as a duplicate, when it is marked
 * validated, or when the queue is cleared while it is pending. Alongside this, the object keeps
 * its page and general resource lists and a bit mask of global resource signals.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

#endregion

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal sealed class ValidationObject
    {
        public readonly IndirectObject Object;
        public readonly Atom Atom;

        public ValidationObject(IndirectObject obj)
        {
            Object = obj;
            Atom = obj.Atom;
        }

        #region ValidationObject: Context

        private List<ValidationContext> _contextList;
        /// <summary>
        /// Cursor into _contextList: contexts before it have been validated and completed, and the
        /// one at it is validated next.
        /// </summary>
        private int _validatedContextCount;

        /// <summary>
        /// Completes only the pending contexts, since validated ones were already completed in
        /// SetNextValidated.
        /// </summary>
        public void ClearContext()
        {
            if (_contextList != null && _contextList.Count > 0)
            {
                for (int i = _validatedContextCount; i < _contextList.Count; i++)
                {
                    _contextList[i].Complete();
                }
                _contextList.Clear();
                _validatedContextCount = 0;
            }
        }

        /// <summary>
        /// Peeks at the next pending context without advancing; call SetNextValidated once that
        /// context has been validated.
        /// </summary>
        public bool NextContext(out ValidationContext outContext)
        {
            if (_contextList == null || _validatedContextCount >= _contextList.Count)
            {
                outContext = null;
                return false;
            }

            outContext = _contextList[_validatedContextCount];
            return true;
        }

        /// <summary>
        /// A context that ValidationComparer finds equal to one already queued, validated or not,
        /// is completed at once instead of being stored, which releases its DefScope reference.
        /// </summary>
        public void AddContext(ValidationContext context)
        {
            if (_contextList == null)
            {
                _contextList = new List<ValidationContext>();
                _contextList.Add(context);
            }
            else if (!_contextList.Exists(new ValidationContext.ValidationComparer(context).EqualTo))
            {
                _contextList.Add(context);
            }
            else
            {
                context.Complete();
            }
        }

        /// <summary>
        /// Requires a pending context, as a true result from NextContext reports.
        /// </summary>
        public void SetNextValidated()
        {
            _contextList[_validatedContextCount].Complete();
            _validatedContextCount++;
        }

        #endregion

        #region ValidationObject: Resources

        private bool _resourcesUnique;
        private bool _resourcesIndependent;
        private ResourcesList _pageResourcesList;
        private ResourcesList _resourcesList;
        private int _globalResourcesSignals;

        public bool ResourcesUnique
        {
            get { return _resourcesUnique; }
        }

        public bool ResourcesIndependent
        {
            get { return _resourcesIndependent; }
        }

        public ResourcesList PageResourcesList
        {
            get { return _pageResourcesList; }
        }

        public ResourcesList ResourcesList
        {
            get { return _resourcesList; }
        }

        /// <summary>
        /// Creates both lists on the first call. A later call asking for unique resources empties
        /// the general list but keeps the page resources, and _resourcesUnique never goes back to
        /// false.
        /// </summary>
        public void MakeResourcesLists(bool resourcesUnique)
        {
            if (_pageResourcesList == null)
            {
                _pageResourcesList = new ResourcesList();
                _resourcesList = new ResourcesList();
            }
            else if (resourcesUnique)
            {
                _resourcesList.Clear();
            }

            if (resourcesUnique)
            {
                _resourcesUnique = true;
            }
        }

        /// <summary>
        /// Takes effect once: marks the resources independent and empties both lists if they exist.
        /// </summary>
        public void SetResourcesIndependent()
        {
            if (!_resourcesIndependent)
            {
                _resourcesIndependent = true;
                if (_pageResourcesList != null)
                {
                    _pageResourcesList.Clear();
                    _resourcesList.Clear();
                }
            }
        }

        /// <summary>
        /// Signal indices 0, 1 and 2 are the resource signals.
        /// </summary>
        private static bool IsResourceSignal(int index)
        {
            switch (index)
            {
                case 0:
                case 1:
                case 2:
                    return true;
            }
            return false;
        }

        public static bool IsResourceSignal(Signal signal)
        {
            return signal.Global && IsResourceSignal(signal.Index);
        }

        public void SignalResources(Signal signal)
        {
            // Keeps one bit per signal index; for example, index 2 sets the bit with value 4.
            _globalResourcesSignals |= 1 << signal.Index;
        }

        public bool SignaledResources(int index)
        {
            return (_globalResourcesSignals & (1 << index)) != 0;
        }

        #endregion
    }
}
