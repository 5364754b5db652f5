/*
 * Drives a Flash movie one frame at a time. SwfMachine owns the root sprite and the action
 * context, and on each Advance call it runs queued sprite actions in phase order, fires
 * enter-frame events and pre-renders every display object. Timers created through AddTimer live in
 * a slot list threaded as an insertion-ordered doubly linked list. They fire at simulated times
 * inside the frame period, and _millisecondsInFrame is the shared clock that callbacks and new
 * timers read. The file also holds the fixed-point SwfMatrix transform, multibyte string actions
 * that reuse the single-byte executors, the Modulo action, a member-lookup pair and abstract
 * morphing fill and line styles.
 */
namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	// Represents a Flash player instance
	internal sealed class SwfMachine {

        /// <summary>
        /// Runs a scheduled callback when its timer fires. Subclasses choose the callable and hand
        /// it to the protected Call with an Invocation, and the stored _args are bound into fresh
        /// call arguments on every firing.
        /// </summary>
        private abstract class SwfTimerCall {

            private SwfSprite _sprite;
            private SwfData.InternalArguments _args;

            public abstract SwfData Call( SwfContext context );

            public SwfTimerCall( SwfSprite sprite, SwfData.InternalArguments args ) {

                _sprite = sprite;
                _args = args;
            }

            /// <summary>
            /// When the timer was created with a sprite, the callback runs in a new environment on
            /// that sprite, with a scope chain built for its action object. With no sprite it
            /// reuses the environment and scope chain the context currently has. A SwfTypeError
            /// from the call is swallowed by pushing undefined, and other errors go through
            /// PushUndefinedIfSilent.
            /// </summary>
            protected SwfData Call( SwfContext context, ref SwfData.Invocation invoke, SwfData.Function method ) {

                SwfEnvironment environ;
                SwfScopeChain scopechain;
                if ( _sprite == null ) {

                    environ = context.Environment;
                    scopechain = context.ScopeChain;
                }
                else {

                    environ = new SwfEnvironment( _sprite );
                    scopechain = context.ScopeChain.NewSpriteScopeChain( _sprite.ActionObject );
                }

                SwfData.CallArgs args = new SwfData.CallArgs( ref invoke, _args );
                SwfData error = context.CallMethod( environ, scopechain, ref args, method );
                if ( error is SwfData.SwfTypeError ) {

                    return context.PushUndefined();
                }
                else {

                    return context.PushUndefinedIfSilent( error );
                }
            }
        }

        /// <summary>
        /// Calls a fixed function object, passing the context's default this object as the second
        /// Invocation argument.
        /// </summary>
        private sealed class FunctionTimerCall : SwfTimerCall {

            private SwfData.Function _func;

            public FunctionTimerCall( SwfSprite sprite, SwfData.InternalArguments args, SwfData.Function func )
                : base( sprite, args ) {

                _func = func;
            }

            public override SwfData Call( SwfContext context ) {

                SwfData.Invocation invoke = new SwfData.Invocation( null, context.DefaultThisObject );
                return this.Call( context, ref invoke, _func );
            }
        }

        private sealed class MethodTimerCall : SwfTimerCall {

            private SwfData.Object _obj;
            private string _methodName;

            public MethodTimerCall( SwfSprite sprite, SwfData.InternalArguments args, SwfData.Object obj, string methodName )
                : base( sprite, args ) {

                _obj = obj;
                _methodName = methodName;
            }

            public override SwfData Call( SwfContext context ) {

                // An empty method name means the stored object is itself the callback. Anything
                // other than a function yields undefined rather than an error.
                if ( _methodName == String.Empty ) {

                    SwfData.Function func = _obj as SwfData.Function;
                    if ( func == null ) {

                        return context.PushUndefined();
                    }
                    else {

                        SwfData.Invocation invoke = new SwfData.Invocation( null, context.DefaultThisObject );
                        return this.Call( context, ref invoke, func );
                    }
                }

                SwfData prop;
                SwfData.Object thisObj;
                // The method is looked up on _obj at firing time, so replacing the property after
                // the timer is set changes what runs. A lookup type error is swallowed the same
                // way as a call type error.
                SwfData error = _obj.Get( context, _obj, _methodName, out prop, out thisObj );
                if ( error != null ) {

                    if ( error is SwfData.SwfTypeError ) {

                        return context.PushUndefined();
                    }
                    return context.PushUndefinedIfSilent( error );
                }

                SwfData.Function method = prop as SwfData.Function;
                if ( method == null ) {

                    return context.PushUndefined();
                }
                else {

                    // Unlike the function case, _obj is passed as the second argument instead of
                    // the default this object, and the first argument is the prototype of the
                    // object Get reported through thisObj.
                    SwfData.Invocation invoke = new SwfData.Invocation( thisObj.Prototype, _obj );
                    return this.Call( context, ref invoke, method );
                }
            }
        }

        /// <summary>
        /// Schedule state for one timer. Previous and Next are slot indexes in
        /// SwfMachine._timerList that link live timers in insertion order. The anchor pair of frame
        /// count and in-frame offset marks the point from which firings are counted in steps of
        /// _interval milliseconds.
        /// </summary>
        private class SwfTimer {

            public int Previous;
            public int Next;
            
            private long _elapsedFrameCount;
            private double _millisecondsInFrame;
            private uint _interval;
            private SwfTimerCall _timerCall;

            public SwfTimer( long elapsedFrameCount, double millisecondsInFrame, uint interval, SwfTimerCall timerCall ) {

                _elapsedFrameCount = elapsedFrameCount;
                _millisecondsInFrame = millisecondsInFrame;
                _interval = interval;
                _timerCall = timerCall;
            }

            public uint Interval {

                get { return _interval; }
            }

            // Returns milliseconds to expiry
            public double ExpiresIn( double period, long elapsedFrameCount, double millisecondsInFrame ) {

                // AddTimer anchors at the machine's frame count, while both timer passes query
                // with that count minus one. A timer added at offset 0 in this Advance therefore
                // gets infinity and cannot fire before the next Advance.
                if ( elapsedFrameCount < _elapsedFrameCount ) {

                    return Double.PositiveInfinity;
                }

                // Intervals no longer than a frame fire once per frame, at the current moment. At
                // the frame start (offset 0) Epsilon is returned instead of 0, because
                // RunPreFrameTimer only accepts firing times strictly above 0.
                if ( _interval <= period ) {

                    return ( millisecondsInFrame <= 0.0 ? Double.Epsilon : 0.0 );
                }

                // Catch-up time since the timer's last anchor, in milliseconds. Example: period
                // 40, anchor at frame 2 plus 10 ms, now frame 5 plus 0 ms gives 3 * 40 + 0 - 10 =
                // 110, and with an interval of 50 the next firing is 40 ms away.
                double diff = ( ( elapsedFrameCount - _elapsedFrameCount ) * period + millisecondsInFrame ) - _millisecondsInFrame;
                // Milliseconds until the next multiple of _interval after the anchor. C# % keeps
                // the sign of the dividend, so a negative diff still works: diff -40 with interval
                // 50 gives (50 + 40) % 50 = 40. An exact multiple such as diff 100 gives 0,
                // meaning due now.
                double next = ( _interval - diff % _interval ) % _interval;
                // If that firing lands inside the current frame (offset plus next not past
                // period), the anchor moves to it and later queries count from this firing. The
                // anchor moves on a query even if the caller then does not fire the timer.
                if ( period - next >= millisecondsInFrame ) {

                    _elapsedFrameCount = elapsedFrameCount;
                    _millisecondsInFrame = millisecondsInFrame + next;
                }

                return next;
            }

            public virtual SwfData Call( SwfContext context ) {

                return _timerCall.Call( context );
            }
        }

        /// <summary>
        /// One-shot timer. Id holds the 1-based slot id that AddTimer returned, so the timer can
        /// remove itself.
        /// </summary>
        private sealed class OnceTimer : SwfTimer {

            private int _id;

            public OnceTimer( long elapsedFrameCount, double millisecondsInFrame, uint interval, SwfTimerCall timerCall )
                : base( elapsedFrameCount, millisecondsInFrame, interval, timerCall ) {
            }

            public int Id {

                get { return _id; }
                set { _id = value; }
            }

            /// <summary>
            /// Removal comes before the call, so the slot is freed and unlinked and the timer
            /// cannot be picked again in this pass. The callback may then add timers that reuse the
            /// slot. Passing this makes RemoveTimer act only if the slot still holds this exact
            /// instance.
            /// </summary>
            public override SwfData Call( SwfContext context ) {

                context.Machine.RemoveTimer( _id, this, true );
                return base.Call( context );
            }
        }

        private SwfSprite _sprite;
		private SwfContext _context;
		/// <summary>
		/// Frames completed by Advance; it is incremented once, at the end of each call.
		/// </summary>
		private long _elapsedFrameCount;
        /// <summary>
        /// Simulated clock inside the current frame, in milliseconds. It is nonzero only while
        /// pre-frame timers run, and it is reset to 0 after them and at the end of Advance.
        /// </summary>
        private double _millisecondsInFrame;

        /// <summary>
        /// Timer slots indexed by id minus 1. Null marks a free slot, and RemoveTimer trims
        /// trailing free slots.
        /// </summary>
        private List<SwfTimer> _timerList;
        /// <summary>
        /// Snapshot of timers for the pass in progress; timers added while it is set are appended
        /// to it. Advance sets it to null during frame actions, so timers added there join no pass.
        /// </summary>
        private List<SwfTimer> _runTimerList;
        /// <summary>
        /// Slot index of the list head, slot index of the list tail, and the number of non-null
        /// slots.
        /// </summary>
        private int _firstTimer, _lastTimer, _timerCount;

        public SwfMachine( SwfMovie movie ) {

            // The context starts with empty per-frame lists of sprite actions and child clip
            // events, which Advance drains and clears every frame.
            _context = new SwfContext( this, new SwfData.GlobalObject( movie ), new List<SwfSpriteActions>(), new KeyValueList<SwfDisplayObject, SwfClipEventActions>() );

            _sprite = movie.NewRootSprite( _context.GlobalObject );
            // Exposes the root sprite's action object as _root on the global object, enumerable
            // and protected from deletion and overwriting.
            _context.GlobalObject.AddProperty( SwfData.String.New( 5, "_root" ), _sprite.ActionObject, SwfData.Object.PropertyAttributes.Enumerable | SwfData.Object.PropertyAttributes.NotDeletable | SwfData.Object.PropertyAttributes.NotOverwritable );
            _timerList = new List<SwfTimer>();
        }

        public SwfSprite Sprite {

            get { return _sprite; }
        }

        public SwfMovie Movie {

            get { return _sprite.Movie; }
        }

        public SwfContext Context {

            get { return _context; }
        }

        public long ElapsedFrameCount {

			get { return _elapsedFrameCount; }
        }

        public double ElapsedMilliseconds {

            // Adds the in-frame offset to whole frames times the frame length. At 25 frames per
            // second, frame count 3 and offset 10 give 10 + 3 * 40 = 130.
            get { return _millisecondsInFrame + _elapsedFrameCount * 1000.0 / _sprite.Movie.FrameRate.Float; }
        }

        public DateTime? Timeout {

            get { return _context.Timeout; }
            set { _context.Timeout = value; }
        }

        public RectD StageBounds {

            get {

                SwfData.Stage stage = _context.GlobalObject.StageConstructor;
                return new RectD( stage.X, stage.Y, stage.Width, stage.Height );
            }
        }

        public void SetStageNoScaleWidth( double v ) {

            _context.GlobalObject.StageConstructor.SetNoScaleWidth( v );
        }

        public void SetStageNoScaleHeight( double v ) {

            _context.GlobalObject.StageConstructor.SetNoScaleHeight( v );
        }

        public SwfData.StageAlign StageAlign {

            get { return _context.GlobalObject.StageConstructor.Align; }
            set { _context.GlobalObject.StageConstructor.Align = value; }
        }

        public SwfData.ScaleMode ScaleMode {

            get { return _context.GlobalObject.StageConstructor.ScaleMode; }
            set { _context.GlobalObject.StageConstructor.ScaleMode = value; }
        }

        /// <summary>
        /// Wraps the function in a call object and registers either a repeating or a one-shot
        /// timer; the returned id is 1-based. The anchor is the previous frame when the clock is
        /// inside a pre-frame pass (offset above 0), so a timer created by a firing callback counts
        /// from that moment and can still fire later in the same pass. Otherwise the anchor is the
        /// current frame count, and the timer waits for the next Advance.
        /// </summary>
        public int AddTimer( bool isOnce, SwfSprite sprite, SwfData.Function func, uint interval, SwfData.InternalArguments args ) {

            FunctionTimerCall timerCall = new FunctionTimerCall( sprite, args, func );
            if ( !isOnce ) {

                return AddTimer( new SwfTimer( _millisecondsInFrame > 0.0 ? _elapsedFrameCount - 1 : _elapsedFrameCount, _millisecondsInFrame, interval, timerCall ) );
            }
            else {

                OnceTimer timer = new OnceTimer( _millisecondsInFrame > 0.0 ? _elapsedFrameCount - 1 : _elapsedFrameCount, _millisecondsInFrame, interval, timerCall );
                // Id is assigned once the slot is known. No timer runs until Advance, so Id is in
                // place before this timer can fire.
                return timer.Id = AddTimer( timer );
            }
        }

        /// <summary>
        /// Same as the function overload, except that the callable is resolved from obj and
        /// methodName each time the timer fires.
        /// </summary>
        public int AddTimer( bool isOnce, SwfSprite sprite, SwfData.Object obj, string methodName, uint interval, SwfData.InternalArguments args ) {

            MethodTimerCall timerCall = new MethodTimerCall( sprite, args, obj, methodName );
            if ( !isOnce ) {

                return AddTimer( new SwfTimer( _millisecondsInFrame > 0.0 ? _elapsedFrameCount - 1 : _elapsedFrameCount, _millisecondsInFrame, interval, timerCall ) );
            }
            else {

                OnceTimer timer = new OnceTimer( _millisecondsInFrame > 0.0 ? _elapsedFrameCount - 1 : _elapsedFrameCount, _millisecondsInFrame, interval, timerCall );
                return timer.Id = AddTimer( timer );
            }
        }

        /// <summary>
        /// A free slot is reused only when the incremented count does not exceed the list length,
        /// which, since the count tracks non-null slots, means a null slot exists. The search takes
        /// the highest free index. Example: slots [A, null, C] with count 2: the count becomes 3,
        /// slot 1 is reused, D is linked after C and id 2 is returned.
        /// </summary>
        private int AddTimer( SwfTimer timer ) {

            timer.Previous = _lastTimer;
            int freeIndex = -1;
            if ( ++_timerCount <= _timerList.Count ) {

				for ( int i = _timerList.Count; i > 0; ) {

					if ( _timerList[--i] == null ) {

						_timerList[i] = timer;
						freeIndex = i;
						break;
					}
				}
			}

            if ( freeIndex < 0 ) {

                freeIndex = _timerList.Count;
                _timerList.Add( timer );
            }

            // A count of 1 means the list was empty, so the new slot becomes the head. This also
            // overwrites the stale head and tail left after the last removal.
            if ( _timerCount <= 1 ) {

                _firstTimer = freeIndex;
            }
            else {

                _timerList[_lastTimer].Next = freeIndex;
            }
            _lastTimer = freeIndex;
            
            // Timers added while a timer pass is running join that pass's snapshot.
            if ( _runTimerList != null ) {

                _runTimerList.Add( timer );
            }
            // Ids are the slot index plus one, so 0 and negative values never name a timer.
            return freeIndex + 1;
        }

        /// <summary>
        /// Public removal by id. isOnce must match the timer's kind, so a one-shot id cannot remove
        /// a repeating timer and the reverse. Unknown or already freed ids are ignored.
        /// </summary>
        public void RemoveTimer( int id, bool isOnce ) {

            this.RemoveTimer( id, null, isOnce );
        }

        private void RemoveTimer( int id, SwfTimer timer, bool isOnce ) {

            // With timer null, the slot's kind must match isOnce. With a timer given, the slot
            // must still hold that very instance.
            if ( id <= 0 || id > _timerList.Count || _timerList[id - 1] == null || timer == null && isOnce != _timerList[id - 1] is OnceTimer || timer != null && _timerList[id - 1] != timer ) {

                return;
            }

            // Nulling the snapshot entry makes an ongoing pass skip the removed timer instead of
            // firing it.
            int runIndex = _runTimerList == null ? -1 : _runTimerList.LastIndexOf( _timerList[id - 1] );
            if ( runIndex >= 0 ) {

                _runTimerList[runIndex] = null;
            }

            // Unlinking happens only while other timers remain. When the count reaches 0, the head
            // and tail are left stale, and AddTimer resets them.
            if ( --_timerCount > 0 ) {

                timer = _timerList[id - 1];
                if ( _lastTimer == id - 1 ) {

                    _lastTimer = timer.Previous;
                }
                else {

                    _timerList[timer.Next].Previous = timer.Previous;
                }
            
                if ( _firstTimer == id - 1 ) {

                    _firstTimer = timer.Next;
                }
                else {

                    _timerList[timer.Previous].Next = timer.Next;
                }
            }
        
            // Slots before the last are simply freed. Removing the last slot also trims every
            // trailing free slot: for [A, null, X] and id 3 the scan finds A at index 0, and
            // RemoveRange(1, 2) leaves [A]. With no occupied slot left, the list is cleared.
            if ( id < _timerList.Count ) {
            
                _timerList[id - 1] = null;
            }
            else {

			    while ( --id > 0 ) {

				    if ( _timerList[id - 1] != null ) {

					    _timerList.RemoveRange( id, _timerList.Count - id );
					    return;
				    }
			    }
			    _timerList.Clear();
            }
        }

        // Run timers with intervals less than a frame
        private void RunPreFrameTimer( double period ) {

            // Precondition: at least one timer exists, because the walk starts at _firstTimer
            // without a check.
            int i = _firstTimer;
            SwfTimer timer;
            for ( ; ; ) {

                // Snapshots the linked list in insertion order, which also settles ties in the
                // selection below.
                timer = _timerList[i];
                _runTimerList.Add( timer );

                if ( i == _lastTimer ) {

                    break;
                }
                i = timer.Next;
            }

            // Each round picks the timer whose firing time is strictly after 0 and strictly before
            // the frame end, moves the clock there and calls it. A fired timer is removed from the
            // snapshot, so each one runs at most once per pass. Timers landing exactly on the
            // frame end are left to RunFrameTimer.
            for ( ; ; ) {

                int tIndex = -1;
                double minExpiryMilliseconds = period;
                for ( i = 0; i < _runTimerList.Count; i++ ) {

                    timer = _runTimerList[i];
                    if ( timer != null ) {

                        // _elapsedFrameCount is incremented only at the end of Advance, so the
                        // pass is timed against the frame count minus one.
                        double timerExpires = timer.ExpiresIn( period, _elapsedFrameCount - 1, _millisecondsInFrame );
                        double newMilliseconds = _millisecondsInFrame + timerExpires;
                        if ( newMilliseconds > 0.0 && newMilliseconds < minExpiryMilliseconds ) {

                            minExpiryMilliseconds = newMilliseconds;
                            tIndex = i;

                            // A timer due at the current moment cannot be beaten, so the scan
                            // stops there. At offset 0, ExpiresIn reports "due now" as Epsilon
                            // rather than 0.
                            if ( timerExpires <= 0.0 || _millisecondsInFrame <= 0.0 && timerExpires <= double.Epsilon ) {
                            
                                break;
                            }
                        }
                    }
                }

                if ( tIndex < 0 ) {

                    break;
                }

                timer = _runTimerList[tIndex];
                _runTimerList[tIndex] = null;
                // The clock is set before the call, so callbacks reading ElapsedMilliseconds, and
                // timers they add, see the firing time.
                _millisecondsInFrame = minExpiryMilliseconds;
                SwfData error = timer.Call( _context );
                // Errors the context does not treat as silent are logged, and the pass continues
                // with the next timer.
                if ( !_context.ErrorIsNullOrSilent( error ) ) {

                    _context.LogUnhandledException( error );
                }
            }
            // Resets the clock so that frame actions and RunFrameTimer run at offset 0.
            _millisecondsInFrame = 0.0;
        }

        // Run timers after drawing this frame - as long as they have enough time to run
        private void RunFrameTimer( double period ) {

            SwfTimer timer;
            int i = _firstTimer;
            for ( ; ; ) {

                timer = _timerList[i];
                _runTimerList.Add( timer );

                if ( i == _lastTimer ) {

                    break;
                }
                i = timer.Next;
            }

            for ( i = 0; i < _runTimerList.Count; i++ ) {

                timer = _runTimerList[i];
                if ( timer != null ) {

                    double expiryMilliseconds = _millisecondsInFrame + timer.ExpiresIn( period, _elapsedFrameCount - 1, _millisecondsInFrame );
                    if ( expiryMilliseconds == period ) {

                        SwfData error = timer.Call( _context );
                        if ( !_context.ErrorIsNullOrSilent( error ) ) {

                            _context.LogUnhandledException( error );
                        }
                    }
                }
            }
        }

        // Contains actions for the next frame (after painting the current frame)
		public void Advance() {

            double period = 0.0;
            // On the first Advance, or with a frame rate of 0, period stays 0 and no timers run in
            // this call.
            if ( _elapsedFrameCount > 0 && _sprite.Movie.FrameRate.RawUInt16 > 0 ) {

                period = 1000.0 / _sprite.Movie.FrameRate.Float;

                if ( _runTimerList == null ) {

                    _runTimerList = new List<SwfTimer>();
                }
                else {

                    _runTimerList.Clear();
                }

                if ( _timerCount > 0 ) {

                    this.RunPreFrameTimer( period );
                    _runTimerList.Clear();
                }
            }

            // The snapshot list is parked, and _runTimerList is set to null so that timers added
            // by frame actions are not appended to it.
            List<SwfTimer> reserveRunTimerList = _runTimerList;
            _runTimerList = null;

            List<SwfSpriteActions> actionsList = _context.SpriteActionsList;
            KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = _context.ChildList;

            _sprite.Advance( _context );

            bool rootEnterFrameDone = false;
            bool frameTimersDone = false;
		    
            // i0 to i3 are cursors into the actions list for the init, initialize, construct and
            // other-action phases, and each entry passes through the phases in that order. An
            // entry enters a phase only after every earlier entry has finished the previous phase.
            // Entries appended by running actions are picked up on the next round. eIndex counts
            // children that have already had enter-frame.
            for ( int i0 = 0, i1 = 0, i2 = 0, i3 = 0, eIndex = 0, spLen = 0; ; ) {

                for ( spLen = actionsList.Count; i0 < spLen; ) {

                    this.DoInit( actionsList[i0++] );
                }
                while ( i1 < i0 ) {

                    this.DoInitialize( actionsList[i1++] );
                }
                while ( i2 < i1 ) {

                    this.DoConstruct( actionsList[i2++] );
                }
                while ( i3 < i2 ) {

                    this.DoOtherActions( actionsList[i3++] );
                }
                // Actions appended new entries during this round. The new child sprites are
                // advanced, from spLen, the list length when the init phase began, and the phases
                // run again before any frame jumps.
                if ( i3 < actionsList.Count ) {
                
                    SwfDisplayContainerObject.AdvanceNewChildSprites( _context, spLen );
                    continue;
                }

                // Completes a frame jump that the root requested but has not yet performed, then
                // does the same for each child sprite in the list.
                if ( _sprite.CurrentFrameIndex != _sprite.CompletedFrameIndex ) {

                    _sprite.GoToFrame( _context, _sprite.CurrentFrameIndex );
                }

                for ( int i = 0, iLen = childList.Count; i < iLen; i++ ) {

                    KeyValuePair<SwfDisplayObject, SwfClipEventActions>  node = childList[i];
                    SwfSprite childSprite = node.Key as SwfSprite;
                    if ( childSprite != null ) {

                        int target = childSprite.CurrentFrameIndex;
                        if ( target != childSprite.CompletedFrameIndex ) {

                            childSprite.GoToFrame( _context, target );
                        }
                    }
                }

                // The frame jumps may have queued more actions. Their children are advanced and
                // the phases repeat before any enter-frame event.
                if ( i3 < actionsList.Count ) {

                    SwfDisplayContainerObject.AdvanceNewChildSprites( _context, i3 );
                    continue;
                }

                // Enter-frame runs for children not yet handled, newest first. eIndex then marks
                // them done, so later rounds reach only children added since.
                for ( int i = childList.Count; i > eIndex; ) {

                    KeyValuePair<SwfDisplayObject, SwfClipEventActions>  node = childList[--i];
                    SwfSprite childSprite = node.Key as SwfSprite;
                    if ( childSprite != null ) {

                        this.DoEnterFrame( childSprite, node.Value );
                    }
                }
                eIndex = childList.Count;

                // The root's enter-frame runs once, after the first round of children, with no
                // clip event actions.
                if ( !rootEnterFrameDone ) {

                    rootEnterFrameDone = true;
                    this.DoEnterFrame( _sprite, SwfClipEventActions.Empty );
                }

                // period is above 0 only when the snapshot list was created above, so
                // reserveRunTimerList is not null here. Frame timers run once, after the first
                // enter-frame round, and the list is nulled again so that later actions do not add
                // to it.
                if ( !frameTimersDone && period > 0.0 && _timerCount > 0 ) {

                    frameTimersDone = true;
                    _runTimerList = reserveRunTimerList;
                    this.RunFrameTimer( period );
                    _runTimerList.Clear();
                    _runTimerList = null;
                }

                if ( i3 >= actionsList.Count ) {

                    break;
                }
            }

			// Pre-renders children newest first, then the root last.
			for ( int i = childList.Count; i > 0; ) {

                SwfDisplayObject display = childList[--i].Key;
                display.PreRender( _context );
            }
            _sprite.PreRender( _context );

			// The per-frame lists are cleared for the next call, the clock is reset, and the
			// snapshot list is kept for reuse.
			actionsList.Clear();
            childList.Clear();

			_elapsedFrameCount++;
            _runTimerList = reserveRunTimerList;
            _millisecondsInFrame = 0.0;
		}

        /// <summary>
        /// Only init-action entries take part in this phase; other entries pass through untouched,
        /// and the initialize and construct phases likewise skip anything that is not
        /// display-sprite actions.
        /// </summary>
        private void DoInit( SwfSpriteActions actions ) {

            SwfDoInitSpriteActions initActions = actions as SwfDoInitSpriteActions;
            if ( initActions != null ) {

                actions.Movie.DoInit( _context, initActions );
            }
        }

        private void DoInitialize( SwfSpriteActions actions ) {

            SwfDisplaySpriteActions displayActions = actions as SwfDisplaySpriteActions;
            if ( displayActions != null ) {

                actions.Movie.DoInitialize( _context, displayActions );
            }
        }

        private void DoConstruct( SwfSpriteActions actions ) {

            SwfDisplaySpriteActions displayActions = actions as SwfDisplaySpriteActions;
            if ( displayActions != null ) {

                actions.Movie.DoConstruct( _context, displayActions );
            }
        }

        private void DoEnterFrame( SwfSprite sprite, SwfClipEventActions eActionList ) {

            sprite.Movie.DoEnterFrame( _context, sprite, eActionList );
        }

        private void DoOtherActions( SwfSpriteActions actions ) {

            // A null entry is skipped.
            if ( actions != null ) {

                actions.Movie.DoOtherActions( _context, actions );
            }
        }
    }

    // Represents a 2D matrix used for transforming shapes
	[StructLayout(LayoutKind.Auto)]
    internal struct SwfMatrix : ISwfMatrix {
        
        // Scale x and scale y are grouped here to aid struct packing
        public Fixed32 ScaleX;
        public Fixed32 ScaleY;

        // Skew0 and skew1 are grouped here to aid struct packing
        public Fixed32 RotateSkew0;
        public Fixed32 RotateSkew1;

		public int TranslateX;
        public int TranslateY;

        /// <summary>
        /// Maps MatrixD cells 00 and 11 to the scale pair, 01 to RotateSkew0 and 10 to RotateSkew1.
        /// Translations are clamped to the Int32 range.
        /// </summary>
        public SwfMatrix( MatrixD v ) {

            this.ScaleX = Fixed32.NewFromFloat( v.Matrix00 );
            this.ScaleY = Fixed32.NewFromFloat( v.Matrix11 );
            this.RotateSkew0 = Fixed32.NewFromFloat( v.Matrix01 );
            this.RotateSkew1 = Fixed32.NewFromFloat( v.Matrix10 );
            this.TranslateX = StaticMath.ClampToInt32( v.Matrix20 );
            this.TranslateY = StaticMath.ClampToInt32( v.Matrix21 );
        }

        /// <summary>
        /// In-place form of the constructor, with the same cell mapping, for overwriting an
        /// existing value.
        /// </summary>
        public void FromMatrixD( MatrixD v ) {

            this.ScaleX.FromFloat( v.Matrix00 );
            this.ScaleY.FromFloat( v.Matrix11 );
            this.RotateSkew0.FromFloat( v.Matrix01 );
            this.RotateSkew1.FromFloat( v.Matrix10 );
            this.TranslateX = StaticMath.ClampToInt32( v.Matrix20 );
            this.TranslateY = StaticMath.ClampToInt32( v.Matrix21 );
        }

		// Returns true if this matrix equals another matrix not accounting for float inexactitude
		public bool Equals( ref SwfMatrix v ) {

			return ( // All fields must match for explicit equivalence
				this.ScaleX == v.ScaleX &&
				this.ScaleY == v.ScaleY &&
				this.RotateSkew0 == v.RotateSkew0 &&
				this.RotateSkew1 == v.RotateSkew1 &&
				this.TranslateX == v.TranslateX &&
				this.TranslateY == v.TranslateY
			);
		}

        public void SetIdentity() {

            this.ScaleX.SetToOne();
            this.ScaleY.SetToOne();
			this.RotateSkew0.SetToZero();
            this.RotateSkew1.SetToZero();
            
			this.TranslateX = 0;
            this.TranslateY = 0;
        }

        /// <summary>
        /// Multiplies the raw values of the terms that TransformPoint applies to x (ScaleX and
        /// RotateSkew0) by scaleX, and those applied to y by scaleY, clamping to Int32. This scales
        /// input coordinates before the transform. Example: ScaleX 1 and RotateSkew0 0, after
        /// Scale(2, 1), send the point (1, 0) to (2, 0) plus translation.
        /// </summary>
        public void Scale( double scaleX, double scaleY ) {

            this.ScaleX.RawInt32 = StaticMath.ClampToInt32( this.ScaleX.RawInt32 * scaleX );
            this.RotateSkew0.RawInt32 = StaticMath.ClampToInt32( this.RotateSkew0.RawInt32 * scaleX );
            this.ScaleY.RawInt32 = StaticMath.ClampToInt32( this.ScaleY.RawInt32 * scaleY );
            this.RotateSkew1.RawInt32 = StaticMath.ClampToInt32( this.RotateSkew1.RawInt32 * scaleY );
        }

        /// <summary>
        /// The argument order (ScaleX, RotateSkew0, RotateSkew1, ScaleY, dx, dy) matches
        /// TransformPoint, in which RotateSkew0 is the contribution of x to the y output.
        /// </summary>
        public MatrixD ToMatrixD() {

            return new MatrixD(

               this.ScaleX.Single, this.RotateSkew0.Single, this.RotateSkew1.Single, this.ScaleY.Single, this.TranslateX, this.TranslateY
            );
        }

        /// <summary>
        /// System.Drawing's Matrix(m11, m12, m21, m22, dx, dy) uses the same row-vector convention,
        /// so the same order keeps results consistent with TransformPoint.
        /// </summary>
        public System.Drawing.Drawing2D.Matrix ToMatrix() {

            return new System.Drawing.Drawing2D.Matrix( this.ScaleX.Single, this.RotateSkew0.Single, this.RotateSkew1.Single, this.ScaleY.Single, (float) this.TranslateX, (float) this.TranslateY );
        }

        public bool IsIdentity {

            get {

                return ( this.TranslateX == 0 && this.TranslateY == 0 &&
                    this.ScaleX.IsOne && this.ScaleY.IsOne &&
                    this.RotateSkew0.IsZero && this.RotateSkew1.IsZero
                );
            }
        }

        public bool IsInvertible {

            // Determinant is not zero and rows are not zero
            get {

                // The products use long so that two raw Int32 values cannot overflow. The second
                // test also rejects matrices in which both the diagonal pair and the skew pair
                // have a term below 0.0001 in magnitude. For example, ScaleX 1, ScaleY 0.00005 and
                // both skews 0 is rejected.
                return (
                
                    (long) this.ScaleX.RawInt32 * this.ScaleY.RawInt32 != (long) this.RotateSkew0.RawInt32 * this.RotateSkew1.RawInt32 &&
                    ( Math.Abs( this.ScaleX.Float ) >= 0.0001 && Math.Abs( this.ScaleY.Float ) >= 0.0001 || Math.Abs( this.RotateSkew0.Float ) >= 0.0001 && Math.Abs( this.RotateSkew1.Float ) >= 0.0001 )
                );
            }
        }

		public void TransformPoint( double x, double y, out double outX, out double outY ) {

			// x' = x*ScaleX + y*RotateSkew1 + TranslateX and y' = x*RotateSkew0 + y*ScaleY +
			// TranslateY. For example, ScaleX 2, ScaleY 3, no skew and translation (10, 20) map
			// (1, 1) to (12, 23).
			outX = ( double ) x * this.ScaleX.Float + ( double ) y * this.RotateSkew1.Float + this.TranslateX;
			outY = ( double ) x * this.RotateSkew0.Float + ( double ) y * this.ScaleY.Float + this.TranslateY;
		}

        /// <summary>
        /// The interface views return the stored fields as doubles.
        /// </summary>
        double ISwfMatrix.TranslateX {

            get { return (double) this.TranslateX; }
        }

        double ISwfMatrix.TranslateY {

            get { return (double) this.TranslateY; }
        }

        double ISwfMatrix.ScaleX {

            get { return this.ScaleX.Float; }
        }

        double ISwfMatrix.ScaleY {

            get { return this.ScaleY.Float; }
        }

        double ISwfMatrix.RotateSkew0 {

            get { return this.RotateSkew0.Float; }
        }

        double ISwfMatrix.RotateSkew1 {

            get { return this.RotateSkew1.Float; }
        }

        double ISwfMatrix.XScale {

            // The length of the first column gives the x scale, ignoring skew. Example: ScaleX 0.6
            // and RotateSkew0 0.8 give 1.0.
            get {

                double scale = this.ScaleX.Float;
                double skew = this.RotateSkew0.Float;
                return Math.Sqrt( scale * scale + skew * skew );
            }
        }

        /// <summary>
        /// Length of the second column. Example: ScaleY 0.8 and RotateSkew1 0.6 give 1.0.
        /// </summary>
        double ISwfMatrix.YScale {

            get {

                double scale = this.ScaleY.Float;
                double skew = this.RotateSkew1.Float;
                return Math.Sqrt( scale * scale + skew * skew );
            }
        }

        double ISwfMatrix.Rotation {

            get { return StaticMath.GetRotation( this.ScaleX.Float, this.RotateSkew0.Float, this.RotateSkew1.Float, this.ScaleY.Float ); }
        }
    }

    /// <summary>
    /// Multibyte variant that runs the same static executor as the single-byte action, so both
    /// share one behavior. The three Mb actions below follow the same pattern.
    /// </summary>
    internal sealed class SwfMbAsciiToCharAction : SwfAction {

        public SwfMbAsciiToCharAction() {}

        public override string ToString() {

            return "MbAsciiToChar()";
        }

        public override SwfActionType ActionType {

            get { return SwfActionType.MbAsciiToChar; }
        }

        public override SwfData Execute( SwfContext context ) {

            return SwfAsciiToCharAction.ExecuteStatic( context );
        }
    }

    internal sealed class SwfMbCharToAsciiAction : SwfAction {

        public SwfMbCharToAsciiAction() {}

        public override string ToString() {

            return "MbCharToAscii()";
        }

        public override SwfActionType ActionType {

            get { return SwfActionType.MbCharToAscii; }
        }

        public override SwfData Execute( SwfContext context ) {

            return SwfCharToAsciiAction.ExecuteStatic( context );
        }
    }

    internal sealed class SwfMbStringExtractAction : SwfAction {

        public SwfMbStringExtractAction() {}

        public override string ToString() {

            return "MbStringExtract()";
        }

        public override SwfActionType ActionType {

            get { return SwfActionType.MbStringExtract; }
        }

        public override SwfData Execute( SwfContext context ) {

            return SwfStringExtractAction.ExecuteStatic( context );
        }
    }

    internal sealed class SwfMbStringLengthAction : SwfAction {

        public SwfMbStringLengthAction() {}

        public override string ToString() {

            return "MbStringLength()";
        }

        public override SwfActionType ActionType {

            get { return SwfActionType.MbStringLength; }
        }

        public override SwfData Execute( SwfContext context ) {

            return SwfStringLengthAction.ExecuteStatic( context );
        }
    }


    /// <summary>
    /// Pairs the object a member was found on directly with that member's data; it holds no logic.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct SwfMemberSource {

        public readonly SwfData.Object DirectObject;
        public readonly SwfMemberData Data;

        public SwfMemberSource( SwfData.Object directObj, SwfMemberData data ) {

            this.DirectObject = directObj;
            this.Data = data;
        }
    }

    internal sealed class SwfModuloAction : SwfAction {

        public SwfModuloAction() {}

        public override string ToString() {

            return "Modulo()";
        }

        public override SwfActionType ActionType {

            get { return SwfActionType.Modulo; }
        }

        /// <summary>
        /// Computes a remainder whose sign follows the dividend, like C# %. Math.IEEERemainder
        /// rounds the quotient to nearest, so its result can have the opposite sign, and adding or
        /// subtracting |right| corrects it. Example: left 5 and right 3 give IEEERemainder -1,
        /// corrected to 2. Left -5 and right 3 give 1, corrected to -2.
        /// </summary>
        public override SwfData Execute( SwfContext context ) {

            double left, right;
            SwfData error = context.PopTwoDouble( out left, out right );
            // A pop error is returned through PushUndefinedIfSilent, and nothing is computed.
            if ( error != null ) {

                return context.PushUndefinedIfSilent( error );
            }

            double val = Math.IEEERemainder( left, right );
            // A right operand of 0, an infinite left operand or a NaN operand gives NaN here.
            if ( Double.IsNaN( val ) ) {

                return context.PushNaN();
            }

            if ( val > 0.0 ) {

                if ( left < 0.0 ) {

                    val -= Math.Abs( right );
                }
            }
            else if ( val < 0.0 ) {

                if ( left > 0.0 ) {

                     val += Math.Abs( right );
                }
            }
            return context.Push( val );
        }
    }

    // A fill style that represents a morphing fill style. Its properties are modified during a frame advance according to the frame ratio
    internal abstract class SwfMorphFillStyle : ISwfMorphFillStyle {

        public abstract SwfFillStyleType StyleType {

            get;
        }

		/// <summary>
		/// Produces a concrete fill style for a morph ratio; subclasses supply the interpolation.
		/// </summary>
		public abstract ISwfFillStyle ToFillStyle( ushort ratio );
	}

    // A line style that represents a morphing line style. Its properties are modified during a frame advance according to the frame ratio
    internal abstract class SwfMorphLineStyle : ISwfMorphLineStyle {
	
		// Ratio, which is a fixed-point number representing the weight given to endPoints
		public RatioUShort Width;
		
		public abstract bool IsStroke {

			get;
		}

        /// <summary>
        /// Produces a concrete line style for the given morph ratio.
        /// </summary>
        public abstract ISwfLineStyle ToLineStyle( ushort ratio );

        /// <summary>
        /// A fixed line style that also satisfies the morphing interface by returning itself for
        /// every ratio, so a non-morphing style can stand where a morphing one is expected.
        /// </summary>
        protected abstract class LineStyle : ISwfLineStyle, ISwfMorphLineStyle {		
		
			public float Width;

			public abstract bool IsStroke {

				get;
			}
			float ISwfLineStyle.Width {

                get { return this.Width; }
            }
            ISwfLineStyle ISwfMorphLineStyle.ToLineStyle( ushort ratio ) {

                return this;
            }
		}
	}
}
