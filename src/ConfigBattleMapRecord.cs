/*
 * One battle map row from the ConfigBattleMap JSON: id, name and prefab.
 */
using System;

[Serializable]
public class ConfigBattleMapRecord
{
    public int id;
    public string name;
    public string prefab;
}
