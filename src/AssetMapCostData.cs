/*
 * One entry of AssetData.mapCost in the remote config, holding only a map's cost.
 */
using System;

[Serializable]
public class AssetMapCostData {
    public int cost;
}
