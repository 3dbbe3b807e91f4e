/*
 * Checks scene 0: the sliders that show and store the rules, the two pairs of name fields that
 * gate Play, the transition that loads the game a second after Play, and each scene's looping
 * music.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void SlidersStartAtTheRulesAndAMoveStoresIt()
    {
        Program.Start();
        // The sliders start at 3 rounds, 60 seconds and 3 traps, and moving the egg slider to 7
        // writes maxEggs.
        Assert.Contains("Rounds \"3\" rounds=3 Time \"60\" time=60 Eggs \"7\" eggs=7 Traps \"3\" traps=3", Program.Do("slide eggs 7"));
        Assert.Equal(7, PlayerDataManager.instance.maxEggs);
    }

    [Fact]
    public void NamesAreStoredFromEitherFieldAndPlayNeedsBoth()
    {
        Program.Start();
        Assert.Contains("[Play off]", Play.Do("type name1 Ana"));
        Assert.Contains("[Play]", Play.Do("type name2b Bo"));
        Assert.Equal(new[] { "Ana", "Bo" }, PlayerDataManager.instance.playerName);
        // Clearing one name turns Play off again, and a tap then opens no transition.
        Assert.Contains("Play is off: nothing happens", Play.Do("type name1", "tap Play"));
        Assert.DoesNotContain("Transition", Play.Do("wait 1.1"));
    }

    [Fact]
    public void PlaySoundsOpensTheTransitionAndLoadsTheGameOnceASecondLater()
    {
        Play.Menu();
        var data = PlayerDataManager.instance;
        var screen = Play.Do("tap Play");
        Assert.Contains("Transition:", screen);
        Assert.Contains("sound: click", screen);
        // A second tap during the transition loads nothing extra: at 0.9 seconds the menu is still
        // up, and at 1.0 the game's start panel shows.
        Assert.Contains("-- scene 0", Play.Do("tap Play", "wait 0.9"));
        Assert.Contains("Start panel: (alien image) player \"Ana\" round \"Round 1\"", Play.Do("wait 0.1"));
        // The same player data object is still there after the scene load, so the names typed in
        // the menu reach the game.
        Assert.Same(data, PlayerDataManager.instance);
    }

    [Fact]
    public void EachSceneLoopsItsFirstClip()
    {
        Program.Start();
        Assert.Contains("music: menu theme (loop)", Program.Screen());
        Assert.Contains("music: game theme (loop)", Play.Game());
    }
}
