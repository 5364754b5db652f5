internal partial class ObjectCloner
{
    public virtual bool CanClone(IRealNumberOps ops)
    {
        return true;
    }

    public ObjectCloner Clone()
    {
        return (ObjectCloner)MemberwiseClone();
    }
}
