/*
 * Plays rounds of the game through the Play helpers and checks the results. Each test taps the
 * menu's play button, then scripts holds, touches, taps and frame counts, and checks four things:
 * the returned screen text, the static speed and score fields, the saved PlayerPrefs, and how
 * often a line appears in the captured log. Play clears PlayerPrefs and reopens the menu before
 * every test, so a test that needs a saved value sets it before its first Act call. Static fields
 * outlive a test, and Logged counts from the start of the test, so counts add up across Act calls
 * in one test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : Play
{
    [Fact]
    public void RoundSetUpResetsStaticsAndAppliesTheSavedChoices()
    {
        PlayerPrefs.SetInt("Collectibles", 70);
        PlayerPrefs.SetInt("Highscore", 9);
        PlayerPrefs.SetInt("FirstTrailSelected", 4);
        PlayerPrefs.SetInt("CharacterSelected", 2);
        // These statics are given values a fresh round would not have, so the assertions below
        // show that starting a round resets them.
        GameController.isGameOver = true;
        GameController.scoreMultiplier = 3;
        PlayerController.playerHealth = -5;
        ObjectMover.moveSpeed = 14;

        string screen = Act("tap MenuController._PlayButton");
        Assert.False(GameController.isGameOver);
        Assert.Equal(1, GameController.scoreMultiplier);
        Assert.Equal(4f, ObjectMover.moveSpeed);
        Assert.Contains("totalDiamondsText=70", screen);
        Assert.Contains("highscoreText=9", screen);
        Assert.Contains("player=playerSprites[2]", screen);

        GameController game = Find<GameController>();
        // Only the first trail choice was saved (index 4). The unset second and third choices come
        // out as indices 1 and 2.
        Assert.Equal(new[] { "custParticleSystems[4](Clone)", "custParticleSystems[1](Clone)", "custParticleSystems[2](Clone)" },
            new[] { game.firstParticleSystem.name, game.secondParticleSystem.name, game.thirdParticleSystem.name });
        Assert.Equal(game.player.transform.position.y - 0.01f, game.thirdParticleSystem.transform.position.y, 4);

        // The theme is not fixed by the test, so the checks below compare each theme-dependent
        // object to this index. The pooled prefab must be the one at this index, and it must be
        // the only active one of the five environment systems. The moon shows for themes 3 and up,
        // and the sun for themes below 3.
        int theme = Array.IndexOf(game.backgroundImages, game.backgroundRenderer.sprite);
        Assert.Same(game.obstaclesToBePooled[theme], game.obstaclesPooler.columnPrefab);
        Assert.Equal(new[] { theme }, Enumerable.Range(0, 5).Where(i => game.environmentParticleSystems[i].activeSelf));
        Assert.Equal(theme >= 3, game.moonImage.activeSelf);
        Assert.Equal(theme < 3, game.sunImage.activeSelf);
        Assert.Equal(1, Logged("GameAnalytics.NewProgressionEvent Start Game"));
        Assert.Equal(1, Logged("AudioSource.Play bgMusicClip"));
    }

    [Fact]
    public void HoldingBoostsAndLettingGoEasesBack()
    {
        // Sixty held frames raise the speed counter to 30 (0.5 per frame). That counter shows as
        // 30 in the text and as 0.30 on the gauges. Move speed nears 7 and the spawn time drops
        // toward 1.3.
        string screen = Act("tap MenuController._PlayButton", "hold 2 60");
        Transform player = Find<PlayerController>().transform;
        Assert.InRange(player.position.x, 1.9f, 2f);
        Assert.InRange(player.position.y, -2.2f, -2f);
        Assert.InRange(ObjectMover.moveSpeed, 6.9f, 7f);
        Assert.InRange(ObjectPooler.spawnRate, 1.3f, 1.5f);
        Assert.Contains("gameSpeedText=30; radialSpeedometer=0.30; slider=0.30", screen);

        // Six hundred idle frames let the counter fall to 1, the player settle back at y = -3 and
        // move speed return to about 4.
        screen = Act("frames 600");
        Assert.InRange(player.position.y, -3.01f, -2.99f);
        Assert.InRange(ObjectMover.moveSpeed, 4f, 4.1f);
        Assert.InRange(ObjectPooler.spawnRate, 1.85f, 1.9f);
        Assert.Contains("gameSpeedText=1; radialSpeedometer=0.01; slider=0.01", screen);
    }

    [Fact]
    public void SpeedBandsSwitchTrailsMultiplierAndShakes()
    {
        // Seventy held frames give a counter of 35, which is inside the second band. That band
        // turns on the second trail and the speed particles, and it shakes the camera once with 4
        // 4.
        string screen = Act("tap MenuController._PlayButton", "hold 0 70");
        GameController game = Find<GameController>();
        Assert.Equal(2, GameController.scoreMultiplier);
        Assert.Equal(new[] { false, true, false, true }, new[] { game.firstParticleSystem.isPlaying, game.secondParticleSystem.isPlaying, game.thirdParticleSystem.isPlaying, game.speedParticles.isPlaying });
        Assert.Contains("x2ScoreMultText=x2", screen);
        Assert.Contains("scoreMultiplierIndicatorText=plus2Sprite", screen);
        Assert.Equal(1, Logged("CameraShaker.ShakeOnce 4 4"));

        // Another 70 frames bring the total to 140 and the counter to 70, which enters the third
        // band. The shake count reads 2 because Logged counts the whole test.
        screen = Act("hold 0 70");
        Assert.Equal(3, GameController.scoreMultiplier);
        Assert.Equal(new[] { false, false, true }, new[] { game.firstParticleSystem.isPlaying, game.secondParticleSystem.isPlaying, game.thirdParticleSystem.isPlaying });
        Assert.Contains("x3ScoreMultText=x3", screen);
        Assert.DoesNotContain("x2ScoreMultText", screen);
        Assert.Equal(18f, game.speedParticles.main.startSpeed);
        Assert.Equal(2, Logged("CameraShaker.ShakeOnce 4 4"));

        // A hundred more frames push the counter to 120, past the steady-shake edge, so the small
        // shake repeats many times.
        Act("hold 0 100");
        Assert.InRange(Logged("CameraShaker.ShakeOnce 0.5 4"), 10, 100);
    }

    /// <summary>
    /// A held frame adds 0.5 to the speed counter, so N held frames give N / 2.
    /// </summary>
    [Theory]
    [InlineData(65, 1, 0)]
    [InlineData(66, 2, 0)]
    [InlineData(131, 2, 0)]
    [InlineData(132, 3, 0)]
    [InlineData(197, 3, 0)]
    [InlineData(198, 3, 1)]
    public void SpeedBandsBeginAtTheirEdges(int heldFrames, int multiplier, int steadyShakes)
    {
        // The edges sit at counters 33, 66 and 99. For example, 65 frames give 32.5, which stays
        // in band 1, while 66 frames give 33, which enters band 2. Likewise 197 frames give 98.5
        // and no steady shake, while 198 frames give 99 and exactly one.
        Act("tap MenuController._PlayButton", "hold 0 " + heldFrames);
        Assert.Equal(multiplier, GameController.scoreMultiplier);
        Assert.Equal(steadyShakes, Logged("CameraShaker.ShakeOnce 0.5 4"));
    }

    [Fact]
    public void PoolSpawnsColumnsOfTheThemeThatMoveAtTheSharedSpeed()
    {
        Act("tap MenuController._PlayButton");
        GameController game = Find<GameController>();
        // The test expects every Rigidbody2D in the scene to be one of five pooled clones of the
        // theme's column prefab.
        Rigidbody2D[] columns = Object.FindObjectsOfType<Rigidbody2D>();
        Assert.Equal(5, columns.Length);
        Assert.All(columns, c => Assert.Equal(game.obstaclesPooler.columnPrefab.name + "(Clone)", c.name));

        // Idle, the spawn time eases from 2 toward 1.9, so the first column comes just before 2 s.
        Act("frames 119");
        // Columns still in the pool sit left of x = -2. A spawned one appears near the centre,
        // high above the player.
        Rigidbody2D spawned = Assert.Single(columns, c => c.transform.position.x > -2);
        Assert.InRange(spawned.transform.position.x, -1.5f, 1.5f);
        Assert.InRange(spawned.transform.position.y, 6.5f, 7f);
        // The next 120 frames let the pool release a second column.
        Act("frames 120");
        Assert.Equal(2, columns.Count(c => c.transform.position.x > -2));

        Act("hold 0 30");
        // Every column, spawned or parked, falls at the shared move speed.
        Assert.All(columns, c => Assert.Equal(-ObjectMover.moveSpeed, c.velocity.y));
    }

    [Fact]
    public void PassingScoreAreasScoresVibratesAndUnlocksTrails()
    {
        // One pass scores a point. It hides the tutorial hand, plays the score sound, vibrates
        // once, shrinks the player and moves the multiplier indicator.
        string screen = Act("tap MenuController._PlayButton", "touch ScoreArea");
        Assert.Contains("playingScoreText=1", screen);
        Assert.DoesNotContain("tutHand", screen);
        Assert.Equal(1, Logged("AudioSource.PlayOneShot scoreSoundClip"));
        Assert.Equal(1, Logged("Handheld.Vibrate"));
        Assert.True(Find<PlayerController>().transform.localScale.x < 0.31f);
        Assert.Equal(-1.35f, GameObject.Find("scoreMultiplierIndicatorText").transform.position.y);

        // Nine more passes make the score 10. By then trail 3 has unlocked and trail 8 has not.
        // Forty more make it 50, which unlocks trails 8 and 12.
        Act("touch ScoreArea 9");
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("TrailNumber3"), PlayerPrefs.GetInt("TrailNumber8") });
        Assert.True(Find<Animator>("newItemUnlockedAnimator").GetBool("itemUnlocked"));
        Act("touch ScoreArea 40");
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("TrailNumber8"), PlayerPrefs.GetInt("TrailNumber12") });
    }

    [Fact]
    public void ScoreTrailUnlocksOnlyOnce()
    {
        // Trail 3 is already saved as unlocked, so reaching its score must not fire the unlock
        // animation again.
        PlayerPrefs.SetInt("TrailNumber3", 1);
        Act("tap MenuController._PlayButton", "touch ScoreArea 19");
        Assert.False(Find<Animator>("newItemUnlockedAnimator").GetBool("itemUnlocked"));
    }

    [Fact]
    public void DiamondIsCountedHiddenAndShownAgain()
    {
        // Touching the diamond hides it and counts it. Touching its collider afterwards shows it
        // again.
        string screen = Act("tap MenuController._PlayButton", "touch Collectibles");
        Assert.DoesNotContain("Collectibles=diamondSprite", screen);
        Assert.Equal(1, GameController.currentCollectedDiamonds);
        Assert.True(Find<ParticleSystem>("playerCollectedParticles").isPlaying);
        Assert.True(Find<Animator>("Collectibles").GetBool("startAnimating"));
        Assert.Contains("Collectibles=diamondSprite", Act("touch CollectiblesCollider"));
    }

    [Fact]
    public void PlatformHitsCostHealthUntilTheRoundEnds()
    {
        PlayerPrefs.SetInt("Highscore", 2);
        // Score 3 beats the saved high score of 2. The first platform hit costs health, shakes the
        // camera and sets the heart-beat damage state.
        Act("tap MenuController._PlayButton", "touch ScoreArea 3", "touch Platform");
        Assert.Equal(70f, PlayerController.playerHealth);
        Assert.Equal(1, Logged("CameraShaker.ShakeOnce 4 4"));
        Assert.Equal(1, Find<Animator>("heartBeatAnimator").GetInteger("Damage"));

        // The third hit records the ad counter and the completed progression with score 3, yet the
        // game-over panel is not open yet.
        Act("touch Platform 2");
        Assert.Equal(1, PlayerPrefs.GetInt("GameOverAds"));
        Assert.Equal(1, Logged("GameAnalytics.NewProgressionEvent Complete Game 3"));
        Assert.DoesNotContain("open: gameOverPanel", Program.Screen());

        // One more touch and a frame open the panel. The player is gone, and the new high score of
        // 3 is shown and saved.
        string screen = Act("touch Platform", "frames 1");
        Assert.EndsWith("open: gameOverPanel", screen);
        Assert.DoesNotContain("player=", screen);
        Assert.Contains("currentScoreText=3", screen);
        Assert.Contains("highscoreText=3", screen);
        Assert.Equal(3, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void ScoreBelowTheHighScoreLeavesIt()
    {
        PlayerPrefs.SetInt("Highscore", 5);
        // A score of 4 is below the saved 5, so the high score stays at 5.
        Assert.Contains("highscoreText=5", Act("tap MenuController._PlayButton", "touch ScoreArea 4", "touch Finish"));
        Assert.Equal(5, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void FinishEndsTheRoundAndEveryFifthShowsAnAd()
    {
        // Each loop finishes a round and replays it. No ad shows before the fifth finish. After
        // five rounds exactly one ad has shown, and the counter is back at 0.
        Act("frames 1", "tap MenuController._PlayButton");
        for (int round = 1; round <= 5; round++)
        {
            Assert.Equal(0, Logged("Advertisement.Show"));
            Assert.EndsWith("open: gameOverPanel", Act("touch Finish"));
            Act("tap GameController.LoadLevel 1");
        }
        Assert.Equal(1, Logged("Advertisement.Show"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameOverAds"));
    }

    [Fact]
    public void GameOverPanelTalliesTheCoins()
    {
        PlayerPrefs.SetInt("Collectibles", 40);
        // The three taps stand in for the panel's animation events. Together they add the 3
        // collected diamonds to the saved 40, giving 43, and play the coin sound.
        string screen = Act("tap MenuController._PlayButton", "touch Collectibles 3", "touch Finish",
            "tap AddDiamondsEvent.AddCurrentAndPreviousDiamonds", "tap StartLerpingEvent.StartLerpingCoinsEvent", "tap PlaySoundEvent.PlayAudioEvent");
        Assert.Equal(43, PlayerPrefs.GetInt("Collectibles"));
        Assert.Contains("totalDiamondsText=43", screen);
        Assert.Equal(1, Logged("AudioSource.PlayOneShot soundClip"));
    }

    [Fact]
    public void LoadLevelReplaysOrGoesHome()
    {
        // LoadLevel 1 starts a fresh round with the player shown again, and LoadLevel 0 returns to
        // the menu.
        Assert.Contains("player=", Act("tap MenuController._PlayButton", "touch Finish", "tap GameController.LoadLevel 1"));
        Assert.False(GameController.isGameOver);
        Act("tap GameController.LoadLevel 0");
        Assert.NotNull(Find<MenuController>());
    }

    [Fact]
    public void MovementButtonLogsItsFlagEachFrame()
    {
        // The play tap and two frames leave three "False" lines in the log.
        Act("tap MenuController._PlayButton", "frames 2");
        Assert.Equal(3, Logged("False"));
    }
}
