// Restored for the build: missing from every copy (a previous placeholder declared it as a class).
// The key code of a key-press event (PendingBatch.Header): the button-condition reader stores
// KeyStateFlags.GetKeyCode() (7 bits, cast from a byte) in it, the clip-action reader the key-code byte cast to
// KeyCode (its name there: alias), and both test it as `(byte)Header != 0`: a byte-sized enum; the codes are the
// SWF format's key codes, none of which the code names.
internal enum bjs : byte
{
}
