/*
 * Abstract base pairing IDisposable with two integer queries, GetStateCode and GetRevision, which
 * every subclass must implement along with Dispose.
 */
using System;

    ///<summary>
    /// Private
    ///</summary>
    //======================================================================================
    internal abstract class DisposableResource : IDisposable
    {
        //----------------------------------------------------------------------------------
        public abstract void Dispose();
        
		public abstract int GetStateCode();
        
		public abstract int GetRevision();
    }
    //======================================================================================
