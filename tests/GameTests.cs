/*
 * Checks the game end to end through Engine frames. Each test starts from the scene that
 * Program.Boot builds in Easy mode. It drives that scene by calling GamePlay's or the camera's
 * button methods inside a frame, by setting tilt or by holding F. It then reads back UI text,
 * fills, panel states, time scale and saved bests. Console output is captured so that sound and ad
 * lines can be counted. Started must follow every scene load to pick up the new GamePlay and
 * player Fighter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job, each on a game scene freshly built by the start, with time running and no best
/// scores saved. The engine state is static, so the tests of this class run one at a time.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console from construction on; Logged searches it.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Started replaces both after each load, because a reload makes new objects.
    /// </summary>
    GamePlay game;
    Fighter player;

    public GameTests()
    {
        // Undoes any pause or stop left by an earlier test, since the time scale is static.
        Time.timeScale = 1;
        // Clears saved best scores so none carries over between tests.
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
        GamePlay.mode = "Easy";
        Program.Boot();
        Started();
    }

    void Started()
    {
        // One frame lets the new scene's scripts start before they are looked up. Single fails
        // unless exactly one GamePlay is found.
        Frame();
        game = Object.FindObjectsOfType<GamePlay>().Single();
        player = game.ARCameraObj.GetComponent<Fighter>();
    }

    /// <summary>
    /// The press runs inside the frame, as Program runs a button.
    /// </summary>
    static void Frame(Action press = null) => Engine.Frame(1f / 60, press);

    static void Wait(float seconds)
    {
        // Frames are one sixtieth of a second long, so Wait(1) runs 60 of them.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Frame();
        }
    }

    Fighter EnemyAhead()
    {
        EnemyGenerator generator = game.GetComponent<EnemyGenerator>();
        // Places a front enemy, prefab index 2, at the front point ahead of the camera without
        // waiting for the generator.
        return Object.Instantiate(generator.EnemyPrefabs[2], generator.FrontPoint.transform.position, Quaternion.identity).GetComponent<Fighter>();
    }

    /// <summary>
    /// Counts how often the text occurs in everything logged so far.
    /// </summary>
    int Logged(string text) => log.ToString().Split(text).Length - 1;

    [Fact]
    public void FiringUsesRoundsAndReloadingRefillsThem()
    {
        Frame(game.FireAction);
        // One of six rounds is spent, so the bar shows five rounds at 0.166 each.
        Assert.Equal(5 * 0.166f, game.Bullets.fillAmount, 3);
        Assert.Equal(1, Logged("Sound: FireSound"));
        // Six more presses: five fire the remaining rounds and the sixth finds the gun empty.
        for (int round = 0; round < 6; round++)
        {
            Frame(game.FireAction);
        }
        Assert.Equal(6, Logged("Sound: FireSound"));
        Assert.Equal(1, Logged("Sound: EmptySound"));
        Assert.True(game.ReloadText.activeInHierarchy);
        Assert.True(game.ReloadAlert.activeInHierarchy);
        // The alert blinks: it is off 0.3 s in and back on 0.25 s later.
        Wait(0.3f);
        Assert.False(game.ReloadAlert.activeInHierarchy);
        Wait(0.25f);
        Assert.True(game.ReloadAlert.activeInHierarchy);

        Frame(game.Reloaded);
        Wait(0.5f);
        Assert.False(game.ReloadText.activeInHierarchy || game.ReloadAlert.activeInHierarchy);
        // The clip is full again, at six rounds.
        Assert.Equal(6 * 0.166f, game.Bullets.fillAmount, 3);
    }

    [Fact]
    public void TwoHitsKillAnEnemyAheadForTwentyPoints()
    {
        Fighter enemy = EnemyAhead();
        // Pitching the camera to -45 makes the shot miss the enemy ahead, so its health stays at
        // 100.
        Input.acceleration = new Vector3(0, -1, 0);
        Frame();
        Frame(game.FireAction);
        Assert.Equal(100, enemy.healthPower);

        // With the camera level again, holding F for one frame fires a shot that hits for 50.
        Input.acceleration = new Vector3(0, -0.5f, 0);
        Frame();
        Input.held.Add(KeyCode.F);
        Frame();
        Input.held.Clear();
        Assert.Equal(50, enemy.healthPower);
        Assert.Equal(5 * 0.166f, game.Bullets.fillAmount, 3);

        // The third shot brings health to 0, so the enemy is marked dead, destroyed and worth 20
        // points.
        Frame(game.FireAction);
        Assert.True(enemy.dead);
        Assert.False(enemy.gameObject.activeInHierarchy);
        Assert.Equal("20", game.Points.text);
    }

    [Theory]
    [InlineData("Hard", 3f)]
    [InlineData("Unknown", 4f)]
    public void EnemiesSpawnByModeAtTheSiteOfTheirPrefab(string mode, float longest)
    {
        // Hard mode keeps each spawn gap between 2 and 3 s; an unknown mode allows gaps of up to 4
        // s.
        GamePlay.mode = mode;
        Engine.Load("GameScene");
        Started();
        EnemyGenerator generator = game.GetComponent<EnemyGenerator>();
        List<float> delays = new List<float>();
        HashSet<int> kinds = new HashSet<int>();
        // Runs until 60 spawns are seen. Each enemy is destroyed once checked, so any enemy found
        // later is new.
        for (int frames = 0; delays.Count < 60; frames++)
        {
            Frame();
            foreach (Fighter enemy in Object.FindObjectsOfType<Fighter>().Where(f => f != player))
            {
                // The kind is the prefab index, matched from the clone's name.
                int kind = Array.FindIndex(generator.EnemyPrefabs, p => p.name + "(Clone)" == enemy.name);
                GameObject[] sites = kind == 0 ? generator.RightPoints : kind == 1 ? generator.LeftPoints : new[] { generator.FrontPoint };
                Assert.Contains(enemy.transform.position, sites.Select(s => s.transform.position));
                // Front enemies are turned to -180 in yaw; side enemies keep 0.
                Assert.Equal(kind == 2 ? -180 : 0, enemy.transform.eulerAngles.y);
                kinds.Add(kind);
                // Records the frames since the last spawn, in seconds, and restarts the counter.
                delays.Add(frames / 60f);
                frames = 0;
                Object.Destroy(enemy.gameObject);
            }
        }
        Assert.Equal(3, kinds.Count);
        // The first gap counts from scene start and is skipped. The 0.02 s margin allows about one
        // frame of slack.
        Assert.All(delays.Skip(1), d => Assert.InRange(d, 2 - 0.02f, longest + 0.02f));
        // A gap near the upper bound must occur, so the whole range is shown to be used.
        Assert.True(delays.Max() > longest - 0.5f);
    }

    [Fact]
    public void AnEnemyShotLowersTheHealthBar()
    {
        EnemyAhead();
        // Enemy guns first fire two seconds after they start, so one shot of 10 lands: 290 of 300.
        Wait(2.1f);
        Assert.Equal(290f / 300, player.healthImage.fillAmount, 3);
    }

    [Fact]
    public void LowHealthStopsTimeOnceADropToOfferAVideoForLife()
    {
        // On the next frame this low health brings up the reward offer and stops time.
        player.healthPower = 29;
        Frame();
        Assert.True(game.RewardPanel.activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
        // The one loaded video plays at once and adds 100 health, so 29 becomes 129.
        Frame(game.watchVideoAd);
        Assert.Equal(129, player.healthPower);
        Assert.False(game.RewardPanel.activeInHierarchy);
        Assert.Equal(1, Time.timeScale);

        player.healthPower = 29;
        // On a second drop no video is loaded any more, so a message is shown instead.
        Frame();
        Frame(game.watchVideoAd);
        Assert.StartsWith("No Promotion Available", game.Message.text);
        Assert.True(game.Message.gameObject.activeInHierarchy);
        Frame(game.CancelVideo);
        Assert.False(game.RewardPanel.activeInHierarchy);
        Assert.Equal(1, Time.timeScale);

        // After a cancel, a further drop to 20 brings no offer, and time keeps running.
        player.healthPower = 20;
        Frame();
        Assert.Equal(20, player.healthPower);
        Assert.False(game.RewardPanel.activeInHierarchy);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverComesOnceAndSavesOnlyABeatenBest()
    {
        // This round's 20 points beat the older best of 10.
        PlayerPrefs.SetInt("Best_Easy", 10);
        EnemyAhead();
        Frame(game.FireAction);
        Frame(game.FireAction);
        // At game over time stops, the reward offer stays hidden and one full-screen ad is shown.
        player.healthPower = 0;
        Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.GameOverPanel.activeInHierarchy);
        Assert.False(game.RewardPanel.activeInHierarchy);
        Assert.Equal("20", game.FinalPoints.text);
        Assert.Equal("20", game.FinalBest.text);
        Assert.Equal(20, PlayerPrefs.GetInt("Best_Easy", 0));
        Assert.Equal(1, Logged("full-screen ad"));

        // A fresh round that scores 0 leaves the best of 20 both saved and on screen.
        Engine.Load("GameScene");
        Started();
        player.healthPower = 0;
        Frame();
        Assert.Equal("0", game.FinalPoints.text);
        Assert.Equal("20", game.FinalBest.text);
        Assert.Equal(20, PlayerPrefs.GetInt("Best_Easy", 0));
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        Frame(game.PauseGame);
        Assert.True(game.PausePanel.activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
        Frame(game.ResumeGame);
        Assert.False(game.PausePanel.activeInHierarchy);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheRoundAndHomeLeavesIt()
    {
        // The restarted round must show this saved best.
        PlayerPrefs.SetInt("Best_Easy", 40);
        GamePlay old = game;
        Frame(game.RestartGame);
        // After the restart frame, the old round's GamePlay is no longer active.
        Assert.False(old.gameObject.activeInHierarchy);
        Started();
        Assert.Equal("40", game.Best.text);
        // Five sources, the number of sounds Build gives SoundSettings.
        Assert.Equal(5, Object.FindObjectsOfType<AudioSource>().Length);

        Frame(game.GoToHome);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Object.FindObjectsOfType<GamePlay>());
        // Restarting and going home each show one full-screen ad.
        Assert.Equal(2, Logged("full-screen ad"));
    }

    [Fact]
    public void OffsetButtonsMoveTheCameraByFiveAlongEachAxis()
    {
        CameraOffsetScript offsets = game.ARCameraObj.GetComponent<CameraOffsetScript>();
        // Each press moves the camera 5 along one axis: +x, +y twice and -z give 5, 10, -5.
        Frame(offsets.add_x_offset);
        Frame(offsets.add_y_offset);
        Frame(offsets.add_y_offset);
        Frame(offsets.minus_z_offset);
        Assert.Equal("X: 5 Y: 10 Z: -5", offsets.tran.text);
        // Taking one step back on each axis leaves 0, 5, 0.
        Frame(offsets.minus_x_offset);
        Frame(offsets.minus_y_offset);
        Frame(offsets.add_z_offset);
        Assert.Equal("X: 0 Y: 5 Z: 0", offsets.tran.text);
    }

    [Fact]
    public void TiltSteersPitchAndYawWithoutAGyroscope()
    {
        Transform camera = game.ARCameraObj.transform;
        Input.acceleration = new Vector3(0, -1, 0);
        // An acceleration y of -1 pitches the camera to -45.
        Frame();
        Assert.Equal(-45, camera.eulerAngles.x);
        Input.acceleration = new Vector3(2, 0.5f, 0);
        // A y of 0.5 pitches to 45, and an x of 2 turns the yaw to 4 after two frames.
        Frame();
        Frame();
        Assert.Equal(45, camera.eulerAngles.x);
        Assert.Equal(4, camera.eulerAngles.y);
    }

    [Fact]
    public void EventIdsOutsideOneToFourDoNothing()
    {
        // Ids 0 and 5 leave points, health and panels unchanged.
        EventManager.PerformActionEvents(0);
        EventManager.PerformActionEvents(5);
        Frame();
        Assert.Equal("0", game.Points.text);
        Assert.Equal(300, player.healthPower);
        Assert.False(game.GameOverPanel.activeInHierarchy || game.RewardPanel.activeInHierarchy);
    }
}
