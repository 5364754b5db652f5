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
