/*
 * Checks the turn flow of the game scene from panel to panel: each test rebuilds scene 1 through
 * Play.Game, drives it with text commands and then reads either the screen text that Play.Do
 * returns or the game's fields. The commands pass time in seconds, so the waits are sums of fixed
 * phases, such as the 3-second countdown and the turn length set on the slider. A few tests skip
 * the commands, set GameManager.state and the eggs or scores directly, and call ChangeTurn,
 * PassRound or OpenFinalPanel to pin one rule down on its own.
 */
using Xunit;

public class GameTests
{
    /// <summary>
    /// A property, so it looks the object up by name on every read and always reflects whatever
    /// object named GameManager exists at that moment.
    /// </summary>
    static GameManager Game => Play.Get<GameManager>("GameManager");

    /// <summary>
    /// The alien's turn with no egg laid, then the astronaut's, faster, with one egg laid.
    /// </summary>
    static void PlayOneRound() => Play.Do("tap Start", "wait 8.7", "tap Start", "tap faster", "wait 3", "tap astronautAction", "wait 5");

    [Fact]
    public void StartPanelShowsTheAlienThenTheAstronaut()
    {
        Assert.Contains("Start panel: (alien image) player \"Ana\" round \"Round 1\" [Start]", Play.Game());
        // The 8.7 seconds are the 3-second countdown, the 5-second turn set by Play.Game and the
        // 0.7 seconds the score panel stays before the next start panel, as the timer test below
        // shows.
        Assert.Contains("Start panel: (astronaut image) player \"Bo\" round \"Round 1\" [Start]", Play.Do("tap Start", "wait 8.7"));
    }

    [Fact]
    public void StartShowsOnlyTheSideToPlayAndCountsDownWhileASecondTapStartsNothing()
    {
        Play.Game();
        var screen = Play.Do("tap Start", "tap Start");
        // The count still reads 3 after the second tap, so that tap neither restarts the countdown
        // nor skips it.
        Assert.Contains("Countdown: count \"3\"", screen);
        Assert.Contains("[trap]", screen);
        Assert.Contains("alien at", screen);
        Assert.DoesNotContain("astronaut at", screen);
        Assert.Contains("Countdown: count \"2\"", Play.Do("wait 1"));
        Assert.Contains("Countdown: count \"1\"", Play.Do("wait 1"));
        // Two seconds in, the alien is still held; canMove and the action button turn on together
        // once the third second passes.
        Assert.False(Game.player1.canMove);
        screen = Play.Do("wait 1");
        Assert.DoesNotContain("Countdown", screen);
        Assert.Contains("[alienAction]", screen);
        Assert.True(Game.player1.canMove);
        Assert.Equal(GameState.AlienGame, Game.state);
    }

    [Fact]
    public void TheCountdownWaitsForTheUpgradeThatSetsTheAstronautsType()
    {
        Play.Game();
        var screen = Play.Do("tap Start", "wait 8.7", "tap Start", "wait 5");
        Assert.Contains("Upgrade panel: [faster] [antiTrap] [biggerTime]", screen);
        // Five seconds with no upgrade chosen bring no countdown; the astronaut's count starts on
        // the upgrade tap.
        Assert.DoesNotContain("Countdown", screen);
        Assert.Contains("Countdown: count \"3\"", Play.Do("tap faster"));
        Play.Do("wait 3.1");
        Assert.Equal(astronautType.faster, Game.player2.GetComponent<AstronautController>().astronaut);
        // The faster upgrade sets the astronaut's type and also gives the player a speed of 8.
        Assert.Equal(8f, Game.player2.speed);
    }

    [Fact]
    public void AtTimeZeroThePlayerStopsTheEggsPassAndTheScoresShow()
    {
        Play.Game();
        // The egg is laid 3 seconds into the 5-second turn, and 2 seconds later the timer reads 5
        // - 2 = 3.
        Assert.Contains("timer \"3\"", Play.Do("tap Start", "wait 3", "tap alienAction", "wait 2"));
        var screen = Play.Do("wait 3");
        Assert.False(Game.player1.canMove);
        Assert.DoesNotContain("[alienAction]", screen);
        Assert.Contains("Score panel: player1 \"Ana\" score1 \"1\" player2 \"Bo\" score2 \"0\" round \"Round 1\"", screen);
        // The alien laid one of its 3 eggs for a score of 1, and its 2 unlaid eggs passed to the
        // astronaut; camera target 1 is the astronaut's side and 0 the alien's, as the ChangeTurn
        // test shows.
        Assert.Equal(new[] { 0, 2 }, PlayerDataManager.instance.currentEggs);
        Assert.Equal(1, Game.cam.GetComponent<camera_follow>().target);
        Assert.Contains("Start panel: (astronaut image) player \"Bo\"", Play.Do("wait 0.7"));
    }

