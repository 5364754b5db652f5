using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// Parameters for initializing the SWF machine.
	/// </summary>
	[Category("Settings"), Description("Parameters for initializing the SWF machine.")]
	internal sealed class SwfParameters
	{
		#region Fields

		private double? _stageWidth = null;
		private double? _stageHeight = null;
		private ContentAlign? _stageAlign = null;
		private ContentScaleMode? _stageScaleMode = null;
		private IEnumerable<KeyValuePair<string, object>> _flashVars = null;

		#endregion

		#region Properties

		/// <summary>
		/// The stage width in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings"), Description("The stage width in twips when the scale mode is NoScale.")]
		public double? StageWidth
		{
			get { return _stageWidth; }
			set { _stageWidth = value; }
		}

		/// <summary>
		/// The stage height in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings"), Description("The stage height in twips when the scale mode is NoScale.")]
		public double? StageHeight
		{
			get { return _stageHeight; }
			set { _stageHeight = value; }
		}

		/// <summary>
		/// The stage alignment.
		/// </summary>
		[Category("Settings"), Description("The stage alignment.")]
		public ContentAlign? StageAlign
		{
			get { return _stageAlign; }
			set { _stageAlign = value; }
		}

		/// <summary>
		/// The stage scale mode.
		/// </summary>
		[Category("Settings"), Description("The stage scale mode.")]
		public ContentScaleMode? StageScaleMode
		{
			get { return _stageScaleMode; }
			set { _stageScaleMode = value; }
		}

		/// <summary>
		/// The Flash variables.
		/// </summary>
		[Category("Settings"), Description("The Flash variables.")]
		public IEnumerable<KeyValuePair<string, object>> FlashVars
		{
			get { return _flashVars; }
			set { _flashVars = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Only settings that were given are applied, so unset values leave the machine's own
		/// defaults as they are.
		/// </summary>
		internal void ApplyTo(SwfMachine machine)
		{
			double tw;
			// A width or height is applied only when TryGetWithinPositiveInt32 accepts it; null or
			// rejected values are skipped without an error.
			if (SwfUtils.TryGetWithinPositiveInt32(_stageWidth, out tw))
				machine.SetStageNoScaleWidth(tw);
			if (SwfUtils.TryGetWithinPositiveInt32(_stageHeight, out tw))
				machine.SetStageNoScaleHeight(tw);
			// Alignment and scale mode are cast straight to the machine's own enums, so their
			// numeric values must match those of ContentAlign and ContentScaleMode.
			if (_stageAlign.HasValue)
				machine.StageAlign = (SwfData.StageAlign)_stageAlign.Value;
			if (_stageScaleMode.HasValue)
				machine.ScaleMode = (SwfData.ScaleMode)_stageScaleMode.Value;
			if (_flashVars != null)
				SwfUtils.ApplyFlashVars(machine, _flashVars);
		}

		#endregion
	}
}
