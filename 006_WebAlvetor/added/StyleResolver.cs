internal delegate IdentityBase StyleResolver(IHierarchyNode style);
