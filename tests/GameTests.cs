/*
 * Drives the level through Program.Run as a player would, one command list per behaviour, and
 * checks the status line, the player's animator parameters, sound flags and body velocities. The
 * constructor reloads Level 1 before each test, and Play returns only the last command's status,
 * so each assertion sees the state after the whole sequence.
 */
using UnityEngine;
using Xunit;

// One class: the stand-in's state is static. Each test loads a fresh level.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each one starts from a rebuilt level; loading
    /// clears objects, contacts and timers but not Time.time, which keeps running across tests.
    /// </summary>
    public GameTests()
    {
        Program.Load("Level 1");
    }

    static string Play(params string[] lines)
    {
        string status = null;
        foreach (var line in lines)
        {
            status = Program.Run(line);
        }
        return status;
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Reads the raw value, 1 or 0 for a bool; a parameter never set throws KeyNotFoundException.
    /// </summary>
    static float Parameter(string name) => Get<Animator>("Player").parameters[name];

    [Fact]
    public void WalkingMovesAndTurnsThePlayerAndTheCameraFollows()
    {
        // Ten frames at 5 units/s and 0.02 s each move the player 1.00; five frames left take back
        // 0.50, and the camera keeps the player's x with y at 1.
        Assert.Contains("player (1.00, 0.00, 0.00) v (5.00, 0.00) facing right | camera (1.00, 1.00, 0.00)", Play("right 10"));
        Assert.Equal(1, Parameter("speed"));
        Assert.Contains("player (0.50, 0.00, 0.00) v (-5.00, 0.00) facing left | camera (0.50, 1.00, 0.00)", Play("left 5"));
    }

    [Fact]
    public void CrouchWorksOnTheGroundOnly()
    {
        Play("crouch 1");
        Assert.Equal(1, Parameter("crouch"));
        // In the air the jump's upward 8 is never reduced, since the frame loop has no gravity,
        // and crouch falls back to 0.
        Assert.Contains("v (0.00, 8.00)", Play("jump", "leave Ground Feet", "crouch 1"));
        Assert.Equal(0, Parameter("crouch"));
    }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        var sound = Get<AudioSource>("JumpSound");
        Assert.Contains("v (0.00, 8.00)", Play("jump"));
        Assert.True(sound.isPlaying);
        sound.isPlaying = false;
        // Bumping the untagged Wall zeroes the vertical velocity like any collision enter, but
        // neither the next jump nor its sound happens.
        Assert.Contains("v (0.00, 0.00)", Play("leave Ground Feet", "wait 2", "bump Wall Feet", "jump"));
        Assert.False(sound.isPlaying);
        Assert.Contains("v (0.00, 8.00)", Play("bump Ground Feet", "jump"));
    }

    [Fact]
    public void GemAddsCoinsAndLeavesAPassingEffect()
    {
        // Each gem is worth 50; the clone is checked after 20 and after 30 more frames, 0.4 s and
        // 0.6 s, either side of the 0.5 s clip that Prefab gives it.
        Assert.Contains("Coins : 50", Play("touch Gem1"));
        Play("wait 20");
        Assert.NotNull(GameObject.Find("Pickup(Clone)"));
        Play("wait 10");
        Assert.Null(GameObject.Find("Pickup(Clone)"));
    }

    [Fact]
    public void CherryAddsHealthUpToThree()
    {
        Assert.Contains("Health : 3", Play("touch Cherry"));
        Program.Load("Level 1");
        Assert.Contains("Health : 2", Play("touch Possum"));
        Assert.Contains("Health : 3", Play("touch Cherry"));
    }

    [Fact]
    public void EnemiesHurtUntilGameOver()
    {
        Assert.Contains("Health : 2", Play("touch Possum"));
        Assert.True(Get<AudioSource>("HurtSound").isPlaying);
        // Holding right for five frames still leaves (-4, 0); 21 frames later right input gives 5
        // again.
        Assert.Contains("v (-4.00, 0.00)", Play("right 5"));
        Assert.Contains("v (5.00, 0.00)", Play("wait 20", "right 1"));
        // Only one of these two hits costs health.
        Assert.Contains("Health : 1", Play("touch Possum", "touch Frog"));
        Assert.Contains("Health : 0 | Game Over | buttons: Restart | player gone", Play("wait 20", "touch Frog"));
    }

    [Fact]
    public void StompWorksFromAboveOnly()
    {
        // enemies counts objects tagged Enemy, heads excluded, so 2 means the Possum and the Frog
        // both remain.
        Assert.EndsWith("enemies 2", Play("touch PossumHead Feet"));
        // The second stomp follows a jump, so the player is above its start height; it sends the
        // player up at 8 and removes one enemy.
        var status = Play("jump", "wait 3", "bump Ground Feet", "touch PossumHead Feet");
        Assert.Contains("v (0.00, 8.00)", status);
        Assert.EndsWith("enemies 1", status);
    }

    [Fact]
    public void PitEndsTheGame()
    {
        Assert.Contains("Game Over | buttons: Restart | player gone", Play("touch Pit"));
    }

    [Fact]
    public void DoorNeedsCoinsThenCompletesTheLevel()
    {
        Assert.Contains("popup: You need 100 coins!", Play("touch Door"));
        Assert.DoesNotContain("popup", Play("leave Door"));
        // Two gems make 100 coins; one frame right moves the player to 0.10 (5 × 0.02) before
        // completion stops it.
        Assert.Contains("Level Complete! | buttons: Next | player (0.10, 0.00, 0.00) v (0.00, 0.00)", Play("touch Gem1", "touch Gem2", "right 1", "touch Door"));
        Assert.Contains("player (0.10, 0.00, 0.00) v (0.00, 0.00)", Play("right 5", "jump"));
    }

    [Fact]
    public void SignAndNPCTalkWhileThePlayerIsNear()
    {
        Assert.Contains("popup: Collect 100 coins to open the door", Play("touch Sign"));
        Assert.DoesNotContain("popup", Play("leave Sign"));
        Assert.Contains("popup: Mind the possum!", Play("touch NPC"));
        Assert.DoesNotContain("popup", Play("leave NPC"));
    }

    [Fact]
    public void RestartAndNextLoadAFreshLevel()
    {
        Assert.Equal("restart is not shown", Play("restart"));
        Assert.StartsWith("Level 1 | Coins : 0 | Health : 3 | buttons:  | player (0.00, 0.00, 0.00)", Play("touch Gem1", "touch Pit", "restart"));
        Assert.Equal("next is not shown", Play("next"));
        // Build ignores the scene name, so each next level has the same layout under a new name.
        Assert.StartsWith("Level 2 | Coins : 0 | Health : 3 | buttons:  |", Play("touch Gem1", "touch Gem2", "touch Door", "next"));
        Assert.StartsWith("Level 3 |", Play("touch Gem1", "touch Gem2", "touch Door", "next"));
    }

    [Fact]
    public void PossumWalksAndTurns()
    {
        Play("wait 50");
        // Fifty frames at speed 1 leftward move the Possum from 7 to 6, checked to two decimals.
        Assert.Equal(6, GameObject.Find("Possum").transform.position.x, 2);
        var body = Get<Rigidbody2D>("Possum");
        Assert.Equal(-1, body.velocity.x);
        Play("touch Possum");
        Assert.Equal(1, body.velocity.x);
        Play("leave Possum", "touch Possum");
        Assert.Equal(1, body.velocity.x);
        Play("touch Possum Flip");
        Assert.Equal(-1, body.velocity.x);
        Play("touch Possum Frog");
        Assert.Equal(1, body.velocity.x);
        Play("bump Possum Wall", "wait 2");
        Assert.Equal(-1, body.velocity.x);
    }

    [Fact]
    public void FrogJumpsAtOnceAndEveryThreeSeconds()
    {
        Assert.Equal(4, Get<Rigidbody2D>("Frog").velocity.y);
        // 142 frames (2.84 s) after Build's frame the frog is still down; ten more reach 3.04 s,
        // past three seconds.
        Play("bump Ground Frog", "wait 140");
        Assert.Equal(0, Get<Rigidbody2D>("Frog").velocity.y);
        Play("wait 10");
        Assert.Equal(4, Get<Rigidbody2D>("Frog").velocity.y);
    }
}
