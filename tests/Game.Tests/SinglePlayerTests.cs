/*
 * Plays single-player levels through the menus and checks movement, rounds, difficulty, towers,
 * damage, the bloon's looks, regrowth, shop purchases, abilities, HUD overlays, pausing,
 * restarting and losing. Most tests start from QuietLevel, which opens a Hedge run, destroys the
 * towers the level placed, sets health to 100 and dollars to 100000, waits one step and then runs
 * extra commands. Tests set the game's public statics directly, such as the round counter, health
 * or freeze flag, to reach a case quickly, then advance the clock with "wait" or "hold" and read
 * the statics or scene objects. Game.Place clones one tower prefab beside the bloon to test its
 * effect alone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SinglePlayerTests
{
    /// <summary>
    /// The bloon's object is named Player.
    /// </summary>
    static GameObject Player => Game.Find("Player");

    /// <summary>Easy Level2 with the round's own tower taken away and a sturdy, rich bloon.</summary>
    internal static void QuietLevel(params string[] then) => QuietLevelOn(Game.Hedge, then);

    /// <summary>
    /// The same path as Game.Hedge with the chosen difficulty button, e.g. "EndlessSelect".
    /// </summary>
    static string[] HedgeOn(string mode) =>
        new[] { Game.ToLevelSelect[0], Game.ToLevelSelect[1], "click LevelSelect.SelectedHedge", "click GameModeSelect." + mode };

    static void QuietLevelOn(string[] start, params string[] then)
    {
        Game.Start(start);
        // Each pass of the game's own towers is destroyed so that only towers a test places can
        // act.
        foreach (Transform t in Game.Find("Towers").transform) Object.Destroy(t.gameObject);
        PlayerHealth.PlayerMaxHealth = PlayerHealth.Health = 100;
        UpgradeShop.dollars = 100000;
        // The wait lets a step pass after the destroys and stat changes before the caller's
        // commands run.
        Game.Then("wait 0.1");
        Game.Then(then);
    }

    [Fact]
    public void LevelStartsRoundOneWithTheDifficultysStatsAndATower()
    {
        // Hard on Level3 starts at round 1 with $400, one tower, max health 2, tower damage 1 and
        // a $2000 MOAB upgrade.
        var shown = Game.Start(Game.ToLevelSelect, "click LevelSelect.SelectedMonkeyVillage", "click GameModeSelect.HardSelect", "show");
        Assert.Contains("scene: Level3", shown);
        Assert.Contains("RoundCountText: 1", shown);
        Assert.Contains("DollarsText: $400", shown);
        Assert.Equal(1, Game.Find("Towers").transform.childCount);
        Assert.Equal(2, PlayerHealth.PlayerMaxHealth);
        Assert.Equal(1, RoundController.TowerDamage);
        Assert.Equal(2000f, UpgradeShop.MOABHealthUpgradeCost);
    }

    [Fact]
    public void BloonWalksJumpsAndIsSlowedByGlueOrAsAMOAB()
    {
        QuietLevel("hold W 1");
        // free is the distance walked in 1 s with no slowing, between 7 and 8; the slowed cases
        // compare against it.
        float free = Player.transform.position.z;
        Assert.InRange(free, 7f, 8f);
        Game.Then("key Space", "wait 0.2");
        Assert.True(Player.transform.position.y > 0.5f);

        QuietLevel();
        // Glue under the bloon: the same walk covers 40–60% of free, e.g. 3.0–4.5 when free is
        // 7.5, and slowingReason reads "glue".
        Game.Place("MonkeyGlue", Player.transform.position);
        Game.Then("hold W 1");
        Assert.InRange(Player.transform.position.z, free * 0.4f, free * 0.6f);
        Assert.Equal("glue", PlayerMove.slowingReason);

        // E opens the shop, UpgradeMOAB makes the bloon a MOAB, E closes it; the MOAB covers
        // 60–70% of free.
        QuietLevel("key E", "click UpgradeShop.UpgradeMOAB", "key E", "hold W 1");
        Assert.InRange(Player.transform.position.z, free * 0.6f, free * 0.7f);

        QuietLevel();
        // An upgraded ice tower 6 to the side sets slowingReason to "ice" within 0.1 s.
        Game.Place("IceMonkeyLv2", Player.transform.position + new Vector3(6, 0, 0));
        Game.Then("wait 0.1");
        Assert.Equal("ice", PlayerMove.slowingReason);

        QuietLevel();
        // With the freeze flag set, holding D leaves x at exactly 0.
        PlayerMove.isPlayerFrozen = true;
        Game.Then("hold D 1");
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void TouchingEndPointStartsTheNextRound()
    {
        // 4 s of walking on easy Hedge reaches EndPoint: round 2, $750, and z below 15 shows the
        // bloon was moved back.
        var shown = Game.Start(Game.Hedge, "hold W 4", "show");
        Assert.Contains("scene: Level2", shown);
        Assert.Contains("RoundCountText: 2", shown);
        Assert.Contains("DollarsText: $750", shown);
        Assert.True(Player.transform.position.z < 15f);

        // round 10 places a tower on the spawn point it takes (the other half of rounds upgrade one)
        QuietLevel();
        // Repeats round 9 to 10 from z 17, stopping when the SpawnPoint count drops or on the 21st
        // pass; either way a tower must then stand.
        for (int i = 0; ; i++)
        {
            // Towers are cleared each pass, so any tower found came from this round.
            foreach (Transform t in Game.Find("Towers").transform) Object.Destroy(t.gameObject);
            RoundController.RoundCounter = 9;
            int points = GameObject.FindGameObjectsWithTag("SpawnPoint").Length;
            Player.transform.position = new Vector3(0, 0, 17);
            Game.Then("hold W 1");
            Assert.Equal(10, RoundController.RoundCounter);
            if (GameObject.FindGameObjectsWithTag("SpawnPoint").Length < points || i == 20)
            {
                Assert.NotEqual(0, Game.Find("Towers").transform.childCount);
                break;
            }
        }
    }

    [Theory]
    [InlineData("EasySelect", 150, 20, "SunAvatar(Clone)")]
    [InlineData("MediumSelect", 125, 25, "SunTemple(Clone)")]
    [InlineData("HardSelect", 100, 30, "SunGod(Clone)")]
    public void EachDifficultyPaysItsIncomeBringsItsBossAndIsWonAtItsRound(string mode, int income, int bossRound, string boss)
    {
        // One walk to EndPoint pays the difficulty's income: 150 on easy, 125 on medium, 100 on
        // hard.
        QuietLevelOn(HedgeOn(mode));
        float dollars = UpgradeShop.dollars;
        Game.Then("hold W 3");
        Assert.Equal(dollars + income, UpgradeShop.dollars);

        // From two rounds before the boss: the next walk gives bossRound − 1 with no boss, the one
        // after gives bossRound with the boss, and the next wins. Easy: 18, 19, 20 with the
        // SunAvatar, then won.
        RoundController.RoundCounter = bossRound - 2;
        Game.Then("hold W 3");
        Assert.Null(GameObject.Find(boss));
        Game.Then("hold W 3");
        Assert.Equal(bossRound, RoundController.RoundCounter);
        Assert.NotNull(GameObject.Find(boss));
        Assert.Contains("EndText: You Won!", Game.Then("hold W 3", "show"));
        Assert.True(Game.Find("EndCanvas").activeInHierarchy);
    }

    [Fact]
    public void TowersHitHarderEveryTwentyRoundsFromRound40()
    {
        // Endless: 38 to 39 leaves damage at 1, and 39 to 40 raises it to 2.
        QuietLevelOn(HedgeOn("EndlessSelect"));
        RoundController.RoundCounter = 38;
        Game.Then("hold W 3");
        Assert.Equal(1, RoundController.TowerDamage);
        Game.Then("hold W 3");
        Assert.Equal(2, RoundController.TowerDamage);
    }

    [Theory]
    [InlineData("DartMonkey")]
    [InlineData("DartMonkeyLv2")]
    [InlineData("BombShooter")]
    [InlineData("BombShooterLv2")]
    [InlineData("TackShooter")]
    [InlineData("TackShooterLv2")]
    [InlineData("SuperMonkey")]
    [InlineData("Ace")]
    [InlineData("GlueGunnerLv2")]
    [InlineData("Engineer")]
    [InlineData("SunAvatar")]
    [InlineData("SunTemple")]
    [InlineData("SunGod")]
    [InlineData("RoadSpikes")]
    public void TowersDamageTheBloon(string tower)
    {
        // Each tower is placed beside the walked bloon, road spikes right on its spot; eight
        // seconds must take health below 100.
        QuietLevel("hold W 1");
        var at = Player.transform.position;
        // the ace circles 10 around its tower
        Game.Place(tower, at + new Vector3(tower == "RoadSpikes" ? 0 : tower == "Ace" ? 10 : 6, 0, 0));
        Game.Then("wait 8");
        Assert.True(PlayerHealth.Health < 100, tower + " left health at " + PlayerHealth.Health);
    }

    [Fact]
    public void TheSunGodHitsAZomgAndKeepsItsAimThroughThePausedShop()
    {
        QuietLevel("hold W 1");
        // MOAB health of 300 makes the bloon show as the ZOMG.
        PlayerHealth.MOABHealth = PlayerHealth.MOABMaxHealth = 300;
        var god = Game.Place("SunGod", Player.transform.position + new Vector3(6, 0, 0));
        Game.Then("wait 2");
        Assert.True(Game.Find("zomg").activeInHierarchy);
        Assert.True(PlayerHealth.MOABHealth < 300, "the zomg's health stayed at " + PlayerHealth.MOABHealth);

        // E opens the shop and E after 0.2 s closes it; the god's yaw must stay within 1 degree of
        // its aim.
        float aim = god.transform.eulerAngles.y;
        Game.Then("key E", "wait 0.2", "key E", "wait 0.1");
        Assert.InRange(god.transform.eulerAngles.y, aim - 1, aim + 1);
    }

    [Fact]
    public void IceFreezesAndGlueSlows()
    {
        QuietLevel("hold W 1");
        // Polls every 0.1 s for at most 10 s and stops at the first freeze.
        Game.Place("IceMonkey", Player.transform.position + new Vector3(4, 0, 0));
        bool frozen = false;
        for (int i = 0; i < 100 && !frozen; i++) { Game.Then("wait 0.1"); frozen = PlayerMove.isPlayerFrozen; }
        Assert.True(frozen);

        QuietLevel("hold W 1");
        // The glue gunner slows without damage: after 5 s the slow runs on while health is still
        // 100.
        Game.Place("GlueGunner", Player.transform.position + new Vector3(6, 0, 0));
        Game.Then("wait 5");
        Assert.True(PlayerMove.playerSlowedTimeRemaining > 0);
        Assert.Equal(100, PlayerHealth.Health);
    }

    [Fact]
    public void DamageHitsFortificationThenMOABThenHealthButNeverNearStart()
    {
        QuietLevel();
        // The bloon has not moved, so a dart monkey near the start never lowers health.
        Game.Place("DartMonkey", new Vector3(6, 0, 0));
        Game.Then("wait 6");
        Assert.Equal(100, PlayerHealth.Health);

        QuietLevel("hold W 1");
        // Fortification 50 takes the darts before health.
        PlayerHealth.FortificationHealth = 50;
        Game.Place("DartMonkey", Player.transform.position + new Vector3(6, 0, 0));
        Game.Then("wait 6");
        Assert.Equal(100, PlayerHealth.Health);
        Assert.True(PlayerHealth.FortificationHealth < 50);

        // Two MOAB upgrades; the darts lower MOAB health below 50 and leave Health at 100.
        QuietLevel("key E", "click UpgradeShop.UpgradeMOAB", "click UpgradeShop.UpgradeMOAB", "key E", "hold W 1");
        Game.Place("DartMonkey", Player.transform.position + new Vector3(6, 0, 0));
        Game.Then("wait 6");
        Assert.Equal(100, PlayerHealth.Health);
        Assert.True(PlayerHealth.MOABHealth < 50);
    }

    [Fact]
    public void BloonLooksItsHealth()
    {
        QuietLevel();
        // Health 3 shows the green material and 15 the broken ceramic one.
        PlayerHealth.Health = 3;
        Game.Then("wait 0.1");
        Assert.Equal("GreenBloonMat", Game.Find("balloon").GetComponent<MeshRenderer>().material.name);
        PlayerHealth.Health = 15;
        Game.Then("wait 0.1");
        Assert.Equal("CeramicBroken2Mat", Game.Find("balloon").GetComponent<MeshRenderer>().material.name);

        // MOAB health 50 shows the moab at its second damage material with the balloon hidden, and
        // fortification 5 adds its shield; 150 shows the BFB and 300 the ZOMG, each with its own
        // shield.
        PlayerHealth.MOABHealth = 50;
        PlayerHealth.FortificationHealth = 5;
        Game.Then("wait 0.1");
        Assert.True(Game.Find("moab").activeInHierarchy);
        Assert.Equal("moabDmg2mat", Game.Find("moab").GetComponent<MeshRenderer>().material.name);
        Assert.False(Game.Find("balloon").GetComponent<MeshRenderer>().enabled);
        Assert.True(Game.Find("MOABFortification").activeInHierarchy);

        PlayerHealth.MOABHealth = 150;
        Game.Then("wait 0.1");
        Assert.Equal("bfbDmg3mat", Game.Find("bfb").GetComponent<MeshRenderer>().material.name);
        Assert.False(Game.Find("moab").activeInHierarchy);
        Assert.True(Game.Find("BFBFortification").activeInHierarchy);

        PlayerHealth.MOABHealth = 300;
        Game.Then("wait 0.1");
        Assert.True(Game.Find("zomg").activeInHierarchy);
        Assert.True(Game.Find("ZOMGFortification").activeInHierarchy);

        // With MOAB and fortification cleared, a regrow upgrade shows the heart bloon, and the 3 s
        // slow shows its glue overlay.
        PlayerHealth.MOABHealth = 0;
        PlayerHealth.FortificationHealth = 0;
        PlayerMove.playerSlowedTimeRemaining = 3;
        Game.Then("key E", "click UpgradeShop.UpgradeRegrow", "key E", "wait 0.1");
        Assert.True(Game.Find("heartBloon").GetComponent<MeshRenderer>().enabled);
        Assert.False(Game.Find("balloon").GetComponent<MeshRenderer>().enabled);
        Assert.True(Game.Find("glueHeartBloonOverlay").activeInHierarchy);
    }

    [Fact]
    public void HealthRegrowsCorrodesAndAtZeroCostsALife()
    {
        // Regrow upgraded: from 50, 2.1 s brings health to 51–52.
        QuietLevel("key E", "click UpgradeShop.UpgradeRegrow", "key E");
        PlayerHealth.Health = 50;
        Game.Then("wait 2.1");
        Assert.InRange(PlayerHealth.Health, 51, 52);

        // Corrosion with regrow at 0 takes 1 to 4 health over 2.1 s.
        PlayerHealth.playerCorrosiveTimeRemaining = 3;
        PlayerHealth.RegrowRatePerSec = 0;
        Game.Then("wait 2.1");
        Assert.InRange(PlayerHealth.Health, 46, 49);

        // Walks off the start first, so the return to z < 0.5 after the lost life shows.
        Game.Then("hold W 1");
        int lives = PlayerHealth.PlayerLives;
        PlayerHealth.Health = 0;
        Game.Then("wait 0.1");
        Assert.Equal(lives - 1, PlayerHealth.PlayerLives);
        Assert.Equal(100, PlayerHealth.Health);
        Assert.True(Player.transform.position.z < 0.5f);
    }

    [Fact]
    public void ShopOpensWithEAndUpgradesTheBloon()
    {
        Game.Start(Game.Hedge);
        UpgradeShop.dollars = 100000;
        // One health and one speed upgrade plus one of each of two boosts: health 3, speed 8.50,
        // boosts 1.60 and 3.50, fortification not bought.
        var shown = Game.Then("key E", "click UpgradeShop.UpgradeHealth", "click UpgradeShop.UpgradeSpeed",
            "click UpgradeShop.BuySpeedConsumable", "click UpgradeShop.BuyRegrowAmpConsumable", "show");
        Assert.Contains("HealthStatDescription: 3", shown);
        Assert.Contains("SpeedStatDescription: 8.50", shown);
        Assert.Contains("SpeedBoostQuantity: Multiplier: 1.60", shown);
        Assert.Contains("RegrowAmpQuantity: Multiplier: 3.50", shown);
        Assert.Contains("FortificationQuantity: Not Purchased", shown);
        // each boost's next purchase adds less: half as much for speed, 60% for regrow and fortification
        shown = Game.Then("click UpgradeShop.BuySpeedConsumable", "click UpgradeShop.BuyRegrowAmpConsumable",
            "click UpgradeShop.BuyFortificationConsumable", "click UpgradeShop.BuyFortificationConsumable", "show");
        // Second buys: speed 1.60 to 1.90 and regrow 3.50 to 4.40; two fortification buys read
        // 0.68.
        Assert.Contains("SpeedBoostQuantity: Multiplier: 1.90", shown);
        Assert.Contains("RegrowAmpQuantity: Multiplier: 4.40", shown);
        Assert.Contains("FortificationQuantity: Multiplier: 0.68", shown);
        // The open shop stops time and frees the cursor; closing it locks the cursor again.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Game.Then("key E", "wait 0.1");
        Assert.False(Game.Find("ShopCanvas").activeInHierarchy);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // At max speed 16 with upgrade amount 1, one more speed upgrade leaves the amount at 0.9.
        PlayerMove.playerMaxSpeed = 16;
        UpgradeShop.SpeedUpgradeAmount = 1;
        Game.Then("key E", "click UpgradeShop.UpgradeSpeed");
        Assert.Equal(0.9f, UpgradeShop.SpeedUpgradeAmount, 3);

        // each purchase is refused below its shown price and pays that price
        foreach (var (buy, price) in new[] { ("UpgradeHealth", 100f), ("UpgradeSpeed", 100f), ("UpgradeRegrow", 100f), ("UpgradeMOAB", 2000f),
            ("BuySpeedConsumable", 2000f), ("BuyRegrowAmpConsumable", 2000f), ("BuyFortificationConsumable", 2000f), ("BuyEMPConsumable", 2000f) })
        {
            // One dollar short, the click changes nothing shown nor empPurchased; at exactly the
            // price, dollars fall to 0.
            UpgradeShop.dollars = price - 1;
            string before = Game.Then("wait 0.1", "show") + BloonAbilityController.empPurchased;
            Assert.Equal(before, Game.Then("click UpgradeShop." + buy, "show") + BloonAbilityController.empPurchased);
            UpgradeShop.dollars = price;
            Game.Then("click UpgradeShop." + buy);
            Assert.Equal(0f, UpgradeShop.dollars);
        }
    }

    [Fact]
    public void BoughtAbilitiesFireOncePerRound()
    {
        QuietLevel("key E", "click UpgradeShop.BuySpeedConsumable", "click UpgradeShop.BuyRegrowAmpConsumable",
            "click UpgradeShop.BuyFortificationConsumable", "click UpgradeShop.BuyEMPConsumable", "key E");
        Assert.True(Game.Find("SpeedBoostAvailability").activeInHierarchy);
        // The dart monkey stands away from the bloon so the EMP's effect on it can be seen.
        var tower = Game.Place("DartMonkey", new Vector3(10, 0, 10));
        // Keys 1 to 4 fire the speed boost, regrow, fortification (50) and EMP.
        Game.Then("key Alpha1", "key Alpha2", "key Alpha3", "key Alpha4");
        Assert.True(BloonAbilityController.isSpeedBoostActive);
        Assert.True(Game.Find("SpeedBoostEffect").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Game.Find("RegenEffect").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Game.Find("EMPParticles").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(50, PlayerHealth.FortificationHealth);
        Assert.False(tower.GetComponent<DartMonkey>().enabled);
        Assert.False(Game.Find("SpeedBoostAvailability").activeInHierarchy);

        // After 3.1 s the speed boost and EMP are over; pressing 1 and 4 again in the same round
        // starts neither.
        Game.Then("wait 3.1");
        Assert.False(BloonAbilityController.isSpeedBoostActive);
        Assert.False(Game.Find("EMPParticles").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(tower.GetComponent<DartMonkey>().enabled);
        Game.Then("key Alpha1", "key Alpha4");
        Assert.False(BloonAbilityController.isSpeedBoostActive);
        Assert.True(tower.GetComponent<DartMonkey>().enabled);

        // as a MOAB the shield is sized from the MOAB's health
        QuietLevel("key E", "click UpgradeShop.UpgradeMOAB", "click UpgradeShop.BuyFortificationConsumable", "key E", "key Alpha3");
        // Fortification is half the MOAB's max health, rounded; the next check shows that differs
        // from the plain max health.
        Assert.Equal(Mathf.RoundToInt(0.5f * PlayerHealth.MOABMaxHealth), PlayerHealth.FortificationHealth);
        Assert.NotEqual(PlayerHealth.PlayerMaxHealth, PlayerHealth.MOABMaxHealth);
    }

    [Fact]
    public void HudShowsIceAndGlueOverlays()
    {
        QuietLevel();
        // Frozen for 0.5 s, the ice overlay fades in; unfrozen and glued, ice fades out and glue
        // fades in.
        PlayerMove.isPlayerFrozen = true;
        Game.Then("wait 0.5");
        Assert.True(Game.Find("IceOverlay").GetComponent<Image>().color.a > 0.9f);
        PlayerMove.isPlayerFrozen = false;
        PlayerMove.playerSlowedTimeRemaining = 3;
        Game.Then("wait 0.5");
        Assert.True(Game.Find("IceOverlay").GetComponent<Image>().color.a < 0.1f);
        Assert.True(Game.Find("GlueOverlay").GetComponent<Image>().color.a > 0.9f);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        // Escape before walking: pause menu up, HUD hidden, time stopped, bloon near the start;
        // Escape again resumes and the walk passes z 5.
        Game.Start(Game.Hedge, "key Escape", "hold W 1");
        Assert.True(Game.Find("PauseMenuCanvas").activeInHierarchy);
        Assert.False(Game.Find("GameUI").activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Player.transform.position.z < 0.5f);
        Game.Then("key Escape", "hold W 1");
        Assert.False(Game.Find("PauseMenuCanvas").activeInHierarchy);
        Assert.True(Player.transform.position.z > 5f);

        // toggleFullscreen sets Screen.fullScreen.
        Game.Then("click PauseMenu.toggleFullscreen");
        Assert.True(Screen.fullScreen);
        Assert.Contains("quit: Application.Quit was called", Game.Start(Game.Hedge, "key Escape", "click PauseMenu.QuitGame"));
    }

    [Fact]
    public void RestartReloadsTheLevelBeingPlayed()
    {
        // Hard Level3 after one round; Restart reloads it at round 1 with $400 and time running
        // again.
        Game.Start(Game.ToLevelSelect, "click LevelSelect.SelectedMonkeyVillage", "click GameModeSelect.HardSelect", "hold W 4");
        Assert.Equal(2, RoundController.RoundCounter);
        var shown = Game.Then("key Escape", "click PauseMenu.RestartGame", "show");
        Assert.Contains("scene: Level3", shown);
        Assert.Contains("RoundCountText: 1", shown);
        Assert.Contains("DollarsText: $400", shown);
        Assert.Equal(1f, Time.timeScale);
        Game.Then("hold W 1");
        Assert.True(Player.transform.position.z > 5f);
    }

    [Fact]
    public void PauseMenuGoesBackToTheModeMenuUnpaused()
    {
        // ReturnToMenu sets time back to 1, and a new level's Escape still opens the pause menu.
        Assert.Contains("scene: SingleOrMulti", Game.Start(Game.Hedge, "key Escape", "click PauseMenu.ReturnToMenu", "show"));
        Assert.Equal(1f, Time.timeScale);
        Game.Then("click SingleOrMultiSelect.SinglePlayerSelected", "click LevelSelect.SelectedHedge", "click GameModeSelect.EasySelect", "key Escape");
        Assert.True(Game.Find("PauseMenuCanvas").activeInHierarchy);
    }

    [Fact]
    public void LosingTheLastLifeEndsTheGame()
    {
        // No lives left and health 0: Game Over with time stopped, and ReturnToMenu leads to the
        // mode menu.
        Game.Start(Game.Hedge, "hold W 1");
        PlayerHealth.PlayerLives = 0;
        PlayerHealth.Health = 0;
        Assert.Contains("EndText: Game Over", Game.Then("wait 0.1", "show"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("scene: SingleOrMulti", Game.Then("click UIController.ReturnToMenu", "show"));
    }
}
