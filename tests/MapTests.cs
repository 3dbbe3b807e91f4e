/*
 * Checks play on the tile map of scene 1: walking by arrow taps, laying and breaking eggs, VOX
 * pickups, the three kinds of trap, the camera, the shield and how teleport ends pair up.
 * Positions are read from the screen text as tile x,y or from a row of map symbols, and each Step
 * is one arrow tap followed by 0.3 seconds. Hold and LayTraps set the alien's trap fields directly
 * instead of walking to a VOX, so a test can pick the kind of trap: as LayTraps shows, 0 lays
 * teleport ends, 1 a sticky trap and 2 a fake one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MapTests
{
    static GameManager Game => Play.Get<GameManager>("GameManager");
    /// <summary>
    /// The alien is on player1 and the astronaut on player2.
    /// </summary>
    static AlienController Alien => Game.player1.GetComponent<AlienController>();
    static AstronautController Astronaut => Game.player2.GetComponent<AstronautController>();

    /// <summary>
    /// The alien's turn, with a trap in hand as a VOX gives it.
    /// </summary>
    static void Hold(int _trap) => (Alien.hasMine, Alien.mineSelected) = (true, _trap);

    /// <summary>
    /// The alien lays, on the astronaut's way up from 10,1: sticky at 10,2, fake at 10,3 and a
    /// teleport from 10,4 to 10,5; then the astronaut's start panel.
    /// </summary>
    static void LayTraps()
    {
        // One 15-second round leaves time to walk nine tiles right from 1,5 to 10,5 and then three
        // tiles down to 10,2.
        Play.Game(1, 15);
        Play.Do("tap Start", "wait 3");
        Hold(0);
        Play.Step("right", 9);
        // This lays the first teleport end at 10,5; the trap stays in hand, incomplete, so the
        // next tap lays the second end at 10,4 without another Hold.
        Play.Do("tap trap");
        Play.Step("down");
        Play.Do("tap trap");
        Hold(2);
        Play.Step("down");
        Play.Do("tap trap");
        Hold(1);
        Play.Step("down");
        Play.Do("tap trap", "wait 12");
    }

    [Fact]
    public void AnArrowMovesTileByTileFacingTheWayButNotIntoAWall()
    {
        Play.Game(1, 30);
        Play.Do("tap Start", "wait 3");
        // An arrow into the wall above leaves the alien on 1,5.
        Assert.Contains("alien at 1,5 facing right", Play.Step("up"));
        Assert.Contains("<right held>", Play.Do("hold right"));
        // While the arrow is held nothing has moved yet; after the release and 0.3 seconds the
        // alien is one tile over.
        Assert.Contains("alien at 2,5 facing right", Play.Do("release", "wait 0.3"));
        Assert.Contains("alien at 1,5 facing left", Play.Step("left"));
        // Right and down held together: X wins on every step, and the walk shown is lateral.
        (Game.player1.axisX, Game.player1.axisY) = (1, -1);
        // Two seconds with both axes held take the alien along row 5 to 10,5.
        Assert.Contains("alien at 10,5", Play.Do("wait 2"));
        Assert.Equal((1, 0), (Game.player1.anim.GetInteger("LateralWalk"), Game.player1.anim.GetInteger("VerticalWalk")));
    }

    [Fact]
    public void EggsAreLaidFromTheStockAndARivalsEggIsBroken()
    {
        Play.Game(1, 10);
        Play.Do("tap Start", "wait 3");
        Play.Step("right", 8);
        // Three taps lay all 3 eggs: the stock drops to 0, the button turns off, and the alien
        // gets one point per egg.
        Assert.Contains("[alienAction off]", Play.Do("tap alienAction", "tap alienAction", "tap alienAction"));
        var data = PlayerDataManager.instance;
        Assert.Equal((0, 3), (data.currentEggs[0], data.scorePlayer[0]));
        // No unlaid eggs were left to hand over, so the astronaut's button starts off and the next
        // tap changes nothing.
        Assert.Contains("[astronautAction off]", Play.Do("wait 10", "tap Start", "tap faster", "wait 3"));
        Play.Do("tap astronautAction");
        Assert.Equal((0, 0), (data.currentEggs[1], data.scorePlayer[1]));
        Play.Step("up", 4);
        // Four tiles up and one left bring the astronaut to an alien egg, which turns the button
        // on.
        Assert.Contains("[astronautAction]", Play.Step("left"));
        Play.Do("tap astronautAction", "wait 0.1");
        // Breaking the egg takes the alien from 3 points to 2 and adds one egg to the astronaut's
        // stock, leaving two alien eggs on the map.
        Assert.Equal((1, 2), (data.currentEggs[1], data.scorePlayer[0]));
        Assert.Equal(2, Engine.Objects.Count(_o => _o.name == "alien egg(Clone)"));
    }

    [Fact]
    public void VoxGivesTheAlienATrapAndTheAstronautTime()
    {
        Play.Game(1, 10);
        Play.Do("tap Start", "wait 3");
        Play.Step("right", 4);
        // Four tiles right the alien meets a VOX and gets a trap of kind 0 to 2, and three VOX
        // objects are still counted afterwards.
        Assert.True(Alien.hasMine);
        Assert.InRange(Alien.mineSelected, 0, 2);
        Assert.Equal(3, Engine.Objects.Count(_o => _o.name == "VOX"));
        Hold(0);
        Play.Do("wait 10", "tap Start", "tap faster", "wait 3");
        var timer = Regex.Match(Play.Step("up", 4), "timer \"(\\d+)\"").Groups[1].Value;
        // The turn starts at 10 seconds and four steps take 1.2 of them, so a reading of 10 to 14
        // shows that time was added.
        Assert.InRange(int.Parse(timer), 10, 14);
    }

    [Fact]
    public void TrapsArePlacedOnTheAliensTileAndShowOnlyInItsTurns()
    {
        Play.Game(2, 10);
        // With no trap in hand, a tap lays nothing.
        Play.Do("tap Start", "wait 3", "tap trap");
        Assert.Equal(0, Alien.teleport_mines_list.childCount + Alien.sticky_mines.childCount + Alien.fake_mines.childCount);
        Hold(0);
        Play.Do("tap trap");
        // One teleport end is down and the second is still owed.
        Assert.True(Alien.teleportMineIncomplete);
        Play.Step("right");
        Play.Do("tap trap");
        Hold(1);
        Play.Step("right");
        Play.Do("tap trap");
        Hold(2);
        Play.Step("right");
        Play.Do("tap trap");
        Assert.False(Alien.hasMine);
        // The row reads the wall, then the two teleport ends, the sticky trap and the fake trap in
        // the order laid, then the alien.
        Assert.Contains("#OO*xA-", Play.Step("right"));
        // During the astronaut's turn no traps show on the row.
        Assert.Contains("#.........V#", Play.Do("wait 10", "tap Start", "tap faster", "wait 3"));
        // The traps show again in the alien's turn of round 2.
        Assert.Contains("#OO*xA", Play.Do("wait 11", "tap Start"));
    }

    [Fact]
    public void TrapsSpringOnAnAstronautWithoutAShield()
    {
        LayTraps();
        Play.Do("tap Start", "tap faster", "wait 3");
        // Stepping onto the sticky trap at 10,2 stops the astronaut.
        Assert.Contains("facing right, sticky", Play.Step("up"));
        Assert.False(Game.player2.canMove);
        // After 5 seconds the astronaut is free again and the sticky trap is gone.
        Assert.DoesNotContain(", sticky", Play.Do("wait 5"));
        Assert.Equal(0, Alien.sticky_mines.childCount);
        Play.Step("up");
        // The fake trap at 10,3 is used up on contact.
        Assert.Equal(0, Alien.fake_mines.childCount);
        // Stepping onto the teleport end at 10,4 lands the astronaut on the other end at 10,5, and
        // the pair is removed.
        Assert.Contains("astronaut at 10,5", Play.Step("up"));
        Assert.Equal(0, Alien.teleport_mines_list.childCount);
    }

    [Fact]
    public void TheCameraFollowsTheSideThatPlays()
    {
        Play.Game();
        Play.Do("tap Start", "wait 3");
        Play.Step("right", 3);
        // One second after the last step the camera has caught up with the alien at 4,5; once the
        // turn passes it sits on the astronaut's start, 10,1.
        Assert.Contains("camera at 4,5", Play.Do("wait 1"));
        Assert.Contains("camera at 10,1", Play.Do("wait 5"));
    }

    [Fact]
    public void AShieldTakesAHitAndComesBackAfterItsCooldown()
    {
        LayTraps();
        Play.Do("tap Start", "tap antiTrap", "wait 3");
        // A short cooldown of 2 seconds keeps the test quick.
        Astronaut.shieldCD = 2f;
        Assert.True(Astronaut.shieldIsActive);
        var screen = Play.Step("up");
        // The newline straight after "facing right" shows no status: the shield took the sticky
        // trap and the astronaut can still move.
        Assert.Contains("astronaut at 10,2 facing right\n", screen);
        Assert.True(Game.player2.canMove);
        // Once the 2-second cooldown has passed, the shield is back.
        Assert.Contains("astronaut at 10,2 facing right, shield", Play.Do("wait 2"));
    }

    [Fact]
    public void TeleportSendsAnEvenEndToTheNextAndAnOddOneToThePrevious()
    {
        Play.Game(1, 30);
        Play.Do("tap Start", "wait 3");
        for (int i = 0; i < 4; i++)
        {
            Hold(0);
            // Alternating the flag makes the four taps lay ends 0 to 3 on tiles 1,5 to 4,5.
            Alien.teleportMineIncomplete = i % 2 == 1;
            Play.Do("tap trap");
            Play.Step("right");
        }
        // End 2 is even, so it sends the astronaut on to end 3 at 4,5.
        Alien.teleport_mines_list.GetChild(2).GetComponent<teleport_mine>().Teleport(Astronaut);
        Assert.Equal(new Vector3(4f, 5f).ToString(), Astronaut.transform.position.ToString());
        Play.Do("wait 0.1");
        // End 1 is odd, so it sends the astronaut back to end 0 at 1,5.
        Alien.teleport_mines_list.GetChild(1).GetComponent<teleport_mine>().Teleport(Astronaut);
        Assert.Equal(new Vector3(1f, 5f).ToString(), Astronaut.transform.position.ToString());
    }
}
