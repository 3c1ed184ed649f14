using System;

/// <summary>A placed environment object of the binary save: its name, position and harvest state.</summary>
[Serializable]
public class EnvObjectSaveData
{
    public ScString envObjectName;
    public float position_x;
    public float position_y;
    public float position_z;
    public DateTime lastHarvestTime;
    public float productProcessedTime;
    public ScInt currentHarvestNum;
    public ScInt level;
}
