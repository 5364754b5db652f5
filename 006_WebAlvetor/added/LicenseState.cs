// Restored for the build: the enum is missing from every copy (015's twin FeatureLevel casts to an undeclared enum);
// the native licence type (ImageGlueSettings.GetLicenseType) is cast to it and IsLicensedState tests Demo and Trial;
// AppEnvironment casts it on to LicenseKind. The engine's numbers are not shown: native value not shown: distinct
// placeholder value (lead decision). Demo and Trial share no bit with LicenseKind's members (Professional 1,
// Standard 2) nor 0, so a demo or trial state never reads as a licensed kind.
internal enum LicenseState
{
    Demo = 1 << 2,
    Trial = 1 << 3,
}
