// The jobs of ../shared/JOBS.md, one test each, run through example/'s screens as a person runs them,
// then the rules that they rest on. The engine's state is static, so no test runs beside another.
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor points the console at a fresh
/// writer every time. The engine's statics persist, so Open clears the saved values, and tests that
/// check AudioListener.pause set it first.
/// </summary>
public class ScreenTests
{
    readonly StringWriter console = new();
    Game game;

    public ScreenTests() => Console.SetOut(console);

    /// <summary>
    /// Starts from no saved values but those given, so nothing leaks from an earlier test, and
    /// returns the first frame as shown.
    /// </summary>
    string Open(string scene, params string[] saved)
    {
        PlayerPrefs.saved.Clear();
        Program.Save(saved);
        game = new Game(scene);
        return game.Show();
    }

    /// <summary>
    /// Every line is a frame, but only the last frame is shown.
    /// </summary>
    string Run(params string[] lines)
    {
        foreach (var line in lines) game.Step(line);
        return game.Show();
    }

    /// <summary>
    /// Thirty empty frames, three seconds at 0.1 s, let eased values land on their targets to two
    /// decimals.
    /// </summary>
    string Settle() => Run(Enumerable.Repeat("", 30).ToArray());

    /// <summary>The shown line of the first object of that name, or null when it is hidden.</summary>
    static string Line(string shown, string name) =>
        shown.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Split(' ')[0] == name);

    [Fact]
    public void OpeningTheVehicleScreenShowsCoinsLocksVolumeAndCarOnesPrice()
    {
        // Pause is set first, so the check below shows that opening with soundOnOff=0 clears it,
        // while the next test shows that soundOnOff=1 leaves it.
        AudioListener.pause = true;
        var shown = Open("Vehicleselect", "Coin=3000", "car2=1", "car4=1", "VolumeLevel=0.5", "soundOnOff=0");
        Assert.Equal("TotalCoin \"3000\"", Line(shown, "TotalCoin"));
        // Saved cars 2 and 4 have their locks off, while cars 1 and 3, unsaved, keep them.
        Assert.Equal(["Lock1", "Lock2 off", "Lock3", "Lock4 off"], new[] { "Lock1", "Lock2", "Lock3", "Lock4" }.Select(n => Line(shown, n)));
        Assert.Equal("Vehicleselect volume=0.5", Line(shown, "Vehicleselect"));
        Assert.False(AudioListener.pause);
        Assert.Equal("Cost \"0\"", Line(shown, "Cost"));
        Assert.Equal("Buy clickable", Line(shown, "Buy"));
    }

    [Theory]
    [InlineData("Vehicleselect")]
    [InlineData("LevelSelection")]
    public void ALeftoverPauseStaysWhenSoundIsOff(string scene)
    {
        AudioListener.pause = true;
        Open(scene, "soundOnOff=1");
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void BrowsingEasesTheCameraAndContainerTowardTheStep()
    {
        Open("Vehicleselect", "car1=1");
        var shown = Run("right_bttn");
        // After one 0.1 s frame, the camera has gone half of the 11.51 from -397.11 toward where
        // it settles, -385.6.
        Assert.Equal("Camera x=-391.36", Line(shown, "Camera"));
        Assert.Equal("BusBttnContainer width=350", Line(shown, "BusBttnContainer"));
        Assert.Equal("Left_Bttn clickable", Line(shown, "Left_Bttn"));
        Assert.Equal("Camera x=-385.6", Line(Settle(), "Camera"));
    }

    [Fact]
    public void TheSlideStepStaysWithinZeroAndTwoAndTheArrowsFollowIt()
    {
        Open("Vehicleselect", "car1=1");
        // Calling the script directly skips Click's clickable check, so these calls show the step
        // stays within 0 and 2 even unguarded.
        var screen = GameObject.Find("Vehicleselect").GetComponent<CarSelection>();
        screen.left_bttn();
        Assert.Equal("BusBttnContainer width=0", Line(Settle(), "BusBttnContainer"));
        // From step 0 the third click is refused, since the right arrow is closed at step 2.
        var shown = Run("right_bttn", "right_bttn", "right_bttn");
        Assert.Contains("right_bttn can't be clicked", console.ToString());
        Assert.Equal("Right_Bttn closed", Line(shown, "Right_Bttn"));
        Assert.Equal("Left_Bttn clickable", Line(shown, "Left_Bttn"));
        screen.right_bttn();
        shown = Settle();
        Assert.Equal("BusBttnContainer width=1400", Line(shown, "BusBttnContainer"));
        Assert.Equal("Camera x=-397.11", Line(shown, "Camera"));
    }

    [Fact]
    public void PickingACarShowsItsPicturesAndItsPriceOnlyWhileLocked()
    {
        // Car index 3 is locked, so it shows the fourth pictures and its price. Car index 2 is
        // owned, so the price panel and Buy are hidden.
        Open("Vehicleselect", "car1=1", "car3=1");
        var shown = Run("vehicleSelect 3");
        Assert.Equal("Performance sprite=performance4", Line(shown, "Performance"));
        Assert.Equal("Vehicle sprite=vehicle4", Line(shown, "Vehicle"));
        Assert.Equal("Cost \"15000\"", Line(shown, "Cost"));
        Assert.Equal("Buy clickable", Line(shown, "Buy"));
        shown = Run("vehicleSelect 2");
        Assert.Equal("Vehicle sprite=vehicle3", Line(shown, "Vehicle"));
        Assert.Null(Line(shown, "PricePanel"));
        Assert.Null(Line(shown, "Buy"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 2500)]
    [InlineData(2, 10000)]
    [InlineData(3, 15000)]
    public void BuyingWithExactlyThePriceSpendsItAndUnlocksTheCar(int car, int price)
    {
        // With exactly the price in coins, nothing is left; car index 0 costs 0, so it is bought
        // with none.
        Open("Vehicleselect", "Coin=" + price);
        var shown = Run("vehicleSelect " + car, "Buy_bttn");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("car" + (car + 1)));
        Assert.Equal("TotalCoin \"0\"", Line(shown, "TotalCoin"));
        Assert.Equal($"Lock{car + 1} off", Line(shown, "Lock" + (car + 1)));
        Assert.Null(Line(shown, "PricePanel"));
        Assert.Null(Line(shown, "Buy"));
    }

    [Fact]
    public void BuyingWithOneCoinTooFewChangesNothingAndSaysSoUntilTheNextPick()
    {
        Open("Vehicleselect", "Coin=2499", "car1=1");
        var shown = Run("vehicleSelect 1", "Buy_bttn");
        // The saved keys stay exactly Coin and car1, so a failed buy writes nothing, not even
        // zeros.
        Assert.Equal(["Coin", "car1"], PlayerPrefs.saved.Keys);
        Assert.Equal(2499, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("Lock2", Line(shown, "Lock2"));
        Assert.Equal("Insufficient \"Not enough coins\"", Line(shown, "Insufficient"));
        // The message object stays shown, but its Text is off after the next pick.
        Assert.Equal("Insufficient \"Not enough coins\" off", Line(Run("vehicleSelect 0"), "Insufficient"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void DrivingABoughtCarSavesItsNameAndOpensTheLevelScreen(int car)
    {
        Open("Vehicleselect", "car1=1", "car2=1", "car3=1", "car4=1");
        Run("vehicleSelect " + car, "Drive_bttn");
        Assert.Equal("car" + (car + 1), PlayerPrefs.GetString("Carname"));
        Assert.Contains("loaded LevelSelection", console.ToString());
        Assert.Equal("LevelSelection", game.Scene);
    }

    [Fact]
    public void DrivingALockedCarSavesCarOne()
    {
        // Car index 3 is locked, so car1 is saved instead.
        Open("Vehicleselect", "car1=1", "car2=1", "car3=1");
        Run("vehicleSelect 3", "Drive_bttn");
        Assert.Equal("car1", PlayerPrefs.GetString("Carname"));
    }

    [Theory]
    [InlineData("Vehicleselect", "Back_bttn", "MainMenu")]
    [InlineData("Vehicleselect", "Escape", "MainMenu")]
    [InlineData("LevelSelection", "LevelSelection_Back", "Vehicleselect")]
    [InlineData("LevelSelection", "Escape", "Vehicleselect")]
    public void LeavingAScreenLoadsTheOneBeforeIt(string scene, string line, string loaded)
    {
        Open(scene, "car1=1");
        Run(line);
        // EndsWith proves the load was the last output, and since MainMenu is outside the project,
        // Scene becomes null.
        Assert.EndsWith("loaded " + loaded + Environment.NewLine, console.ToString());
        Assert.Equal(loaded == "MainMenu" ? null : loaded, game.Scene);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void OpeningTheLevelScreenNumbersTheButtonsAndOpensTheCarsLevels(int car)
    {
        AudioListener.pause = true;
        var shown = Open("LevelSelection", $"Carname=car{car}", $"Car{car}Level=1", "VolumeLevel=0.5", "soundOnOff=0");
        var labels = shown.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Text "));
        // The twenty labels come in creation order, each number after a space.
        Assert.Equal(Enumerable.Range(1, 20).Select(k => $"Text \" {k}\""), labels);
        // A saved level of 1 opens Level1 and Level2 and closes the rest.
        Assert.Equal(["Level1 clickable", "Level2 clickable", "Level3 closed", "Level20 closed"],
            new[] { "Level1", "Level2", "Level3", "Level20" }.Select(n => Line(shown, n)));
        Assert.Equal("LevelSelection volume=0.5", Line(shown, "LevelSelection"));
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void AnUnknownCarOpensOnlyTheFirstLevel()
    {
        // A Carname other than car1 to car4 ignores Car1Level and opens Level1 alone.
        var shown = Open("LevelSelection", "Carname=bus", "Car1Level=5");
        Assert.Equal("Level1 clickable", Line(shown, "Level1"));
        Assert.Equal("Level2 closed", Line(shown, "Level2"));
    }

    [Fact]
    public void PagingEasesTheChosenContainerTowardFiveHundredAPage()
    {
        Open("LevelSelection", "Carname=car1");
        // One right arrow eases the first container to 250 in a frame.
        Assert.Equal("BttnContainer1 width=250", Line(Run("right_bttn"), "BttnContainer1"));
        var shown = Run("_currentBttnSet 1", "right_bttn");
        // After choosing set 1, only its container moves, and the first stays where it was.
        Assert.Equal("BttnContainer1 width=250", Line(shown, "BttnContainer1"));
        Assert.Equal("BttnContainer2 width=250", Line(shown, "BttnContainer2"));
        Run("swipe -100 0");
        // A leftward 100-pixel swipe pages forward, so the second container settles at two pages
        // of 500, which is 1000.
        Assert.Equal("BttnContainer2 width=1000", Line(Settle(), "BttnContainer2"));
    }

    [Fact]
    public void ArrowsStopAtSevenSwipesAtEightAndShortSwipesPageNothing()
    {
        Open("LevelSelection", "Carname=car1");
        // At page 0, a left arrow and a rightward swipe go nowhere, a 50-pixel swipe is too short,
        // and a vertical one pages nothing.
        Assert.Equal("BttnContainer1 width=0", Line(Run("left_bttn", "swipe 100 0", "swipe -50 0", "swipe 0 -100"), "BttnContainer1"));
        // Arrows stop at page 7, so eight clicks settle at 3500.
        Run(Enumerable.Repeat("right_bttn", 8).ToArray());
        Assert.Equal("BttnContainer1 width=3500", Line(Settle(), "BttnContainer1"));
        // Swipes go one page further, to page 8 at 4000, and a rightward swipe returns to page 7.
        Run("swipe -100 0", "swipe -100 0");
        Assert.Equal("BttnContainer1 width=4000", Line(Settle(), "BttnContainer1"));
        Run("swipe 100 0");
        Assert.Equal("BttnContainer1 width=3500", Line(Settle(), "BttnContainer1"));
    }

    [Fact]
    public void PlayingAnOpenLevelSavesItsNumberAndAClosedOneCantBeClicked()
    {
        // Each level needs a fresh Open, since playing one leaves the project and ends the screen.
        // With Car1Level=19 all twenty are clickable, and every one loads the scene Level1.
        for (int k = 1; k <= 20; k++)
        {
            Open("LevelSelection", "Carname=car1", "Car1Level=19");
            Run("Level" + k);
            Assert.Equal(k, PlayerPrefs.GetInt("CurrentLevel"));
            Assert.EndsWith("loaded Level1" + Environment.NewLine, console.ToString());
            Assert.Null(game.Scene);
        }
        // Level5 is closed when the saved level is 3, so the click is refused, the screen stays,
        // and CurrentLevel, cleared by Open, reads 0.
        Open("LevelSelection", "Carname=car1", "Car1Level=3");
        Run("Level5");
        Assert.Contains("Level5 can't be clicked", console.ToString());
        Assert.Equal("LevelSelection", game.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
    }
}
