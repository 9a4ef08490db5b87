/*
 * Holds a total count, per-name counts and a pair list; collections start null.
 */
using System.Collections.Generic;

public class InstanceCounter
{
    public int allCounters;

    public Dictionary<string, int> objectInstances;

    public List<KeyValuePair<string, int>> sortedObjectInstances;
}
