/*
 * Drives the game through typed key commands and checks engine objects, physics bodies, animators,
 * UI text and recorded sounds against what a player should see. Play optionally starts the scenes,
 * sends each "key count" command to Scenes.Type and returns the sounds recorded since the last
 * call. Find, Body and RopeText look objects up by exact name in Engine.objects. A missing name
 * gives null, so the component lookups chained after it would throw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Returns the first object whose name matches, or null. Asserts such as
    /// Assert.False(Find("EnemySlime")) rely on UnityEngine.Object's bool conversion, which treats
    /// null as false.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    static Rigidbody2D Body(GameObject g) => g.GetComponent<Rigidbody2D>();
    static string RopeText => Find("RopeLength").GetComponent<TMPro.TextMeshProUGUI>().text;

    // Starts the program and types the commands, as a player would; returns the sounds played.
    static string[] Play(params string[] commands)
    {
        // "start" is only recognised as the first command. An empty call would throw here, because
        // commands[0] does not exist.
        if (commands[0] == "start")
            Scenes.Start();
        foreach (var command in commands.Skip(commands[0] == "start" ? 1 : 0))
        {
            // A command is a key with an optional step count: "right 8" calls Type("right", 8) and
            // "space" calls Type("space", 1). A count that is not an integer makes int.Parse
            // throw.
            var words = command.Split(' ');
            Scenes.Type(words[0], words.Length > 1 ? int.Parse(words[1]) : 1);
        }
        // The sounds are copied before the list is cleared, so the returned array keeps them. With
        // no sound object, the result is an empty array.
        var played = Scenes.sound ? Scenes.sound.played.ToArray() : new string[0];
        // Clearing the list makes each Play return only its own sounds, which is why consecutive
        // calls in one test can be compared separately.
        Scenes.sound?.played.Clear();
        return played;
    }

    /// <summary>
    /// Counts OnDisable calls. Together with activeSelf being true afterwards, a count of one shows
    /// the timeline was switched off and then on again.
    /// </summary>
    class Toggles : MonoBehaviour { public int off; void OnDisable() => off++; }

    [Fact]
    public void MenuRestartsTheIntroLoadsTheLevelAndQuits()
    {
        Play("start", "wait 1");
        var toggles = Scenes.timeline.AddComponent<Toggles>();
        Play("space");
        Assert.False(Cursor.visible);
        Assert.Equal(1, toggles.off);
        Assert.True(Scenes.timeline.activeSelf);
        // Escape on the menu quits, and the second start below begins a fresh run inside the same
        // test.
        Play("escape");
        Assert.False(Application.isPlaying);

        Play("start", "return");
        Assert.False(Scenes.timeline);
        Assert.True(Scenes.player.activeSelf);
    }

    [Fact]
    public void WalkingMovesAndTurnsThePlayer()
    {
        Play("start", "return", "right 2");
        Assert.Contains("Run", Scenes.player.GetComponent<Animator>().triggers);
        Play("right 8");
        // Precision 0 rounds both values to whole numbers, so after eight steps of holding right
        // the speed only has to round to 8.
        Assert.Equal(8f, Body(Scenes.player).velocity.x, 0);
        Play("left 8");
        Assert.True(Body(Scenes.player).velocity.x < 0);
        Assert.Equal(-1f, Scenes.player.transform.localScale.x);
    }

    [Fact]
    public void ALowCeilingForcesACrouch()
    {
        Play("start", "return", "right 22");
        Assert.False(Find("Head").GetComponent<Collider2D>().enabled);
        // The crouch speed is 8 × 0.36 = 2.88, compared to one decimal.
        Assert.Equal(8f * .36f, Body(Scenes.player).velocity.x, 1);
        Play("right 80");
        Assert.True(Find("Head").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void JumpingOnlyFromTheGround()
    {
        Play("start", "return", "wait 5");
        Assert.Equal(new[] { "Jump" }, Play("space"));
        Assert.True(Body(Scenes.player).velocity.y > 0);
        Assert.Equal("Jump", Scenes.player.GetComponent<Animator>().triggers.Last());
        // Five steps after the first jump the player is still airborne, so space plays nothing.
        // Forty more steps later the player has landed and the jump works again.
        Assert.Empty(Play("wait 5", "space"));
        Assert.Equal(new[] { "Jump" }, Play("wait 40", "space"));
    }

    [Fact]
    public void AfterLandingOnTheHeartTheJumpSoundsDifferent()
    {
        Assert.Equal(new[] { "Stone", "Jump", "JumpHeart" }, Play("start", "return", "z", "wait 30", "space", "left 10", "wait 30", "space"));
    }

    [Fact]
    public void ZTurnsTheHeartIntoAStoneAndBack()
    {
        Assert.Equal(new[] { "Stone" }, Play("start", "return", "z"));
        var body = Body(Scenes.heart);
        Assert.Equal(3f, body.gravityScale);
        Assert.Equal("NoBouncing", body.sharedMaterial.name);
        Assert.True(Scenes.heart.GetComponent<Animator>().bools["Stone"]);
        Play("wait 30");
        // Thirty steps after turning to stone, the heart has fallen and rests at y = -4.05.
        Assert.Equal(-4.05f, Scenes.heart.transform.position.y, 2);
        Assert.Equal(new[] { "Heart" }, Play("z"));
        Assert.Equal(0f, body.gravityScale);
        Assert.Equal("Bouncing", body.sharedMaterial.name);
    }

    [Fact]
    public void TheRopeIsCutToHalfAMetreAndGrowsWithTime()
    {
        // Four presses of x produce only three CutRope sounds, and the text reads 0.5 m, so the
        // last press changed nothing audible.
        Assert.Equal(new[] { "CutRope", "CutRope", "CutRope" }, Play("start", "return", "x", "x", "x", "x"));
        Assert.Equal("Cuerda: 0.5m", RopeText);
        // No sound is played for 230 steps, and one lengthening happens between step 230 and step
        // 250, taking the rope from 0.5 m to 1 m.
        Assert.Empty(Play("wait 230"));
        Assert.Equal(new[] { "RopeLengthening" }, Play("wait 20"));
        Assert.Equal("Cuerda: 1m", RopeText);
        var line = Find("Rope").GetComponent<LineRenderer>();
        Assert.Equal(Scenes.player.transform.position, line.positions[0]);
        Assert.Equal(Scenes.heart.transform.position, line.positions[1]);
    }

    [Fact]
    public void TheRopeGrowsNoLongerThanTenMetres()
    {
        Play("start", "return");
        // Twenty calls go well past the cap, so both the text and the joint distance must stop at
        // 10.
        for (int i = 0; i < 20; i++)
            Scenes.heart.GetComponent<Heart>().LengthenRope();
        Assert.Equal("Cuerda: 10m", RopeText);
        Assert.Equal(10f, Scenes.heart.GetComponent<SpringJoint2D>().distance);
    }

    [Fact]
    public void AStoneHeartKillsTheEnemyUnderIt()
    {
        // This walk and wait place the player so that the stone heart drops onto the slime.
        Assert.Contains("EnemyDeath", Play("start", "return", "right 60", "right 45", "wait 20", "z", "wait 20"));
        Assert.False(Find("EnemySlime"));
        Assert.True(GameManager.Instance.enemyKill);
        Assert.True(Find("Explosion(Clone)"));
        var blood = Find("Blood(Clone)").transform;
        Assert.Equal(-5.6f, blood.position.y, 2);
        // Abs allows either facing sign. Only the magnitude of the blood's scale is checked.
        Assert.Equal(1f, System.Math.Abs(blood.localScale.x));
        Play("wait 50");
        Assert.False(Find("Explosion(Clone)"));
    }

    [Fact]
    public void ABalloonTouchingAnEnemyKillsThePlayer()
    {
        Assert.Contains("BallonPop", Play("start", "return", "right 130", "wait 50"));
        Assert.True(Find("RespawnText").activeSelf);
        Assert.True(Find("EnemyFly"));
    }

    [Fact]
    public void WaterKillsAndRRespawnsAtTheStart()
    {
        // After z, walking right reaches the water. The balloon pop comes before the death sound.
        Assert.Equal(new[] { "Stone", "BallonPop", "Death" }, Play("start", "return", "z", "right 120"));
        Assert.Contains("Death", Scenes.player.GetComponent<Animator>().triggers);
        Assert.False(Scenes.heart.activeSelf);
        Assert.False(Find("Rope").activeSelf);
        Assert.True(Find("RespawnText").activeSelf);
        Play("wait 20");
        Assert.False(Scenes.player.activeSelf);

        Play("r");
        Assert.True(Scenes.player.activeSelf);
        Assert.False(Find("RespawnText").activeSelf);
        Assert.InRange(Scenes.player.transform.position.x, 1.6f, 1.8f);
        Assert.Equal(0f, Scenes.heart.transform.position.x, 1);
        Assert.Equal(-3.3f, Scenes.heart.transform.position.y, 1);
        Assert.Equal(0f, Body(Scenes.heart).gravityScale);
    }

    [Fact]
    public void RWhileAliveKillsAndTheRopeStopsGrowing()
    {
        Assert.Equal(new[] { "BallonPop", "Death" }, Play("start", "return", "r", "wait 300"));
        Assert.True(Find("RespawnText").activeSelf);
        Assert.False(Scenes.player.activeSelf);
        Assert.Equal("Cuerda: 2m", RopeText);
    }

    [Fact]
    public void EscapePausesAndResumesAndQGoesBackToTheMenu()
    {
        // Without a pause, q does not open the menu, so no timeline exists yet.
        Play("start", "return", "q");
        Assert.False(Scenes.timeline);
        Play("escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(Find("PauseScreen").activeSelf && Find("PauseText").activeSelf);
        Assert.False(Find("RopeLength").activeSelf);
        var place = Scenes.player.transform.position;
        // With the time scale at 0, holding right must leave the position exactly unchanged.
        Play("right 20");
        Assert.Equal(place, Scenes.player.transform.position);
        Play("escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause || Find("PauseScreen").activeSelf);
        Assert.True(Find("RopeLength").activeSelf);
        // q only returns to the menu from the pause screen, and doing so resets the time scale to
        // 1.
        Play("escape", "q");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Scenes.timeline);
    }

    [Fact]
    public void ReachingTheEndWithoutAKillIsTheGoodEnding()
    {
        Play("start", "return", "right 60", "right 60", "wait 20", "z", "right 80");
        Assert.True(Find("GoodEnding").activeSelf && Find("EndSong").activeSelf);
        Assert.False(Find("BadEnding").activeSelf || Find("PauseImage").activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void ReachingTheEndAfterAKillIsTheBadEnding()
    {
        // This differs from the good-ending path by the kill sequence, "right 45" then waiting
        // under the stone heart.
        Play("start", "return", "right 60", "right 45", "wait 20", "z", "wait 40", "right 80");
        Assert.True(Find("BadEnding").activeSelf && Find("EndSong").activeSelf);
        Assert.False(Find("GoodEnding").activeSelf);
    }

    [Fact]
    public void EnemiesPatrolHopAndTurnAtWalls()
    {
        Play("start", "return");
        var fly = Find("EnemyFly");
        var rabbit = Find("EnemyRabbit").transform;
        var slime = Find("EnemySlime").transform;
        float slimeFloor = slime.position.y, slimeTop = slimeFloor, rabbitTop = rabbit.position.y;
        bool flyFlipped = false, rabbitTurned = false;
        // The enemies are sampled after every single step, so flips, peaks and the fly's range are
        // checked at every step.
        for (int i = 0; i < 300; i++)
        {
            Play("wait 1");
            flyFlipped |= fly.GetComponent<SpriteRenderer>().flipX;
            rabbitTurned |= rabbit.localScale.x < 0;
            slimeTop = System.Math.Max(slimeTop, slime.position.y);
            rabbitTop = System.Math.Max(rabbitTop, rabbit.position.y);
            Assert.InRange(fly.transform.position.x, 15.25f, 19.05f);
        }
        Assert.True(flyFlipped && rabbitTurned);
        Assert.True(slimeTop > slimeFloor + .1f);
        // The rabbit must rise at least one unit above y = -3.9 at some point.
        Assert.True(rabbitTop > -3.9f + 1);
        Assert.InRange(rabbit.position.x, -12.9f, -6.5f);
    }

    [Fact]
    public void EnteringARoomTurnsItsCameraOn()
    {
        Play("start", "return", "wait 1");
        Assert.True(Find("CameraA").activeSelf);
        Assert.False(Find("CameraB").activeSelf);
        Play("right 60", "right 50");
        Assert.True(Find("CameraB").activeSelf);
        Assert.False(Find("CameraA").activeSelf);
    }

    [Fact]
    public void SoundsAreLoadedByNameAndPlayedOnce()
    {
        Play("start", "return");
        Assert.Equal("EnemyDeath", SoundManagerScript.enemyDeath.name);
        SoundManagerScript.PlaySound("BallonHit");
        // The second name differs only in case. The result holds only "BallonHit", so this call
        // records nothing.
        SoundManagerScript.PlaySound("Ballonhit");
        Assert.Equal(new[] { "BallonHit" }, Play("wait 1"));
    }
}
