/// <summary>
/// Tracks a weapon's type and level and prices its next upgrade. Each cost is its base times the
/// current level, but level 0 charges the base, so a base of 2 costs 2, 2 and 4 at levels 0, 1 and
/// 2. Upgrade adds one level with no ceiling; CraftTableController stops at 3.
/// </summary>
public class UpgradeWeapon
{
    public WeaponType weaponType;
    public int currentLevel;
    public int baseWoodCost;
    public int baseLeafCost;
    public int baseStoneCost;

    public UpgradeWeapon (WeaponType wep, int wood, int leaf, int stone)
    {
        weaponType = wep;
        baseWoodCost = wood;
        baseLeafCost = leaf;
        baseStoneCost = stone;
    }

    public int curWoodCost {
        get {
            int cost = baseWoodCost * currentLevel;
            if (cost == 0) {
                cost = baseWoodCost;
            }
            return cost;
        }
    }

    public int curLeafCost {
        get {
            int cost = baseLeafCost * currentLevel;
            if (cost == 0) {
                cost = baseLeafCost;
            }
            return cost;
        }
    }

    public int curStoneCost {
        get {
            int cost = baseStoneCost * currentLevel;
            if (cost == 0) {
                cost = baseStoneCost;
            }
            return cost;
        }
    }

    public void Upgrade ()
    {
        currentLevel++;
    }
}
