/*
 * Plain data holder: a string-keyed count map, a total and a sorted pair list.
 */
using System.Collections.Generic;

public class LeakCounter
{
    public Dictionary<string, int> objectInstances = new Dictionary<string, int>();
    public int allCounters = 0;
    public List<KeyValuePair<string, int>> sortedObjectInstances;
}
