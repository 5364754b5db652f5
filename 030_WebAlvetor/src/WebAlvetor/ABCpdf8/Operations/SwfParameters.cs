/*
 * Holds optional settings for the SWF machine and applies them in ApplyTo, which the Flash import
 * calls once before the first frame is advanced. Each setting is applied only when it is present,
 * and stage width and height are also skipped unless SwfUtils.TryGetWithinPositiveInt32 accepts
 * them. Alignment and scale mode are cast directly to the SwfData enums, so their numeric values
 * have to match.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Operations {

	/// <summary>
	/// Parameters for initializing the SWF machine.
	/// </summary>
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Parameters for initializing the SWF machine.")]
	internal sealed class SwfParameters {

		#region Properties

		private Nullable<Double> _stageWidth;
		/// <summary>
		/// The stage width in twips when the scale mode is NoScale.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage width in twips when the scale mode is NoScale.")]
		public Nullable<Double> StageWidth { get { return this._stageWidth; } set { this._stageWidth = value; } }

		private Nullable<Double> _stageHeight;
		/// <summary>
		/// The stage height in twips when the scale mode is NoScale.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage height in twips when the scale mode is NoScale.")]
		public Nullable<Double> StageHeight { get { return this._stageHeight; } set { this._stageHeight = value; } }

		private Nullable<ContentAlign> _stageAlign;
		/// <summary>
		/// The stage alignment.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage alignment.")]
		public Nullable<ContentAlign> StageAlign { get { return this._stageAlign; } set { this._stageAlign = value; } }

		private Nullable<ContentScaleMode> _stageScaleMode;
		/// <summary>
		/// The stage scale mode.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage scale mode.")]
		public Nullable<ContentScaleMode> StageScaleMode { get { return this._stageScaleMode; } set { this._stageScaleMode = value; } }

		private IEnumerable<KeyValuePair<String, Object>> _flashVars;
		/// <summary>
		/// The Flash variables.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Flash variables.")]
		public IEnumerable<KeyValuePair<String, Object>> FlashVars {
			get { return this._flashVars; }
			set { this._flashVars = value; }
		}

		#endregion

		/// <summary>
		/// Settings that are left null leave the machine's own values in place, so applying an
		/// empty instance changes nothing.
		/// </summary>
		internal void ApplyTo(SwfMachine machine) {
			Double v;
			// A width or height that TryGetWithinPositiveInt32 rejects is ignored without an error
			// rather than passed to the machine.
			if (SwfUtils.TryGetWithinPositiveInt32(this._stageWidth, out v)) {
				machine.SetStageNoScaleWidth(v);
			}
			if (SwfUtils.TryGetWithinPositiveInt32(this._stageHeight, out v)) {
				machine.SetStageNoScaleHeight(v);
			}
			if (this._stageAlign != null) {
				machine.StageAlign = (SwfData.StageAlign)this._stageAlign.Value;
			}
			if (this._stageScaleMode != null) {
				machine.ScaleMode = (SwfData.ScaleMode)this._stageScaleMode.Value;
			}
			if (this._flashVars != null) {
				// The Flash variables are handed to SwfUtils as given; a null sequence skips the
				// step entirely.
				SwfUtils.ApplyFlashVars(machine, this._flashVars);
			}
		}
	}

}
