internal sealed class ParentLink {
  private NodeBase2 m_Owner;

  public ParentLink() {
  }

  public NodeBase2 GetOwner() {
    return m_Owner;
  }

  /// <summary>
  /// The new link is registered with the current owner, whose AddItem attaches it.
  /// </summary>
  public ParentLink CloneAttached() {
    ParentLink link = new ParentLink();
    if (m_Owner != null) {
      m_Owner.AddItem(link);
    }
    return link;
  }

  public void Detach() {
    if (m_Owner != null) {
      m_Owner.RemoveItem(this);
      m_Owner = null;
    }
  }

  /// <summary>
  /// Unregisters from the previous owner but does not register with the new one; registration is
  /// the caller's job.
  /// </summary>
  public void Attach(NodeBase2 owner) {
    if (m_Owner != null) {
      m_Owner.RemoveItem(this);
    }
    m_Owner = owner;
  }

  /// <summary>
  /// Sets the owner without unregistering from the previous one.
  /// </summary>
  internal void SetOwnerUnchecked(NodeBase2 owner) {
    m_Owner = owner;
  }
}
