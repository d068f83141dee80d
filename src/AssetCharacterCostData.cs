/*
 * A character's id and its cost, one entry of AssetData.characterCost in the remote config.
 */
using System;

[Serializable]
public class AssetCharacterCostData {
    public int id;
    public int cost;
}
