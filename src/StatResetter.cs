/*
 * Puts the shared static gameplay values back to their starting figures: upgrade amounts, player
 * health and speed, shop prices, consumable flags, starting money by game mode and tower damage.
 * Awake and Start run identical assignments, so a change to one must be copied to the other.
 */
using UnityEngine;

public class StatResetter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Upgrade Stats
        UpgradeShop.SpeedBoostUpgrade = 0.6f;
        UpgradeShop.RegrowAmpUpgrade = 1.5f;
        UpgradeShop.FortificationUpgrade = 0.3f;
        UpgradeShop.SpeedUpgradeAmount = 0.5f;

        // Player Stats
        PlayerHealth.PlayerMaxHealth = 2;
        // Health starts equal to PlayerMaxHealth, and the MOAB and fortification pools start
        // empty. Empty MOAB health is what sends bomb damage straight to Health.
        PlayerHealth.Health = 2;
        PlayerHealth.MOABHealth = 0;
        PlayerHealth.MOABMaxHealth = 0;
        PlayerHealth.FortificationHealth = 0;
        PlayerMove.playerMaxSpeed = 8f;
        // Current speed starts at the maximum of 8.
        PlayerMove.playerSpeed = 8f;
        PlayerHealth.RegrowRatePerSec = 0;

        // Button Pricings
        UpgradeShop.SpeedUpgradeCost = 100;
        // Shop prices return to 100 for the basic upgrades and 2000 for the MOAB health upgrade
        // and each consumable.
        UpgradeShop.HealthUpgradeCost = 100;
        UpgradeShop.RegrowUpgradeCost = 100;
        UpgradeShop.MOABHealthUpgradeCost = 2000;
        UpgradeShop.SuperSpeedConsumableCost = 2000;
        UpgradeShop.RegrowAmpConsumableCost = 2000;
        UpgradeShop.FortificationConsumableCost = 2000;
        UpgradeShop.EMPConsumableCost = 2000;

        // Reset Consumables Purchased
        BloonAbilityController.speedBoostPurchased = false;
        // Consumable flags are cleared so a new game starts with none bought.
        BloonAbilityController.regenAmpPurchased = false;
        BloonAbilityController.fortificationPurchased = false;
        BloonAbilityController.empPurchased = false;

        // Starting Money
        if (GameModeSelect.GameMode == "easy")
            UpgradeShop.dollars = 600;
        // GameMode is tested by separate checks: easy gives 600, medium and endless 500, hard 400.
        // Any other value leaves dollars as it was.
        if (GameModeSelect.GameMode == "medium")
            UpgradeShop.dollars = 500;
        if (GameModeSelect.GameMode == "hard")
            UpgradeShop.dollars = 400;
        if (GameModeSelect.GameMode == "endless")
            UpgradeShop.dollars = 500;

        // Reset Tower Damage
        RoundController.TowerDamage = 1;        
    }

    /// <summary>
    /// Awake runs before this object's Start, so the values are already reset when other
    /// components' Start methods read them. Start then writes them again, overwriting changes made
    /// in between.
    /// </summary>
    void Awake()
    {
        // Upgrade Stats
        UpgradeShop.SpeedBoostUpgrade = 0.6f;
        UpgradeShop.RegrowAmpUpgrade = 1.5f;
        UpgradeShop.FortificationUpgrade = 0.3f;
        UpgradeShop.SpeedUpgradeAmount = 0.5f;

        // Player Stats
        PlayerHealth.PlayerMaxHealth = 2;
        PlayerHealth.Health = 2;
        PlayerHealth.MOABHealth = 0;
        PlayerHealth.MOABMaxHealth = 0;
        PlayerHealth.FortificationHealth = 0;
        PlayerMove.playerMaxSpeed = 8f;
        PlayerMove.playerSpeed = 8f;
        PlayerHealth.RegrowRatePerSec = 0;

        // Button Pricings
        UpgradeShop.SpeedUpgradeCost = 100;
        UpgradeShop.HealthUpgradeCost = 100;
        UpgradeShop.RegrowUpgradeCost = 100;
        UpgradeShop.MOABHealthUpgradeCost = 2000;
        UpgradeShop.SuperSpeedConsumableCost = 2000;
        UpgradeShop.RegrowAmpConsumableCost = 2000;
        UpgradeShop.FortificationConsumableCost = 2000;
        UpgradeShop.EMPConsumableCost = 2000;

        // Reset Consumables Purchased
        BloonAbilityController.speedBoostPurchased = false;
        BloonAbilityController.regenAmpPurchased = false;
        BloonAbilityController.fortificationPurchased = false;
        BloonAbilityController.empPurchased = false;

        // Starting Money
        if (GameModeSelect.GameMode == "easy")
            UpgradeShop.dollars = 600;
        if (GameModeSelect.GameMode == "medium")
            UpgradeShop.dollars = 500;
        if (GameModeSelect.GameMode == "hard")
            UpgradeShop.dollars = 400;
        if (GameModeSelect.GameMode == "endless")
            UpgradeShop.dollars = 500;

        // Reset Tower Damage
        RoundController.TowerDamage = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
