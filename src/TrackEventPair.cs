/*
 * Keeps a Spine TrackEntry and a Spine Event together as one value.
 */
using Spine;

internal struct TrackEventPair
{
    public TrackEntry entry;

    public Event e;
}
