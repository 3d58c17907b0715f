/*
 * Plain field bag describing one random box entry, with no behavior of its own.
 */
using UnityEngine;

public class RandomBoxInfo
{
    public int index_group;
    public string name;
    public string atlasName;
    public string spriteName;
    public int slotRate;
    public uint itemType;
    public uint itemTier;
    public uint itemGrade;
    public uint limitStage;
    public string boxName;
}
