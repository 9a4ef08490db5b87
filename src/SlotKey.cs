/// <summary>
/// Readonly fields hold a slot index, a name and a separately stored name hash code.
/// </summary>
internal struct SlotKey
{
    public readonly int slotIndex;

    public readonly string name;

    internal readonly int nameHashCode;
}
