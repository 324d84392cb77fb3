/*
 * Each test rebuilds the example scene with Program.Load, then acts through Program.Click,
 * Program.Wait and direct field changes. It checks state that Find and the small lookups below
 * fetch afresh from the current scene. Output swaps Console.Out for a StringWriter, so the sounds,
 * links and log lines that get printed can be matched. The host's object list,
 * GameController.gameState, AudioMaster.instance and PlayerPrefs are all static and shared between
 * tests. Parallel runs are therefore turned off, and tests whose outcome rests on saved settings
 * clear PlayerPrefs first, because Load keeps them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene and drives it as a player would.
public class GameTests
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static AudioSource Music => AudioMaster.instance.GetComponent<AudioSource>();
    static Transform Head => Find<SnakeMovement>().BodyParts[0];
    static Transform Row => Find<ObstacleManager>().transform;
    static string Picture<T>() where T : Component => Find<T>().GetComponent<Image>().sprite.name;

    /// <summary>
    /// Console.Out is put back in the finally block, so an action that throws does not leave later
    /// output captured.
    /// </summary>
    static string Output(Action act)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { act(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void AudioStart_PlaysMenuMusicAndClicks()
    {
        PlayerPrefs.DeleteAll();
        string output = Output(() => { Program.Load(); Program.Click("Link"); });
        Assert.Contains("plays menu music at volume 1", output);
        Assert.Contains("plays click at volume 1", output);
        Assert.True(Music.loop);
    }

    [Fact]
    public void AudioMaster_LaterCopyGoesBeforeItInitializes()
    {
        Program.Load();
        var first = AudioMaster.instance;
        var copy = new GameObject("Copy").AddComponent<AudioMaster>();
        // The copy is added after Load's frame, so this frame is its first Awake. The test expects
        // it to destroy its own object before it adds an AudioSource, and to leave the first
        // instance in place.
        Host.Frame(0.02f);
        // False here means destroyed, through the Object-to-bool conversion. The destroyed object
        // can still be asked for its components.
        Assert.False(copy.gameObject);
        Assert.Null(copy.gameObject.GetComponent<AudioSource>());
        Assert.Same(first, AudioMaster.instance);
    }

    [Fact]
    public void MusicSwitch_SavesAndShowsTheSetting()
    {
        PlayerPrefs.DeleteAll();
        Program.Load();
        Assert.Equal("Music on", Picture<SwitchMusicButton>());
        Program.Click("Music");
        Assert.Equal(0f, Music.volume);
        Assert.Equal("Music off", Picture<SwitchMusicButton>());
        // PlayerPrefs survive Load, so the muted music setting must come back in the new scene.
        Program.Load();
        Assert.Equal(0f, Music.volume);
        Assert.Equal("Music off", Picture<SwitchMusicButton>());
        Program.Click("Music");
        Assert.Equal(1f, Music.volume);
        Assert.Equal("Music on", Picture<SwitchMusicButton>());
    }

    [Fact]
    public void SoundSwitch_UnsavedIsOnAndOneClickMutes()
    {
        PlayerPrefs.DeleteAll();
        Program.Load();
        Assert.Equal("Sound on", Picture<SwitchSoundButton>());
        Program.Click("Sound");
        Assert.Equal("Sound off", Picture<SwitchSoundButton>());
        Assert.Equal(0f, PlayerPrefs.GetFloat("SOUND_VOLUME", 1));
        Assert.Contains("plays food at volume 0", Output(AudioMaster.PlayFood));
    }

    [Fact]
    public void GameSounds_EffectSourceGoesOneSecondAfterItsClip()
    {
        PlayerPrefs.DeleteAll();
        Program.Load();
        Assert.Contains("plays food at volume 1", Output(AudioMaster.PlayFood));
        // The food clip is 0.5 seconds long. The extra source is expected to be there after 70
        // frames (1.4 s) and gone after 80 (1.6 s), which places its removal near 1.5 seconds.
        Program.Wait(1.4f);
        Assert.Equal(2, AudioMaster.instance.GetComponentsInChildren<AudioSource>().Length);
        Program.Wait(0.2f);
        Assert.Single(AudioMaster.instance.GetComponentsInChildren<AudioSource>());
    }

    [Fact]
    public void Links_OpenTheirAddresses()
    {
        Program.Load();
        Assert.Contains("Opens https://example.com/snake", Output(() => Program.Click("Link")));
        Assert.Contains("Opens https://play.google.com/store/apps/details?id=com.example.snakegame", Output(() => Program.Click("Rate")));
    }

    [Fact]
    public void GameStart_PlaySwitchesToGameAndIngameMusic()
    {
        Program.Load();
        Program.Click("Play");
        // gameState is static and outlives the reload, and MENU is expected because the new
        // controller's Awake sets it back.
        Program.Load();
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
        Program.Click("Play");
        Assert.Equal(GameController.GameState.GAME, GameController.gameState);
        Assert.Same(AudioMaster.instance.ingameMusicClip, Music.clip);
    }

    [Fact]
    public void Snake_MovesInGameAndStopsWhilePunched()
    {
        Program.Load();
        var snake = Find<SnakeMovement>();
        Assert.Equal(3, snake.BodyParts.Count);
        Assert.Equal(snake.BodyParts, snake.transform.Cast<Transform>());
        Program.Wait(0.5f);
        Assert.Equal(0f, Head.position.y);
        Program.Click("Play");
        Program.Wait(0.5f);
        // At speed 3, 25 frames of 0.02 seconds move the head 1.5. The third part stays two gaps
        // of 0.5, that is 1, behind the head.
        Assert.Equal(1.5f, Head.position.y, 0.01f);
        Assert.Equal(Head.position.y - 1f, snake.BodyParts[2].position.y, 0.01f);
        Program.Wait(1f);
        // Without stopping, the head would pass y 4 in this second. At that point the character on
        // it comes within 1 (two radii of 0.5) of cube 2 at y 5, and the test expects the snake to
        // be stopped and holding.
        float stopped = Head.position.y;
        Program.Wait(0.5f);
        Assert.Equal(stopped, Head.position.y);
        // Moving cube 2 off the line ends the contact, and the test expects the snake to move
        // again.
        Find<ColorHandler>()._Cubes[2].transform.position = new Vector3(5f, 5f, 0f);
        Program.Wait(0.1f);
        Assert.True(Head.position.y > stopped);
    }

    [Fact]
    public void Camera_FollowsTheHeadAndSettlesAfterAShake()
    {
        Program.Load();
        var camera = Find<CameraMovement>();
        Program.Click("Play");
        Program.Wait(0.3f);
        Assert.Equal(Head.position + camera.cameraOffset, camera.transform.position);
        Assert.Equal(camera.cameraEulerAngles, camera.transform.localEulerAngles);
        camera.Shake();
        Program.Wait(0.02f);
        Assert.NotEqual(Head.position + camera.cameraOffset, camera.transform.position);
        Program.Wait(1f);
        Assert.Equal(Head.position + camera.cameraOffset, camera.transform.position);
    }

    [Fact]
    public void Character_SitsOnTheHeadAndAnEmptySnakeIsHidden()
    {
        Program.Load();
        Program.Click("Play");
        Program.Wait(0.3f);
        Assert.Equal(Head.position, Find<CharMovement>().transform.position);
        var snake = Find<SnakeMovement>();
        snake.BodyParts.Clear();
        var camera = Camera.main.transform.position;
        Program.Wait(0.1f);
        Assert.False(snake.gameObject.activeInHierarchy);
        Assert.Equal(camera, Camera.main.transform.position);
    }

    [Fact]
    public void FoodRows_StartRowThenTimedAndForcedRowsOnlyInGame()
    {
        Program.Load();
        // The start row is expected as five foods 1.125 apart, centred on x 0, at y 8.6875.
        Assert.Equal(new[] { -2.25f, -1.125f, 0f, 1.125f, 2.25f }, Row.Cast<Transform>().Select(t => t.position.x));
        Assert.All(Row.Cast<Transform>(), t => Assert.Equal(8.6875f, t.position.y));
        // No rows are added in the menu. In the game, the test expects one more row after 1.1
        // seconds and three more in the next second.
        Program.Wait(2f);
        Assert.Equal(5, Row.childCount);
        Program.Click("Play");
        Program.Wait(1.1f);
        Assert.Equal(10, Row.childCount);
        Program.Wait(1f);
        Assert.Equal(25, Row.childCount);
    }

    [Fact]
    public void FoodRows_ColumnsAppearOnceIn100MinusF()
    {
        Program.Load();
        var obstacles = Find<ObstacleManager>();
        obstacles._ObstacleAppearanceF = 98;
        // Each call offers five columns. With F at 98 the test expects about one column in 100 -
        // 98 = 2 to appear, so 500 of 1000, allowing 400 to 600. With F at 99, all five are
        // expected.
        for (int i = 0; i < 200; i++) obstacles.SpawnObstacle();
        Assert.InRange(Row.childCount - 5, 400, 600);
        int spawned = Row.childCount;
        obstacles._ObstacleAppearanceF = 99;
        obstacles.SpawnObstacle();
        Assert.Equal(spawned + 5, Row.childCount);
    }

    [Fact]
    public void Food_SpinsAndGoesFarBelowTheHead()
    {
        Program.Load();
        var food = Row.GetChild(2);
        Program.Wait(1.5f);
        Assert.InRange(food.localEulerAngles.x, -140f, -130f);
        Program.Wait(1.8f);
        Assert.InRange(food.localEulerAngles.x, -40f, 0f);
        // Placed 10.5 below the head, the food is expected to be gone within two frames.
        food.position = new Vector3(0f, Head.position.y - 10.5f, 0f);
        Program.Wait(0.04f);
        Assert.False(food);
    }

    [Fact]
    public void Food_StaysForTheSnakeButGoesOnTouchingAnythingElse()
    {
        Program.Load();
        Transform touched = Row.GetChild(0), bumped = Row.GetChild(1);
        Program.Wait(0.5f);
        // The first food is put on the head and the live bar on the second food, and only the
        // bumped food is expected to go.
        touched.position = Head.position;
        Find<AutoDestroyBar>().transform.position = bumped.position;
        Program.Wait(0.1f);
        Assert.True(touched);
        Assert.False(bumped);
    }

    [Fact]
    public void DeactivateFood_ShowsParticlesThenRemovesTheFood()
    {
        Program.Load();
        var food = Find<ObstacleAnim>();
        Program.Wait(0.5f);
        food.DeactivateFood();
        Assert.False(food.GetComponent<CircleCollider2D>().enabled);
        Assert.False(food.transform.GetChild(0).gameObject.activeInHierarchy);
        Assert.True(food.transform.GetChild(1).gameObject.activeInHierarchy);
        // The food is expected to last 0.9 seconds after DeactivateFood and to be gone by 1.1
        // seconds.
        Program.Wait(0.9f);
        Assert.True(food);
        Program.Wait(0.2f);
        Assert.False(food);
    }

    [Fact]
    public void FoodBlink_ThreeFlashesThenTheColliderComesOn()
    {
        Program.Load();
        var collider = Row.GetChild(0).GetComponent<CircleCollider2D>();
        var mesh = Row.GetChild(0).GetComponentsInChildren<MeshRenderer>()[0];
        string seen = "";
        // Twenty frames of 0.02 seconds record the mesh as 1 when shown and 0 when hidden. Each
        // "01" marks the end of one flash, so three are expected, finishing shown with the
        // collider on.
        for (int i = 0; i < 20; i++)
        {
            Program.Wait(0.02f);
            seen += mesh.enabled ? "1" : "0";
            if (i == 5) Assert.False(collider.enabled);
        }
        Assert.Equal(3, Regex.Matches(seen, "01").Count);
        Assert.EndsWith("1", seen);
        Assert.True(collider.enabled);
    }

    [Fact]
    public void BlockColours_FourCubesShareOneOfAllMaterials()
    {
        var picked = new HashSet<string>();
        // Across 50 loads, the last material (index 4) must be picked at least once. With a fair
        // one-in-five pick, the chance of missing it is 0.8 to the 50th power, about 0.000014.
        for (int i = 0; i < 50; i++)
        {
            Program.Load();
            var colors = Find<ColorHandler>();
            var material = colors._Cubes[0].GetComponent<Renderer>().material;
            Assert.All(colors._Cubes, c => Assert.Same(material, c.GetComponent<Renderer>().material));
            picked.Add(material.name);
        }
        Assert.Contains(Find<ColorHandler>()._CubeMaterialColor[4].name, picked);
    }

    [Fact]
    public void Bars_OffTrackGoAtStartOnlyTheFirstContactIsLoggedAndFarBelowGo()
    {
        Program.Load();
        // Only one of the two bars is expected to survive Load, and Find then returns that one.
        Assert.Contains("bars 1,", Program.Status());
        var bar = Find<AutoDestroyBar>().transform;
        Program.Click("Play");
        // Within a second of Play, the character reaches the bar at y 2 and one trigger line is
        // expected. A later contact with food must log nothing.
        Assert.Contains("Trigger object Name : Character", Output(() => Program.Wait(1f)));
        bar.position = Row.GetChild(0).position;
        Assert.DoesNotContain("Trigger", Output(() => Program.Wait(0.1f)));
        bar.position = new Vector3(0f, Head.position.y - 10.5f, 0f);
        Program.Wait(0.04f);
        Assert.False(bar);
    }
}
