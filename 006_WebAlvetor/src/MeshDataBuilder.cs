/*
 * Accumulates mesh data for an abstract builder whose subclasses fix the color format through the
 * protected SetFormat. Positions, normals, texture coordinates, faces and colors each go into
 * their own list, created empty in the constructor and never replaced. The lists are public, so
 * callers can also read and change them directly. Adding normals records in normalAttributes how
 * they apply; it starts as PerMesh. The Has... methods report whether a list holds any entries.
 */
using System.Collections.Generic;

internal abstract class MeshDataBuilder {

    #region Fields

    /// <summary>
    /// Set only through the protected SetFormat, so only derived classes choose it; until then it
    /// holds default(ColorSpace2).
    /// </summary>
    private NativeTextRun.ColorSpace2 format;
    private string name;

    public readonly List<Vector3D> positions;
    public readonly List<int> positionIndices;
    public readonly List<Vector3D> perMeshNormals;

    /// <summary>
    /// Holds the last value passed to SetNormalAttributes. AddPerMeshNormal forces PerMesh while
    /// AddNormals takes the caller's value, so a later call decides the mode for every normal
    /// stored so far.
    /// </summary>
    private NormalAttributes normalAttributes;

    public readonly List<Vector3D> texCoords;
    public readonly List<Vector3D> texCoordSecondaries;
    public readonly List<ColorRgba> faces;
    public readonly List<int> faceIndices;
    public readonly List<Vector22> colors;
    public readonly List<Vector22> colorSecondaries;

    #endregion // Fields

    #region Constructors

    protected MeshDataBuilder() {
        this.positions = new List<Vector3D>();
        this.positionIndices = new List<int>();
        this.perMeshNormals = new List<Vector3D>();
        this.normalAttributes = NormalAttributes.PerMesh;
        this.texCoords = new List<Vector3D>();
        this.texCoordSecondaries = new List<Vector3D>();
        this.faces = new List<ColorRgba>();
        this.faceIndices = new List<int>();
        this.colors = new List<Vector22>();
        this.colorSecondaries = new List<Vector22>();
    }

    #endregion // Constructors

    #region Methods

    /// <summary>
    /// Starts from a fallback resource string and replaces it only for Gray, Rgb and Cmyk; any
    /// other value, including one outside the enum, returns the fallback.
    /// </summary>
    public static string FormatName(NativeTextRun.ColorSpace2 format) {
        string result = ManifestStrings.ResolveString(-42281972);
        switch (format) {
            case NativeTextRun.ColorSpace2.Gray:
                result = ManifestStrings.ResolveString(-42281954);
                break;
            case NativeTextRun.ColorSpace2.Rgb:
                result = ManifestStrings.ResolveString(-42281879);
                break;
            case NativeTextRun.ColorSpace2.Cmyk:
                result = ManifestStrings.ResolveString(-42281861);
                break;
        }
        return result;
    }

    public void SetName(string value) {
        this.name = value;
    }

    /// <summary>
    /// The two lists grow independently; nothing here checks that the index count matches or that
    /// the indices point at existing positions.
    /// </summary>
    public void AddPositions(IList<Vector3D> variables, IEnumerable<int> unmappedIndexInterp) {
        this.positions.AddRange(variables);
        this.positionIndices.AddRange(unmappedIndexInterp);
    }

    public void AddPerMeshNormal(Vector3D config) {
        this.perMeshNormals.Add(config);
        this.SetNormalAttributes(NormalAttributes.PerMesh);
    }

    public void AddNormals(IList<Vector3D> configs, NormalAttributes attrs) {
        this.perMeshNormals.AddRange(configs);
        this.SetNormalAttributes(attrs);
    }

    public void AddTexCoords(Vector3D texCoord, Vector3D texCoordSecondary) {
        texCoords.Add(texCoord);
        texCoordSecondaries.Add(texCoordSecondary);
    }

    public void AddTexCoordSets(IList<Vector3D> texCoordList, IList<Vector3D> texCoordSecondaryList) {
        texCoords.AddRange(texCoordList);
        texCoordSecondaries.AddRange(texCoordSecondaryList);
    }

    /// <summary>
    /// With overrideFlag set, the new face's index is appended once for each entry currently in
    /// positionIndices. For example, with 6 position indices and 2 faces already stored, six copies
    /// of 2 are added. The count is taken at call time, so positions added later are not covered,
    /// and earlier faceIndices entries are kept.
    /// </summary>
    public void AddFaces(ColorRgba face, bool overrideFlag) {
        faces.Add(face);
        if (overrideFlag) {
            int faceIndex = faces.Count - 1;
            for (int i = 0; i < positionIndices.Count; i++)
                faceIndices.Add(faceIndex);
        }
    }

    /// <summary>
    /// Unlike AddFaces, the caller supplies the index list, so no index is derived from
    /// positionIndices.
    /// </summary>
    public void AddFaceIndices(IList<ColorRgba> faceList, IList<int> indexList) {
        this.faces.AddRange(faceList);
        this.faceIndices.AddRange(indexList);
    }

    public void AddColors(IList<Vector22> colorList) {
        this.colors.AddRange(colorList);
    }

    public void AddColorSecondaries(IList<Vector22> colorList) {
        this.colorSecondaries.AddRange(colorList);
    }

    /// <summary>
    /// Virtual hooks with empty bodies that derived classes can override.
    /// </summary>
    public virtual void OnNormalAttributesChanged(NormalAttributes value) {
    }

    public virtual void OnNormalAttributesSet(NormalAttributes value, bool interleavedMode) {
    }

    public NativeTextRun.ColorSpace2 GetFormat() {
        return this.format;
    }

    protected void SetFormat(NativeTextRun.ColorSpace2 value) {
        this.format = value;
    }

    public string GetName() {
        return this.name;
    }

    public NormalAttributes GetNormalAttributes() {
        return this.normalAttributes;
    }

    private void SetNormalAttributes(NormalAttributes value) {
        this.normalAttributes = value;
    }

    public bool HasPerMeshNormals() {
        return this.perMeshNormals.Count > 0;
    }

    public bool HasTexCoords() {
        return this.texCoords.Count > 0;
    }

    public bool HasTexCoordSecondaries() {
        return this.texCoordSecondaries.Count > 0;
    }

    public bool HasFaces() {
        return this.faces.Count > 0;
    }

    public bool HasColors() {
        return this.colors != null && this.colors.Count > 0;
    }

    public bool HasColorSecondaries() {
        return this.colorSecondaries != null && this.colorSecondaries.Count > 0;
    }

    #endregion // Methods

    #region Nested Types

    /// <summary>
    /// PerVertex is 0 and PerMesh is 1; a new builder starts at PerMesh.
    /// </summary>
    internal enum NormalAttributes {
        PerVertex = 0,
        PerMesh = 1
    }

    #endregion Nested Types
}
