/*
 * Covers the main menu scene through input commands and prefs. It checks the English default, the
 * options panel's Save, Cancel and Reset, the language choice and the Remove ads purchase. It also
 * checks New game and Continue against the savegame file, and Quit. Files under Data are written
 * before Start to give a run a saved game.
 */
using System;
using System.IO;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class MainMenuTests : Session
    {
        [Fact]
        public void MenuStartsFromTheExampleInEnglish()
        {
            Start("MainMenu");
            Assert.Contains("text=\"New game\"", Run("wait 1", "show ButtonText1"));
            Assert.Contains("text=\"Options\"", Show("ButtonText3"));
            Assert.Equal("MainMenu", Run("scene"));
        }

        [Fact]
        public void OptionsSaveCancelAndReset()
        {
            Start("MainMenu");
            Run("wait 0.5", "click Button3", "wait 2");
            // Opening options moves MainMenuBorder to y 800. Button6 saves, storing NavToggle
            // false as 0, and two seconds later Border7 sits at y -800.
            Assert.Contains("pos=(0.00, 800.00", Show("MainMenuBorder"));
            Run("set Slider1 0.5", "set Slider3 1.5", "set NavToggle false", "click Button6");
            Assert.Equal("Option1 = 0.5", Run("prefs Option1"));
            Assert.Equal("Option3 = 1.5", Run("prefs Option3"));
            Assert.Equal("NavCursor = 0", Run("prefs NavCursor"));
            Assert.Contains("pos=(0.00, -800.00", Run("wait 2", "show Border7"));

            // Cancel after another change keeps what was saved and puts it back on the slider.
            Run("click Button3", "wait 2", "set Slider1 0.2", "click Button7");
            Assert.Equal("Option1 = 0.5", Run("prefs Option1"));
            Assert.Contains("value=0.5", Show("Slider1"));

            // Reset puts the defaults on the controls; only Save stores them.
            Run("wait 2", "click Button3", "wait 2", "click Button8");
            // Button8 sets Slider3 back to 1 and NavToggle on, while the stored Option3 stays 1.5.
            Assert.Contains("value=1", Show("Slider3"));
            Assert.Contains("isOn=True", Show("NavToggle"));
            Assert.Equal("Option3 = 1.5", Run("prefs Option3"));
        }

        [Fact]
        public void LanguageFollowsTheSystemOnFirstRunThenTheSavedChoice()
        {
            // With UNITY_SYSTEM_LANGUAGE set to Russian before the first start, the menu shows
            // Russian and stores Language 1.
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "Russian");
            Start("MainMenu");
            Assert.Contains("text=\"Новая игра\"", Run("wait 0.1", "show ButtonText1"));
            Assert.Equal("Language = 1", Run("prefs Language"));

            Run("click Button3", "wait 2", "set LanguageSelect 0");
            // Picking 0 changes nothing until Button6 saves; then both the menu and the options
            // texts switch to English.
            Assert.Contains("text=\"Новая игра\"", Run("wait 0.1", "show ButtonText1"));
            Run("click Button6", "wait 0.1");
            Assert.Contains("text=\"New game\"", Show("ButtonText1"));
            Assert.Contains("text=\"Save\"", Show("TextOptions1"));

            // The choice outlives the first run.
            Start("MainMenu");
            Assert.Contains("text=\"New game\"", Run("wait 0.1", "show ButtonText1"));
        }

        [Fact]
        public void RemoveAdsStaysUnpaidUntilTheStoreApproves()
        {
            Start("MainMenu");
            Run("click Button5", "wait 2", "click Button11", "wait 0.5");
            Assert.Equal("Premium = (none)", Run("prefs Premium"));
            // Before approval Premium is unset, PremiumText's colour ends in 0.30, Button11 stays
            // clickable and no premium file exists.
            Assert.Contains("0.00, 0.30)", Show("PremiumText"));
            Assert.Contains("interactable=True", Show("Button11"));
            Assert.False(File.Exists(Path.Combine(Data, "premium")));

            // Approval of premium, one frame later, sets Premium to 1, writes the file, brings the
            // colour to 1.00 and disables Button11.
            StoreStandIn.Approve("premium");
            Run("wait 0.1");
            Assert.Equal("Premium = 1", Run("prefs Premium"));
            Assert.True(File.Exists(Path.Combine(Data, "premium")));
            Assert.Contains("0.00, 1.00)", Show("PremiumText"));
            Assert.Contains("interactable=False", Show("Button11"));
            Assert.Contains("pos=(0.00, -800.00", Run("click Button13", "wait 2", "show Border8"));
        }

        [Fact]
        public void NewGameOpensTheShuttersThenLoadsTheGameWithoutTheOldSave()
        {
            // A saved level 3 makes Continue available, yet New game must start level 1 and
            // overwrite the file.
            File.WriteAllText(Path.Combine(Data, "savegame"), "3\n2\n");
            Start("MainMenu");
            Assert.Contains("interactable=True", Run("wait 0.1", "show Button2"));
            Run("click Button1", "wait 1.7");
            // After 1.7 s the left shutter is at x -640 but the scene is still MainMenu; Game
            // loads within 1.2 s more.
            Assert.Contains("pos=(-640.00, 0.00", Show("WoodWindowLeft"));
            Assert.Equal("MainMenu", Run("scene"));
            Assert.Equal("Game", Run("wait 1.2", "scene"));
            Assert.Equal("LevelNum = 1", Run("prefs LevelNum"));
            Assert.Equal("1", File.ReadAllLines(Path.Combine(Data, "savegame"))[0]);
        }

        [Fact]
        public void ContinueNeedsASavedGame()
        {
            Start("MainMenu");
            Assert.Contains("interactable=False", Run("wait 0.1", "show Button2"));
            // A click on a disabled button is refused with this message instead of being run.
            Assert.Equal("Button2: not interactable", Run("click Button2"));

            File.WriteAllText(Path.Combine(Data, "savegame"), "3\n2\n");
            Start("MainMenu");
            Run("wait 0.1", "click Button2", "wait 3");
            Assert.Equal("Game", Run("scene"));
            // The two savegame lines become LevelNum 3 and MaxCannons 2.
            Assert.Equal("LevelNum = 3", Run("prefs LevelNum"));
            Assert.Equal("MaxCannons = 2", Run("prefs MaxCannons"));
            Assert.False(File.Exists(Path.Combine(Data, "continue")));
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            Start("MainMenu");
            Run("wait 0.1", "click Button4");
            Assert.True(P.Ended);
        }
    }
}
