/// <summary>
/// Holds two independent grab flags, both false on a new instance.
/// </summary>
public class GrabState
{
    public bool isGrab;
    public bool isGrabAtk;
}
