/*
 * Drives a crafting panel for one weapon type. OpenTable picks the item to offer from the weapon
 * the player brings, BuyItem spends wood, stone and leaf from the ResourceManager singleton to
 * raise that item's level, and CloseTable hides the panel and forgets the item. The item is held
 * in currentShopItem between these calls, so OpenTable has to succeed before BuyItem is called.
 * Level 3 is the ceiling; at that level the panel shows MAX and blanks the cost texts. Each cost
 * text turns red when the stock is below that cost and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftTableController : MonoBehaviour
{
    public AudioClip fxCraft;

    public GameObject guiTable;

    public Text levelText;
    public Text woodText;
    public Text stoneText;
    public Text leafText;

    public WeaponType craftTableType;
    /// <summary>
    /// OpenTable sets this and CloseTable clears it. When it refers to the player's own weapon,
    /// BuyItem's Upgrade changes that same object, because UpgradeWeapon is a class.
    /// </summary>
    private UpgradeWeapon currentShopItem;

    /// <summary>
    /// Stops a panel that is already open from being opened again; while this is set, OpenTable
    /// returns false and changes nothing.
    /// </summary>
    public bool tableActive;

    public bool OpenTable(UpgradeWeapon playersWeapon)
    {
        if (!tableActive)
        {
            tableActive = true;
            guiTable.SetActive(true);

            // A player with no weapon, or with a weapon of another type, is offered a new level-0
            // item of this table's type, whose costs equal its base costs. For example, an Axe
            // table shows wood 2, stone 3 and leaf 1.
            if (playersWeapon == null || playersWeapon.weaponType != craftTableType)
            {
                switch (craftTableType)
                {
                    case WeaponType.Axe:
                        currentShopItem = new UpgradeWeapon(WeaponType.Axe, 2, 1, 3);
                        break;
                    case WeaponType.Bow:
                        currentShopItem = new UpgradeWeapon(WeaponType.Bow, 3, 1, 2);
                        break;
                    case WeaponType.Spear:
                        currentShopItem = new UpgradeWeapon(WeaponType.Spear, 2, 3, 1);
                        break;
                }

                //Initialize text as if 1st level item
                levelText.text = "lv1";
                levelText.color = Color.white;
                woodText.text = currentShopItem.curWoodCost + string.Empty;

                if (currentShopItem.curWoodCost > ResourceManager.instance.CurrentCount(ResourceType.wood))
                {
                    woodText.color = Color.red;
                }
                else
                {
                    woodText.color = Color.white;
                }

                stoneText.text = currentShopItem.curStoneCost + string.Empty;

                if (currentShopItem.curStoneCost > ResourceManager.instance.CurrentCount(ResourceType.stone))
                {
                    stoneText.color = Color.red;
                }
                else
                {
                    stoneText.color = Color.white;
                }

                leafText.text = currentShopItem.curLeafCost + string.Empty;

                if (currentShopItem.curLeafCost > ResourceManager.instance.CurrentCount(ResourceType.leaf))
                {
                    leafText.color = Color.red;
                }
                else
                {
                    leafText.color = Color.white;
                }
            }

            //Players weapon is already max level
            else if (playersWeapon.currentLevel >= 3)
            {
                // Keeping the max-level weapon here makes BuyItem's level check return null for
                // it.
                currentShopItem = playersWeapon;

                levelText.text = "MAX";
                levelText.color = Color.red;
                woodText.text = string.Empty;
                stoneText.text = string.Empty;
                leafText.text = string.Empty;
            }
                //Players weapon is lower level of the current type
            else if (playersWeapon.weaponType == craftTableType)
            {
                currentShopItem = playersWeapon;

                // The label shows the level the upgrade would reach, one above the current level.
                // Costs scale with the current level; for example, a level-2 Spear costs wood 4,
                // leaf 6 and stone 2.
                levelText.text = "lv" + (currentShopItem.currentLevel + 1);
                levelText.color = Color.white;

                woodText.text = currentShopItem.curWoodCost + string.Empty;

                if (currentShopItem.curWoodCost > ResourceManager.instance.CurrentCount(ResourceType.wood))
                {
                    woodText.color = Color.red;
                }
                else
                {
                    woodText.color = Color.white;
                }

                stoneText.text = currentShopItem.curStoneCost + string.Empty;

                if (currentShopItem.curStoneCost > ResourceManager.instance.CurrentCount(ResourceType.stone))
                {
                    stoneText.color = Color.red;
                }
                else
                {
                    stoneText.color = Color.white;
                }

                leafText.text = currentShopItem.curLeafCost + string.Empty;

                if (currentShopItem.curLeafCost > ResourceManager.instance.CurrentCount(ResourceType.leaf))
                {
                    leafText.color = Color.red;
                }
                else
                {
                    leafText.color = Color.white;
                }
            }
            // True means this call opened the panel; false means it was already open.
            return true;
        }

        return false;

    }

    //Returns newly obtained weapon on purchase, nulll if cannot purchase
    public UpgradeWeapon BuyItem()
    {
        // Only items below level 3 can be bought. This reads currentShopItem, so it needs the item
        // that OpenTable set.
        if (currentShopItem.currentLevel < 3)
        {
            ResourceManager manager = ResourceManager.instance;

            // All three stocks are checked before any is spent, so a purchase takes either all of
            // its costs or none of them.
            if (manager.CurrentCount(ResourceType.leaf) >= currentShopItem.curLeafCost &&
                manager.CurrentCount(ResourceType.wood) >= currentShopItem.curWoodCost &&
                manager.CurrentCount(ResourceType.stone) >= currentShopItem.curStoneCost)
            {
                audio.PlayOneShot(fxCraft);
                manager.DecreaseResource(ResourceType.wood, currentShopItem.curWoodCost);
                manager.DecreaseResource(ResourceType.stone, currentShopItem.curStoneCost);
                manager.DecreaseResource(ResourceType.leaf, currentShopItem.curLeafCost);

                // Costs are taken before Upgrade runs, so the player pays the price of the current
                // level. For example, a level-1 Bow costs wood 3, leaf 1 and stone 2 to reach
                // level 2.
                currentShopItem.Upgrade();

            }
            else
            {
                return null;
            }

            // After this purchase the texts are redrawn. At level 3 the panel switches to MAX;
            // otherwise it shows the next level and recolours each cost against the stock left
            // after the payment.
            if (currentShopItem.currentLevel >= 3)
            {
                levelText.text = "MAX";
                woodText.text = string.Empty;
                stoneText.text = string.Empty;
                leafText.text = string.Empty;
            }
            else
            {
                levelText.text = "lv" + (currentShopItem.currentLevel + 1);
                woodText.text = currentShopItem.curWoodCost + string.Empty;

                if (currentShopItem.curWoodCost > ResourceManager.instance.CurrentCount(ResourceType.wood))
                {
                    woodText.color = Color.red;
                }
                else
                {
                    woodText.color = Color.white;
                }

                stoneText.text = currentShopItem.curStoneCost + string.Empty;

                if (currentShopItem.curStoneCost > ResourceManager.instance.CurrentCount(ResourceType.stone))
                {
                    stoneText.color = Color.red;
                }
                else
                {
                    stoneText.color = Color.white;
                }

                leafText.text = currentShopItem.curLeafCost + string.Empty;

                if (currentShopItem.curLeafCost > ResourceManager.instance.CurrentCount(ResourceType.leaf))
                {
                    leafText.color = Color.red;
                }
                else
                {
                    leafText.color = Color.white;
                }
            }

            // For a newly offered item this is the object created in OpenTable; for a weapon the
            // player already owned, it is that same weapon, now one level higher.
            return currentShopItem;
        }

        return null;
    }

    /// <summary>
    /// Because currentShopItem is cleared, BuyItem needs a new OpenTable before it can be used
    /// again.
    /// </summary>
    public void CloseTable()
    {
        guiTable.SetActive(false);
        tableActive = false;
        currentShopItem = null;
    }
}
