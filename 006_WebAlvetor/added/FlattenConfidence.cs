// Restored for the build: missing from every copy. FlattenTransOperation casts its Confidence to int and accepts
// only the levels 0 to 2 ("Only confidence levels 0 to 2 are accepted"): an enum (a member-less class cannot be
// cast to int); the code names none of its members.
internal enum FlattenConfidence
{
}
