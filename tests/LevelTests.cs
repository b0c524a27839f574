using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's level frame by frame, with PlayerPrefs in a file of its own.
/// </summary>
public class LevelTests
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".playerprefs");
    readonly StringWriter log = new StringWriter();

    public LevelTests()
    {
        Console.SetOut(log);
        Level.Open(prefs);
    }

    static Level L => Level.Current;
    static Vector3 PlayerAt => L.Player.transform.position;
    static float SecondY => L.SecondPlayer.transform.position.y;
    static float BeeToPlayer => Vector2.Distance(L.Bee.transform.position, PlayerAt);

    static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Input.Hold(keys);
            World.Frame();
        }
    }

    static void Press(KeyCode key)
    {
        Frames(1, key);
        Frames(1);
    }

    static int Shown(Image[] images) => images.Count(image => image.enabled);

    [Fact]
    public void ArrowsWalkAndShiftRunsFacingTheInput()
    {
        Frames(12, KeyCode.LeftArrow);
        Assert.InRange(L.PlayerBody.velocity.x, -5f, -4f);
        Assert.Equal(180f, L.Player.transform.rotation.eulerAngles.y);

        Frames(12, KeyCode.RightArrow, KeyCode.LeftShift);
        Assert.InRange(L.PlayerBody.velocity.x, 6f, 8f);
        Assert.Equal(0f, L.Player.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void SpaceJumpsThenJumpsInTheAirAndLandingRefills()
    {
        Frames(2);
        Press(KeyCode.Space);
        Assert.True(L.PlayerBody.velocity.y > 0f);
        Assert.Equal(1, Shown(L.Jumps));

        Frames(5);
        Press(KeyCode.Space);
        Assert.True(L.PlayerBody.velocity.y > 3f && L.JumpBubbles.isPlaying);
        Assert.Equal(0, Shown(L.Jumps));

        Frames(60);
        Assert.Equal(1f, PlayerAt.y, 2);
        Assert.Equal(1, Shown(L.Jumps));
    }

    [Fact]
    public void WalkingOffAnEdgeSpendsTheGroundJumpSoOneAirJumpIsLeft()
    {
        Frames(25, KeyCode.LeftArrow);
        Assert.Equal(1, Shown(L.Jumps));
        Press(KeyCode.Space);
        Assert.True(L.PlayerBody.velocity.y > 3f);
        Frames(3);
        Press(KeyCode.Space);
        Assert.True(L.PlayerBody.velocity.y < 3f);
    }

    [Fact]
    public void DamageReloadJumpsAndPlaceOnGroundLast()
    {
        Frames(2);
        Press(KeyCode.Space);
        Frames(5, KeyCode.RightArrow);
        L.Movement.ReloadJumps(1);
        Assert.Equal(2, Shown(L.Jumps));
        L.Movement.PlaceOnGroundLast();
        Assert.InRange(PlayerAt.x, -0.01f, 0.01f);

        L.Movement.TakeDamage(1);
        Assert.Equal(2, Shown(L.Hearts));
        PlayerMovement hurt = L.Movement;
        hurt.TakeDamage(2);
        Assert.False(hurt.enabled);
        Assert.Equal(3, Shown(L.Hearts));
        Frames(1);
        L.Movement.TakeDamage(1);
        Assert.Equal(2, Shown(L.Hearts));
    }

    [Fact]
    public void EGrabsTheItemDropsItAndGrabsItAgain()
    {
        Frames(8, KeyCode.RightArrow);
        Frames(10);
        Press(KeyCode.E);
        Assert.Same(L.Item, L.Controller.itemHolding);
        Assert.False(L.Item.GetComponent<BoxCollider2D>().enabled || L.Item.GetComponent<Rigidbody2D>().simulated);

        Frames(20, KeyCode.LeftArrow);
        Assert.InRange(L.PlayerBody.velocity.x, -3.01f, -2.8f);
        Assert.Equal(L.Controller.itemHoldParent.transform.position, L.Item.transform.position);

        Press(KeyCode.E);
        Assert.Null(L.Controller.itemHolding);
        float dropped = L.Item.transform.position.x;
        Frames(20, KeyCode.LeftArrow);
        Assert.Equal(dropped, L.Item.transform.position.x);

        Frames(20, KeyCode.RightArrow);
        Press(KeyCode.E);
        Assert.Same(L.Item, L.Controller.itemHolding);
    }

    [Fact]
    public void AClickShootsABubbleTowardItUntilNoneAreLeft()
    {
        Input.mousePosition = new Vector3(1500f, 540f, 0f);
        Press(KeyCode.Mouse0);
        Rigidbody2D bubble = Bubbles().Single();
        Assert.True(bubble.velocity.x > 0f && bubble.velocity.y < 0f);
        Assert.Equal(6f, bubble.velocity.magnitude, 3);

        for (int i = 0; i < 6; i++)
        {
            Press(KeyCode.Mouse0);
        }
        Assert.Equal(5, Bubbles().Length);
    }

    static Rigidbody2D[] Bubbles() => UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Where(body => body.name == "Bubble").ToArray();

    [Fact]
    public void ThePlatformMovesToItsEndWaitsThreeSecondsAndGoesBack()
    {
        Frames(10);
        float y = L.Platform.transform.position.y;
        Frames(10);
        Assert.Equal(0.6f, y - L.Platform.transform.position.y, 2);

        Frames(40);
        Assert.Equal(0.25f, L.Platform.transform.position.y);
        Frames(140);
        Assert.Equal(0.25f, L.Platform.transform.position.y);
        Frames(60);
        Assert.Equal(3.25f, L.Platform.transform.position.y);
        Frames(200);
        Assert.Equal(0.25f, L.Platform.transform.position.y);
    }

    [Fact]
    public void EachClickMovesTheClickPlatformOnceTheOtherWayIgnoringClicksDuringAMove()
    {
        L.ClickPlatform.OnButtonClick();
        Frames(10);
        L.ClickPlatform.OnButtonClick();
        Frames(40);
        Assert.Equal(2.25f, L.ClickPlatform.transform.position.y);

        L.ClickPlatform.OnButtonClick();
        Frames(40);
        Assert.Equal(0.25f, L.ClickPlatform.transform.position.y);
    }

    [Fact]
    public void ThePlayerWalksAgainAfterARide()
    {
        Frames(2);
        L.ClickPlatform.OnButtonClick();
        Frames(45);
        Assert.Equal(3f, PlayerAt.y, 2);
        Frames(10, KeyCode.LeftArrow);
        Assert.True(PlayerAt.x < -0.2f);
    }

    [Fact]
    public void ThePlatformLogsThePlayerEnteringAndLeavingItsTrigger()
    {
        Frames(12, KeyCode.RightArrow);
        Frames(50);
        Assert.Contains("Player is on the platform", log.ToString());
        Assert.DoesNotContain("Player is off the platform", log.ToString());
        Frames(10, KeyCode.LeftArrow);
        Assert.Contains("Player is off the platform", log.ToString());
    }

    [Fact]
    public void TheSecondControllerWalksRunsTurnsJumpsTwiceAndLands()
    {
        Frames(30, KeyCode.RightArrow);
        Assert.Equal(5f, L.SecondPlayer.GetComponent<Rigidbody2D>().velocity.x, 1);
        Frames(30, KeyCode.RightArrow, KeyCode.LeftShift);
        Assert.Equal(8f, L.SecondPlayer.GetComponent<Rigidbody2D>().velocity.x, 1);
        Frames(20, KeyCode.LeftArrow);
        Assert.False(L.SecondMovement._is_facing_right);

        Press(KeyCode.Space);
        Frames(2);
        Assert.True(SecondY > -19.4f);
        Frames(1, KeyCode.Space);
        Assert.Equal(L.SecondMovement.MoveStats.InitialJumpVelocity, L.SecondMovement.VerticalVelocity);
        Frames(6);
        Frames(1, KeyCode.Space);
        Assert.True(L.SecondMovement.VerticalVelocity < L.SecondMovement.MoveStats.InitialJumpVelocity);
        Frames(80);
        Assert.Equal(-19.5f, SecondY, 3);
        // Standing keeps the value set on landing.
        Assert.Equal(Physics2D.gravity.y, L.SecondMovement.VerticalVelocity);
    }

    // The second player's highest point above the ground for a jump with Space held that many frames.
    static float Climb(int frames_held)
    {
        float ground = SecondY, highest = ground;
        Frames(frames_held, KeyCode.Space);
        for (int i = 0; i < 100; i++)
        {
            Frames(1);
            highest = Math.Max(highest, SecondY);
        }
        return highest - ground;
    }

    [Fact]
    public void AHeldJumpClimbsHigherThanATap()
    {
        Frames(2);
        float tap = Climb(1);
        Assert.True(tap > 0f);
        Assert.True(Climb(15) > tap + 1f);
        // Held long past its top, the jump still comes down.
        Assert.True(Climb(60) < 2f);
    }

    [Fact]
    public void SettingsListTheChoicesAndApplyAndSaveEachChange()
    {
        Frames(1);
        Assert.Equal(new[] { "Low", "Medium", "High" }, L.Settings.QualityDropdown.options);
        Assert.Equal(new[] { "2560 x 1440", "1920 x 1080", "1280 x 720" }, L.Settings.ResolutionDropdown.options);
        Assert.Equal(1, L.Settings.ResolutionDropdown.value);

        L.Settings.VolumeSlider.value = 0.25f;
        L.Settings.QualityDropdown.value = 0;
        L.Settings.ResolutionDropdown.value = 2;
        L.Settings.FullscreenToggle.isOn = false;
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.False(Screen.fullScreen);

        PlayerPrefs.Path = prefs;
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal(new[] { 0, 2, 0 }, new[] { "Quality", "Resolution", "Fullscreen" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void StoredSettingsAreAppliedAtTheNextLoad()
    {
        Frames(1);
        L.Settings.VolumeSlider.value = 0.5f;
        L.Settings.QualityDropdown.value = 1;
        L.Settings.ResolutionDropdown.value = 0;
        L.Settings.FullscreenToggle.isOn = false;

        Level.Open(prefs);
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(2560, Screen.currentResolution.width);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void EscapePausesAndResumesAndTheButtonsLoadTheMenuAndQuit()
    {
        Press(KeyCode.Escape);
        Assert.True(L.PauseMenu.activeSelf);
        Frames(10, KeyCode.RightArrow);
        Assert.Equal(0f, PlayerAt.x);

        Press(KeyCode.Escape);
        Assert.False(L.PauseMenu.activeSelf);
        Frames(10, KeyCode.RightArrow);
        Assert.True(PlayerAt.x > 0f);

        Press(KeyCode.Escape);
        L.Menu.LoadMenu();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);

        bool quit = false;
        Application.quitting += () => quit = true;
        L.Menu.Quit();
        Assert.True(quit);
    }

    [Fact]
    public void LevelLoadsTheSavedLevelOrElseTheNext()
    {
        L.Menu.LoadLevel();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("SavedLevel", 5);
        L.Menu.LoadLevel();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheHudShowsIconsByCountAndANewerHudReplacesTheOlder()
    {
        Frames(1);
        L.Hud.SetCurrentHeartsUI(2);
        L.Hud.SetCurrentJumpUI(0);
        Assert.Equal(new[] { true, true, false }, L.Hearts.Select(heart => heart.enabled));
        Assert.Equal(0, Shown(L.Jumps));

        UIController newer = Level.Add<UIController>(new GameObject("Newer HUD"), "hearts_images", new Image[0], "jump_images", new Image[0]);
        Frames(1);
        Assert.Same(newer, UIController.Instance);
        Assert.True(L.Hud == null);
    }

    [Fact]
    public void TheBeePatrolsItsRouteAndChasesThePlayerInItsRange()
    {
        Frames(100);
        Assert.Equal(-8f, L.Bee.transform.position.x, 1);
        Frames(50);
        Assert.Equal(-7f, L.Bee.transform.position.x, 1);

        Frames(50, KeyCode.LeftArrow);
        Frames(60);
        Assert.True(BeeToPlayer < 0.1f);
    }

    [Fact]
    public void TheBeeGivesUpPastItsDistanceFromSpawn()
    {
        Frames(45, KeyCode.LeftArrow);
        Frames(20, KeyCode.RightArrow);
        Frames(100);
        Assert.Contains("spawn: 3.0", log.ToString());
        Assert.True(BeeToPlayer > 1f);
    }
}
