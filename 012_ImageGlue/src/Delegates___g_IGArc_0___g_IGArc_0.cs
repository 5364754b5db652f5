/// <summary>
/// Handler signature that receives the sender and an OperationArgs for the operation performed on
/// an object.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
internal delegate void IndirectOperationHandler(object sender, OperationArgs args);
