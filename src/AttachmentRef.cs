/*
 * Pairs a Spine mesh attachment with its slot index, skin and parent names.
 */
using Spine;

internal class AttachmentRef
{
    internal string parent;

    internal string skin;

    internal int slotIndex;

    internal MeshAttachment mesh;
}
