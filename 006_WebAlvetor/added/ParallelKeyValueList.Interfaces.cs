// The two views implement the callback pair of IBidirectionalList under other names: each forwards to the
// view's one getter and setter of a factory of that type.
internal sealed partial class ParallelKeyValueList<TKey, TValue>
{
    private sealed partial class KeyListView
    {
        System.Func<TValue> global::IBidirectionalList<TKey, TValue>.GetCallback() { return GetValueFactory(); }
        void global::IBidirectionalList<TKey, TValue>.SetCallback(System.Func<TValue> callback) { SetValueFactory(callback); }
    }

    private sealed partial class ValueListView
    {
        System.Func<TKey> global::IBidirectionalList<TValue, TKey>.GetCallback() { return GetKeyFactory(); }
        void global::IBidirectionalList<TValue, TKey>.SetCallback(System.Func<TKey> callback) { SetKeyFactory(callback); }
    }
}
