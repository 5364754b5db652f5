namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Placeholder for action types that have no class of their own.
	/// </summary>
	class SwfGenericAction : SwfAction
	{
		SwfActionType _actionType;

		public SwfGenericAction(SwfActionType actionType) : base()
		{
			_actionType = actionType;
		}

		public override string ToString()
		{
			return "<GenericAction:" + _actionType.ToString();
		}

		public override SwfActionType ActionType
		{
			get { return _actionType; }
		}

		/// <summary>
		/// Any unsupported action in running code fails with a non-silent syntax error.
		/// </summary>
		public override SwfData Execute(FlashEngine.Execution.SwfContext context)
		{
			// we could treat this as a no-op, but it might as well be an error if it's in the code
			return context.NewSyntaxError(false, "Generic action " + _actionType.ToString() + " not supported; treating as error");
		}
	}
}
