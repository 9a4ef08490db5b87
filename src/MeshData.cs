/// <summary>
/// Pairs an int bones array with a float vertices array; both start null.
/// </summary>
internal class MeshData
{
    public int[] bones;

    public float[] vertices;
}
