/*
 * Turns page content into a 3D scene and writes it out as XML elements, a JSON-style text
 * document, texture files and per-mesh data. The Add* methods store geometry in modelCatalog, a
 * pen (ColorStyle) in sceneNodes, a shader in materialPool and image encoders in triangleStore,
 * then tie the three indices together in a TreeNode. AddColoredSurface and AddGridLines create a
 * new root node that becomes currentRoot. AddTexturedSurface and AddMeshSurface attach children to
 * that root and throw if none exists yet, so a surface must be added first. The Write* methods
 * read those stores and rootNodes afterwards; several of them require the output directories in
 * the options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

/// <summary>
/// Exporter that collects meshes, pens, shaders and textures for one model. TextureDataContainerT
/// must be a codec with a parameterless constructor, because AddTexturedSurface creates a fresh
/// instance to measure clip bounds. A TreeNode refers into three stores: StartIndex into
/// modelCatalog, EndIndex into sceneNodes and Level into materialPool. These indices stay valid
/// only because entries are only ever added, never removed.
/// </summary>
internal sealed class ModelExporter<TextureDataContainerT, TeccSiConstantContainerT> : IDisposable
    where TextureDataContainerT : PdfImageSupport.ICodec<TextureDataContainerT, TeccSiConstantContainerT>, new()
{
    /// <summary>
    /// Set by UpdateTextureFlag and read through GetHasTexture; the constructor starts it at false.
    /// </summary>
    private bool hasTexture;
    /// <summary>
    /// Only the constructor sets this to false. An Add call sets it to true when the tag is
    /// enabled, a clip payload is present, the stroke scale is below 1, or a texture has
    /// transparency. Once true, it stays true for the life of the exporter.
    /// </summary>
    private bool needsRebuild;
    /// <summary>
    /// Image encoders, addressed by the index that Add returns. Pens store that index as
    /// ColorStyle.Index, and it is used again as the texture number in the written output.
    /// </summary>
    public readonly CacheStore<TextureDataContainerT, TeccSiConstantContainerT> triangleStore;
    /// <summary>
    /// Registered meshes; Register returns the index that a TreeNode keeps as StartIndex.
    /// </summary>
    public readonly ItemRegistry modelCatalog;
    /// <summary>
    /// Shader entries; the index from AddShape is kept as TreeNode.Level and looked up again in
    /// WriteNode.
    /// </summary>
    public readonly ShapeCollection materialPool;
    /// <summary>
    /// Pens; the index from AddPenByColor or AddPenByIndex is kept as TreeNode.EndIndex.
    /// </summary>
    public readonly PenRegistry sceneNodes;
    private ExportOptions options;
    /// <summary>
    /// One entry per AddSurface call, in call order. WriteDocument and WriteMeshes iterate over
    /// this list.
    /// </summary>
    private List<TreeNode> rootNodes;
    /// <summary>
    /// Per-kind counters used to name meshes; each starts at 1 in the constructor.
    /// </summary>
    private int surfaceCounter;
    private int texturedCounter;
    private int meshCounter;
    /// <summary>
    /// Root node most recently created by AddSurface, or null before the first surface. Textured
    /// and mesh surfaces are attached as its children.
    /// </summary>
    private TreeNode currentRoot;
    /// <summary>
    /// Last child created by AddMeshSurface without merging. A later call may append its vertices
    /// to this node's mesh instead of creating a new one.
    /// </summary>
    private TreeNode lastMeshNode;
    /// <summary>
    /// Fill colour of the pen used by the previous AddMeshSurface call. Merging requires the next
    /// colour to equal it.
    /// </summary>
    private ColorRgba lastMeshColor;

    /// <summary>
    /// The options struct is passed by `in`, and assigning it to the field stores a copy. Because
    /// every counter starts at 1, the first generated name of each kind ends in "1".
    /// </summary>
    public ModelExporter(in ExportOptions options)
    {
        this.options = options;
        this.materialPool = new ShapeCollection();
        this.modelCatalog = new ItemRegistry();
        this.triangleStore = new CacheStore<TextureDataContainerT, TeccSiConstantContainerT>();
        this.sceneNodes = new PenRegistry();
        this.rootNodes = new List<TreeNode>();
        SetNeedsRebuild(false);
        this.surfaceCounter = this.texturedCounter = this.meshCounter = 1;
        this.currentRoot = null;
        this.lastMeshNode = null;
        this.lastMeshColor = null;
        SetHasTexture(false);
    }

    /// <summary>
    /// Only the texture store owns disposable resources here; the other stores are simply released
    /// with the exporter.
    /// </summary>
    public void Dispose()
    {
        this.triangleStore?.Dispose();
    }

    /// <summary>
    /// Adds a textured quad for an image as a child of the current root. If the frame carries a
    /// clip payload, the quad is trimmed to the clip rectangle and its texture coordinates are
    /// trimmed to match. The coordinates also account for padding in the encoded texture. Throws if
    /// no surface has been added yet.
    /// </summary>
    public void AddTexturedSurface(DeferredTag tag, PdfImageSupport.ImageFlags flags, AffineMatrix3 matrix, StateStack<TextureDataContainerT, TeccSiConstantContainerT>.StackFrame frame, XRect2 pageRect, double offset, bool useLightMap)
    {
        if (currentRoot == null)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42459742));
        }

        // The image corners use this copy, which has the tag's filter prepended. The clip
        // rectangle below is transformed with the plain matrix. A filter that is null or identity
        // is skipped.
        AffineMatrix3 transform = matrix.Clone();
        if (tag.GetFilter() != null && !tag.GetFilter().IsIdentity())
        {
            transform.Prepend(tag.GetFilter().NativeMatrix, tag.GetFilter());
        }

        // Registers the image and returns its index; that index later goes into the pen so the
        // mesh can find its texture.
        int encoderIndex = triangleStore.Add(tag, flags, frame, matrix, true);
        TiledImageEncoder<TextureDataContainerT, TeccSiConstantContainerT> encoder = triangleStore.Get(encoderIndex);
        if (tag.IsEnabled || frame.GetPayload() != null)
        {
            SetNeedsRebuild(true);
        }

        // The quad's local size is taken from these two tag values. Before transformation, the
        // corners span 0..width by 0..height.
        double width = tag.GetComponentCount();
        double height = tag.GetBitsPerComponent();
        // The fraction of the padded texture that holds real pixels. For example, an image 300
        // wide in a 512-wide padded texture gives maxU = 300 / 512 = 0.5859375.
        float maxU = encoder.GetWidth() / (float)encoder.GetPaddedWidth();
        float maxV = encoder.GetHeight() / (float)encoder.GetPaddedHeight();

        Vector3D[] corners;
        Vector22[] texCoords;
        if (frame.GetPayload() != null)
        {
            // Bounds of the clip payload in local space. They are then pushed through the matrix,
            // and the axis-aligned box around the four transformed corners is taken.
            Bounds3 clip = Activator.CreateInstance<TextureDataContainerT>().GetBounds(frame.GetPayload().GetValue());
            clip = Vector3D.GetBounds(new PointD[]
            {
                matrix.TransformPoint(new PointD(clip.X, clip.Y)),
                matrix.TransformPoint(new PointD(clip.X + clip.Width, clip.Y)),
                matrix.TransformPoint(new PointD(clip.X + clip.Width, clip.Y + clip.Height)),
                matrix.TransformPoint(new PointD(clip.X, clip.Y + clip.Height))
            });
            Bounds3 image = Vector3D.GetBounds(new PointD[]
            {
                transform.TransformPoint(new PointD(0d, 0d)),
                transform.TransformPoint(new PointD(0d, height)),
                transform.TransformPoint(new PointD(width, height)),
                transform.TransformPoint(new PointD(width, 0d))
            });

            // Starting texture window before clipping. The image's Y-min edge maps to v = 1 and
            // its Y-max edge maps to 1 - maxV. The image's pixels therefore occupy the top band of
            // the padded texture.
            float left = 0f;
            float right = maxU;
            float bottom = 1f - maxV;
            float top = 1f;

            // Converts both boxes from size form into edge form. From here on, X..Width and
            // Y..Height are coordinate ranges, not sizes.
            clip.Width += clip.X;
            clip.Height += clip.Y;
            image.Width += image.X;
            image.Height += image.Y;

            // Each side is trimmed only where the clip edge lies inside the image. The trimmed
            // distance is divided by the padded pixel size to move the texture coordinate. For
            // example, clip.X = 20, image.X = 10 and padded width 128 give left = 10 / 128 =
            // 0.078125.
            if (clip.X > image.X)
            {
                left += (float)(clip.X - image.X) / encoder.GetPaddedWidth();
                image.X = clip.X;
            }
            if (clip.Width < image.Width)
            {
                right -= (float)(image.Width - clip.Width) / encoder.GetPaddedWidth();
                image.Width = clip.Width;
            }
            // v is 1 at the Y-min edge, so trimming that edge lowers top. Trimming the Y-max edge
            // below raises bottom.
            if (clip.Y > image.Y)
            {
                top -= (float)(clip.Y - image.Y) / encoder.GetPaddedHeight();
                image.Y = clip.Y;
            }
            if (clip.Height < image.Height)
            {
                bottom += (float)(image.Height - clip.Height) / encoder.GetPaddedHeight();
                image.Height = clip.Height;
            }

            // The clipped box is already in page space, so no transform is passed. The offset
            // shifts every corner along Y. Corner order matches the texCoords order below.
            corners = new Vector3D[]
            {
                new Vector3D(image.X, image.Y + offset, 0d),
                new Vector3D(image.X, image.Height + offset, 0d),
                new Vector3D(image.Width, image.Height + offset, 0d),
                new Vector3D(image.Width, image.Y + offset, 0d)
            };
            texCoords = new Vector22[]
            {
                new Vector22(left, top),
                new Vector22(left, bottom),
                new Vector22(right, bottom),
                new Vector22(right, top)
            };
        }
        else
        {
            // Without a clip, the local corners are passed together with the transform, and the
            // full padded-texture window is used.
            corners = new Vector3D[]
            {
                new Vector3D(0d, offset, 0d, transform),
                new Vector3D(0d, height + offset, 0d, transform),
                new Vector3D(width, height + offset, 0d, transform),
                new Vector3D(width, offset, 0d, transform)
            };
            texCoords = new Vector22[]
            {
                new Vector22(0d, 1d),
                new Vector22(0d, 1f - maxV),
                new Vector22(maxU, 1f - maxV),
                new Vector22(maxU, 1d)
            };
        }

        // Two triangles (0,1,2) and (0,2,3) cover the quad.
        int[] triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        int lightMapIndex = -1;
        Vector22[] lightMapCoords = null;
        // Light map coordinates are page positions divided by 1024, with Y measured down from the
        // page height. For example, on a page 792 high, the corner (512, 200) gives (0.5, (792 -
        // 200) / 1024 = 0.578125).
        if (options.useLighting & useLightMap)
        {
            lightMapIndex = triangleStore.GetSecondaryIndex(options.sourceIndex, options.useOverlay);
            double scale = 1024d;
            double pageHeight = pageRect.Height;
            lightMapCoords = new Vector22[corners.Length];
            for (int i = 0; i < corners.Length; i++)
            {
                double u = corners[i].X / scale;
                double v = (pageHeight - corners[i].Y) / scale;
                lightMapCoords[i] = new Vector22(u, v);
            }
        }

        // Texture coordinates go into AddColors, and light map coordinates go into
        // AddColorSecondaries. WriteNode later reads them back through HasColors and
        // HasColorSecondaries.
        FaceNormalCalculator mesh = new FaceNormalCalculator();
        mesh.SetName(NextTexturedName());
        mesh.AddPositions(corners, triangles);
        mesh.AddColors(texCoords);
        if (options.useLighting)
        {
            mesh.OnNormalAttributesSet(MeshDataBuilder.NormalAttributes.PerMesh, true);
            if (useLightMap)
            {
                mesh.AddColorSecondaries(lightMapCoords);
            }
        }

        // The pen links the encoder and the light map index, and carries the tag's Ratio in its X
        // field.
        int itemIndex = modelCatalog.Register(mesh);
        AnchorPoint pen = sceneNodes.GetDefaultPen();
        pen.X = tag.Ratio;
        int penIndex = sceneNodes.AddPenByIndex(encoderIndex, lightMapIndex, pen, false);

        // The light map flag is set only when lighting is on and this call asked for a light map.
        // The shader kind depends only on useLighting.
        ShaderCodeWriter.LightingMode lighting = ShaderCodeWriter.LightingMode.None;
        if (options.useLighting & useLightMap)
        {
            lighting |= ShaderCodeWriter.LightingMode.LightMap;
        }

        int shapeIndex;
        if (options.useLighting)
        {
            shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.TriangleSet_Texture_Light, lighting);
        }
        else
        {
            shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.TriangleSet_Texture, lighting);
        }

        // Textured quads never become roots. They hang under whichever surface is current.
        TreeNode node = new TreeNode(itemIndex, penIndex, shapeIndex);
        currentRoot.AddChild(node);
    }

    /// <summary>
    /// Adds a solid-colour surface. It starts a new root, so later textured and mesh additions
    /// attach beneath it. A light map index of -1 means no light map.
    /// </summary>
    public void AddColoredSurface(XRect2 rect, Color32 color, bool useLightMap, double offset)
    {
        int lightMapIndex = useLightMap ? triangleStore.GetSecondaryIndex(options.sourceIndex, options.useOverlay) : -1;
        AnchorPoint pen = sceneNodes.GetDefaultPen();
        int penIndex = sceneNodes.AddPenByColor(new ColorRgba(color), lightMapIndex, pen, true);
        AddSurface(rect, penIndex, offset);
    }

    /// <summary>
    /// Adds a surface whose pen references the store's primary texture for the configured source.
    /// That surface becomes the new root.
    /// </summary>
    public void AddGridLines(XRect2 rect, bool useLightMap, double offset)
    {
        int textureIndex = triangleStore.GetPrimaryIndex(options.sourceIndex, options.useSourceColor);
        int lightMapIndex = useLightMap ? triangleStore.GetSecondaryIndex(options.sourceIndex, options.useOverlay) : -1;
        AnchorPoint pen = sceneNodes.GetDefaultPen();
        int penIndex = sceneNodes.AddPenByIndex(textureIndex, lightMapIndex, pen, true);
        AddSurface(rect, penIndex, offset);
    }

    /// <summary>
    /// Builds a quad from the rectangle and registers it as a new root node. The texture repeats
    /// every 1024 units. For example, a rect 2048 wide and 512 high gives maxU = 2 and maxV = 0.5.
    /// </summary>
    private void AddSurface(XRect2 rect, int penIndex, double offset)
    {
        Vector3D[] corners = new Vector3D[]
        {
            new Vector3D(rect.Left, rect.Bottom + offset, 0d),
            new Vector3D(rect.Right, rect.Bottom + offset, 0d),
            new Vector3D(rect.Right, rect.Top + offset, 0d),
            new Vector3D(rect.Left, rect.Top + offset, 0d)
        };

        double scale = 1024d;
        // Both differences in each Max equal the rectangle's width (or height), because the
        // corners are axis-aligned. Abs keeps the span positive when Left > Right or Bottom > Top.
        double spanX = Math.Max(Math.Abs(corners[1].X - corners[0].X), Math.Abs(corners[2].X - corners[0].X));
        double spanY = Math.Max(Math.Abs(corners[2].Y - corners[0].Y), Math.Abs(corners[2].Y - corners[1].Y));
        double maxU = spanX / scale;
        double maxV = spanY / scale;
        Vector22[] texCoords = new Vector22[]
        {
            new Vector22(0d, maxV),
            new Vector22(maxU, maxV),
            new Vector22(maxU, 0d),
            new Vector22(0d, 0d)
        };

        // The pen decides what the mesh carries. A fill means a colour face, Index >= 0 means a
        // diffuse texture, and Limit >= 0 means a light map.
        ColorStyle style = sceneNodes.GetPen(penIndex);
        bool hasFill = style.Fill != null;
        bool hasDiffuse = style.Index >= 0;
        bool hasLightMap = style.Limit >= 0;

        ShaderCodeWriter.LightingMode lighting = ShaderCodeWriter.LightingMode.None;
        if (options.useLighting & hasLightMap)
        {
            lighting |= ShaderCodeWriter.LightingMode.LightMap;
        }

        // This winding (0,2,1 and 0,3,2) is the reverse of the textured quad's order.
        int[] triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        FaceNormalCalculator mesh = new FaceNormalCalculator();
        mesh.SetName(NextSurfaceName());
        mesh.AddPositions(corners, triangles);
        // Texture coordinates are written only when some texture will sample them.
        if (hasDiffuse | hasLightMap)
        {
            mesh.AddColors(texCoords);
        }
        if (hasFill)
        {
            ColorRgba fill = style.Fill;
            mesh.AddFaces(fill, false);
        }
        // With a light map, normals are set through OnNormalAttributesSet with true; without one,
        // only OnNormalAttributesChanged is called.
        if (options.useLighting)
        {
            if (hasLightMap)
            {
                mesh.OnNormalAttributesSet(MeshDataBuilder.NormalAttributes.PerMesh, true);
            }
            else
            {
                mesh.OnNormalAttributesChanged(MeshDataBuilder.NormalAttributes.PerMesh);
            }
        }

        int itemIndex = modelCatalog.Register(mesh);
        // A fill takes precedence: a pen with a fill gets a colour shader even if it also has a
        // texture index.
        int shapeIndex;
        if (options.useLighting)
        {
            if (hasFill)
            {
                shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.TriangleSet_Color_Light, lighting);
            }
            else
            {
                shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.TriangleSet_Texture_Light, lighting);
            }
        }
        else if (hasFill)
        {
            shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.TriangleSet_Color, lighting);
        }
        else
        {
            shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.TriangleSet_Texture, lighting);
        }

        // Replaces the current root; earlier roots stay in rootNodes, but receive no more
        // children.
        currentRoot = new TreeNode(itemIndex, penIndex, shapeIndex);
        rootNodes.Add(currentRoot);
    }

    /// <summary>
    /// Adds glyph-derived geometry as triangles, lines or points under the current root. It throws
    /// if there is no root. It returns quietly when the glyphs or indices are missing, or the
    /// source kind is None. Consecutive untextured triangle sets of the same colour can be appended
    /// to the previous mesh instead of starting a new one.
    /// </summary>
    public void AddMeshSurface(PendingFontData data, StateStack<TextureDataContainerT, TeccSiConstantContainerT>.StackFrame frame, XRect2 pageRect, AffineMatrix3 matrix, ColorRgba color, StrokeParameters stroke, PathSegment2 texture, double offset, bool useLightMap)
    {
        if (currentRoot == null)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42459668));
        }
        if (data.GetGlyphs() == null || data.GetIndices() == null || data.GetSource() == NativeTextRun.ColorSpace2.None)
        {
            return;
        }
        if (stroke.GetScale() < 1d)
        {
            SetNeedsRebuild(true);
        }

        MeshDataBuilder mesh;
        // A merge also needs a previous mesh node and a previous colour equal to this one.
        // lastMeshColor is replaced after every call, so only back-to-back equal colours merge.
        bool merge = options.mergeParts && texture == null && data.GetSource() == NativeTextRun.ColorSpace2.Triangles && lastMeshNode != null && lastMeshColor != null && lastMeshColor.IsEqualTo(color);
        // Caps a merged mesh below 65535 index entries. For example, 65000 existing plus 600 new
        // gives 65600, so a new mesh is started instead.
        if (merge && modelCatalog.GetItem(lastMeshNode.StartIndex).positionIndices.Count + data.GetIndices().Length >= 65535)
        {
            merge = false;
        }

        double x = 0d;
        double y = 0d;
        double width = 0d;
        double height = 0d;
        // The texture is stretched over the data's extents, scaled by the matrix's diagonal terms
        // and shifted by its offset; M12 and M21 are not used. For example, x = 10, width = 100,
        // M11 = 2 and OffsetX = 5 give scaledWidth = 200 and shiftX = -25. A point at X = 125 then
        // maps to u = 0.5 before the maxU scaling.
        data.GetSettings().ToBuilder().GetExtents(ref x, ref y, ref width, ref height);
        double scaledWidth = width * matrix.M11;
        double scaledHeight = height * matrix.M22;
        double shiftX = -(x * matrix.M11 + matrix.OffsetX);
        double shiftY = -(y * matrix.M22 + matrix.OffsetY);

        bool textured = texture != null;
        int encoderIndex = -1;
        TiledImageEncoder<TextureDataContainerT, TeccSiConstantContainerT> encoder = null;
        if (textured)
        {
            // The texture is registered even for line or point data, but coordinates are mapped
            // only for triangles.
            encoderIndex = triangleStore.Add(texture, frame, matrix, true);
            encoder = triangleStore.Get(encoderIndex);
            if (texture.GetResources().HasTransparency)
            {
                SetNeedsRebuild(true);
            }
        }

        bool mapTexture = encoder != null && data.GetSource() == NativeTextRun.ColorSpace2.Triangles;
        double maxU = 1d;
        double maxV = 1d;
        if (mapTexture)
        {
            maxU = (double)encoder.GetWidth() / encoder.GetPaddedWidth();
            maxV = (double)encoder.GetHeight() / encoder.GetPaddedHeight();
        }

        int[] indices = data.GetIndices();
        // Merged indices are offset by the previous mesh's vertex count so that they point past
        // its vertices. For example, with 120 existing entries, index 0 becomes 120.
        if (merge)
        {
            indices = new int[data.GetIndices().Length];
            int baseIndex = modelCatalog.GetItem(lastMeshNode.StartIndex).positions.Count;
            for (int i = 0; i < data.GetIndices().Length; i++)
            {
                indices[i] = data.GetIndices()[i] + baseIndex;
            }
        }

        // Each glyph position is placed in page space through the matrix, with the offset added to
        // Y.
        Vector3D[] points = new Vector3D[data.GetGlyphs().Length];
        Vector22[] texCoords = mapTexture ? new Vector22[data.GetGlyphs().Length] : null;
        for (int i = 0; i < data.GetGlyphs().Length; i++)
        {
            points[i] = new Vector3D(data.GetGlyphs()[i].GetX(), data.GetGlyphs()[i].GetY() + offset, 0d, matrix);
            if (mapTexture)
            {
                // The coordinate is clamped to 0..1 and then scaled into the unpadded part of the
                // texture.
                double u = Clamp01((points[i].X + shiftX) / scaledWidth) * maxU;
                double v = Clamp01((points[i].Y + shiftY) / scaledHeight) * maxV;
                texCoords[i] = new Vector22(u, v);
            }
        }

        // Only triangle data can be lit or merged. Line and point data get their own mesh types
        // and colour-only shaders.
        bool lit = false;
        if (data.GetSource() == NativeTextRun.ColorSpace2.Triangles)
        {
            lit = options.useLighting;
            if (merge)
            {
                mesh = modelCatalog.GetItem(lastMeshNode.StartIndex);
            }
            else
            {
                mesh = new FaceNormalCalculator();
            }
        }
        else if (data.GetSource() == NativeTextRun.ColorSpace2.Lines)
        {
            mesh = new IntentOperation();
        }
        else if (data.GetSource() == NativeTextRun.ColorSpace2.Points)
        {
            mesh = new DefaultStyle();
        }
        else
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462685));
        }

        int lightMapIndex = -1;
        Vector22[] lightMapCoords = null;
        // Light map coordinates follow the same 1024-unit, page-height-flipped mapping as in
        // AddTexturedSurface, but only for lit triangles.
        if (options.useLighting & useLightMap & lit)
        {
            lightMapIndex = triangleStore.GetSecondaryIndex(options.sourceIndex, options.useOverlay);
            double scale = 1024d;
            double pageHeight = pageRect.Height;
            lightMapCoords = new Vector22[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                double u = points[i].X / scale;
                double v = (pageHeight - points[i].Y) / scale;
                lightMapCoords[i] = new Vector22(u, v);
            }
        }

        int penIndex;
        // A merged mesh keeps the previous node's pen. Otherwise a colour pen is made, or a
        // texture pen if an encoder was registered.
        if (merge)
        {
            penIndex = lastMeshNode.EndIndex;
        }
        else
        {
            AnchorPoint pen = sceneNodes.GetDefaultPen();
            penIndex = encoder == null
                ? sceneNodes.AddPenByColor(color, lightMapIndex, pen, false)
                : sceneNodes.AddPenByIndex(encoderIndex, lightMapIndex, pen, false);
        }

        // Stored for the next call's merge test; it is taken from the pen actually used, not from
        // the colour argument.
        lastMeshColor = sceneNodes.GetPen(penIndex).Fill;
        // A merged mesh keeps its first name and face colour; only new meshes get a name and a
        // face colour.
        if (!merge)
        {
            mesh.SetName(NextMeshName());
            if (lastMeshColor != null)
            {
                mesh.AddFaces(lastMeshColor, false);
            }
        }

        // On a merge, this appends to the existing mesh, and the indices were shifted past its
        // existing positions above.
        mesh.AddPositions(points, indices);
        if (lit && !merge)
        {
            if (useLightMap)
            {
                mesh.OnNormalAttributesSet(MeshDataBuilder.NormalAttributes.PerMesh, true);
            }
            else
            {
                mesh.OnNormalAttributesChanged(MeshDataBuilder.NormalAttributes.PerMesh);
            }
        }
        // Light map coordinates are appended on a merge as well, so they stay aligned with the
        // appended positions.
        if (useLightMap && lightMapCoords != null)
        {
            mesh.AddColorSecondaries(lightMapCoords);
        }
        if (mapTexture)
        {
            mesh.AddColors(texCoords);
        }

        // A merge reuses the previous node's item and shader indices, so nothing new is
        // registered.
        int itemIndex;
        if (merge)
        {
            itemIndex = lastMeshNode.StartIndex;
        }
        else
        {
            itemIndex = modelCatalog.Register(mesh);
        }

        int shapeIndex;
        if (merge)
        {
            shapeIndex = lastMeshNode.Level;
        }
        else if (data.GetSource() == NativeTextRun.ColorSpace2.Triangles)
        {
            // The light map flag depends on the useLightMap argument and lighting only. The shader
            // kind depends on whether a texture was given and on useLighting.
            ShaderCodeWriter.LightingMode lighting = ShaderCodeWriter.LightingMode.None;
            if (options.useLighting & useLightMap)
            {
                lighting |= ShaderCodeWriter.LightingMode.LightMap;
            }

            ShaderCodeWriter.ShaderKind kind;
            if (textured)
            {
                kind = options.useLighting ? ShaderCodeWriter.ShaderKind.TriangleSet_Texture_Light : ShaderCodeWriter.ShaderKind.TriangleSet_Texture;
            }
            else
            {
                kind = options.useLighting ? ShaderCodeWriter.ShaderKind.TriangleSet_Color_Light : ShaderCodeWriter.ShaderKind.TriangleSet_Color;
            }
            shapeIndex = materialPool.AddShape(kind, lighting);
        }
        else if (data.GetSource() == NativeTextRun.ColorSpace2.Lines)
        {
            shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.Lineset_Color, ShaderCodeWriter.LightingMode.None);
        }
        else if (data.GetSource() == NativeTextRun.ColorSpace2.Points)
        {
            shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.Pointset_Color, ShaderCodeWriter.LightingMode.None);
        }
        else
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462620));
        }

        // Only new meshes become children and merge targets. Merged data lives inside the earlier
        // node's mesh.
        if (!merge)
        {
            TreeNode node = new TreeNode(itemIndex, penIndex, shapeIndex);
            lastMeshNode = node;
            currentRoot.AddChild(node);
        }
    }

    /// <summary>
    /// Both the output and link directories must be non-empty even for the inline form. The inline
    /// flag picks between embedding the scene and linking to a file written alongside.
    /// </summary>
    public void WriteScene(XmlWriter writer, bool inline, in ImageOutput.ExportOptions exportOptions, ImageFormat2 format)
    {
        if (options.outputDirectory.Length == 0 || options.linkDirectory.Length == 0)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462532));
        }
        if (inline)
        {
            WriteInlineScene(writer, in exportOptions, format);
            return;
        }
        WriteLinkedScene(writer, in exportOptions, format);
    }

    /// <summary>
    /// Writes one XML element per registered encoder, with a name built from a prefix plus the
    /// encoder index. The element records the padded width and height and the image encoded as
    /// base64.
    /// </summary>
    public void WriteSceneElements(XmlWriter writer, in ImageOutput.ExportOptions exportOptions, ImageFormat2 format)
    {
        if (options.outputDirectory.Length == 0 || options.linkDirectory.Length == 0)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462509));
        }
        for (int i = 0; i < triangleStore.Count(); i++)
        {
            string name = ManifestStrings.ResolveString(-42216188) + i.ToString();
            TiledImageEncoder<TextureDataContainerT, TeccSiConstantContainerT> encoder = triangleStore.Get(i);
            writer.WriteStartElement(ManifestStrings.ResolveString(-42295255));
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42281473), name);
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42042339), encoder.GetPaddedWidth().ToString());
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42042263), encoder.GetPaddedHeight().ToString());
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42281484), ManifestStrings.ResolveString(-42462386));
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), encoder.EncodeToBase64(true, in exportOptions, format));
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Saves every encoder's image into outputDirectory, which must be non-empty.
    /// </summary>
    public void WriteMeshData(in ImageOutput.ExportOptions exportOptions, ImageFormat2 format)
    {
        if (options.outputDirectory.Length == 0)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462371));
        }
        triangleStore.SaveAll(options.outputDirectory, in exportOptions, format);
    }

    /// <summary>
    /// Writes a bracketed list with one object per pen. Each object holds the description, shadow
    /// bounds, opacity, thickness and an enabled flag written as 1 or 0. A comma follows every
    /// entry except the last.
    /// </summary>
    public void WriteHeader(StringBuilder builder, in Indenter indenter)
    {
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42462230)).Append(indenter.Bullet);
        builder.Append(indenter.BulletLine(1, '['));
        for (int i = 0; i < sceneNodes.GetCount(); i++)
        {
            ColorStyle style = sceneNodes.GetPen(i);
            builder.Append(indenter.BulletLine(1, '{'));
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42462215)).Append(style.Description).Append(ManifestStrings.ResolveString(-42287854)).Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42462263)).Append('[');
            ElementJsonWriter.AppendBounds(style.Shadow, builder, true);
            builder.Append(ManifestStrings.ResolveString(-42462244)).Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42462251)).Append(style.Opacity.ToString(ManifestStrings.ResolveString(-42443333))).Append(',').Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463173)).Append(style.Thickness.ToString(ManifestStrings.ResolveString(-42301622))).Append(',').Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463217)).Append(style.Enabled ? '1' : '0').Append(indenter.Bullet);
            builder.Append(indenter.ItemText(0, '}'));
            if (i < sceneNodes.GetCount() - 1)
            {
                builder.Append(',');
            }
            builder.Append(indenter.Bullet);
        }
        builder.Append(indenter.ItemText(0, ']')).Append(',').Append(indenter.Bullet);
    }

    /// <summary>
    /// Writes the whole scene document: the pen header, layout extent and length, the axes and grid
    /// helper nodes, and then each root node recursively. WriteAxes and WriteGrid register new
    /// meshes, pens and shaders on every call. Because WriteHeader runs before them, the pens they
    /// add are not in this header.
    /// </summary>
    public void WriteDocument(FlowLayout layout, StringBuilder builder, string indent, ushort level)
    {
        Indenter indenter = new Indenter(indent, 4);
        indenter.Indent(level);
        builder.Append(indenter.Bullet).Append(indenter.BulletLine(1, '{'));
        WriteHeader(builder, in indenter);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463215)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463129)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463114)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463141)).Append(layout.MaxExtent().ToString(ManifestStrings.ResolveString(-42443333))).Append(',').Append(indenter.Bullet)
            .Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463145)).Append(layout.TotalLength().ToString(ManifestStrings.ResolveString(-42443333))).Append(',').Append(indenter.Bullet)
            .Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463069)).Append(ManifestStrings.ResolveString(-42443333)).Append(indenter.Bullet)
            .Append(indenter.ItemText(1, '}')).Append(indenter.ItemText(0, '}')).Append(',').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463041)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463092)).Append(indenter.Bullet);
        WriteAxes(builder, in indenter);
        builder.Append(',').Append(indenter.Bullet).Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463074)).Append(indenter.Bullet);
        WriteGrid(builder, in indenter);
        builder.Append(indenter.Bullet).Append(indenter.ItemText(0, '}')).Append(',').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463000)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '['));
        for (int i = 0; i < rootNodes.Count; i++)
        {
            WriteNode(rootNodes[i], builder, in indenter);
            if (i < rootNodes.Count - 1)
            {
                builder.Append(',');
            }
            builder.Append(indenter.Bullet);
        }
        builder.Append(indenter.ItemText(1, ']'));
        builder.Append(indenter.ItemText(1, '}')).Append(indenter.ItemText(1, '}'));
    }

    /// <summary>
    /// Writes each root's mesh through DataExporter with running offsets, so a combined file can
    /// refer to all vertices by one numbering. For example, if the first mesh has 4 positions, the
    /// second starts at position offset 4. Only root meshes are written; their children are not
    /// visited.
    /// </summary>
    public void WriteMeshes(StringBuilder builder)
    {
        int positionOffset = 0;
        int colorOffset = 0;
        for (int i = 0; i < rootNodes.Count; i++)
        {
            TreeNode node = rootNodes[i];
            string name = ManifestStrings.ResolveString(-42462984) + i.ToString();
            MeshDataBuilder mesh = modelCatalog.GetItem(node.StartIndex);
            ColorStyle style = sceneNodes.GetPen(node.EndIndex);
            DataExporter.WriteData(mesh, builder, name, style.Description, positionOffset, colorOffset);
            builder.Append(ManifestStrings.ResolveString(-42462988));
            positionOffset += mesh.positions.Count;
            colorOffset += mesh.colors.Count;
        }
    }

    /// <summary>
    /// Saves the textures first, then writes one header line per pen. Pens with a texture index
    /// name the texture file; the others carry their fill colour.
    /// </summary>
    public void ExportTextFile(string path, in ImageOutput.ExportOptions exportOptions, ImageFormat2 format)
    {
        WriteMeshData(in exportOptions, format);
        StringBuilder builder = new StringBuilder(ManifestStrings.ResolveString(-42463027));
        for (int i = 0; i < sceneNodes.GetCount(); i++)
        {
            ColorStyle style = sceneNodes.GetPen(i);
            if (style.Index >= 0)
            {
                DataExporter.AppendShortHeader(builder, style.Description, triangleStore.BuildFileName(style.Index, format), style.Opacity);
            }
            else
            {
                DataExporter.AppendHeaderWithVector(builder, style.Description, style.Fill, style.Opacity);
            }
        }
        File.WriteAllText(path, builder.ToString());
    }

    /// <summary>
    /// Returns the power of ten strictly above the extent. For example, size 48 gives extent 50,
    /// log10 of 50 is 1.699, floor(2.699) = 2, and the result is 100. Size 98 gives extent exactly
    /// 100, which returns 1000.
    /// </summary>
    public double GetScaleStep(double size)
    {
        double extent = GetUnit() * 2d + size;
        return Math.Pow(10d, Math.Floor(Math.Log10(extent) + 1d));
    }

    /// <summary>
    /// -1 from the store means it holds no primary texture for the configured source.
    /// </summary>
    public void UpdateTextureFlag()
    {
        int index = triangleStore.GetPrimaryIndex(options.sourceIndex, false);
        SetHasTexture(index != -1);
    }

    public bool GetHasTexture()
    {
        return hasTexture;
    }

    private void SetHasTexture(bool value)
    {
        hasTexture = value;
    }

    /// <summary>
    /// Writes one node as a JSON-style object, then its children recursively. Sections appear in a
    /// fixed order, and each one is followed by a comma only when a later section will also be
    /// written. Adding or moving a section therefore means updating the look-ahead conditions in
    /// every earlier branch.
    /// </summary>
    private void WriteNode(TreeNode node, StringBuilder builder, in Indenter indenter)
    {
        MeshDataBuilder mesh = modelCatalog.GetItem(node.StartIndex);
        ShaderCodeWriter shader = materialPool.GetShape(node.Level);
        string shaderName = shader.GetShaderName();
        ShaderCodeWriter.MeshAttributes attributes = shader.GetAttributes();
        ShaderCodeWriter.MeshUniforms uniforms = shader.GetUniforms();
        ColorStyle style = sceneNodes.GetPen(node.EndIndex);
        int diffuseIndex = style.Index;
        int normalIndex = style.Limit;
        // A diffuse section needs three things: the shader's uniform flag, a texture index on the
        // pen, and texture coordinates on the mesh. The normal map uses the pen's Limit index,
        // which is the light map index stored by the Add methods.
        bool hasDiffuse = (uniforms & ShaderCodeWriter.MeshUniforms.DiffuseTexture) != 0 && diffuseIndex >= 0 && mesh.HasColors();
        bool hasNormalMap = (uniforms & ShaderCodeWriter.MeshUniforms.NormalMap) != 0 && normalIndex >= 0 && (mesh.HasColorSecondaries() || mesh.HasColors());
        bool hasChildren = node.Children.Count > 0;

        builder.Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Type)).Append(ManifestStrings.ResolveString(-42462933)).Append(MeshDataBuilder.FormatName(mesh.GetFormat())).Append(ManifestStrings.ResolveString(-42287854)).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Name)).Append(ManifestStrings.ResolveString(-42462933)).Append(mesh.GetName()).Append(ManifestStrings.ResolveString(-42287854)).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Shader)).Append(ManifestStrings.ResolveString(-42462933)).Append(shaderName).Append(ManifestStrings.ResolveString(-42287854)).Append(indenter.Bullet);
        // Only triangle meshes carry the pen description as their material; line and point meshes
        // write an empty string.
        builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Material)).Append(ManifestStrings.ResolveString(-42462933)).Append(mesh.GetFormat() == NativeTextRun.ColorSpace2.Triangles ? style.Description : string.Empty).Append(ManifestStrings.ResolveString(-42287854)).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Attributes)).Append(ManifestStrings.ResolveString(-42462938)).Append((int)attributes).Append(',').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Uniforms)).Append(ManifestStrings.ResolveString(-42462938)).Append((int)uniforms).Append(',').Append(indenter.Bullet);

        ElementJsonWriter.AppendAbkaPoints(mesh, builder, in indenter);
        builder.Append(',').Append(indenter.Bullet);
        ElementJsonWriter.AppendIntegerList(mesh, builder, in indenter);
        if (mesh.HasFaces() || mesh.HasColors() || mesh.HasPerMeshNormals() || hasDiffuse)
        {
            builder.Append(',').Append(indenter.Bullet);
        }
        else
        {
            builder.Append(indenter.Bullet);
        }

        // The normal attribute value is written as its integer form after the per-mesh normal
        // data.
        if (mesh.HasPerMeshNormals())
        {
            ElementJsonWriter.AppendKindPoints(mesh, builder, in indenter);
            builder.Append(',').Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.NormalAttributes)).Append(ManifestStrings.ResolveString(-42462938)).Append((int)mesh.GetNormalAttributes());
            if (mesh.HasTexCoords() || mesh.HasTexCoordSecondaries() || mesh.HasFaces() || hasDiffuse || hasChildren)
            {
                builder.Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.Bullet);
            }
        }

        if (mesh.HasTexCoords() && hasNormalMap)
        {
            ElementJsonWriter.AppendKindQueue(mesh, builder, in indenter);
            if (mesh.HasTexCoordSecondaries() || mesh.HasFaces() || hasDiffuse)
            {
                builder.Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.Bullet);
            }
        }

        if (mesh.HasTexCoordSecondaries() && hasNormalMap)
        {
            ElementJsonWriter.AppendKindRoute(mesh, builder, in indenter);
            if (mesh.HasFaces() || hasDiffuse || hasChildren)
            {
                builder.Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.Bullet);
            }
        }

        if (mesh.HasFaces())
        {
            ElementJsonWriter.AppendRectList(mesh, builder, in indenter);
            builder.Append(',').Append(indenter.Bullet);
            ElementJsonWriter.AppendHandleList(mesh, builder, in indenter);
            if (hasDiffuse || hasNormalMap || hasChildren)
            {
                builder.Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.Bullet);
            }
        }

        // The diffuse texture reference is a fixed prefix followed by the pen's texture index.
        if (hasDiffuse)
        {
            ElementJsonWriter.AppendIssuePairs(mesh, builder, in indenter);
            builder.Append(',').Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.DiffuseTexture)).Append(ManifestStrings.ResolveString(-42462938)).Append(ManifestStrings.ResolveString(-42462916)).Append(diffuseIndex).Append('"');
            if (hasNormalMap || hasChildren)
            {
                builder.Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.Bullet);
            }
        }

        // The normal map's coordinates come from the secondary set if there is one. Otherwise they
        // come from the primary set, but only when the diffuse section has not already written it.
        if (hasNormalMap)
        {
            if (mesh.colorSecondaries.Count > 0)
            {
                ElementJsonWriter.AppendOffsetPairs(mesh, builder, in indenter);
                builder.Append(',').Append(indenter.Bullet);
            }
            else if (mesh.colors.Count > 0 && !hasDiffuse)
            {
                ElementJsonWriter.AppendIssuePairs(mesh, builder, in indenter);
                builder.Append(',').Append(indenter.Bullet);
            }
            builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.NormalMap)).Append(ManifestStrings.ResolveString(-42462938)).Append(ManifestStrings.ResolveString(-42462916)).Append(normalIndex).Append('"');
            if (hasChildren)
            {
                builder.Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.Bullet);
            }
        }

        // Children are written with the same indenter settings, nested inside a bracketed list.
        if (hasChildren)
        {
            builder.Append(indenter.GetIndent()).Append('"').Append(ElementJsonWriter.GetModeName(ElementJsonWriter.StringId.Children)).Append(ManifestStrings.ResolveString(-42462938)).Append(indenter.Bullet);
            builder.Append(indenter.BulletLine(1, '['));
            for (int i = 0; i < node.Children.Count; i++)
            {
                WriteNode(node.Children[i], builder, in indenter);
                if (i < node.Children.Count - 1)
                {
                    builder.Append(',');
                }
                builder.Append(indenter.Bullet);
            }
            builder.Append(indenter.ItemText(1, ']'));
        }

        builder.Append(indenter.ItemText(0, '}'));
    }

    /// <summary>
    /// Builds three unit-length line segments centred on the origin, one along each axis. Each runs
    /// from a dark shade (0.1) to the full channel colour. The node is written directly and is not
    /// added to rootNodes, but its mesh, pen and shader are still registered.
    /// </summary>
    private void WriteAxes(StringBuilder builder, in Indenter indenter)
    {
        Vector3D[] points = new Vector3D[]
        {
            new Vector3D(-0.5, 0d, 0d),
            new Vector3D(0.5, 0d, 0d),
            new Vector3D(0d, -0.5, 0d),
            new Vector3D(0d, 0.5, 0d),
            new Vector3D(0d, 0d, -0.5),
            new Vector3D(0d, 0d, 0.5)
        };
        int[] pointIndices = new int[] { 0, 1, 2, 3, 4, 5 };
        ColorRgba[] colors = new ColorRgba[]
        {
            new ColorRgba(0.1, 0d, 0d, 1d),
            new ColorRgba(1d, 0d, 0d, 1d),
            new ColorRgba(0d, 0.1, 0d, 1d),
            new ColorRgba(0d, 1d, 0d, 1d),
            new ColorRgba(0d, 0d, 0.1, 1d),
            new ColorRgba(0d, 0d, 1d, 1d)
        };
        int[] colorIndices = new int[] { 0, 1, 2, 3, 4, 5 };

        IntentOperation axes = new IntentOperation();
        axes.SetName(ManifestStrings.ResolveString(-42462964));
        axes.AddPositions(points, pointIndices);
        axes.AddFaceIndices(colors, colorIndices);
        int itemIndex = modelCatalog.Register(axes);

        ColorRgba black = new ColorRgba(0d, 0d, 0d, 1d);
        AnchorPoint pen = sceneNodes.GetDefaultPen();
        int penIndex = sceneNodes.AddPenByColor(black, -1, pen, false);
        int shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.Lineset_Color, ShaderCodeWriter.LightingMode.None);
        TreeNode node = new TreeNode(itemIndex, penIndex, shapeIndex);
        WriteNode(node, builder, in indenter);
    }

    /// <summary>
    /// Builds a grid on the Y = 0 plane from -0.5 to 0.5: 11 lines each way at 0.1 spacing, which
    /// makes 44 points. The grid is written as a standalone node, like the axes.
    /// </summary>
    public void WriteGrid(StringBuilder builder, in Indenter indenter)
    {
        List<Vector3D> points = new List<Vector3D>();
        double step = 0.1;
        double position = -0.5;
        for (int i = 0; i <= 10; i++)
        {
            points.Add(new Vector3D(position, 0d, -0.5));
            points.Add(new Vector3D(position, 0d, 0.5));
            position += step;
        }
        position = -0.5;
        for (int i = 0; i <= 10; i++)
        {
            points.Add(new Vector3D(-0.5, 0d, position));
            points.Add(new Vector3D(0.5, 0d, position));
            position += step;
        }

        // The indices simply enumerate the points in insertion order, and each segment's two
        // endpoints were added one after the other.
        IEnumerable<int> indices = Enumerable.Range(0, points.Count);
        IntentOperation grid = new IntentOperation();
        grid.SetName(ManifestStrings.ResolveString(-42462949));
        grid.AddPositions(points, indices);
        // The light grey colour is set as the grid mesh's face colour; the pen stays black.
        grid.AddFaces(new ColorRgba(0.8, 0.8, 0.8, 1d), false);
        int itemIndex = modelCatalog.Register(grid);

        ColorRgba black = new ColorRgba(0d, 0d, 0d, 1d);
        AnchorPoint pen = sceneNodes.GetDefaultPen();
        int penIndex = sceneNodes.AddPenByColor(black, -1, pen, false);
        int shapeIndex = materialPool.AddShape(ShaderCodeWriter.ShaderKind.Lineset_Color, ShaderCodeWriter.LightingMode.None);
        TreeNode node = new TreeNode(itemIndex, penIndex, shapeIndex);
        WriteNode(node, builder, in indenter);
    }

    /// <summary>
    /// Writes the proxy list into a file in outputDirectory named from modelName. It then emits an
    /// XML element whose path points to the same file name under linkDirectory.
    /// </summary>
    private void WriteLinkedScene(XmlWriter writer, in ImageOutput.ExportOptions exportOptions, ImageFormat2 format)
    {
        if (writer == null)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462954));
        }

        StringBuilder builder = new StringBuilder();
        ElementJsonWriter.AppendProxyList<TextureDataContainerT, TeccSiConstantContainerT>(triangleStore, in exportOptions, format, builder, ManifestStrings.ResolveString(-42462816), 0);
        string fileName = ManifestStrings.ResolveString(-42462786) + options.modelName + ManifestStrings.ResolveString(-42194407);
        using (StreamWriter fileWriter = new StreamWriter(Path.Combine(options.outputDirectory, fileName)))
        {
            string content = ManifestStrings.ResolveString(-42186896) + options.sceneName + ManifestStrings.ResolveString(-42462839) + builder.ToString() + ManifestStrings.ResolveString(-42462844);
            fileWriter.Write(content);
        }

        string linkPath = Path.Combine(options.linkDirectory, fileName);
        writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), linkPath);
        writer.WriteFullEndElement();
    }

    /// <summary>
    /// Embeds the proxy list directly inside the element; WriteRaw inserts the text without XML
    /// escaping. The last argument is 2 here and 0 in the linked form.
    /// </summary>
    private void WriteInlineScene(XmlWriter writer, in ImageOutput.ExportOptions exportOptions, ImageFormat2 format)
    {
        if (writer == null)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42462819));
        }

        StringBuilder builder = new StringBuilder();
        ElementJsonWriter.AppendProxyList<TextureDataContainerT, TeccSiConstantContainerT>(triangleStore, in exportOptions, format, builder, ManifestStrings.ResolveString(-42287325), 2);
        writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42461649));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42281473), options.modelName);
        writer.WriteRaw(builder.ToString());
        writer.WriteFullEndElement();
    }

    /// <summary>
    /// Returns the name with the current number and then advances the counter, so names within each
    /// kind never repeat.
    /// </summary>
    private string NextSurfaceName()
    {
        string name = ManifestStrings.ResolveString(-42461642) + surfaceCounter.ToString();
        surfaceCounter++;
        return name;
    }

    private string NextTexturedName()
    {
        string name = ManifestStrings.ResolveString(-42461694) + texturedCounter.ToString();
        texturedCounter++;
        return name;
    }

    private string NextMeshName()
    {
        string name = ManifestStrings.ResolveString(-42461665) + meshCounter.ToString();
        meshCounter++;
        return name;
    }

    /// <summary>
    /// Out-of-range values are pinned to 0 or 1. NaN fails both comparisons and is returned
    /// unchanged, for example from 0/0 when an extent is zero.
    /// </summary>
    private double Clamp01(double value)
    {
        if (value < 0d)
        {
            return 0d;
        }
        if (value > 1d)
        {
            return 1d;
        }
        return value;
    }

    /// <summary>
    /// Fixed unit of 1, used by GetScaleStep as a margin on each side.
    /// </summary>
    public double GetUnit()
    {
        return 1d;
    }

    public bool GetNeedsRebuild()
    {
        return needsRebuild;
    }

    private void SetNeedsRebuild(bool value)
    {
        needsRebuild = value;
    }

    /// <summary>
    /// Settings copied into the exporter at construction; changes made to the caller's copy
    /// afterwards have no effect.
    /// </summary>
    internal struct ExportOptions
    {
        public string modelName;
        public string sceneName;
        /// <summary>
        /// Directory where texture and scene files are written; WriteScene, WriteSceneElements and
        /// WriteMeshData throw when it is empty.
        /// </summary>
        public string outputDirectory;
        /// <summary>
        /// Directory combined with the file name for the link written by WriteLinkedScene.
        /// </summary>
        public string linkDirectory;
        /// <summary>
        /// Key passed to the texture store to find the primary and secondary textures for this
        /// source.
        /// </summary>
        public string sourceIndex;
        public bool useSourceColor;
        public bool useOverlay;
        /// <summary>
        /// Turns on normals, light maps and the lit shader kinds in every Add method.
        /// </summary>
        public bool useLighting;
        /// <summary>
        /// Allows AddMeshSurface to append consecutive same-colour, untextured triangle data to the
        /// previous mesh.
        /// </summary>
        public bool mergeParts;
    }
}
