namespace WebAlvetor.ABCpdf7.Operations {
	using System.ComponentModel;

	/// <summary>
	/// The Application for XpsImportOperation.ImportAny.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The Application for XpsImportOperation.ImportAny.")]
	internal enum ImportApplicationType {
		/// <summary>
		///The application determined by the file association in the Shell (Windows Explorer).
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The application determined by the file association in the Shell (Windows Explorer).")]
		ShellAssociation = 0,
		/// <summary>
		///Microsoft Word.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft Word.")]
		MicrosoftWord = 1,
		/// <summary>
		/// Microsoft Excel.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft Excel.")]
		MicrosoftExcel = 2,
		/// <summary>
		/// Microsoft PowerPoint.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft PowerPoint.")]
		MicrosoftPowerPoint = 3,
		/// <summary>
		/// Microsoft InfoPath.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft InfoPath.")]
		MicrosoftInfoPath = 4,
		/// <summary>
		/// Microsoft OneNote.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft OneNote.")]
		MicrosoftOneNote = 5,
		/// <summary>
		/// Microsoft Publisher.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft Publisher.")]
		MicrosoftPublisher = 6,
		/// <summary>
		/// Microsoft Project.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft Project.")]
		MicrosoftProject = 7,
		/// <summary>
		/// Microsoft Visio.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft Visio.")]
		MicrosoftVisio = 8,
		/// <summary>
		/// Microsoft Outlook.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Microsoft Outlook.")]
		MicrosoftOutlook = 9
	}

}
