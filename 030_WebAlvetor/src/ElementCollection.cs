/// <summary>
/// Holds NamedElement configuration entries keyed by their Name. It offers lookup by index and by
/// name, plus add, remove and clear operations that each run under one private lock. Elements
/// created by the configuration system get an empty name unless an element name is supplied. Clone
/// builds a new collection and adds a Clone of each element in enumeration order.
/// </summary>
internal sealed class ElementCollection : System.Configuration.ConfigurationElementCollection, System.ICloneable
{
    private object syncRoot = new object();
    public ElementCollection()
    {
    }

    protected override System.Configuration.ConfigurationElement CreateNewElement()
    {
        return new NamedElement(string.Empty);
    }

    protected override System.Configuration.ConfigurationElement CreateNewElement(string elementName)
    {
        return new NamedElement(elementName);
    }

    protected override object GetElementKey(System.Configuration.ConfigurationElement element)
    {
        lock (this.syncRoot)
        {
            return ((NamedElement)element).Name;
        }
    }

    public NamedElement this[int index]
    {
        get
        {
            lock (this.syncRoot)
            {
                return (NamedElement)this.BaseGet(index);
            }
        }

        // Replacing at an index first removes whatever is there, then inserts the new element at
        // that same position.
        set
        {
            lock (this.syncRoot)
            {
                if (this.BaseGet(index) != null)
                {
                    this.BaseRemoveAt(index);
                }

                this.BaseAdd(index, value);
            }
        }
    }

    public NamedElement this[string name]
    {
        get
        {
            lock (this.syncRoot)
            {
                return (NamedElement)this.BaseGet(name);
            }
        }
    }

    public int IndexOfElement(NamedElement element)
    {
        lock (this.syncRoot)
        {
            return this.BaseIndexOf(element);
        }
    }

    public void AddElement(NamedElement element)
    {
        lock (this.syncRoot)
        {
            this.BaseAdd(element);
        }
    }

    /// <summary>
    /// Removes by the element's Name, and only when the element itself is found in the collection;
    /// otherwise nothing happens.
    /// </summary>
    public void RemoveElement(NamedElement element)
    {
        lock (this.syncRoot)
        {
            if (this.BaseIndexOf(element) >= 0)
            {
                this.BaseRemove(element.Name);
            }
        }
    }

    public void RemoveElementAt(int index)
    {
        lock (this.syncRoot)
        {
            this.BaseRemoveAt(index);
        }
    }

    public void RemoveElement(string name)
    {
        lock (this.syncRoot)
        {
            this.BaseRemove(name);
        }
    }

    public void ClearElements()
    {
        lock (this.syncRoot)
        {
            this.BaseClear();
        }
    }

    public object Clone()
    {
        ElementCollection copy = new ElementCollection();
        // Each copy goes through AddElement, so the new collection takes its own lock once per
        // added element.
        foreach (NamedElement element in this)
        {
            copy.AddElement(element.Clone() as NamedElement);
        }

        return copy;
    }
}
