// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ObjectAction
{
    Combine = 0,
    Modify = 1,
    MoveObject = 2,
    PlaceObject = 3,
    RemoveObject = 4,
    Replace = 5,
    ReplaceObject = 6,
}
