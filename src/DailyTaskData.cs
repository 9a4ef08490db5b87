/*
 * Holds one daily task's count and claimed flag, serialized by Newtonsoft.Json as "n" and "ic";
 * new instances start at zero, unclaimed.
 */
using UnityEngine;
using Newtonsoft.Json;

public class DailyTaskData
{
    int _number;
    [JsonProperty(PropertyName = "n")]
    public int number
    {
        get { return _number; }
        set { _number = value; }
    }

    bool _isClaimed;
    [JsonProperty(PropertyName = "ic")]
    public bool isClaimed
    {
        get { return _isClaimed; }
        set { _isClaimed = value; }
    }

    public DailyTaskData()
    {
        _number = 0;
        _isClaimed = false;
    }

}
