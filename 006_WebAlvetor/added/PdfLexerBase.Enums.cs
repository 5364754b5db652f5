partial class PdfLexerBase
{
	internal enum ObjectKind
	{
		OutputIsInteractive = 0,
		OutputIsPrint = 1,
		Unknown = 2,
		// Stream/Object/Xref: the kinds ActionResolver's GetObjectKindText names.
		Stream = OutputIsInteractive,
		Object = OutputIsPrint,
		Xref = 3,
	}
	internal enum ParseMessageKind
	{
		Error = 0,
		IgnoredUnknown = 1,
		Unused = 2,
		OperandsNotFound = 3,
		TooFewOperands = 4,
		TooManyOperands = 5,
	}
	internal enum ParseErrorKind
	{
		BadOperand = 0,
		OperationFailedDueToLimit = 1,
		BadOperatorTryingAgain = 2,
		CatchAll = 3,
		Ignore = 4,
		OperandBufferNotFound = 5,
		OperandExceedsLimit = 6,
		OperandNotFound = 7,
		OperationFailed = 8,
		OperationSuccessfulDueToIncomplete = 9,
		OperationSuccessfulDueToRecovery = 10,
		OperatorNotFound = 11,
		Parse = 12,
		TooFewOperands = 13,
		TooManyOperands = 14,
		UndefinedAfterEOR = 15,
		UndefinedAfterRecovery = 16,
		UndefinedCorruption = 17,
		UndefinedImplementationLimit = 18,
		UndefinedOperationFailed = 19,
		UndefinedOperationFailedDueToLimit = 20,
		UndefinedParse = 21,
		Unexpected = 22,
		Unknown = 23,
	}
}