    [Fact]
    public void AfterTheLastRoundTheFinalPanelNamesTheWinnerAndPauseShowsIt()
    {
        Play.Game();
        PlayOneRound();
        Assert.Equal(GameState.Final, Game.state);
        // With a single round the alien laid nothing and the astronaut laid one egg, so the panel
        // names Bo with the astronaut icon.
        Assert.Contains("Final panel: (astronaut icon) title \"Winner\" winner \"Bo\" [Retry] [Swap] [Menu]", Play.Do("tap Continue"));
        // Pause opens the same final panel, with "Pause" in the winner text.
        Assert.Contains("Final panel: winner \"Pause\"", Play.Do("tap Pause"));
    }

    [Fact]
    public void RetryResetsSwapExchangesTheNamesAndMenuKeepsNamesAndRules()
    {
        Play.Game();
        PlayOneRound();
        // Swap exchanges the two names and starts over: the alien again holds all 3 eggs, both
        // scores are zero and the round is back to 1.
        Assert.Contains("Start panel: (alien image) player \"Bo\" round \"Round 1\"", Play.Do("tap Continue", "tap Swap"));
        var data = PlayerDataManager.instance;
        Assert.Equal(new[] { "Bo", "Ana" }, data.playerName);
        Assert.Equal(new[] { 3, 0 }, data.currentEggs);
        Assert.Equal(new[] { 0, 0 }, data.scorePlayer);
        Assert.Equal(1, data.currentRound);
        Assert.Contains("player \"Bo\"", Play.Do("tap Start", "wait 8.7", "tap Pause", "tap Retry"));
        // Retry from the pause panel during the alien's turn returns to the alien's start panel
        // and keeps the swapped names.
        Assert.Equal(GameState.AlienMenu, Game.state);
        var screen = Play.Do("tap Pause", "tap Menu");
        // The menu's sliders and all four name fields show the values used in the game, not their
        // defaults.
        Assert.Contains("rounds=1 Time \"5\" time=5 Eggs \"3\" eggs=3", screen);
        Assert.Contains("name1=\"Bo\" name2=\"Ana\" name1b=\"Bo\" name2b=\"Ana\" [Play]", screen);
    }

    [Fact]
    public void ChangeTurnHandsTheUnlaidEggsOverBothWaysAndSwitchesTheCamera()
    {
        Play.Game();
        var eggs = PlayerDataManager.instance.currentEggs;
        (Game.state, eggs[0], eggs[1]) = (GameState.AlienGame, 2, 1);
        // The alien has 2 unlaid eggs and the astronaut 1, so ending the alien's turn hands both
        // over (0 and 3); ending the astronaut's turn hands all 3 back (3 and 0) and swings the
        // camera target from 1 to 0.
        Game.ChangeTurn();
        Assert.Equal((GameState.AstronautMenu, 0, 3, 1), (Game.state, eggs[0], eggs[1], Game.cam.GetComponent<camera_follow>().target));
        Game.state = GameState.AstronautGame;
        Game.ChangeTurn();
        Assert.Equal((GameState.AlienMenu, 3, 0, 0), (Game.state, eggs[0], eggs[1], Game.cam.GetComponent<camera_follow>().target));
    }

    [Fact]
    public void PassRoundCountsOnlyAfterTheAstronautAndEndsAfterMaxRounds()
    {
        // Two rounds: ending the alien's turn leaves the round at 1, ending the astronaut's turn
        // moves it to 2, and ending the astronaut's turn in round 2 reaches Final.
        Play.Game(2);
        Game.state = GameState.AlienGame;
        Game.PassRound();
        Assert.Equal(1, PlayerDataManager.instance.currentRound);
        Game.state = GameState.AstronautGame;
        Game.PassRound();
        // PassRound only counts the round; it leaves the state as it is until the rounds run out.
        Assert.Equal((2, GameState.AstronautGame), (PlayerDataManager.instance.currentRound, Game.state));
        Game.PassRound();
        Assert.Equal(GameState.Final, Game.state);
    }

    [Fact]
    public void FinalPanelNamesEitherWinnerOrADraw()
    {
        Play.Game();
        var menu = Play.Get<GameMenuManager>("GameManager");
        var scores = PlayerDataManager.instance.scorePlayer;
        // The cases are the alien ahead, the astronaut ahead and a tie; a tie shows the text
        // "draw" with no icon and no title.
        foreach (var (alien, astronaut, winner) in new[] { (2, 1, "Ana"), (1, 2, "Bo"), (1, 1, "draw") })
        {
            (scores[0], scores[1]) = (alien, astronaut);
            menu.OpenFinalPanel(false);
            Assert.Equal(winner, menu.winner.text);
            Assert.Equal((alien > astronaut, alien < astronaut, alien != astronaut), (menu.icon[0].activeSelf, menu.icon[1].activeSelf, menu.title.gameObject.activeSelf));
        }
        // Called with false, the method fills in the texts and icons, but the panel's object stays
        // inactive.
        Assert.False(menu.finalPanel.activeSelf);
    }
}
