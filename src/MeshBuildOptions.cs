/*
 * Serializable set of mesh-building switches and a z spacing; all default to false or zero.
 */
using System;

[Serializable]
internal struct MeshBuildOptions
{
    public bool useClipping;

    public float zSpacing;

    public bool pmaVertexColors;

    public bool tintBlack;

    public bool calculateTangents;

    public bool addNormals;

    public bool immutableTriangles;
}
