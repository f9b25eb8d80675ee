// The two scenes, built from the real classes of src/ with their fields filled as the scripts
// expect: the part that the engine's editor would load. Each object is named after the field it
// fills; sprites, clips and prefabs are blank placeholders named for what they are.
using System.Linq;
using EZCameraShake;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register hands the two builders to Engine under build indices 0 and 1; LoadScene later runs one
/// after clearing the scene. A builder creates GameObjects, which join the scene as they are
/// constructed, attaches the src/ components and fills their fields directly. The engine wakes the
/// objects only after the builder returns, so every Awake already sees these references. Small
/// helpers make named objects, numbered arrays of objects with one component each, and blank
/// assets. Array lengths set here fix how many entries the scripts can index. Objects handed to
/// Engine.Prefab leave the scene and live on only as templates that Instantiate copies.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, Game);
    }

    static void Menu()
    {
        MenuController menu = Add<MenuController>("MenuController");
        // iOSTargetFrames sits on the menu controller's object, so it wakes and updates with that
        // object.
        menu.gameObject.AddComponent<iOSTargetFrames>();
        menu.custPanel = new GameObject("custPanel");
        // Thirty-two animators, one per object named animators[0] to animators[31]. A script
        // indexing past the end would throw.
        menu.animators = Many<Animator>("animators", 32);
        menu.aboutPanel = new GameObject("aboutPanel");
        menu.settingsPanel = new GameObject("settingsPanel");
        menu.soundButtonSprite = Add<Image>("soundButtonSprite");
        menu.soundOnSprite = Blank<Sprite>("soundOnSprite");
        menu.soundOffSprite = Blank<Sprite>("soundOffSprite");
        menu.vibrationButtonSprite = Add<Image>("vibrationButtonSprite");
        menu.vibrationOnSprite = Blank<Sprite>("vibrationOnSprite");
        menu.vibrationOffSprite = Blank<Sprite>("vibrationOffSprite");
        menu.soundFXSource = Add<AudioSource>("soundFXSource");
        menu.buttonSoundClip = Blank<AudioClip>("buttonSoundClip");
        menu.totalDiamondsText = Add<TMP_Text>("totalDiamondsText");
        menu.totalDiamondsAnimator = Add<Animator>("totalDiamondsAnimator");

        HeadTrailPanelSelector selector = Add<HeadTrailPanelSelector>("HeadTrailPanelSelector");
        selector.middleHeadImage = new GameObject("middleHeadImage");
        selector.middleTrailImage = new GameObject("middleTrailImage");
        selector.leftTrailButton = new GameObject("leftTrailButton");
        selector.rightTrailButton = new GameObject("rightTrailButton");
        selector.leftHeadButton = new GameObject("leftHeadButton");
        selector.rightHeadButton = new GameObject("rightHeadButton");
        selector.headSelPanel = new GameObject("headSelPanel");
        selector.trailSelPanel = new GameObject("trailSelPanel");

        CharacterSelScroll characters = Add<CharacterSelScroll>("CharacterSelScroll");
        // The owner's name is a prefix so that Program's drag can find
        // "CharacterSelScroll.joystick". It also keeps apart, in Screen's name=value output, the
        // scrollbars and texts of the four selectors.
        characters.scrollbar = Add<Scrollbar>("CharacterSelScroll.scrollbar");
        characters.joystick = Add<Slider>("CharacterSelScroll.joystick");
        characters.charNameText = Add<TMP_Text>("CharacterSelScroll.charNameText");
        characters.animators = Many<Animator>("CharacterSelScroll.animators", 10);
        characters.thumbnail = Objects("CharacterSelScroll.thumbnail", 10);

        // Each trail picker gets its own object name as playerPrefName and its index, 0, 1 or 2,
        // as defaultValue. Its parts carry the same prefix as the character selector's.
        string[] pickers = { "FirstTrailSelected", "SecondTrailSelected", "ThirdTrailSelected" };
        for (int i = 0; i < pickers.Length; i++)
        {
            ScrollRectController trails = Add<ScrollRectController>(pickers[i]);
            trails.playerPrefName = pickers[i];
            trails.defaultValue = i;
            trails.rectScrollbar = Add<Scrollbar>(pickers[i] + ".rectScrollbar");
            trails.joystick = Add<Slider>(pickers[i] + ".joystick");
            trails.trailNameText = Add<TMP_Text>(pickers[i] + ".trailNameText");
            trails.thumbnail = Objects(pickers[i] + ".thumbnail", 32);
            trails.animators = Many<Animator>(pickers[i] + ".animators", 32);
        }
    }

    static void Game()
    {
        // The MainCamera tag is what the stub's Camera.main matches. CameraShaker's Awake sets
        // CameraShaker.Instance when the scene loads.
        GameObject mainCamera = new GameObject("MainCamera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraShaker>();
        Add<MovementButtonController>("MovementButtonController");

        GameController game = Add<GameController>("GameController");
        PlayerController player = Add<PlayerController>("player");
        // The player object is both GameController's player and the Player tag that Program.Touch
        // finds with FindWithTag. Its Collider2D is what the other side receives in a trigger.
        game.player = player.gameObject;
        game.player.tag = "Player";
        game.player.AddComponent<Collider2D>();
        // The player starts at y = -3. Camera.ScreenToWorldPoint hands screen points back
        // unchanged, so a hold at x 120 is world x 120.
        game.player.transform.position = new Vector3(0, -3, 0);
        game.playerRenderer = game.player.AddComponent<SpriteRenderer>();
        game.playerSprites = Blanks("playerSprites", 10);

        game.gameOverPanel = new GameObject("gameOverPanel");
        // The three event components sit on the panel object itself, so they wake with the panel.
        // The coin sound's source is filled in further down, shared with the player.
        game.gameOverPanel.AddComponent<AddDiamondsEvent>();
        game.gameOverPanel.AddComponent<StartLerpingEvent>();
        PlaySoundEvent coinSound = game.gameOverPanel.AddComponent<PlaySoundEvent>();
        game.totalDiamondsText = Add<TMP_Text>("totalDiamondsText");
        game.currentCollectedDiamondsText = Add<TMP_Text>("currentCollectedDiamondsText");
        game.currentScoreText = Add<TMP_Text>("currentScoreText");
        game.highscoreText = Add<TMP_Text>("highscoreText");

        game.speedParticles = Add<ParticleSystem>("speedParticles");
        game.moveSpeedIncreasingFactor = 0.05f;
        game.spawnTimeIncreasingFactor = 0.01f;
        game.gameSpeedText = Add<TMP_Text>("gameSpeedText");
        game.radialSpeedometer = Add<Image>("radialSpeedometer");
        game.slider = Add<Slider>("slider");

        game.playingScoreText = Add<TMP_Text>("playingScoreText");
        // Label returns the object rather than the text, because these two fields take a
        // GameObject. Their texts start as "x2" and "x3".
        game.x2ScoreMultText = Label("x2ScoreMultText", "x2");
        game.x3ScoreMultText = Label("x3ScoreMultText", "x3");
        // This is a SpriteRenderer despite its name. The Animator goes on the same object because
        // the player's scoreMultiplierIndicatorText below takes that object.
        game.scoreMultiplierIndicatorText = Add<SpriteRenderer>("scoreMultiplierIndicatorText");
        game.scoreMultiplierIndicatorText.gameObject.AddComponent<Animator>();
        game.plus1Sprite = Blank<Sprite>("plus1Sprite");
        game.plus2Sprite = Blank<Sprite>("plus2Sprite");
        game.plus3Sprite = Blank<Sprite>("plus3Sprite");

        game.custParticleSystems = Many<ParticleSystem>("custParticleSystems", 32);
        // Each trail's object leaves the scene as a template, so it neither wakes nor updates, and
        // Screen does not list it. Its FollowObject is carried into every copy that Instantiate
        // puts into the scene.
        foreach (ParticleSystem trail in game.custParticleSystems)
        {
            Engine.Prefab(trail.gameObject).AddComponent<FollowObject>();
        }
        game.newItemUnlockedAnimator = Add<Animator>("newItemUnlockedAnimator");
        game.bgMusicSource = Add<AudioSource>("bgMusicSource");
        // One clip fills both the field and the source. The stub's AudioSource.Play reads
        // clip.name, which would throw on a null clip.
        game.bgMusicSource.clip = game.bgMusicClip = Blank<AudioClip>("bgMusicClip");

        game.backgroundRenderer = Add<SpriteRenderer>("backgroundRenderer");
        game.backgroundImages = Blanks("backgroundImages", 5);
        game.obstaclesToBePooled = Objects("obstaclesToBePooled", 5);
        // Each column becomes a template with a Rigidbody2D and an ObjectMover, both on the same
        // object. Only the copies Instantiate places in the scene are moved by Engine.Frame along
        // their velocity.
        foreach (GameObject column in game.obstaclesToBePooled)
        {
            Engine.Prefab(column).AddComponent<Rigidbody2D>();
            column.AddComponent<ObjectMover>();
        }
        game.environmentParticleSystems = Objects("environmentParticleSystems", 5);
        game.obstaclesPooler = Add<ObjectPooler>("obstaclesPooler");
        // Picture gives a SpriteRenderer whose sprite has the object's own name, so Screen prints
        // "sunImage=sunImage" while its alpha is above 0.
        game.sunImage = Picture("sunImage");
        game.moonImage = Picture("moonImage");

        player.healthSlider = Add<Slider>("healthSlider");
        // Health starts full at 1.
        player.healthSlider.value = 1;
        player.heartBeatAnimator = Add<Animator>("heartBeatAnimator");
        player.moveSpeed = 5;
        player.tutHand = Picture("tutHand");
        player.gcScriptReference = game;
        player.playerCollectedParticles = Add<ParticleSystem>("playerCollectedParticles");
        player.scoreMultiplierIndicatorText = game.scoreMultiplierIndicatorText.gameObject;
        // The player and the coin sound share a single AudioSource, so both of their plays are
        // logged under the same source.
        player.soundFXSource = coinSound.soundFXSource = Add<AudioSource>("soundFXSource");
        player.scoreSoundClip = Blank<AudioClip>("scoreSoundClip");
        coinSound.soundClip = Blank<AudioClip>("soundClip");

        // What the player touches: the column's parts and the line at the bottom.
        foreach (string tag in new[] { "ScoreArea", "Platform", "Finish", "CollectiblesCollider", "Collectibles" })
        {
            new GameObject(tag) { tag = tag }.AddComponent<Collider2D>();
        }
        GameObject diamond = GameObject.FindWithTag("Collectibles");
        // The object tagged Collectibles becomes the diamond. Its sprite makes it show in Screen
        // while its alpha is above 0.
        diamond.AddComponent<Collectibles>();
        diamond.AddComponent<Animator>();
        diamond.AddComponent<SpriteRenderer>().sprite = Blank<Sprite>("diamondSprite");
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // The new GameObject joins the scene inside its constructor. The component shares the
        // object's name, since Component.name reads and writes the object's.
        return new GameObject(name).AddComponent<T>();
    }

    static GameObject[] Objects(string name, int count)
    {
        // Names run name[0] to name[count-1]; a count of 0 gives an empty array.
        return Enumerable.Range(0, count).Select(i => new GameObject(name + "[" + i + "]")).ToArray();
    }

    static T[] Many<T>(string name, int count) where T : Component, new()
    {
        return Objects(name, count).Select(o => o.AddComponent<T>()).ToArray();
    }

    static T Blank<T>(string name) where T : Object, new()
    {
        // Assets are not GameObjects, so they never join the scene and carry nothing but a name.
        return new T { name = name };
    }

    static Sprite[] Blanks(string name, int count)
    {
        // For example, "backgroundImages[0]" to "backgroundImages[4]" for a count of 5.
        return Enumerable.Range(0, count).Select(i => Blank<Sprite>(name + "[" + i + "]")).ToArray();
    }

    static GameObject Label(string name, string text)
    {
        TMP_Text label = Add<TMP_Text>(name);
        label.text = text;
        return label.gameObject;
    }

    static GameObject Picture(string name)
    {
        SpriteRenderer picture = Add<SpriteRenderer>(name);
        picture.sprite = Blank<Sprite>(name);
        return picture.gameObject;
    }
}
