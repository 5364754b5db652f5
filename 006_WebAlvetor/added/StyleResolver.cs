// Restored for the build: missing from every copy (a previous placeholder declared it as a class); from its users.
// ShapeRenderer hands RenderPaths the fill for a path's style as a delegate: new StyleResolver(ResolveFill) or
// `style => CreateFill(style, colorTransform)` (both IdentityBase(IHierarchyNode)), invoked as resolver(style).
internal delegate IdentityBase StyleResolver(IHierarchyNode style);
