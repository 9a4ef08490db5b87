/*
 * Teleport dash timings and KI cost, which NPCDashState reads from CharacterInfo.
 */
using System;

[Serializable]
public class DashStateData
{
    public float waitTime;

    public float changeTime;

    public float endTime;

    public float kiCost;
}
