using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensTheModeMenu() =>
        Assert.Contains("scene: SingleOrMulti", Game.Start("click MainMenuController.LoadLevelSelect", "show"));

    [Fact]
    public void ModeMenuOpensLevelSelectAndQuits()
    {
        // MultiPlayerSelected leads to LevelSelect just as single player does; the mode it chose
        // is read from the static it set, which keeps its value until the next Game.Start restores
        // it.
        Assert.Contains("scene: LevelSelect", Game.Start("click MainMenuController.LoadLevelSelect", "click SingleOrMultiSelect.MultiPlayerSelected", "show"));
        Assert.Equal("Multiplayer", SingleOrMultiSelect.SingleOrMulti);
        // A fresh run per quit check, because the earlier run has already left the mode menu; the
        // quit shows as a printed line.
        Assert.Contains("quit: Application.Quit was called", Game.Start("click MainMenuController.LoadLevelSelect", "click SingleOrMultiSelect.QuitSelected", "show"));
    }

    [Fact]
    public void TogglesSwitchMusicAndEffectVolumes()
    {
        Game.Start("click MainMenuController.LoadLevelSelect", "toggle Music", "toggle Effects", "wait 0.1");
        // Both volumes are read after the 0.1 s wait, with Music and Effects toggled once each in
        // the main menu.
        Assert.Equal(0f, Game.Find("bloonsV1").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, Game.Find("Pop Sound").GetComponent<AudioSource>().volume);
        // the level's own toggles start as the menu left them, and switch the music back on
        Game.Then("click SingleOrMultiSelect.SinglePlayerSelected", "click LevelSelect.SelectedHedge", "click GameModeSelect.EasySelect", "toggle Music", "wait 0.1");
        // Only Music was toggled again in the level, so music is back at 0.8 while the button
        // sound keeps the menu's 0.
        Assert.Equal(0.8f, Game.Find("bloonsV1").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, Game.Find("Button Press").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void LevelSelectChoosesGoesBackAndQuits()
    {
        Assert.Contains("scene: GameModeSelect", Game.Start(Game.ToLevelSelect, "click LevelSelect.SelectedCornfield", "show"));
        Assert.Equal("Cornfield", LevelSelect.LevelSelected);
        Assert.Contains("scene: SingleOrMulti", Game.Start(Game.ToLevelSelect, "click LevelSelect.BackButton", "show"));
        Assert.Contains("quit: Application.Quit was called", Game.Start(Game.ToLevelSelect, "click LevelSelect.QuitGame"));
    }

    [Theory]
    [InlineData("SelectedHedge", "Level2")]
    [InlineData("SelectedMonkeyMeadow", "Level1")]
    [InlineData("SelectedMonkeyVillage", "Level3")]
    [InlineData("SelectedParkPath", "Level4")]
    [InlineData("SelectedCornfield", "Level5")]
    public void DifficultyLoadsTheChosenLevel(string level, string scene)
    {
        // Scene numbers do not follow the menu's order: Hedge is Level2 and Monkey Meadow Level1,
        // as the InlineData pairs state. HardSelect records its mode as lower-case "hard".
        Assert.Contains("scene: " + scene, Game.Start(Game.ToLevelSelect, "click LevelSelect." + level, "click GameModeSelect.HardSelect", "show"));
        Assert.Equal("hard", GameModeSelect.GameMode);
        // A fresh run where the difficulty menu's back button returns to LevelSelect instead.
        Assert.Contains("scene: LevelSelect", Game.Start(Game.ToLevelSelect, "click LevelSelect." + level, "click GameModeSelect.BackButton", "show"));
    }
}
