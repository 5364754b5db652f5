using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct RenderState2 : IHandleReleaser {
	private CallbackDelegates _handle;
	private RenderStateData _data;
	internal RenderState2(CallbackDelegates handle) {
		_handle = handle;
		// _data stays null when the handle reports empty, so every accessor that reads _data
		// throws NullReferenceException on an empty state.
		_data = _handle.__na25910a241a999fe74b2ba2b() ? null : new RenderStateData();
	}
	public bool IsEmpty() {
		return _handle.__na25910a241a999fe74b2ba2b();
	}
	public override bool Equals(object obj) {
		return obj is RenderState2 && this==(RenderState2)obj;
	}
	public override int GetHashCode() {
		// Hashes the handle only, which keeps it consistent with the == operator.
		return _handle.GetHashCode();
	}
	public static bool operator==(RenderState2 left,RenderState2 right) {
		// Two states are equal exactly when they wrap the same handle. Label, brush, observer and
		// the other _data fields are not compared.
		return left._handle==right._handle;
	}
	public static bool operator!=(RenderState2 left,RenderState2 right) {
		return left._handle!=right._handle;
	}
	internal void ResetData() {
		// Discards any label, brush, observer and local flags, giving a blank set, or null if the
		// handle is now empty.
		_data=_handle.__na25910a241a999fe74b2ba2b() ? null : new RenderStateData();
	}
		public bool Enabled() {
			// The flag accessors go through the handle rather than _data, so they still work when
			// IsEmpty is true.
			return _handle.amgy((uint)0,StringTable.adwg(1990199059));
		}
		public void Enabled(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199059),value);
		}
		public bool Locked() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199086));
		}
		public void Locked(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199086),value);
		}
		public bool Hidden() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199102));
		}
		public void Hidden(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199102),value);
		}
		public bool Selected() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199126));
		}
		public void Selected(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199126),value);
		}
		public bool Expanded() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199149));
		}
		public void Expanded(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199149),value);
		}
		public bool Pinned() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199180));
		}
		public void Pinned(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199180),value);
		}
		public bool Dirty() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199187));
		}
		public void Dirty(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199187),value);
		}
		public bool Visible() {
			return _handle.amgy((uint)0,StringTable.adwg(1990199212));
		}
		public void Visible(bool value) {
			_handle.amht((uint)0,StringTable.adwg(1990199212),value);
		}
		private sealed class RenderStateData {
			public string Label;
			public string Description;
			public dis.diu Brush;
			public dis.ExportMode Pen;
			public IRenderObserver Observer;
			public bool IsHighlighted;
			public bool IsReadOnly;
		}
		internal interface IRenderObserver {
			void OnAttached(IDocumentWriter writer);
			void OnVersionChanged(uint version);
		}
		/// <summary>
		/// _data is a reference, so copies of this struct share one set of label, brush, pen,
		/// observer and local flags.
		/// </summary>
		public string Label() {
			return _data.Label;
		}
		public void Label(string value) {
			_data.Label=value;
		}
		public string Description() {
			return _data.Description;
		}
		public void Description(string value) {
			_data.Description=value;
		}
		public dis.diu Brush() {
			return _data.Brush;
		}
		public void Brush(dis.diu value) {
			_data.Brush=value;
		}
		public dis.ExportMode Pen() {
			return _data.Pen;
		}
		public void Pen(dis.ExportMode value) {
			_data.Pen=value;
		}
		public int Order() {
			// Order is stored on the handle like the flags, unlike the other non-flag fields.
			return _handle.amgv((uint)0,StringTable.adwg(1990199216),null);
		}
		public void Order(int value) {
			_handle.amhq((uint)0,StringTable.adwg(1990199216),value);
		}
		public IRenderObserver Observer() {
			return _data.Observer;
		}
		public void Observer(IRenderObserver value) {
			_data.Observer=value;
		}
		public bool IsHighlighted() {
			return _data.IsHighlighted;
		}
		public void IsHighlighted(bool value) {
			_data.IsHighlighted=value;
		}
		public bool IsReadOnly() {
			return _data.IsReadOnly;
		}
		public void IsReadOnly(bool value) {
			_data.IsReadOnly=value;
		}
}
