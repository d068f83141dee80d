using System;

[Serializable]
public class AssetMapCostData {
    public int id;
    public int cost;
}
