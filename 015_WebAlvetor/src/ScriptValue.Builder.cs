/*
 * Builds a script engine's global scope. The Builder constructor makes a realm, a root function
 * and a chain of built-in objects, then adds wrappers around them, three nested grouping objects,
 * numeric and boolean constants, and a set of native helper functions as members of itself, under
 * names read from a string table. The remaining private methods are those helpers: each reads its
 * arguments from CallArguments and answers through the EvalContext's Return, ReturnUndefined,
 * ReturnError, ReturnFailure, ReturnNaN or ReturnZero methods. The ResolveLazy methods use the
 * engine options to choose between a value that carries an unresolved name and the context's
 * undefined result. PointValue stores a pair of doubles and provides a static helper that adds an
 * offset to a numeric argument.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;

internal abstract partial class ScriptValue : ExpressionBase {
    internal sealed partial class Builder : ScriptValue.JsObject {
        /// <summary>
        /// Taken from the image source in the constructor. CreateEngineHandle, GetHostName,
        /// GetTimeout and every ResolveLazy method read from it.
        /// </summary>
        private EngineOptions engineOptions;
        /// <summary>
        /// Fallback that the ResolveLazy methods return when ReportErrors is off and either there
        /// is no context or the context's ReturnUndefined gives null.
        /// </summary>
        public readonly ErrorValue thisBinding;
        /// <summary>
        /// Built before scopeRecord, because the root function is created from it. Initialize then
        /// runs with that root, so these three steps must keep this order.
        /// </summary>
        public readonly ScriptValue.JsObject globalObject;
        public readonly ScriptValue.NativeFunction scopeRecord;
        public readonly ScriptValue.ArrayValue objectPrototype;
        public readonly ScriptValue.BooleanValue functionPrototype;
        public readonly ScriptValue.NumberObject arrayPrototype;
        public readonly ScriptValue.StringValue2 stringPrototype;
        public readonly ScriptValue.DateTimeValue numberPrototype;
        public readonly ScriptValue.StringValue booleanPrototype;
        public readonly ScriptValue.SpinnerValue errorPrototype;
        public readonly ScriptValue.ClassValue datePrototype;
        public readonly ScriptValue.ScriptTarget regExpPrototype;
        public readonly ScriptValue.DomBindings mathObject;
        public readonly ScriptValue.ColorObject jsonObject;
        public readonly ScriptValue.EventHandlerValue symbolPrototype;
        public readonly ScriptValue.XmlNodeObject iteratorPrototype;
        public readonly ScriptValue.XmlDocumentObject generatorPrototype;
        public readonly ScriptValue.PointValue numericBase;
        public readonly ScriptValue.Rect2 errorConstructor;
        public readonly ScriptValue.AffineTransform weakMapConstructor;
        public readonly ScriptValue.ColorMatrix proxyConstructor;
        public readonly ScriptValue.ObjectWrapper functionConstructor;
        public readonly ScriptValue.BigIntConstructorBase bigIntConstructor;
        public readonly ScriptValue.RenderStyle arrayConstructor;
        public readonly ScriptValue.StringConstructorBase stringConstructor;
        public readonly ScriptValue.BevelEffect dateConstructor;
        public readonly ScriptValue.ReferenceValue regExpConstructor;
        public readonly ScriptValue.NativeFunction consoleObject;
        public readonly ScriptValue.NativeFunction printFunction;
        public readonly ScriptValue.NativeFunction timerObject;
        public readonly ScriptValue.NativeFunction encoderObject;
        public readonly ScriptValue.NativeFunction decoderObject;
        public readonly ScriptValue.NativeFunction sleepFunction;
        public readonly ScriptValue.NativeFunction fetchFunction;
        public readonly ScriptValue.NativeFunction documentObject;
        public readonly ScriptValue.NativeFunction windowObject;
        public readonly ScriptValue.NativeFunction storageObject;
        public readonly ScriptValue.NativeFunction eventTargetObject;
        public readonly ScriptValue.NativeFunction mutationObserver;
        public readonly ScriptValue.NativeFunction workerObject;
        public readonly ScriptValue.NativeFunction pointerObject;
        public readonly ScriptValue.NativeFunction resizeObserver;
        public readonly ScriptValue.NativeFunction sourceObject;
        public readonly ScriptValue.NativeFunction canvasObject;
        public readonly ScriptValue.NativeFunction videoObject;
        public readonly ScriptValue.NativeFunction audioObject;
        public readonly ScriptValue.NativeFunction storageEventObject;
        public readonly ScriptValue.NativeFunction locationObject;
        public readonly ScriptValue.NativeFunction historyObject;
        public readonly ScriptValue.NativeFunction navigatorObject;
        public readonly ScriptValue.NativeFunction screenObject;
        public readonly ScriptValue.NativeFunction performanceObject;
        public readonly ScriptValue.NativeFunction cryptoObject;
        /// <summary>
        /// The base object gets its own Realm built from the options. Every CreateEngineHandle call
        /// makes a new Realm, so the realm the built-ins share is a different instance from this
        /// one.
        /// </summary>
        public Builder(ImageSource a) : base(new ScriptValue.Realm(a.GetEngineOptions().RealmFlags)) {
            engineOptions = a.GetEngineOptions();
            thisBinding = new ErrorValue(this);
            // This single realm and scopeRecord are passed to every built-in and wrapper created
            // below.
            ScriptValue.Realm b = CreateEngineHandle();
            globalObject = ScriptValue.JsObject.CreateBuiltins(b);
            scopeRecord = ScriptValue.NativeFunction.CreateRoot(b, globalObject);
            globalObject.Initialize(b, scopeRecord);
            objectPrototype = ScriptValue.ArrayValue.Create(b, scopeRecord, globalObject);
            functionPrototype = ScriptValue.BooleanValue.CreateMembers(b, scopeRecord, globalObject);
            arrayPrototype = ScriptValue.NumberObject.CreateNumber(b, scopeRecord, globalObject);
            stringPrototype = ScriptValue.StringValue2.CreateString(b, scopeRecord, globalObject);
            numberPrototype = ScriptValue.DateTimeValue.Create(b, scopeRecord, globalObject);
            booleanPrototype = ScriptValue.StringValue.Create(b, scopeRecord, globalObject);
            errorPrototype = ScriptValue.SpinnerValue.Create(b, scopeRecord, globalObject);
            datePrototype = ScriptValue.ClassValue.Create(b, scopeRecord, globalObject);
            regExpPrototype = ScriptValue.ScriptTarget.Create(b, scopeRecord, globalObject);
            mathObject = ScriptValue.DomBindings.Create(b, scopeRecord, globalObject);
            jsonObject = ScriptValue.ColorObject.Create(b, scopeRecord, globalObject);
            symbolPrototype = ScriptValue.EventHandlerValue.Create(b, scopeRecord, globalObject);
            iteratorPrototype = ScriptValue.XmlNodeObject.Create(b, scopeRecord, globalObject);
            // Chained to iteratorPrototype rather than to globalObject, so this step must run
            // after the one above it.
            generatorPrototype = ScriptValue.XmlDocumentObject.Create(b, scopeRecord, iteratorPrototype);
            numericBase = ScriptValue.PointValue.CreateNumericRange(b, scopeRecord, globalObject);
            errorConstructor = ScriptValue.Rect2.Create(b, scopeRecord, globalObject);
            weakMapConstructor = ScriptValue.AffineTransform.CreateTransform(b, scopeRecord, globalObject);
            proxyConstructor = ScriptValue.ColorMatrix.Create(b, scopeRecord, globalObject);
            functionConstructor = ScriptValue.ObjectWrapper.CreateAssignment(b, scopeRecord, globalObject);
            // These four receive functionConstructor as their parent object, so they depend on the
            // step above having run first.
            bigIntConstructor = ScriptValue.BigIntConstructorBase.Create(b, scopeRecord, functionConstructor);
            arrayConstructor = ScriptValue.RenderStyle.Create(b, scopeRecord, functionConstructor);
            stringConstructor = ScriptValue.StringConstructorBase.Create(b, scopeRecord, functionConstructor);
            dateConstructor = ScriptValue.BevelEffect.Create(b, scopeRecord, functionConstructor);
            regExpConstructor = ScriptValue.ReferenceValue.Create(b, scopeRecord, globalObject);
            // Each wrapper below is stored in its field and added as a member with
            // BindingKind.All. Each one takes an object created above, so moving a line earlier
            // than the object it wraps would pass null.
            AddMemberWithFlags(StringTable.Get(1990520042), printFunction = new ScriptValue.Builder.RootConstructor(b, scopeRecord), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517429), consoleObject = new ScriptValue.Builder.ObjectConstructor(b, scopeRecord, globalObject), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990522420), timerObject = new ScriptValue.Builder.ArrayConstructor(b, scopeRecord, objectPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990522475), encoderObject = new ScriptValue.Builder.BooleanConstructor(b, scopeRecord, functionPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517434), decoderObject = new ScriptValue.Builder.NumberConstructor(b, scopeRecord, arrayPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517455), sleepFunction = new ScriptValue.Builder.StringConstructor(b, scopeRecord, stringPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990519657), fetchFunction = new ScriptValue.Builder.DateTimeConstructor(b, scopeRecord, numberPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517468), documentObject = new ScriptValue.Builder.StringValueConstructor(b, scopeRecord, booleanPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517472), windowObject = new ScriptValue.Builder.SpinnerConstructor(b, scopeRecord, errorPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517488), storageObject = new ScriptValue.Builder.ClassConstructor(b, scopeRecord, datePrototype), JsObject.BindingKind.All);
            // Kept in a field but not added as a member. It is only handed to the DomConstructor
            // on the next line.
            eventTargetObject = new ScriptValue.Builder.TargetConstructor(b, scopeRecord, regExpPrototype);
            AddMemberWithFlags(StringTable.Get(1990516997), mutationObserver = new ScriptValue.Builder.DomConstructor(b, scopeRecord, mathObject, eventTargetObject), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990521607), workerObject = new ScriptValue.Builder.ColorConstructor(b, scopeRecord, jsonObject), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517013), pointerObject = new ScriptValue.Builder.EventHandlerConstructor(b, scopeRecord, symbolPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517370), resizeObserver = new ScriptValue.Builder.XmlNodeConstructor(b, scopeRecord, iteratorPrototype), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517360), sourceObject = new ScriptValue.Builder.XmlDocumentConstructor(b, scopeRecord, generatorPrototype), JsObject.BindingKind.All);
            // These two members are added without storing them in a Builder field.
            AddMemberWithFlags(StringTable.Get(1990517030), new ScriptValue.HostFunctions(this), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517033), imageObject = new ScriptValue.ImageObject(this, a), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517053), new ScriptValue.HostDataObject(this, a.GetHostData()), JsObject.BindingKind.All);
            // Plain grouping object with three children: geometry, cmd and util. Each child holds
            // wrappers around numericBase, errorConstructor, weakMapConstructor, proxyConstructor,
            // functionConstructor and the objects derived from it, and regExpConstructor.
            var namespaces = new ScriptValue.JsObject(this);
            AddMemberWithFlags(StringTable.Get(1990517058), namespaces, JsObject.BindingKind.All);
            var geometry = new ScriptValue.JsObject(this);
            namespaces.AddMemberWithFlags(StringTable.Get(1990517078), geometry, JsObject.BindingKind.All);
            geometry.AddMemberWithFlags(StringTable.Get(1990517081), canvasObject = new ScriptValue.Builder.PointConstructor(b, scopeRecord, numericBase), JsObject.BindingKind.All);
            geometry.AddMemberWithFlags(StringTable.Get(1990517101), videoObject = new ScriptValue.Builder.RectConstructor(b, scopeRecord, errorConstructor), JsObject.BindingKind.All);
            geometry.AddMemberWithFlags(StringTable.Get(1990517117), audioObject = new ScriptValue.Builder.TransformConstructor(b, scopeRecord, weakMapConstructor), JsObject.BindingKind.All);
            geometry.AddMemberWithFlags(StringTable.Get(1990517122), storageEventObject = new ScriptValue.Builder.ColorMatrixConstructor(b, scopeRecord, proxyConstructor), JsObject.BindingKind.All);
            var cmd = new ScriptValue.JsObject(this);
            namespaces.AddMemberWithFlags(StringTable.Get(1990519425), cmd, JsObject.BindingKind.All);
            cmd.AddMemberWithFlags(StringTable.Get(1990517151), locationObject = new ScriptValue.Builder.WrapperConstructor(b, scopeRecord, functionConstructor), JsObject.BindingKind.All);
            cmd.AddMemberWithFlags(StringTable.Get(1990517642), historyObject = new ScriptValue.Builder.BigIntConstructor(b, scopeRecord, bigIntConstructor), JsObject.BindingKind.All);
            cmd.AddMemberWithFlags(StringTable.Get(1990517659), navigatorObject = new ScriptValue.Builder.RenderStyleConstructor(b, scopeRecord, arrayConstructor), JsObject.BindingKind.All);
            cmd.AddMemberWithFlags(StringTable.Get(1990517682), screenObject = new ScriptValue.Builder.StringConstructorImpl(b, scopeRecord, stringConstructor), JsObject.BindingKind.All);
            cmd.AddMemberWithFlags(StringTable.Get(1990517624), performanceObject = new ScriptValue.Builder.BevelConstructor(b, scopeRecord, dateConstructor), JsObject.BindingKind.All);
            var util = new ScriptValue.JsObject(this);
            namespaces.AddMemberWithFlags(StringTable.Get(1990517162), util, JsObject.BindingKind.All);
            util.AddMemberWithFlags(StringTable.Get(1990517176), cryptoObject = new ScriptValue.Builder.ReferenceConstructor(b, scopeRecord, regExpConstructor), JsObject.BindingKind.All);
            // Adds the builder itself as a member, so scripts can reach the global object from
            // inside it.
            AddMemberWithFlags(StringTable.Get(1990517193), this, JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517249), DoubleValue.NaN, JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517215), DoubleValue.PositiveInfinity, JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517230), DoubleValue.NegativeInfinity, JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990517246), ValueConstants.Instance, JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990524855), BooleanValue2.FromBool(false), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990524859), BooleanValue2.FromBool(true), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516750), NullValue.Instance, JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516753), new StringLiteral(StringTable.Get(1990516775)), JsObject.BindingKind.All);
            // Accessor whose getter is ResolveReferenceBase. It has no setter.
            AddMemberWithFlags(StringTable.Get(1990516783), new Binding.AccessorPair(b, scopeRecord, ResolveReferenceBase, null), JsObject.BindingKind.All);
            // The trailing integer equals the highest number of positional arguments the bound
            // helper reads directly. For example, ResolveDefinePropertyCall reads indexes 0
            // through 3 and gets 4.
            AddMemberWithFlags(StringTable.Get(1990516787), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveNullPrototype, 0), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516812), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveDefinePropertyCall, 4), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516825), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveUndefined, 0), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516848), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveBooleanClear, 1), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516876), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveBooleanSet, 1), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516895), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveCounterClear, 3), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516905), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveCounterSet, 3), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516922), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveNamedValue, 0), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516950), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveNamedValueAlias, 0), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516963), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveIsFiniteCheck, 1), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990516978), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ResolveIsNaNCheck, 1), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990518534), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ParseIntegerValue, 2), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990518549), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, ParseDoubleText, 1), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990518566), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, EncodeUriValue, 1), JsObject.BindingKind.All);
            AddMemberWithFlags(StringTable.Get(1990518571), new ScriptValue.NativeFunction.FunctionCall(b, scopeRecord, DecodeUriValue, 1), JsObject.BindingKind.All);
        }
        /// <summary>
        /// Returns a new Realm on every call. The public PointValue constructor calls it once for
        /// each instance.
        /// </summary>
        public ScriptValue.Realm CreateEngineHandle() {
            return new ScriptValue.Realm(engineOptions.RealmFlags);
        }
        public string GetHostName() {
            return engineOptions.HostName;
        }
        public double GetTimeout() {
            return engineOptions.Timeout;
        }
        /// <summary>
        /// With ReportErrors on, the result is a value that holds this builder and the unresolved
        /// name. With it off, the result is the context's undefined value, or thisBinding when the
        /// context is null or returns null. The other ResolveLazy methods follow the same pattern
        /// and differ only in the value type they create.
        /// </summary>
        public ScriptValue ResolveLazyObject(EvalContext a, string b) {
            if (engineOptions.ReportErrors) return new ScriptValue.LiteralValue(this, b);
            return a != null ? a.ReturnUndefined() ?? thisBinding : thisBinding;
        }
        public ScriptValue ResolveLazyArray(EvalContext a, string b) {
            if (engineOptions.ReportErrors) return new ScriptValue.Label(this, b);
            return a != null ? a.ReturnUndefined() ?? thisBinding : thisBinding;
        }
        public ScriptValue ResolveLazyFunction(EvalContext a, string b) {
            if (engineOptions.ReportErrors) return new ScriptValue.NamedValue2(this, b);
            return a != null ? a.ReturnUndefined() ?? thisBinding : thisBinding;
        }
        public ScriptValue ResolveLazyString(EvalContext a, string b) {
            if (engineOptions.ReportErrors) return new ScriptValue.TextConstant(this, b);
            return a != null ? a.ReturnUndefined() ?? thisBinding : thisBinding;
        }
        /// <summary>
        /// Turns the operator's symbol into a string and passes it to the private overload.
        /// </summary>
        public ScriptValue ResolveLazyError(EvalContext a, OperatorBase b) {
            return ResolveLazyError(a, b.GetSymbol().ToString());
        }
        private ScriptValue ResolveLazyError(EvalContext a, string b) {
            if (engineOptions.ReportErrors) return new ScriptValue.ErrorValueWithText(this, b);
            return a != null ? a.ReturnUndefined() ?? thisBinding : thisBinding;
        }
        public ScriptValue ResolveLazyBoolean(EvalContext a, string b) {
            if (engineOptions.ReportErrors) return new ScriptValue.NumberLiteral(this, b);
            return a != null ? a.ReturnUndefined() ?? thisBinding : thisBinding;
        }
        /// <summary>
        /// Ignores its arguments. It gives undefined when the context has no host or the host has
        /// no global object, and gives the global object otherwise.
        /// </summary>
        private ScriptValue ResolveReferenceBase(EvalContext a, ref ScriptValue.CallArguments b) {
            ContentStream2 c;
            var d = (c = a.GetHost()) == null ? null : c.GetGlobalObject();
            return d == null ? a.ReturnUndefined() : a.Return(d);
        }
        /// <summary>
        /// Ignores its arguments and returns a new default StringLiteral each time it is called.
        /// </summary>
        private ScriptValue ResolveNullPrototype(EvalContext a, ref ScriptValue.CallArguments b) {

            return a.Return(ScriptValue.StringLiteral.CreateDefault());

        }
        /// <summary>
        /// Needs at least three arguments: a target object, a comma-separated list of names or
        /// null, and a bitmask of kinds to set. An optional fourth bitmask selects kinds to clear.
        /// With fewer than three arguments, or a target that is not a JsObject, it returns
        /// undefined and changes nothing.
        /// </summary>
        private ScriptValue ResolveDefinePropertyCall(EvalContext a, ref ScriptValue.CallArguments b) {
            uint c;
            if ((c = b.GetArgCount()) < 3) return a.ReturnUndefined();
            ScriptValue d;
            ScriptValue.JsObject e;
            ScriptValue f;
            if ((d = b.Invoke(a, 0, out f)) != null) return a.ReturnError(d);
            if ((e = f as ScriptValue.JsObject) == null) return a.ReturnUndefined();
            string[] g = null;
            if ((d = b.Invoke(a, 1, out f)) != null) return a.ReturnError(d);
            // Only the exact null singleton leaves the name list null. Any other value is turned
            // into a string and split on commas without trimming, so "a, b" yields "a" and " b".
            if (!ReferenceEquals(ScriptValue.NullValue.Instance, f)) {
                string names;
                if ((d = f.GetString(a, out names)) != null) return d;
                g = names.Split(',');
            }
            int flags = 0;
            // Bits 1, 2 and 4 map to ReadOnly, DontEnum and DontDelete, and higher bits are
            // ignored. For example, 5 gives ReadOnly and DontDelete.
            if ((d = b.Invoke(a, 2, out f) ?? f.GetInt(a, out flags)) != null) return a.ReturnError(d);
            ScriptValue.JsObject.BindingKind f2 = ScriptValue.JsObject.BindingKind.None;
            if ((flags & 1) != 0) f2 |= ScriptValue.JsObject.BindingKind.ReadOnly;
            if ((flags & 2) != 0) f2 |= ScriptValue.JsObject.BindingKind.DontEnum;
            if ((flags & 4) != 0) f2 |= ScriptValue.JsObject.BindingKind.DontDelete;
            ScriptValue.JsObject.BindingKind f3 = ScriptValue.JsObject.BindingKind.None;
            // When the fourth argument is present, the mask starts at All and each set bit removes
            // one kind, so 2 gives All without DontEnum. The flags variable is reused here.
            // Without a fourth argument, the mask stays None.
            if (c > 3) {
                if ((d = b.Invoke(a, 3, out f) ?? f.GetInt(a, out flags)) != null) return a.ReturnError(d);
                f3 = ScriptValue.JsObject.BindingKind.All;
                if ((flags & 1) != 0) f3 &= ~ScriptValue.JsObject.BindingKind.ReadOnly;
                if ((flags & 2) != 0) f3 &= ~ScriptValue.JsObject.BindingKind.DontEnum;
                if ((flags & 4) != 0) f3 &= ~ScriptValue.JsObject.BindingKind.DontDelete;
            }
            // Passes the names, the kinds to add and the second mask to UpdateFlags, which decides
            // how the masks are applied.
            e.UpdateFlags(g, f2, f3);
            return a.ReturnUndefined();

        }
        private ScriptValue ResolveUndefined(EvalContext a, ref ScriptValue.CallArguments b) {

            return a.ReturnUndefined();

        }
        private ScriptValue ResolveBooleanClear(EvalContext a, ref ScriptValue.CallArguments b) {

            return ApplyBooleanFlag(false, a, ref b);

        }
        private ScriptValue ResolveBooleanSet(EvalContext a, ref ScriptValue.CallArguments b) {

            return ApplyBooleanFlag(true, a, ref b);

        }
        private ScriptValue ResolveCounterClear(EvalContext a, ref ScriptValue.CallArguments b) {

            return ApplyIndexedAccess(false, a, ref b);

        }
        private ScriptValue ResolveCounterSet(EvalContext a, ref ScriptValue.CallArguments b) {

            return ApplyIndexedAccess(true, a, ref b);

        }
        /// <summary>
        /// Shared by ResolveBooleanClear and ResolveBooleanSet, which differ only in the bool
        /// passed on. It reads the first argument as an integer id and passes it with the bool to
        /// the scheduler's Cancel. With no arguments it returns undefined.
        /// </summary>
        private ScriptValue ApplyBooleanFlag(bool a, EvalContext b, ref ScriptValue.CallArguments e) {
            if (e.GetArgCount() <= 0) return b.ReturnUndefined();
            int id = 0;
            ScriptValue f;
            ScriptValue g;
            if ((f = e.Invoke(b, 0, out g) ?? g.GetInt(b, out id)) != null) return b.ReturnError(f);
            b.GetScheduler().Cancel(id, a);
            return b.ReturnUndefined();
        }
        /// <summary>
        /// Shared by ResolveCounterClear and ResolveCounterSet. The second argument decides the
        /// form of the call: a number is a delay for a function in the first argument, and a string
        /// is a member name on an object in the first argument, with the delay read from the third
        /// argument. With fewer than two arguments it returns undefined.
        /// </summary>
        private ScriptValue ApplyIndexedAccess(bool a, EvalContext b, ref ScriptValue.CallArguments e) {
            ScriptValue f;
            ScriptValue g;
            double h;
            uint i;
            uint j;
            if ((j = e.GetArgCount()) < 2) return b.ReturnUndefined();
            string k = null;
            if ((f = e.Invoke(b, 1, out g)) != null) return b.ReturnError(f);
            // With exactly two arguments, or a constant or NumberObject value, the second argument
            // is always read as a number. The string path therefore needs a third argument, which
            // the member-name branch reads.
            if (j <= 2 ||
                g is ScriptValue.ConstantBase ||
                g is ScriptValue.NumberObject) {
                if ((f = g.GetNumber(b, out h)) != null) return b.ReturnError(f);
                // NaN fails both comparisons, so it gives undefined just as a negative value or
                // one above uint.MaxValue does. The cast truncates, so 12.9 becomes 12.
                if (!(h >= 0) || !(h <= uint.MaxValue)) return b.ReturnUndefined();
                i = (uint)h;
            } else if (g is ScriptValue.StringLiteral ||
                g is ScriptValue.StringValue2) {
                if ((f = g.GetString(b, out k)) != null) return b.ReturnError(f);
                i = 0;
            } else {
                // Any other value is tried as a number first, and only if that conversion fails is
                // it read as a member name.
                if ((f = g.GetNumber(b, out h)) == null) {
                    if (!(h >= 0) || !(h <= uint.MaxValue)) return b.ReturnUndefined();
                    i = (uint)h;
                } else {
                    if ((f = g.GetString(b, out k)) != null) return b.ReturnError(f);
                    i = 0;
                }
            }
            // The first argument is read only after the delay or name has been decided.
            if ((f = e.Invoke(b, 0, out g)) != null) return b.ReturnError(f);
            if (k == null) {
                ScriptValue.NativeFunction l;
                if ((l = g as ScriptValue.NativeFunction) == null) return b.ReturnUndefined();
                // Extra arguments start at the scope offset plus 2, which skips the function and
                // the delay. The scheduler's result is returned to the script.
                return b.Return(b.GetScheduler().Schedule(a, b.GetThis(), l, i, new ScriptValue.ArgumentSource(e.Scope.GetItems(), e.Scope.GetCollection(), e.Scope.GetOffset() + 2)));
            } else {
                ScriptValue.JsObject l2;
                if ((l2 = g as ScriptValue.JsObject) == null) return b.ReturnUndefined();
                h = 0;
                if ((f = e.Invoke(b, 2, out g) ?? g.GetNumber(b, out h)) != null) return b.ReturnError(f);
                if (!(h >= 0) || !(h <= uint.MaxValue)) return b.ReturnUndefined();
                i = (uint)h;
                // In this form the name and the delay take up three slots, so forwarded arguments
                // start at offset plus 3.
                return b.Return(b.GetScheduler().Schedule(a, b.GetThis(), l2, k, i, new ScriptValue.ArgumentSource(e.Scope.GetItems(), e.Scope.GetCollection(), e.Scope.GetOffset() + 3)));
            }
        }
        /// <summary>
        /// Looks up a named member on this builder. That member must be a JsObject whose Payload is
        /// a ContentStream2, and the result is the name of that stream's image source. Any other
        /// shape returns undefined, and a lookup failure is returned as an error.
        /// </summary>
        private ScriptValue ResolveNamedValue(EvalContext a, ref ScriptValue.CallArguments b) {
            ScriptValue c;
            ScriptValue d;
            ScriptValue.JsObject e;
            if ((c = FindValue(a, this, StringTable.Get(1990518586), out d, out e)) != null) return a.ReturnError(c);
            var f = d as ScriptValue.JsObject;
            if (f == null) return a.ReturnUndefined();
            var g = f.Payload as ContentStream2;
            if (g == null) return a.ReturnUndefined();
            return a.Return(g.GetImageSource().GetName());
        }
        /// <summary>
        /// Gives the same result as ResolveNamedValue under a second member name.
        /// </summary>
        private ScriptValue ResolveNamedValueAlias(EvalContext a, ref ScriptValue.CallArguments b) {
            return ResolveNamedValue(a, ref b);
        }
        /// <summary>
        /// With no argument, or when conversion fails with an ErrorValue, it tests
        /// ValueConstants.Instance converted to a double. Any other non-null failure is passed back
        /// unchanged.
        /// </summary>
        private ScriptValue ResolveIsFiniteCheck(EvalContext a, ref ScriptValue.CallArguments b) {
            double c;
            if (b.GetArgCount() <= 0) c = ValueConstants.Instance.ConvertToDouble(a.GetBuilder());
            else {
                ScriptValue d;
                ScriptValue e;
                c = 0;
                if ((d = b.Invoke(a, 0, out e) ?? e.GetNumber(a, out c)) != null) {
                    if (!(d is ErrorValue)) return d;
                    c = ValueConstants.Instance.ConvertToDouble(a.GetBuilder());
                }
            }
            // NaN fails both comparisons and infinities fall outside the range, so only finite
            // numbers give true. For example, 1e308 gives true.
            return a.Return(double.MinValue <= c && c <= double.MaxValue);
        }
        /// <summary>
        /// Uses the same argument and fallback handling as ResolveIsFiniteCheck, with double.IsNaN
        /// as the test.
        /// </summary>
        private ScriptValue ResolveIsNaNCheck(EvalContext a, ref ScriptValue.CallArguments b) {
            double c;
            if (b.GetArgCount() <= 0) c = ValueConstants.Instance.ConvertToDouble(a.GetBuilder());
            else {
                ScriptValue d;
                ScriptValue e;
                c = 0;
                if ((d = b.Invoke(a, 0, out e) ?? e.GetNumber(a, out c)) != null) {
                    if (!(d is ErrorValue)) return d;
                    c = ValueConstants.Instance.ConvertToDouble(a.GetBuilder());
                }
            }
            return a.Return(double.IsNaN(c));
        }
        /// <summary>
        /// With no arguments it returns NaN. A second argument of 0 keeps radix 10 with prefix
        /// detection. Any other value turns prefix detection off, even 10, and must lie between 2
        /// and 36, or the result is NaN.
        /// </summary>
        private ScriptValue ParseIntegerValue(EvalContext a, ref ScriptValue.CallArguments b) {
            uint argCount;
            if ((argCount = b.GetArgCount()) <= 0) return a.ReturnNaN();
            ScriptValue error;
            ScriptValue arg;
            if ((error = b.Invoke(a, 0, out arg)) != null) return a.ReturnFailure(error);
            string text;
            if ((error = arg.GetString(a, out text)) != null) return a.ReturnFailure(error);
            int radix = 10;
            var prefixed = true;
            if (argCount > 1) {
                if ((error = b.Invoke(a, 1, out arg)) != null) return a.ReturnFailure(error);
                if ((error = arg.GetInt(a, out radix)) != null) return a.ReturnFailure(error);
                prefixed = radix == 0;
                if (radix == 0) radix = 10;
                else if (radix < 2 || radix > 36) return a.ReturnNaN();
            }
            // An empty string is NaN.
            if (text.Length <= 0) return a.ReturnNaN();
            int pos;
            var negative = false;
            // Skips leading whitespace. A string that is all whitespace returns NaN before reading
            // past its end.
            for (pos = 0; char.IsWhiteSpace(text, pos); ++pos) if (pos + 1 >= text.Length) return a.ReturnNaN();
            // A sign with nothing after it is NaN. A minus sets negative, which is applied only to
            // the final result.
            if (text[pos] == '-') {
                if (++pos >= text.Length) return a.ReturnNaN();
                negative = true;
            } else if (text[pos] == '+') if (++pos >= text.Length) return a.ReturnNaN();
            // A leading zero is consumed here, and if it is the last character the result is 0.
            // With no radix or a radix of 0, a following "x" or "X" switches to 16 and a
            // following 0–7 switches to 8, so "017" gives 15. Any other next character returns 0,
            // so "09" and "0.5" both give 0. Under radix 16 an optional "x" or "X" after the zero
            // is skipped. Otherwise the zero is read again as a digit, so "0g" in radix 16 gives
            // 0 and "09" in radix 10 gives 9.
            if (text[pos] == '0') {
                // This early return ignores the sign, so "-0" and "+0" both give the ReturnZero
                // result.
                if (++pos >= text.Length) return a.ReturnZero();
                char c2;
                switch (radix) {
                    case 10 when prefixed:
                        if ((c2 = text[pos]) == 'x' || c2 == 'X') {
                            // "0x" with nothing after it gives NaN rather than 0.
                            if (++pos >= text.Length) return a.ReturnNaN();
                            radix = 16;
                        } else if ('0' <= c2 && c2 <= '7') radix = 8;
                        else return a.ReturnZero();
                        break;
                    case 16 when text[pos] == 'x' || text[pos] == 'X':
                        if (++pos >= text.Length) return a.ReturnNaN();
                        break;
                    default:
                        --pos;
                        break;
                }
            }
            double result = 0;
            char c;
            // For radix 10 or below, valid digits run from '0' up to but not including '0' plus
            // the radix, so radix 8 stops at '8'. The first character must be valid, or the result
            // is NaN.
            if (radix <= 10) {
                var limit = (char)(48 + radix);
                if ((c = text[pos]) < '0' || c >= limit) return a.ReturnNaN();
                do {
                    // Each digit is added to the running value times the radix, so "12z" in radix
                    // 10 gives 1, then 12, and stops at 'z'. The value is a double, so very long
                    // inputs lose precision instead of overflowing.
                    result = c - '0' + radix * result;
                    if (++pos >= text.Length || (c = text[pos]) < '0') break;
                } while (c < limit);
            } else {
                // 55 is 'A' minus 10 and 87 is 'a' minus 10, so the letter limits are exclusive.
                // Radix 16 gives 'G' and 'g', which allows A–F and a–f, and radix 36 allows up to
                // Z and z.
                var d = (char)(55 + radix);
                var e = (char)(87 + radix);
                c = text[pos];
                // The first character must be a valid digit or letter for the radix, or the result
                // is NaN. Parsing then stops at the first invalid character or at the end of the
                // string.
                if (!('0' <= c && c <= '9') && !('A' <= c && c < d) && !('a' <= c && c < e)) return a.ReturnNaN();
                while (true) {
                    if ('0' <= c && c <= '9') result = c - '0' + radix * result;
                    else if ('A' <= c && c < d) result = c - 'A' + 10 + radix * result;
                    else if ('a' <= c && c < e) result = c - 'a' + 10 + radix * result;
                    else break;
                    if (++pos >= text.Length) break;
                    c = text[pos];
                }
            }
            return a.Return(negative ? -result : result);
        }
        /// <summary>
        /// With no arguments it returns NaN. Otherwise it converts the first argument to a string
        /// and gives EvalContext.ParseNumber's result. Conversion failures go through
        /// ReturnFailure.
        /// </summary>
        private ScriptValue ParseDoubleText(EvalContext a, ref ScriptValue.CallArguments b) {
            ScriptValue c;
            if (b.GetArgCount() <= 0) return a.ReturnNaN();
            ScriptValue d;
            if ((c = b.Invoke(a, 0, out d)) != null) return a.ReturnFailure(c);
            string e;
            if ((c = d.GetString(a, out e)) != null) return a.ReturnFailure(c);
            return a.Return(EvalContext.ParseNumber(e));
        }
        /// <summary>
        /// The argument and fallback handling matches ResolveIsFiniteCheck, using strings.
        /// Uri.EscapeDataString percent-encodes everything except the unreserved characters, so "a
        /// b/c" becomes "a%20b%2Fc".
        /// </summary>
        private ScriptValue EncodeUriValue(EvalContext a, ref ScriptValue.CallArguments b) {
            ScriptValue c;
            ScriptValue f;
            string g;
            if (b.GetArgCount() <= 0) g = ValueConstants.Instance.ConvertToString(a.GetBuilder());
            else {
                g = null;
                if ((c = b.Invoke(a, 0, out f) ?? f.GetString(a, out g)) != null) {
                    if (!(c is ErrorValue)) return c;
                    g = ValueConstants.Instance.ConvertToString(a.GetBuilder());
                }
            }
            return a.Return(Uri.EscapeDataString(g));
        }
        /// <summary>
        /// The input handling is the same as in EncodeUriValue. Uri.UnescapeDataString decodes
        /// percent escapes, so "a%20b" becomes "a b".
        /// </summary>
        private ScriptValue DecodeUriValue(EvalContext a, ref ScriptValue.CallArguments b) {
            ScriptValue c;
            ScriptValue f;
            string g;
            if (b.GetArgCount() <= 0) g = ValueConstants.Instance.ConvertToString(a.GetBuilder());
            else {
                g = null;
                if ((c = b.Invoke(a, 0, out f) ?? f.GetString(a, out g)) != null) {
                    if (!(c is ErrorValue)) return c;
                    g = ValueConstants.Instance.ConvertToString(a.GetBuilder());
                }
            }
            return a.Return(Uri.UnescapeDataString(g));
        }
    }
    internal partial class PointValue : ScriptValue.JsObject {
        /// <summary>
        /// Set only by the public constructor. The protected constructor leaves both at zero.
        /// </summary>
        public double rangeStart;
        public double rangeEnd;
        /// <summary>
        /// Lets derived types supply their own realm, prototype and function, as CreateNumericRange
        /// does.
        /// </summary>
        protected PointValue(ScriptValue.Realm a, ScriptValue.JsObject b, ScriptValue.NativeFunction e) : base(a, b, e) {
        }
        /// <summary>
        /// Needs a Builder whose constructor has finished, because numericBase and canvasObject are
        /// both assigned there. Each instance also gets a new Realm from CreateEngineHandle.
        /// </summary>
        public PointValue(ScriptValue.Builder a, double b, double e) : base(a.CreateEngineHandle(), a.numericBase, a.canvasObject) {
            rangeStart = b;
            rangeEnd = e;
        }

        /// <summary>
        /// Writes the first argument's number plus g into e, so an argument of 3 with g of 2 sets e
        /// to 5. With no argument it uses ValueConstants.Instance converted to a double. If
        /// conversion fails, the error is returned and e keeps its old value.
        /// </summary>
        internal static ScriptValue ApplyRangeOffset(EvalContext a, ref ScriptValue.CallArguments b, ref double e, double g) {
            ScriptValue f;
            ScriptValue h;
            if (b.GetArgCount() <= 0) e = ValueConstants.Instance.ConvertToDouble(a.GetBuilder()) + g;
            else {
                double i = 0;
                if ((f = b.Invoke(a, 0, out h) ?? h.GetNumber(a, out i)) != null) return a.ReturnError(f);
                e = i + g;
            }
            return a.ReturnUndefined();
        }

        /// <summary>
        /// Returns a VectorMembers instance typed as PointValue. Builder stores it as numericBase.
        /// </summary>
        public static ScriptValue.PointValue CreateNumericRange(ScriptValue.Realm a, ScriptValue.NativeFunction b, ScriptValue.JsObject e) {

            return new ScriptValue.PointValue.VectorMembers(a, b, e);

        }
    }
}
