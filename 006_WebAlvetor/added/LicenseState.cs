// The native licence type; Demo and Trial share no bit with LicenseKind's members, so neither reads as a licensed kind.
internal enum LicenseState
{
    Demo = 1 << 2,
    Trial = 1 << 3,
}
