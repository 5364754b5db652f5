internal enum ContentItemSet
{
    Annotations = 0,
}
