/*
 * Keeps an upgrade shop screen in step with the player's stats and lets its buttons buy upgrades.
 * Awake looks up the text objects once by their scene names. Update then rewrites every label each
 * frame from static values held here and in PlayerMove, PlayerHealth and BloonAbilityController.
 * The public Upgrade and Buy methods, called from buttons, change those same static values, so the
 * next frame shows the result. Money, prices and per-purchase increments are static, so all
 * instances and other scripts share one copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeShop : MonoBehaviour
{
    public  GameObject          SpeedStatReadout;
    public  GameObject          HealthStatReadout;
    public  GameObject          RegrowStatReadout;
    public  GameObject          MOABHealthStatReadout;
    public  GameObject          SpeedStatButtonText;
    public  GameObject          HealthStatButtonText;
    public  GameObject          RegrowStatButtonText;
    public  GameObject          MOABHealthStatButtonText;
    public  GameObject          SpeedBoostQuantityReadout;
    public  GameObject          FortificationQuantityReadout;
    public  GameObject          RegrowAmpQuantityReadout;
    public  GameObject          EMPQuantityReadout;
    public  GameObject          SpeedBoostButtonText;
    public  GameObject          FortificationButtonText;
    public  GameObject          RegrowAmpButtonText;
    public  GameObject          EMPButtonText;
    /// <summary>
    /// Money the player holds; every purchase method checks it against the shown price and pays
    /// that price from it before changing anything.
    /// </summary>
    public  static float        dollars;

    /// <summary>
    /// Prices for the stat upgrade buttons, rounded to whole numbers for display.
    /// </summary>
    public static float         SpeedUpgradeCost;
    public static float         HealthUpgradeCost;
    public static float         RegrowUpgradeCost;
    public static float         MOABHealthUpgradeCost;

    /// <summary>
    /// Prices for the ability buttons.
    /// </summary>
    public static float         SuperSpeedConsumableCost;
    public static float         RegrowAmpConsumableCost;
    public static float         FortificationConsumableCost;
    public static float         EMPConsumableCost;

    /// <summary>
    /// The amount the next purchase of each boost adds. The Buy methods shrink it after each use,
    /// so repeated buys give smaller gains.
    /// </summary>
    public static float         SpeedBoostUpgrade;
    public static float         RegrowAmpUpgrade;
    public static float         FortificationUpgrade;
    public static float         SpeedUpgradeAmount;

    /// <summary>
    /// GameObject.Find only returns active objects with exactly these names. If one is missing, its
    /// field stays null and Update throws every frame. Doing the lookups in Awake runs them once,
    /// before the first Update.
    /// </summary>
    private void Awake()
    {
        SpeedStatReadout = GameObject.Find("SpeedStatDescription");
        HealthStatReadout = GameObject.Find("HealthStatDescription");
        RegrowStatReadout = GameObject.Find("RegrowStatDescription");
        MOABHealthStatReadout = GameObject.Find("MOABStatDescription");
        SpeedStatButtonText = GameObject.Find("SpeedButtonPriceText");
        HealthStatButtonText = GameObject.Find("HealthButtonPriceText");
        RegrowStatButtonText = GameObject.Find("RegrowButtonPriceText");
        MOABHealthStatButtonText = GameObject.Find("MOABButtonPriceText");

        SpeedBoostQuantityReadout = GameObject.Find("SpeedBoostQuantity");
        FortificationQuantityReadout = GameObject.Find("FortificationQuantity");
        RegrowAmpQuantityReadout = GameObject.Find("RegrowAmpQuantity");
        EMPQuantityReadout = GameObject.Find("EMPQuantity");
        SpeedBoostButtonText = GameObject.Find("SuperSpeedUpgradeButtonText");
        FortificationButtonText = GameObject.Find("FortificationUpgradeButtonText");
        RegrowAmpButtonText = GameObject.Find("RegrowAmpUpgradeButtonText");
        EMPButtonText = GameObject.Find("EMPUpgradeButtonText");
    }

    void Start()
    {
    }

    void Update()
    {
        // "F2" keeps two decimals, e.g. a max speed of 7.456 reads "7.46".
        SpeedStatReadout.GetComponent<Text>().text  = PlayerMove.playerMaxSpeed.ToString("F2");
        HealthStatReadout.GetComponent<Text>().text = PlayerHealth.PlayerMaxHealth.ToString();
        RegrowStatReadout.GetComponent<Text>().text = PlayerHealth.RegrowRatePerSec.ToString("F2") + " Per Sec";
        MOABHealthStatReadout.GetComponent<Text>().text = PlayerHealth.MOABMaxHealth.ToString();

        // Mathf.RoundToInt rounds to the nearest integer and sends halves to the even value, so a
        // cost of 12.5 reads "12$" and 13.5 reads "14$".
        SpeedStatButtonText.GetComponent<Text>().text   = Mathf.RoundToInt(SpeedUpgradeCost).ToString() + "$";
        HealthStatButtonText.GetComponent<Text>().text  = Mathf.RoundToInt(HealthUpgradeCost).ToString() + "$";
        RegrowStatButtonText.GetComponent<Text>().text  = Mathf.RoundToInt(RegrowUpgradeCost).ToString() + "$";
        MOABHealthStatButtonText.GetComponent<Text>().text = Mathf.RoundToInt(MOABHealthUpgradeCost).ToString() + "$";

        if (BloonAbilityController.speedBoostPurchased == true)
        {
            // The speed boost multiplier is stored as the extra over 1, so it is shown as 1 plus
            // the stored value: 0.35 reads "Multiplier: 1.35". The regrow and fortification
            // multipliers below are shown as stored.
            SpeedBoostQuantityReadout.GetComponent<Text>().text = "Multiplier: " + (1.0f + BloonAbilityController.speedBoostMultiplier).ToString("F2");
        }
        else
        {
            SpeedBoostQuantityReadout.GetComponent<Text>().text = "Not Purchased";
        }

        if (BloonAbilityController.regenAmpPurchased == true)
        {
            RegrowAmpQuantityReadout.GetComponent<Text>().text = "Multiplier: " + BloonAbilityController.regenBoostMultiplier.ToString("F2");
        }
        else
        {
            RegrowAmpQuantityReadout.GetComponent<Text>().text = "Not Purchased";
        }
        if (BloonAbilityController.fortificationPurchased == true)
        {
            FortificationQuantityReadout.GetComponent<Text>().text = "Multiplier: " + BloonAbilityController.fortificationMultiplier.ToString("F2");
        }
        else
        {
            FortificationQuantityReadout.GetComponent<Text>().text = "Not Purchased";
        }
        // The EMP readout is cleared every frame, so it never shows a count or multiplier.
        EMPQuantityReadout.GetComponent<Text>().text = "";


        SpeedBoostButtonText.GetComponent<Text>().text      = Mathf.RoundToInt(SuperSpeedConsumableCost).ToString()     + "$";
        FortificationButtonText.GetComponent<Text>().text   = Mathf.RoundToInt(FortificationConsumableCost).ToString()  + "$";
        RegrowAmpButtonText.GetComponent<Text>().text       = Mathf.RoundToInt(RegrowAmpConsumableCost).ToString()      + "$";
        EMPButtonText.GetComponent<Text>().text             = Mathf.RoundToInt(EMPConsumableCost).ToString()            + "$";
    }

    public void UpgradeHealth()
    {
        if (UpgradeShop.dollars >= UpgradeShop.HealthUpgradeCost)
        {
            UpgradeShop.dollars -= UpgradeShop.HealthUpgradeCost;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            // Max and current health both rise by 1, so the point counts right away and does not
            // only raise the cap.
            PlayerHealth.PlayerMaxHealth += 1;
            PlayerHealth.Health += 1;
        }
    }

    public void UpgradeSpeed()
    {
        if (UpgradeShop.dollars >= UpgradeShop.SpeedUpgradeCost)
        {
            UpgradeShop.dollars -= UpgradeShop.SpeedUpgradeCost;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            // The current increment goes onto both the cap and the current speed, so the gain
            // takes effect immediately.
            PlayerMove.playerMaxSpeed += UpgradeShop.SpeedUpgradeAmount;
            PlayerMove.playerSpeed += UpgradeShop.SpeedUpgradeAmount;

            // Once max speed passes 15, each further purchase cuts the increment by 10%, e.g. 1.0,
            // then 0.9, then 0.81. Speed keeps rising, but by ever smaller steps.
            if (PlayerMove.playerMaxSpeed > 15.0f)
            {
                UpgradeShop.SpeedUpgradeAmount *= 0.9f;
            }
        }
    }

    public void UpgradeRegrow()
    {
        if (UpgradeShop.dollars >= UpgradeShop.RegrowUpgradeCost)
        {
            UpgradeShop.dollars -= UpgradeShop.RegrowUpgradeCost;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            // Each purchase raises regrow by one whole point per second.
            PlayerHealth.RegrowRatePerSec += 1;
        }
    }

    public void UpgradeMOAB()
    {
        if (UpgradeShop.dollars >= UpgradeShop.MOABHealthUpgradeCost)
        {
            UpgradeShop.dollars -= UpgradeShop.MOABHealthUpgradeCost;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            // Current and max MOAB health rise together by 25, so the new amount is usable at
            // once.
            PlayerHealth.MOABHealth += 25;
            PlayerHealth.MOABMaxHealth += 25;
        }
    }

    public void BuySpeedConsumable()
    {
        if (UpgradeShop.dollars >= UpgradeShop.SuperSpeedConsumableCost)
        {
            UpgradeShop.dollars -= UpgradeShop.SuperSpeedConsumableCost;
            // Setting the flag switches the readout from "Not Purchased" to the multiplier.
            BloonAbilityController.speedBoostPurchased = true;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            BloonAbilityController.speedBoostMultiplier += UpgradeShop.SpeedBoostUpgrade;
            // Halving means that, with a first increment of 0.4, the multiplier gains 0.4, 0.2,
            // 0.1 and so on, never more than 0.8 in total.
            UpgradeShop.SpeedBoostUpgrade *= 0.5f;
        }
    }

    public void BuyRegrowAmpConsumable()
    {
        if (UpgradeShop.dollars >= UpgradeShop.RegrowAmpConsumableCost)
        {
            UpgradeShop.dollars -= UpgradeShop.RegrowAmpConsumableCost;
            BloonAbilityController.regenAmpPurchased = true;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            BloonAbilityController.regenBoostMultiplier += UpgradeShop.RegrowAmpUpgrade;
            // At 60% per purchase, a first increment of 0.5 gives 0.5, 0.3, 0.18 and so on, with
            // the total approaching 1.25.
            UpgradeShop.RegrowAmpUpgrade *= 0.6f;
        }
    }

    public void BuyFortificationConsumable()
    {
        if (UpgradeShop.dollars >= UpgradeShop.FortificationConsumableCost)
        {
            UpgradeShop.dollars -= UpgradeShop.FortificationConsumableCost;
            BloonAbilityController.fortificationPurchased = true;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
            // This follows the same 60% rule as the regrow amp, with its own increment and flag.
            BloonAbilityController.fortificationMultiplier += UpgradeShop.FortificationUpgrade;
            UpgradeShop.FortificationUpgrade *= 0.6f;
        }
    }

    public void BuyEMPConsumable()
    {
        if (UpgradeShop.dollars >= UpgradeShop.EMPConsumableCost)
        {
            UpgradeShop.dollars -= UpgradeShop.EMPConsumableCost;
            BloonAbilityController.empPurchased = true;
            GameObject.Find("Button Press").GetComponent<AudioSource>().Play();

        }
    }



}
