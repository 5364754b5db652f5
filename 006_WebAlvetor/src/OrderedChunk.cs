/// <summary>
/// Byte buffer tagged with an order and a length. CompareTo sorts chunks by ascending Order and
/// puts a null after every non-null chunk.
/// </summary>
internal sealed class OrderedChunk : System.IComparable<OrderedChunk> {


    public byte[] Data;
    

    public int Order;
    

    public int Length;
    

    public OrderedChunk(int order, int length, byte[] data) {
        this.Order = order;
        this.Length = length;
        this.Data = data;
    }
    

    public int CompareTo(OrderedChunk other) {
        if (other == null)
            return -1;
        return this.Order.CompareTo(other.Order);
    }
}
