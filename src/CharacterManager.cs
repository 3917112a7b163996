/*
 * Runs the player character for one play session. Start loads the saved gun, suit and missions and
 * resets the run counters. Update then clamps fuel and combo, moves the character and fires the
 * selected gun every frame. The joystick handlers set the shared flags isShooting, isMoving and
 * isMoving_02, plus the facing and the signed bullet speeds that Update reads. OnTriggerEnter2D
 * applies hits, fuel, coins and timed power-ups; each pickup clears the previous one with
 * CleanUpPowerUp, and the PowerUpEnd coroutine, started by name, ends it. GameOverDude then offers
 * an extra life or reports the run, and SendScore posts an encrypted score message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using ObsaRel;
using System.Text;
using System.IO;
using Thinksquirrel.Utilities;
using System.Net.Sockets;
using System.Globalization;
using SIS;
using TelvirixLib;
using System.Linq;
using System.Security.Cryptography;
using SimpleJSON;

/// <summary>
/// This script does a lot of things... You can find information on the class itself
/// </summary>
/// <param name="isShooting">Used as a bool to check isShooting is true or false.</param>
/// <param name="isMoving">This checks if the player Char is moving (Joystick).</param>
/// <param name="isMoving_02">Same as 'isMoving' but only used for fuelConsumtion.</param>
/// <param name="isSpecial">This bool enables you to change from normal gun to a 'special' gun.</param>
/// <param name="bullets">This variable holds the prefabs for bullet/s.</param>
/// <param name="SuperBullets">This variable holds the prefabs for superbullet/s.</param>
/// <param name="guns">This variable holds the textures for normal weapons.</param>
/// <param name="gun">This variable holds the character's weapon.</param>
/// <param name="arm">This variable holds the character's arms.</param>
/// <param name="bulletPos">This Transform holds the instantiated bullet position.</param>
/// <param name="hasShot">This bool check if the player has shot.</param>
/// <param name="bob">This variable calls the script that holds all variables.</param>
/// <param name="bobsCollider">This BoxCollider2d is used when a player collides with bad object.</param>
/// <param name="gameOver">This is used to call 'GameOverManger' to create a GameOver Screen.</param>
/// <param name="normalFuel">This is used to show the actual fuel that player has.</param>
/// <param name="progressBar">Controls the ProgressBar texture.</param>
/// <param name="specialProgress">Controls the Special ProgressBar texture.</param>
/// <param name="blinkFuel">Textures for the fuelBlink.</param>
/// <param name="FuelFrame">Controls frame that holds the actual fuel.</param>
/// <param name="PowerUpSprite">Controls Powerup sprite image</param>
/// <param name="PowerUpTime">Controls Powerup Progress</param>
/// <param name="powerTime">Returns powerduration values</param>
/// <param name="powerduration">Controls the duration from powerUp class</param>
/// <param name="powerUpName">Powerup image names</param>
/// <param name="InGameScore">Shows the actual score at the top of the screen</param>
/// <param name="GameOverScore">Shows the last score before game over</param>
/// <param name="anim">Controls the animator component on the character character</param>
[RequireComponent(typeof(AudioSource))]
public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Sprite names swapped onto comboSprite and x2Sprite. Update sets the full pair once combo
    /// passes 99 and returns to the fill-up pair once a full combo drains below 0.01.
    /// </summary>
    private const string x2normal = "X2(fill_up)";
    private const string x2full = "x2(full)";
    private const string comboNormal = "combo(fill_up)";
    private const string comboFull = "combo(full)";

    /// <summary>
    /// Lists the same first eight guns as GunSelection, in the same order. When the Rainbow gun
    /// gets special fuel, a random int from 0 to 7 is cast straight to GunSelection, so only these
    /// eight guns can be picked.
    /// </summary>
    public enum RainbowSpecial { Spreadgun, Fireblaster, Piercer, Rocket, ShotGun, Trigun, Freeze, Lawn }
    /// <summary>
    /// The ordinal here is not the currGun index. currGun 7 is the BFL, and currGun 8 to 10 are
    /// Rainbow, Lawn and MakeItRain, while here Lawn is 7 and BFL is 10. Map currGun through
    /// SetGuns and never cast it to this enum.
    /// </summary>
    public enum GunSelection { Spreadgun, Fireblaster, Piercer, Rocket, ShotGun, Trigun, Freeze, Lawn, Rainbow, MakeItRain, BFL }
    /// <summary>
    /// Records which power-up is live so PowerUpEnd switches off only that effect. Every pickup
    /// calls CleanUpPowerUp before setting it, so one mode is active at a time.
    /// </summary>
    private enum PowerUpsMode { SpeedUp, InfiniteFuel, DoubleDamage, AlliFuel, Explosion, Homing, Inferno, FullCombo, TimeMines, ProxMines, SlowMotion, RESET }
    /// <summary>
    /// Set by SuitHolder from the saved suit name. ShieldManager reads it to choose which armored
    /// animator layer to show or hide.
    /// </summary>
    public enum SuitSelection { Normal, Worker, BobZilla, Zombie, Wife, Alien, Jellybean, Droid, IceSuit, BountyBob, Larry, George, Luke, Hitch, Robobob, Survivor, Tuxedo, Engineer, GoldSuit }
    /// <summary>
    /// Passed to GetUndoneMissions to choose the list for the first or second mission slot.
    /// </summary>
    public enum MissionCategoryChoice { First, Second }

    #region Classes
    // --------------- Variables --------------- //
    public bool isBlinking = true;
    private string UserID;
    /// <summary>
    /// True while the aim joystick is being moved and no special effect is running. Update fires
    /// the current gun only while it is set.
    /// </summary>
    private bool isShooting;
    /// <summary>
    /// Set when the aim joystick (RotationJoystick) is touched and cleared on its release. While it
    /// is set, the move joystick no longer turns the character and moving costs no fuel.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Set while the move joystick (MovingJoystick) is held. Update drains fuel or superFuel from
    /// it and keeps the jet particles on.
    /// </summary>
    private bool isMoving_02;
    /// <summary>
    /// True from a SpecialFuel pickup until superFuel runs out. While it is set, every gun fires
    /// its SuperBullets prefab and takes its cost from superFuel instead of fuel.
    /// </summary>
    public bool isSpecial;
    /// <summary>
    /// Normal shot prefabs indexed by gun: 0 spread, 1 fire blaster, 2 piercer, 3 rocket, 4 shotgun
    /// pellet, 5 trigun, 6 freeze, 7 lawn, and 8 or 9 at random for MakeItRain. The array therefore
    /// needs at least ten entries.
    /// </summary>
    public GameObject[] bullets;
    /// <summary>
    /// Special prefabs with the same index layout as bullets. SuperBullet fires index 0 three times
    /// per shot, and SuperRain picks 8 or 9 at random.
    /// </summary>
    public GameObject[] SuperBullets;
    /// <summary>
    /// Each normal Rainbow shot picks one entry at random.
    /// </summary>
    public GameObject[] RainbowBullets;
    /// <summary>
    /// Gun sprites indexed by currGun, including the gold and platinum variants at 11 to 20. It
    /// must cover every index GunSelected can produce.
    /// </summary>
    public Sprite[] guns;
    /// <summary>
    /// Start and StopReverseAnim set its sprite from guns[currGun], and BobBlink hides and shows it
    /// together with the body.
    /// </summary>
    public SpriteRenderer gun;
    public SpriteRenderer arm;
    public SpriteRenderer bobRender;
    /// <summary>
    /// Spawn point for every bullet, shotgun pellet and homing missile.
    /// </summary>
    public Transform bulletPos;
    /// <summary>
    /// Fire-rate gate. It is set when a shot is fired and cleared only at the end of
    /// BulletCooldown, so each gun fires once per 0.05 seconds plus its own cooldown.
    /// </summary>
    private bool hasShot;
    /// <summary>
    /// Run state (life, fuel, combo, superFuel, score, coins, diamonds, shield), recreated in
    /// Start. Most gameplay reads and writes go through it.
    /// </summary>
    public BobProperties bob;
    public BoxCollider2D bobsCollider;
    /// <summary>
    /// Receives the stored totals in Start and LifeActivate and the run results in the game-over
    /// methods.
    /// </summary>
    public GameOverManager gameOver;
    /// <summary>
    /// Fuel bar sprite. FuelBlink cycles its sprite name, and Update restores fuelbar_full once
    /// fuel is back at 25 or more.
    /// </summary>
    public UISprite normalFuel;
    public UIProgressBar progressBar;
    public UIProgressBar specialProgress;
    /// <summary>
    /// Sprite names shown one after another by FuelBlink, 0.1 seconds each. An empty array makes
    /// each pass end at once without changing the sprite.
    /// </summary>
    public string[] blinkFuel;
    public UISprite FuelFrame;
    public UISprite PowerUpSprite;
    public UIProgressBar PowerUpTime;
    /// <summary>
    /// Power-up bar fill. It is set to 1 on pickup and lowered by PowerUpTimer to 0 across the
    /// power-up's duration.
    /// </summary>
    private float powerTime;
    /// <summary>
    /// Duration in seconds of the active power-up; PowerUpTimer divides by it.
    /// </summary>
    private float powerduration;
    public string powerUpName;
    public UILabel InGameScore;
    public UILabel GameOverScore;
    public Animator anim;
    public GameObject progressNormal;
    public GameObject progressSpecial;
    public GameObject Shield;
    /// <summary>
    /// Jet particles for normal mode. SuitHolder recolors them for some suits, and special mode
    /// switches emission over to specialPartSys.
    /// </summary>
    public ParticleSystem partSys;
    public ParticleSystem specialPartSys;
    public ParticleSystem shieldPart;
    /// <summary>
    /// Signed speed given to normal bullets. The joystick handlers set it to plus or minus
    /// normalBulletSpeed by facing and double it in slow motion.
    /// </summary>
    private float bulletSpeed = 1f;
    /// <summary>
    /// Signed speed for the bursts of SuperBullet and SuperRain, derived from specialBulletSpeed in
    /// the same way as bulletSpeed.
    /// </summary>
    private float SuperBulletSpeed = 2f;
    /// <summary>
    /// Copied into Bullets.vertical for each shot. Nothing in this class writes either value after
    /// its initializer.
    /// </summary>
    private bool SuperBulletSide = true;
    private bool bulletSide = true;
    /// <summary>
    /// True after the move joystick is released, and Update then drifts the character at joyDirx
    /// and joyDiry. Moving the aim joystick clears it, and the drift then eases toward zero.
    /// </summary>
    private bool joystickoff = true;
    /// <summary>
    /// Plus or minus 1 by facing. Most guns write it into the x scale of each clone so the shot
    /// points the way the character faces.
    /// </summary>
    private float bulletScale = 1f;
    private Vector3 orCamPos;
    /// <summary>
    /// Every bullet clone is parented under this object.
    /// </summary>
    public GameObject BulletParent;
    /// <summary>
    /// Radius the bomb collider grows toward while isExploding. The Explosion pickup replaces it
    /// with its extra value.
    /// </summary>
    private float explosionRadius = 2f;
    /// <summary>
    /// Length in seconds of the FuelCountTo fuel drop after a stone hit.
    /// </summary>
    private float duration = 1f;
    /// <summary>
    /// Aim angle stored from the last aim-joystick event. The next event tilts the character from
    /// it before storing the new angle.
    /// </summary>
    private float axis;
    private bool fxEnable;
    private Vector2 joystickMoveAxis;
    /// <summary>
    /// Drift velocity in units per second, applied by Update. It is set from the move joystick axis
    /// on release and zeroed when the move joystick is touched again.
    /// </summary>
    private float joyDirx;
    private float joyDiry;
    /// <summary>
    /// Mirrors bob.shield for the animator. Every gun uses it to fire the armorShoot flag instead
    /// of shoot.
    /// </summary>
    private bool hasArmor;
    public GameObject Megabullet;
    /// <summary>
    /// Beam controller used by the BFL. The aim handlers set its megaSpeed and isShoot, and the
    /// release handler turns the beam off.
    /// </summary>
    public MegaBullet mega;
    /// <summary>
    /// Set by GameOverDude and cleared by LifeActivate. While it is set, Update only refreshes the
    /// score and coin labels, and most pickups are ignored.
    /// </summary>
    public bool dead;
    /// <summary>
    /// Set by Update once fuel reaches 0 outside special mode. It lengthens every gun's cooldown,
    /// slows the move joystick and cuts the release drift to a fifth.
    /// </summary>
    public bool hasNoFuel;
    /// <summary>
    /// Infinite Fuel power-up. While it is set, shots and movement take nothing from either fuel
    /// bar.
    /// </summary>
    private bool infPower;
    /// <summary>
    /// Double Damage power-up. Each new shot doubles its damage at spawn time while this is set.
    /// </summary>
    private bool doubleDmg;
    private bool misslePower;
    private bool isSpeedUp;
    private bool isSlowMo;
    public bool isMagnet;
    private bool isDoubleCoin;
    public GameObject speedUpFx;
    private float OverloadSpeed;
    public GameObject MisslePrefab;
    public GameObject AlliPrefab;
    public GameObject InfernoFx;
    public Animator InfernoAnim;
    public CircleCollider2D InfernoCollider;
    /// <summary>
    /// While it is set, every damage branch in OnTriggerEnter2D returns before touching shield or
    /// life.
    /// </summary>
    private bool isInferno;
    /// <summary>
    /// Collider of the Explosion power-up. Update grows its radius, and CleanUpPowerUp and
    /// PowerUpEnd reset it to 0.
    /// </summary>
    public CircleCollider2D BombCollider;
    public CircleCollider2D ShieldCollider;
    public GameObject ExplosionPack;
    public ExplosionFollow exploFollow;
    public ExplosionFollow lifeExplosionFollow;
    /// <summary>
    /// While it is set, Update grows BombCollider toward explosionRadius.
    /// </summary>
    public bool isExploding;
    public CircleCollider2D LifeBomb;
    private bool isLifeExploding;
    private float lifeExplosionRadius;
    /// <summary>
    /// Gate for the homing missile. MissleCooldown clears it after missileCooldown seconds,
    /// independent of the gun's own hasShot gate.
    /// </summary>
    private bool isMissleFired;
    public GameObject SlowMoFx;
    public GameObject MineProximity;
    public GameObject MineTimed;
    public UILabel coinLabel;
    private float bobPowerSpeed;
    private int currCoins;
    private int currWaves;
    private int currScore;
    /// <summary>
    /// Index chosen by GunSelected: 0 to 10 for the base guns, or 11 to 20 when a gold or platinum
    /// variant is owned. It selects the gun sprite and the gunAnim layer, and SetGuns turns it into
    /// gunSelection.
    /// </summary>
    private int currGun;
    private int currSuit;
    /// <summary>
    /// Mode read by PowerUpEnd to decide which effect to undo.
    /// </summary>
    private PowerUpsMode powerUpMode;
    /// <summary>
    /// True while the combo is full and draining. Update decays combo at 12 per second in this
    /// state and at 2 per second otherwise.
    /// </summary>
    public bool isCombo;
    public UISprite comboSprite;
    public UISprite x2Sprite;
    public UIProgressBar comboProgress;
    /// <summary>
    /// Seconds between homing missiles, taken from the Homing pickup's extra value.
    /// </summary>
    private float missileCooldown;
    public GunSelection gunSelection;
    /// <summary>
    /// Saved name of the selected weapon. It is still empty when no weapons entry exists, and
    /// GunSelected then stores the blaster as selected.
    /// </summary>
    private string gunType;
    public SuitSelection suitSelection;
    public Animator gunAnim;
    /// <summary>
    /// Unsigned per-gun speeds set by SetGuns or SetGunSetUp. The joystick handlers apply the
    /// facing sign and the slow-motion doubling.
    /// </summary>
    private float normalBulletSpeed;
    private float specialBulletSpeed;
    public GameObject BobFreeze;
    /// <summary>
    /// Set by a bobFreeze pickup. It blocks repeat pickups and gives the move joystick a speed of 1
    /// when no faster mode applies.
    /// </summary>
    public bool isFrozen;
    public GameObject MoveJoystick;
    public GameObject ShootJoystick;
    /// <summary>
    /// Fuel taken per normal shot. specialShotDrain is taken from superFuel per special shot.
    /// </summary>
    private float normalShotDrain;
    private float specialShotDrain;
    /// <summary>
    /// Set by a Homing pickup whose isHoming is true. Each missile fired then gets HomingSpecial.
    /// </summary>
    private bool HomingIsSpecial;
    public GameObject FuelSpeedUp;
    public GameObject InfernoPick;
    public GameObject DoublePick;
    public GameObject HomingPick;
    public GameObject AlliPick;
    public GameObject MinePick;
    public GameObject InfiniteFuelPick;
    public GameObject ComboPick;
    public GameObject ExplosionPick;
    public GameObject SpecialPick;
    public GameObject SpeedUpColor;
    public GameObject InfernoColor;
    public GameObject DoubleColor;
    public GameObject HomingColor;
    public GameObject AlliColor;
    public GameObject MineColor;
    public GameObject InfiniteColor;
    public GameObject ComboColor;
    public GameObject ExplosionColor;
    public GameObject SlowMotionColor;
    public GameObject SpeedUpParticle;
    public GameObject InfernoParticle;
    public GameObject DoubleParticle;
    public GameObject HomingParticle;
    public GameObject AlliParticle;
    public GameObject MineParticle;
    public GameObject InfiniteParticle;
    public GameObject ComboParticle;
    public GameObject ExplosionParticle;
    public GameObject SlowMotionParticle;
    public GameObject SpecialFuelParticle;
    public GameObject CoinParticle;
    public GameObject CoinRedParticle;
    public GameObject SmallfuelParticle;
    public Transform HudPos;
    /// <summary>
    /// Set by the revenge perk. After the extra life has been used, GameOverDude shows _LastResort
    /// instead of ending the run.
    /// </summary>
    public bool lastResort;
    public GameObject _LastResort;
    /// <summary>
    /// Set when LifeActivate revives the character. It switches the death sound to the final one
    /// and lets GameOverDude move past the extra-life offer.
    /// </summary>
    public bool hasExtraLife;
    public GameObject MeteorPerk;
    public GameObject DogPerk;
    /// <summary>
    /// StopReverseAnim re-enables it after a revive, and SendScore reads its waveCount.
    /// </summary>
    public SpawnerManager spawnManager;
    public UISprite Mission_01_Sprite;
    public UILabel Mission_01_Description;
    public GameObject CoinReward_01;
    public UILabel Mission_01_Reward;
    public GameObject DiamondReward_01;
    public UILabel Mission_01_diamond;
    public GameObject Mission_01_ProgressGO;
    public UILabel Mission_01_progressUI;
    public GameObject Mission_01_checked;
    public UISprite Mission_02_Sprite;
    public UILabel Mission_02_Description;
    public GameObject CoinReward_02;
    public UILabel Mission_02_Reward;
    public GameObject DiamondReward_02;
    public UILabel Mission_02_diamond;
    public GameObject Mission_02_ProgressGO;
    public UILabel Mission_02_progressUI;
    public GameObject Mission_02_checked;
    public UISprite Mission_03_Sprite;
    public UILabel Mission_03_Description;
    public GameObject CoinReward_03;
    public UILabel Mission_03_Reward;
    public GameObject DiamondReward_03;
    public UILabel Mission_03_diamond;
    public GameObject Mission_03_ProgressGO;
    public UILabel Mission_03_progressUI;
    public GameObject Mission_03_checked;
    public UISprite missionCompleteIcon;
    public UILabel missionCompleteDesc;
    private string TestUserString;
    public GameObject BobWhite;
    public GameObject ShieldParticle;
    private bool fuelAchiev;
    public CameraShake m_Shake;
    private bool firstDone;
    private bool secondDone;
    private bool thirdDone;
    /// <summary>
    /// Mission slots. Index 0 and 1 come from the two mission categories and the rest from the
    /// current gun's special list. The list is saved after every change.
    /// </summary>
    private List<AchievementProperties> currMissions = new List<AchievementProperties>();
    private bool freshStart;
    /// <summary>
    /// Fixed en-US number format, so N0 groups thousands with commas on every device; 12345 shows
    /// as 12,345.
    /// </summary>
    private NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
    /// <summary>
    /// Loaded social user. A non-empty id makes the game-over paths call SendScore.
    /// </summary>
    private FacebookMeResult fbuser;
    public Transform controlDummy;
    public Transform controlDummy_02;
    public RivalScore rivalScore;
    public UILabel DiamondLable;
    private int totCoins;
    private int totDiamonds;
    /// <summary>
    /// Set for the two seconds of BobBlink, so hits right after losing the shield or after a revive
    /// take nothing.
    /// </summary>
    private bool isInvincible;
    public GameObject ExtraLifeGO;
    public GameObject UISplit;
    public delegate void ExtraLife();
    public static event ExtraLife extraLife;
    public RainbowSpecial rainbowSpecial;
    /// <summary>
    /// Marks that gunSelection was swapped away from Rainbow for special mode, so SpecialDuration
    /// swaps it back.
    /// </summary>
    private bool SpecialRainbow;
    /// <summary>
    /// Saved best score. The score label turns gold once bob.score passes it, and game over saves
    /// the run score when that is higher.
    /// </summary>
    private int oldScore;
    public Color goldColor;
    public UILabel ScoreLable;
    public Material particle_Material;
    /// <summary>
    /// Jet particle start colors chosen by SuitHolder. Suits without an entry there keep the
    /// particle system's existing color.
    /// </summary>
    public Color Jet_Pink, Jet_Red, Jet_lightBlue, Jet_white, Jet_green, Jet_gold, Jet_blue, Jet_Normal, Jet_Gray;
    public GameObject BobWhiteShield;
    public GameObject BobDeathParticle;
    public GameObject DiamondParticle;
    public GameObject EasyTouchDeath;
    public EasyJoystick endJoy_01;
    public EasyJoystick endJoy_02;
    /// <summary>
    /// Lets GameOverDude stop both joysticks only on its first call.
    /// </summary>
    private bool resetJoy = true;
    public MissionCategoryChoice missionCategoryChoice;
    public GameObject NoInternetSign;
    /// <summary>
    /// Per-slot flags that make OnMission pay each slot's reward only once, although Missions runs
    /// on every coin or kill.
    /// </summary>
    private bool isAchieved_01;
    private bool isAchieved_02;
    private bool isAchieved_03;
    public AudioClip milkyAudio, myshroomAudio, roboAudio, iceAudio;
    private HUDText mText;
    private GameObject tmpHudChild;
    public GameObject ScoreGold;
    public GameObject DiamondPrefab;
    public GameObject textPos;
    public GameObject diamondPos;
    /// <summary>
    /// Set at game over when the run beats oldScore. SendMainMsg then enables rivalScore once the
    /// post has completed.
    /// </summary>
    private bool hasHighScore;
    public delegate void OnLastResort();
    /// <summary>
    /// Raised by GameOverDude when the last-resort screen is shown, with a null check so it may
    /// have no subscribers.
    /// </summary>
    public static event OnLastResort onLastResort;
    /// <summary>
    /// Coin count at the moment of revival. GameOverDude reports bob.coins minus this value.
    /// </summary>
    private int beforeExtra;
    private bool noInternetExtra;
    public InternetReachabilityVerifier internetReachabilityVerifier;
    private bool ResetRotation;
    private bool didCheat_01;
    private bool didCheat_02;
    private bool didCheat_03;
    public delegate void OnExtraLifeGet();
    /// <summary>
    /// Raised by LifeActivate after a revive.
    /// </summary>
    public static event OnExtraLifeGet onExtraLifeGet;

    // New Items
    public string Url;
	/// <summary>
	/// Key for the outer encryption layer in BuildMessage. It is also used for the inner layer
	/// until a session key of 32 or more characters is known.
	/// </summary>
	public string InitKey;
	private static Dictionary<string, int> rs;
	private static Dictionary<string, int> rt;
	private static Dictionary<string, int> ru;

    #endregion

    #region Start & Upadate

    /// <summary>
    /// Order matters here. GunSelected must set currGun before SetGuns turns it into gunSelection,
    /// and gunSelection must be set before GetMissions fetches the gun's special missions.
    /// </summary>
    void Start()
    {
        // Adds one step to a Play Games achievement each time a run starts.
        PlayGameServices.incrementAchievement("CgkIzbbdrcwZEAIQCg", 1);
        Input.multiTouchEnabled = true;
        // Restores normal speed, since slow motion sets the global time scale to 0.5.
        Time.timeScale = 1f;
        currMissions.Clear();
        Music();
        // The stored coin and crystal totals and the saved best score go to gameOver before the
        // run changes them.
        totCoins = SIS.DBManager.GetFunds("coins");
        totDiamonds = SIS.DBManager.GetFunds("crystal");
        oldScore = InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Score);
        gameOver.GetTotal(totCoins, totDiamonds, oldScore);

        // Reset Stats
        SIS.DBManager.SetPlayerData("score", new JSONData(0));
        // The per-run score and kill counters in player data start at 0. GameOverDude,
        // RealGameOver and SendScore read them back at the end.
        SIS.DBManager.SetPlayerData("enemykills", new JSONData(0));

        // Each run starts with one life, fuel at 100 and everything else empty. With one life, the
        // first unshielded hit starts the death sequence.
        bob = new BobProperties(
            1,      // life
            100f,   // fuel
            0f,     // combo
            0f,     // superFuel
            0f,     // powerUp
            0,      // score
            0,      // coins
            0,      // diamonds
            0,      // shield
            0,      // magnet
            0,      // doubleCoins
            0,      // dryStart
            0,      // animFinished
            50,     // floatingScore
            0       // comboMultiplyer
            );

        // GunSelected picks currGun from saved data, and SetGuns turns it into the gun mode and
        // stats. The sprite and the animator layer are then chosen by the same index.
        GunSelected();
        SetGuns(currGun);
        gun.sprite = guns[currGun];
        gunAnim.SetLayerWeight(currGun, 1f);
        fbuser = InventorySaveLoad.LoadFB(InventorySaveLoad.Inventory.FBUser);
        // Clears all power-up flags and colliders and resets the time scale before play begins.
        CleanUpPowerUp();
        // Applies the saved suit's animator layer and jet color.
        SuitHolder();

        // The saved slots are loaded so GetMissions can keep unfinished missions and their inTotal
        // counters.
        currMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.CurrentMissions);
		GetMissions();
        UnlockItems.unlockItems.ItemUnlocked(9);
    }

    /// <summary>
    /// A slot whose mission is achieved is replaced by the first undone mission of its category,
    /// or stays done when its category has none left. The third slot is always refreshed for the
    /// current gun, and stays empty for a gun with no open mission (the BFL has no list). Progress
    /// counters restart every run unless the mission counts in total.
    /// </summary>
    void GetMissions()
    {
        // A saved list exists, so its slots are refreshed. Otherwise all slots are built fresh
        // from the achievement manager.
        if (currMissions.Count > 0)
        {
            if (currMissions[0].achieved)
            {
                // The manager's list is copied, and only its first entry is used, as the next
                // undone mission of the category.
                List<AchievementProperties> tmpList = new List<AchievementProperties>(AchivementManagerCS.achiveMan.GetUndoneMissions(MissionCategoryChoice.First));
                if (tmpList.Count > 0) currMissions[0] = tmpList[0];
                else { isAchieved_01 = true; Mission_01_checked.SetActive(true); }
            }

            if (currMissions[1].achieved)
            {
                List<AchievementProperties> tmpList = new List<AchievementProperties>(AchivementManagerCS.achiveMan.GetUndoneMissions(MissionCategoryChoice.Second));
                if (tmpList.Count > 0) currMissions[1] = tmpList[0];
                else { isAchieved_02 = true; Mission_02_checked.SetActive(true); }
            }

            // Slots after the second are dropped and replaced by the current gun's special
            // missions. Choosing a different gun between runs therefore changes them.
            List<AchievementProperties> tmpList2 = new List<AchievementProperties>(AchivementManagerCS.achiveMan.GetSpecialMissions(gunSelection));
            currMissions = currMissions.Take(2).Concat(tmpList2).ToList();
        }
		else
		{
			// The three lists are fetched fresh and concatenated in category order. The display
			// code below uses at most the first three entries.
			List<AchievementProperties> m1 = new List<AchievementProperties>(AchivementManagerCS.achiveMan.GetUndoneMissions(MissionCategoryChoice.First));
			List<AchievementProperties> m2 = new List<AchievementProperties>(AchivementManagerCS.achiveMan.GetUndoneMissions(MissionCategoryChoice.Second));
			List<AchievementProperties> m3 = new List<AchievementProperties>(AchivementManagerCS.achiveMan.GetSpecialMissions(gunSelection));
			// A group with nothing left keeps its slot, done, so each mission stays in its own slot.
			if (m1.Count == 0) { m1.Add(new AchievementProperties { achieved = true }); isAchieved_01 = true; Mission_01_checked.SetActive(true); }
			if (m2.Count == 0) { m2.Add(new AchievementProperties { achieved = true }); isAchieved_02 = true; Mission_02_checked.SetActive(true); }

			currMissions = m1.Concat(m2).Concat(m3).ToList();
		}

        // Missions that count only within one run get all five counters zeroed. inTotal missions
        // keep the progress saved in earlier runs.
        for (int i = 0; i < currMissions.Count; i++)
        {
            if (!currMissions[i].inTotal)
            {
                currMissions[i].curCoins = 0;
                currMissions[i].curKills = 0;
                currMissions[i].curRocks = 0;
                currMissions[i].curScore = 0;
                currMissions[i].curWaves = 0;
            }
        }

        // Only the first goal type above 0 is shown, checked in the order kills, coins, rocks,
        // score. For example, killsToAchieve 50 with curKills 12 shows 38 to go.
        if (currMissions.Count > 0 && !currMissions[0].achieved)
        {
            if (currMissions[0].killsToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].killsToAchieve - currMissions[0].curKills;
                Mission_01_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[0].coinsToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].coinsToAchieve - currMissions[0].curCoins;
                Mission_01_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[0].rocksToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].rocksToAchieve - currMissions[0].curRocks;
                Mission_01_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[0].scoreToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].scoreToAchieve - currMissions[0].curScore;
                Mission_01_progressUI.text = howMuch + " to go";
            }
        }

        // The second and third slots use the same goal order and label rule as the first.
        if (currMissions.Count > 1 && !currMissions[1].achieved)
        {
            if (currMissions[1].killsToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].killsToAchieve - currMissions[1].curKills;
                Mission_02_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[1].coinsToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].coinsToAchieve - currMissions[1].curCoins;
                Mission_02_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[1].rocksToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].rocksToAchieve - currMissions[1].curRocks;
                Mission_02_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[1].scoreToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].scoreToAchieve - currMissions[1].curScore;
                Mission_02_progressUI.text = howMuch + " to go";
            }
        }

        if (currMissions.Count > 2 && !currMissions[2].achieved)
        {
            if (currMissions[2].killsToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].killsToAchieve - currMissions[2].curKills;
                Mission_03_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[2].coinsToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].coinsToAchieve - currMissions[2].curCoins;
                Mission_03_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[2].rocksToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].rocksToAchieve - currMissions[2].curRocks;
                Mission_03_progressUI.text = howMuch + " to go";
            }

            else if (currMissions[2].scoreToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].scoreToAchieve - currMissions[2].curScore;
                Mission_03_progressUI.text = howMuch + " to go";
            }
        }
        
        // Saved right after the refresh, so replaced slots and reset counters persist even if the
        // run ends without progress.
        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.CurrentMissions, currMissions);

        // A slot with both rewards shows only the coin reward, because the diamond branch is an
        // else.
        if(currMissions.Count > 0)
        {
            Mission_01_Sprite.spriteName = currMissions[0].missionTextureName;
            Mission_01_Description.text = currMissions[0].missionDiscription;
            if(currMissions[0].coinReward > 0)
            {
                CoinReward_01.SetActive(true);
                Mission_01_Reward.text = currMissions[0].coinReward.ToString();
            }
            else if(currMissions[0].diamondReward > 0)
            {
                DiamondReward_01.SetActive(true);
                Mission_01_diamond.text = currMissions[0].diamondReward.ToString();
            }
        }
        
        if(currMissions.Count > 1)
        {
            Mission_02_Sprite.spriteName = currMissions[1].missionTextureName;
            Mission_02_Description.text = currMissions[1].missionDiscription;
            if(currMissions[1].coinReward > 0)
            {
                CoinReward_02.SetActive(true);
                Mission_02_Reward.text = currMissions[1].coinReward.ToString();
            }
            else if(currMissions[1].diamondReward > 0)
            {
                DiamondReward_02.SetActive(true);
                Mission_02_diamond.text = currMissions[1].diamondReward.ToString();
            }
        }

        if(currMissions.Count > 2)
        {
            Mission_03_Sprite.spriteName = currMissions[2].missionTextureName;
            Mission_03_Description.text = currMissions[2].missionDiscription;
            if(currMissions[2].coinReward > 0)
            {
                CoinReward_03.SetActive(true);
                Mission_03_Reward.text = currMissions[2].coinReward.ToString();
            }
            else if(currMissions[2].diamondReward > 0)
            {
                DiamondReward_03.SetActive(true);
                Mission_03_diamond.text = currMissions[2].diamondReward.ToString();
            }
        }
    }

    /// <summary>
    /// Called with the size of one event, for example 10 coins from a pickup. Each slot is handed
    /// to AchivementManagerCS.MissionCheck with its counter, the gun and the current score. The
    /// labels and reward checks below then read the slots' counters and achieved flags.
    /// </summary>
    public void Missions(string EnemyType = null, int EnemyKill = 0, int CurWave = 0, int rockKill = 0, int curCoins = 0, string BossType = null)
    {
        for (int i = 0; i < currMissions.Count; i++)
        {
            AchivementManagerCS.achiveMan.MissionCheck(currMissions, i, currMissions[i].counter, gunSelection, EnemyKill, CurWave, curCoins, rockKill, bob.score, BossType);
        }

        EnemyType = null;
        EnemyKill = 0;
        CurWave = 0;
        rockKill = 0;
        curCoins = 0;
        BossType = null;

        // Redraws the remaining count for each slot, using the goal order of GetMissions and
        // showing 0 once a counter passes its goal. killsToAchieve 50 with curKills 53 gives -3,
        // drawn as 0 to go.
        if (currMissions.Count > 0)
        {
            if (currMissions[0].killsToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].killsToAchieve - currMissions[0].curKills;
                if (howMuch >= 0)
                {
                    Mission_01_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_01_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[0].coinsToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].coinsToAchieve - currMissions[0].curCoins;
                if (howMuch >= 0)
                {
                    Mission_01_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_01_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[0].rocksToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].rocksToAchieve - currMissions[0].curRocks;
                if (howMuch >= 0)
                {
                    Mission_01_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_01_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[0].scoreToAchieve > 0)
            {
                Mission_01_ProgressGO.SetActive(true);
                int howMuch = currMissions[0].scoreToAchieve - currMissions[0].curScore;
                if (howMuch >= 0)
                {
                    Mission_01_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_01_progressUI.text = "0 to go";
                }
            }
        }

        if (currMissions.Count > 1)
        {
            if (currMissions[1].killsToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].killsToAchieve - currMissions[1].curKills;
                if (howMuch >= 0)
                {
                    Mission_02_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_02_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[1].coinsToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].coinsToAchieve - currMissions[1].curCoins;
                if (howMuch >= 0)
                {
                    Mission_02_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_02_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[1].rocksToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].rocksToAchieve - currMissions[1].curRocks;
                if (howMuch >= 0)
                {
                    Mission_02_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_02_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[1].scoreToAchieve > 0)
            {
                Mission_02_ProgressGO.SetActive(true);
                int howMuch = currMissions[1].scoreToAchieve - currMissions[1].curScore;
                if (howMuch >= 0)
                {
                    Mission_02_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_02_progressUI.text = "0 to go";
                }
            }
        }

        if (currMissions.Count > 2)
        {
            if (currMissions[2].killsToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].killsToAchieve - currMissions[2].curKills;
                if (howMuch >= 0)
                {
                    Mission_03_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_03_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[2].coinsToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].coinsToAchieve - currMissions[2].curCoins;
                if (howMuch >= 0)
                {
                    Mission_03_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_03_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[2].rocksToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].rocksToAchieve - currMissions[2].curRocks;
                if (howMuch >= 0)
                {
                    Mission_03_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_03_progressUI.text = "0 to go";
                }
            }

            else if (currMissions[2].scoreToAchieve > 0)
            {
                Mission_03_ProgressGO.SetActive(true);
                int howMuch = currMissions[2].scoreToAchieve - currMissions[2].curScore;
                if (howMuch >= 0)
                {
                    Mission_03_progressUI.text = howMuch + " to go";
                }
                else if (howMuch < 0)
                {
                    Mission_03_progressUI.text = "0 to go";
                }
            }
        }

        // A slot that has just become achieved pays its reward once. Its isAchieved flag stops
        // later calls from paying again, and slots already done before the run got their flag in
        // GetMissions.
        if(currMissions.Count > 0 && currMissions[0].achieved && !isAchieved_01)
        {
            OnMission(currMissions[0].missionTextureName, currMissions[0].missionDiscription, currMissions[0].coinReward, currMissions[0].diamondReward, currMissions[0].goldWeaponReward);
            Mission_01_checked.SetActive(true);
            isAchieved_01 = true;
        }
        if(currMissions.Count > 1 && currMissions[1].achieved && !isAchieved_02)
        {
            OnMission(currMissions[1].missionTextureName, currMissions[1].missionDiscription, currMissions[1].coinReward, currMissions[1].diamondReward, currMissions[1].goldWeaponReward);
            Mission_02_checked.SetActive(true);
            isAchieved_02 = true;
        }
        if(currMissions.Count > 2 && currMissions[2].achieved && !isAchieved_03)
        {
            OnMission(currMissions[2].missionTextureName, currMissions[2].missionDiscription, currMissions[2].coinReward, currMissions[2].diamondReward, currMissions[2].goldWeaponReward);
            Mission_03_checked.SetActive(true);
            isAchieved_03 = true;
        }

        // Saving after every event keeps the counters of inTotal missions for the next run.
        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.CurrentMissions, currMissions);
    }

    /// <summary>
    /// Maps a perk key to its effect; an unknown key does nothing. The shield perk goes through
    /// ShieldManager so the suit's armored layer appears.
    /// </summary>
    public void PerkItemActivate(string perkItem)
    {
        switch (perkItem)
        {
            case "magnet":
                isMagnet = true;
                break;
            case "meteor":
                MeteorPerk.SetActive(true);
                break;
            case "revenge":
                // lastResort changes what GameOverDude does once the extra life has been used.
                lastResort = true;
                break;
            case "shield":
                bob.shield = 1;
                hasArmor = true;
                ShieldManager();
                anim.SetBool("armor", hasArmor);
                break;
            case "doubleCoin":
                isDoubleCoin = true;
                break;
            case "snoop":
                DogPerk.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Picks the looping track by saved level index 0 to 3. Any other index starts no music.
    /// </summary>
    void Music()
    {
        var levelInt = InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Level);
        if (levelInt == 0)
        {
            SoundManager.Play(milkyAudio, true);
        }
        else if (levelInt == 1)
        {
            SoundManager.Play(myshroomAudio, true);
        }
        else if (levelInt == 2)
        {
            SoundManager.Play(roboAudio, true);
        }
        else if (levelInt == 3)
        {
            SoundManager.Play(iceAudio, true);
        }
    } 

    /// <summary>
    /// Uses the last entry of the saved Suits selection, since the loop overwrites mySelectedSuit
    /// on each pass. Each suit turns on its own base animator layer, an even number from 0 to 36,
    /// and some also recolor the jet particles. An unknown name leaves suitSelection and the layers
    /// untouched.
    /// </summary>
    void SuitHolder()
    {
        Dictionary<string, List<string>> selected = DBManager.GetAllSelected();
        if(selected.ContainsKey("Suits"))
        {
            string mySelectedSuit = string.Empty;

            List<string> suits = selected["Suits"];
            for (int i = 0; i < suits.Count; i++)
            {
                mySelectedSuit = suits[i];
            }

            switch(mySelectedSuit)
            {
                case "spacesuit":
                    suitSelection = SuitSelection.Normal;
                    anim.SetLayerWeight(0, 1);
                    break;
                case "worksuit":
                    suitSelection = SuitSelection.Worker;
                    anim.SetLayerWeight(2, 1);
                    break;
                case "bobzilla":
                    suitSelection = SuitSelection.BobZilla;
                    anim.SetLayerWeight(4, 1);
                    partSys.startColor = Jet_Red;
                    break;
                case "bobswife":
                    suitSelection = SuitSelection.Wife;
                    anim.SetLayerWeight(6, 1);
                    partSys.startColor = Jet_Pink;
                    break;
                case "aliensuit":
                    suitSelection = SuitSelection.Alien;
                    anim.SetLayerWeight(8, 1);
                    break;
                case "bountybob":
                    suitSelection = SuitSelection.BountyBob;
                    anim.SetLayerWeight(10, 1);
                    partSys.startColor = Jet_Gray;
                    break;
                case "larry":
                    suitSelection = SuitSelection.Larry;
                    anim.SetLayerWeight(12, 1);
                    break;
                case "droidsuit":
                    suitSelection = SuitSelection.Droid;
                    anim.SetLayerWeight(14, 1);
                    partSys.startColor = Jet_green;
                    break;
                case "engineer":
                    suitSelection = SuitSelection.Engineer;
                    anim.SetLayerWeight(16, 1);
                    partSys.startColor = Jet_lightBlue;
                    break;
                case "george":
                    suitSelection = SuitSelection.George;
                    anim.SetLayerWeight(18, 1);
                    break;
                case "hitch":
                    suitSelection = SuitSelection.Hitch;
                    anim.SetLayerWeight(20, 1);
                    break;
                case "icesuit":
                    suitSelection = SuitSelection.IceSuit;
                    anim.SetLayerWeight(22, 1);
                    partSys.startColor = Jet_blue;
                    break;
                case "jellysuit":
                    suitSelection = SuitSelection.Jellybean;
                    anim.SetLayerWeight(24, 1);
                    break;
                case "luke":
                    suitSelection = SuitSelection.Luke;
                    anim.SetLayerWeight(26, 1);
                    break;
                case "robobob":
                    suitSelection = SuitSelection.Robobob;
                    anim.SetLayerWeight(28, 1);
                    partSys.startColor = Jet_Red;
                    break;
                case "survivor":
                    suitSelection = SuitSelection.Survivor;
                    anim.SetLayerWeight(30, 1);
                    break;
                case "tuxedo":
                    suitSelection = SuitSelection.Tuxedo;
                    anim.SetLayerWeight(32, 1);
                    partSys.startColor = Jet_white;
                    break;
                case "zombie":
                    suitSelection = SuitSelection.Zombie;
                    anim.SetLayerWeight(34, 1);
                    partSys.startColor = Jet_green;
                    break;
                case "golden":
                    suitSelection = SuitSelection.GoldSuit;
                    anim.SetLayerWeight(36, 1);
                    partSys.startColor = Jet_gold;
                    break;
            }
        }
    }

    /// <summary>
    /// Update starts this once per dry spell. Every fuel pickup stops it by name, so the
    /// achievement unlocks only if fuel stays empty for the full 120 seconds of scaled time.
    /// </summary>
    IEnumerator FuelAchivmentCheck()
    {
        // Fuel empty for 2 min.? -----> TRYHARD
        yield return new WaitForSeconds(120);

        if(hasNoFuel)
        {
            PlayGameServices.unlockAchievement("CgkIzbbdrcwZEAIQCA", true);
        }
        else if (!hasNoFuel)
        {
            StopCoroutine("FuelAchivmentCheck");
        }
    }

    /// <summary>
    /// Called every frame. It refreshes the score and coin labels, then, while alive, clamps fuel
    /// and combo, decays combo, moves the character, grows the explosion colliders, fires the
    /// selected gun and drains fuel for movement.
    /// </summary>
    void Update()
    {
        InGameScore.text = bob.score.ToString("N0", nfi);
        coinLabel.text = bob.coins.ToString("N0", nfi);

        // The score label turns gold once the run passes the saved best, and nothing here turns it
        // back.
        if(bob.score > oldScore)
        {
            InGameScore.color = goldColor;
            ScoreLable.enabled = true;
        }

        if (!dead)
        {
            DiamondLable.text = bob.diamonds.ToString("N0", nfi);
            comboProgress.value = bob.combo / 100f;

            // Combo is clamped to 100 and fuel to the range 0 to 100 every frame. Pickups and
            // stone hits may push fuel out of range in between; 85 plus a SmallFuel of 30 gives
            // 115, which is cut to 100 here.
            if (bob.combo >= 100f)
            {
                bob.combo = 100f;
            }

            if (bob.fuel > 100f)
            {
                bob.fuel = 100f;
            }

            if(bob.fuel <= 0f)
            {
                bob.fuel = 0f;
            }

            // A full combo drains at 12 per second, about 8.3 seconds from 100 to empty, and the
            // bars then return to their fill-up sprites. A combo that never filled drains at 2 per
            // second.
            if(isCombo)
            {
                bob.combo -= 12f * Time.deltaTime;

                if(bob.combo < 0.01f)
                {
                    comboSprite.spriteName = comboNormal;
                    x2Sprite.spriteName = x2normal;
                    isCombo = false;
                }
            }
            else if(!isCombo && bob.combo > 0f)
            {
                bob.combo -= 2f * Time.deltaTime;
            }

            // Going above 99 switches to the full sprites and starts the fast drain on the next
            // frame.
            if(bob.combo > 99f)
            {
                comboSprite.spriteName = comboFull;
                x2Sprite.spriteName = x2full;
                isCombo = true;
            }

            // Keeps the normal jet on while moving in normal mode, which also covers the frames
            // after special mode ends.
            if (!isSpecial && isMoving_02)
            {
                partSys.enableEmission = true;
                specialPartSys.enableEmission = false;
            }

            // Only the bar of the active mode is updated.
            if (!isSpecial)
            {
                progressBar.value = bob.fuel / 100;
            }
            else if (isSpecial)
            {
                // Once superFuel is spent, SpecialDuration ends special mode and refills normal
                // fuel to 100.
                if (bob.superFuel < 0.01f)
                {
                    StartCoroutine(SpecialDuration(0f));
                }

                specialProgress.value = bob.superFuel / 100;
                gunAnim.SetLayerWeight(currGun, 1f);
            }
            
            // Running dry counts only outside special mode. hasNoFuel stays set until a fuel
            // pickup, AddEnergy or a revive clears it.
            if(bob.fuel <= 0f && !isSpecial)
            {
                hasNoFuel = true;

                // fuelAchiev limits the 120-second check to one start per dry spell, and fuel
                // pickups clear it again.
                if(!fuelAchiev)
                {
                    StartCoroutine("FuelAchivmentCheck");
                    fuelAchiev = true;
                }
            }

            // Started by name so the branch for fuel at 25 or more can stop it with StopCoroutine
            // by name.
            if(bob.fuel < 25f && isBlinking)
            {
                StartCoroutine("FuelBlink");
                isBlinking = false;
            }
            if(bob.fuel >= 25f)
            {
                normalFuel.spriteName = "fuelbar_full";
                StopCoroutine("FuelBlink");
                isBlinking = true;
            }

            // bob.powerUp counts down the remaining seconds while PowerUpTimer lowers the bar from
            // 1 to 0. A 10-second power-up drops the bar by 0.1 per second.
            if (bob.powerUp > 0)
            {
                bob.powerUp -= Time.deltaTime;
                PowerUpTime.value = PowerUpTimer(powerduration);
            }

            // After the move joystick is released, the character keeps drifting at joyDirx and
            // joyDiry units per second. Once the aim joystick moves, joystickoff is false and each
            // axis eases toward 0 at 0.5 per second, so a drift of 0.8 stops after 1.6 seconds.
            if (joystickoff)
            {
                transform.position = new Vector2(transform.position.x + (joyDirx * Time.deltaTime), transform.position.y + (joyDiry * Time.deltaTime));
            }

            else if (!joystickoff)
            {
                joyDirx = Mathf.MoveTowards(joyDirx, 0, 0.5f * Time.deltaTime);
                joyDiry = Mathf.MoveTowards(joyDiry, 0, 0.5f * Time.deltaTime);
                transform.position = new Vector2(transform.position.x + (joyDirx * Time.deltaTime), transform.position.y + (joyDiry * Time.deltaTime));
            }

            if(ResetRotation)
            {
                transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, new Vector3(0f, 0f, 0f), 40f * Time.deltaTime);
            }

            // The bomb collider grows toward explosionRadius at 5 units per second, so a radius of
            // 2 is reached in 0.4 seconds.
            if(isExploding)
            {
                BombCollider.radius = Mathf.MoveTowards(BombCollider.radius, explosionRadius, 5f * Time.deltaTime);
            }

            // The life bomb collider grows toward lifeExplosionRadius at 6 units per second while
            // isLifeExploding is set.
            if(isLifeExploding)
            {
                LifeBomb.radius = Mathf.MoveTowards(LifeBomb.radius, lifeExplosionRadius, 6f * Time.deltaTime);
            }

            // Firing is evaluated every frame while the aim joystick is active, and each gun
            // branch is gated by hasShot, which BulletCooldown clears.
            if(isShooting)
            {
                // The homing missile fires on its own missileCooldown timer, next to whatever the
                // gun fires.
                if(!isMissleFired && misslePower)
                {
                    GameObject clone = Instantiate(MisslePrefab, bulletPos.position, Quaternion.identity) as GameObject;
                    MissleScript missle = clone.GetComponent<MissleScript>();

                    if(HomingIsSpecial)
                    {
                        missle.HomingSpecial = true;
                    }
                    
                    clone.SetActive(true);
                    StartCoroutine(MissleCooldown(missileCooldown));
                    isMissleFired = true;
                }

                #region Spread Gun
                // Spread gun: one bullet per normal shot, or a three-bullet burst from SuperBullet
                // in special mode. A normal shot cycle is 0.05 plus 0.13 seconds, about 5.5 shots
                // and 2.8 fuel per second at a drain of 0.5.
                if (gunSelection == GunSelection.Spreadgun)
                {
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        // The body animator has a separate shot flag while armored, so the armored
                        // layer plays its own shot.
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(bullets[0], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            // Double damage doubles whatever damage the clone's prefab carries.
                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("spread_rainbowgun");

                            // Running dry lengthens this gun's cooldown from 0.13 to 0.35 seconds.
                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.13f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            // Fuel may go below 0 here, and Update clamps it on the next frame.
                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;
                            // SuperBullet spawns its three bullets over 0.15 seconds, while
                            // hasShot already blocks further shots until the cooldown ends. Each
                            // burst costs 2 superFuel, about 13 per second of steady fire.
                            StartCoroutine(SuperBullet());

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.1f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100f;
                            }
                        }
                    }
                }
                #endregion
                #region Fire Blaster
                else if (gunSelection == GunSelection.Fireblaster)
                {
                    // Fire blaster: normal and special shots differ only in prefab and sound. Both
                    // take 0.25 seconds per shot, so special mode uses 8 superFuel per second,
                    // about 12.5 seconds of fire from a full bar.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(bullets[1], bulletPos.position, Quaternion.identity) as GameObject;
                            // The clone's x scale takes bulletScale, so the flame points the way
                            // the character faces.
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("fireblaster");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.2f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.4f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(SuperBullets[1], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("fireblaster(special)");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.2f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.4f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100f;
                            }
                        }
                    }
                }
                #endregion
                #region Piercer
                else if (gunSelection == GunSelection.Piercer)
                {
                    // Piercer: 0.6 seconds per normal shot and 1.1 when dry, at 1 fuel per shot,
                    // about 1.7 fuel per second.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(bullets[2], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            // Damage is set to 2 before doubling, overriding the prefab, so double
                            // damage gives 4.
                            Bullet.sprayBullet.damage = 2;
                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("Piercer_shoot)");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.55f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(1.05f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            // Special piercer shots come every 0.3 seconds, or 0.65 when dry, at 2
                            // superFuel each.
                            hasShot = true;

                            GameObject clone = Instantiate(SuperBullets[2], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            Bullet.sprayBullet.damage = 2;
                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("Piercer_special");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.25f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.6f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100;
                            }
                        }
                    }
                }
                #endregion
                #region Rocket
                else if (gunSelection == GunSelection.Rocket)
                {
                    // Rocket: 0.7 seconds and 2 fuel per normal shot, 0.45 seconds and 3.5
                    // superFuel per special shot.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(bullets[3], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.transform.parent = BulletParent.transform;
                            clone.SetActive(true);

                            // Rocket shots carry MissleScript instead of Bullets. isGun marks the
                            // missile as a gun shot, and isSpecial is copied from the current
                            // mode.
                            MissleScript Bullet = clone.GetComponent<MissleScript>();

                            Bullet.isGun = true;
                            Bullet.speed = bulletSpeed;
                            Bullet.isSpecial = isSpecial;

                            SoundManager.PlaySFX("rocked");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.65f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(1.3f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(SuperBullets[3], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.transform.parent = BulletParent.transform;
                            clone.SetActive(true);

                            MissleScript Bullet = clone.GetComponent<MissleScript>();

                            Bullet.isGun = true;
                            Bullet.speed = bulletSpeed;
                            Bullet.isSpecial = isSpecial;

                            SoundManager.PlaySFX("rocked");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.4f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.9f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100;
                            }
                        }
                    }
                }
                #endregion
                #region ShotGun
                else if (gunSelection == GunSelection.ShotGun)
                {
                    // Shotgun: ShotgunShot spawns the pellets over the next frames. The fuel cost
                    // is taken once per blast, 3.5 normal or 4 special, and not per pellet.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            StartCoroutine(ShotgunShot());

                            SoundManager.PlaySFX("shotgun_shoot");

                            if (!hasNoFuel)
                            {
                                // Normal blasts come every 1.05 seconds, about 3.3 fuel per
                                // second, and 1.65 seconds when dry.
                                StartCoroutine(BulletCooldown(1f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(1.6f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            StartCoroutine(ShotgunShot());

                            SoundManager.PlaySFX("shotgun_shoot(special)");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.55f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.8f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100f;
                            }
                        }
                    }
                }
                #endregion
                #region Trigun
                else if (gunSelection == GunSelection.Trigun)
                {
                    // Trigun: 0.55 seconds per shot in both modes, at 1.5 fuel per normal shot or
                    // 3 superFuel per special shot.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            if (!isSpecial)
                            {
                                GameObject clone = Instantiate(bullets[5], bulletPos.position, Quaternion.identity) as GameObject;

                                clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                                clone.SetActive(true);
                                clone.transform.parent = BulletParent.transform;

                                Bullets Bullet = clone.GetComponent<Bullets>();

                                // Normal trigun damage is set to 2 on the clone, overriding the
                                // prefab.
                                Bullet.sprayBullet.damage = 2;

                                Bullet.vertical = bulletSide;
                                Bullet.speed = bulletSpeed;
                            }

                            SoundManager.PlaySFX("tri-gun(shoot2)");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.5f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.9f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            if (isSpecial)
                            {
                                GameObject clone = Instantiate(SuperBullets[5], bulletPos.position, Quaternion.identity) as GameObject;

                                clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                                clone.SetActive(true);
                                clone.transform.parent = BulletParent.transform;

                                Bullets Bullet = clone.GetComponent<Bullets>();

                                Bullet.vertical = bulletSide;
                                Bullet.speed = bulletSpeed;
                            }

                            SoundManager.PlaySFX("tri-gun(special)");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.5f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.8f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100;
                            }
                        }
                    }
                }
                #endregion
                #region Freeze
                else if (gunSelection == GunSelection.Freeze)
                {
                    // Freeze gun: 0.22 seconds per shot in both modes, at 0.5 fuel per normal shot
                    // or 2.5 superFuel per special shot, about 11 per second.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(bullets[6], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            // Damage is fixed at 1 for normal and 2 for special shots before
                            // doubling.
                            Bullet.sprayBullet.damage = 1;
                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("freezegun_shoot");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.17f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(SuperBullets[6], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            Bullet.sprayBullet.damage = 2;
                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("freezegun_special");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.17f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.45f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100f;
                            }
                        }
                    }
                }
                #endregion
                #region B.F.L
                else if (gunSelection == GunSelection.BFL)
                {
                    // The BFL branch has no hasShot gate and no per-shot fuel cost. The Megabullet
                    // object is kept active every frame while shooting, and the joystick handlers
                    // drive its speed and isShoot.
                    gunAnim.SetBool("shoot", true);
                    if (!isSpecial)
                    {
                        Megabullet.SetActive(true);
                    }
                    else if (isSpecial)
                    {
                        Megabullet.SetActive(true);
                    }
                }
                #endregion
                #region Rainbow
                else if (gunSelection == GunSelection.Rainbow)
                {
                    // Only normal mode appears here. A SpecialFuel pickup swaps gunSelection to
                    // one of the first eight guns, so special Rainbow shots run through that gun's
                    // branch until SpecialDuration swaps back.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            // Random.Range with int bounds excludes the upper bound, so every
                            // entry of RainbowBullets can be picked.
                            GameObject clone = Instantiate(RainbowBullets[UnityEngine.Random.Range(0, RainbowBullets.Length)], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("spread_rainbowgun");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.13f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                    }
                }
                #endregion
                #region Grasscutter
                else if (gunSelection == GunSelection.Lawn)
                {
                    // Lawn gun: 0.13 seconds per normal shot, about 7.7 shots and 3.8 fuel per
                    // second. Special shots come every 0.07 seconds at 1 superFuel each, emptying
                    // a full bar in about 7 seconds.
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(bullets[7], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("getlinggun");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.08f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.4f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            GameObject clone = Instantiate(SuperBullets[7], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            Bullet.sprayBullet.damage = 2;
                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("getlinggun");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.02f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100f;
                            }

                            // Every special lawn shot also shakes the camera.
                            CameraShake.ShakeAll();
                        }
                    }
                }
                #endregion
                #region Rain of Fire
                else if (gunSelection == GunSelection.MakeItRain)
                {
                    if (!hasShot)
                    {
                        gunAnim.SetBool("shoot", true);
                        if (!hasArmor)
                        {
                            anim.SetBool("shoot", true);
                        }
                        else if (hasArmor)
                        {
                            anim.SetBool("armorShoot", true);
                        }

                        if (!isSpecial)
                        {
                            hasShot = true;

                            // The int Random.Range(8, 10) gives 8 or 9, picking one of the two
                            // MakeItRain prefabs at random.
                            GameObject clone = Instantiate(bullets[UnityEngine.Random.Range(8, 10)], bulletPos.position, Quaternion.identity) as GameObject;
                            clone.SetActive(true);
                            clone.transform.parent = BulletParent.transform;

                            Bullets Bullet = clone.GetComponent<Bullets>();

                            if (doubleDmg)
                            {
                                Bullet.sprayBullet.damage *= 2;
                            }

                            Bullet.vertical = bulletSide;
                            Bullet.speed = bulletSpeed;

                            SoundManager.PlaySFX("maikitraingun_shoot");

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.1f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            if (!infPower)
                            {
                                bob.fuel -= normalShotDrain;
                                progressBar.value = bob.fuel / 100f;
                            }
                        }
                        else if (isSpecial)
                        {
                            hasShot = true;

                            // SuperRain spawns three random special prefabs 0.05 seconds apart for
                            // 2 superFuel per shot, about 13 per second of steady fire.
                            StartCoroutine(SuperRain());

                            if (!hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.1f));
                            }
                            else if (hasNoFuel)
                            {
                                StartCoroutine(BulletCooldown(0.35f));
                            }

                            if (!infPower)
                            {
                                bob.superFuel -= specialShotDrain;
                                specialProgress.value = bob.superFuel / 100f;
                            }
                        }
                    }
                }
                #endregion
            }

            // Movement drains fuel only while the move joystick is held and the aim joystick is
            // not. Normal mode takes 2 fuel per second, so a full tank lasts 50 seconds of moving;
            // special mode takes 3 superFuel per second, about 33 seconds.
            if (isMoving_02 && !isSpecial && !isMoving)
            {
                if (!infPower)
                {
                    bob.fuel -= 2 * Time.deltaTime;
                    progressBar.value = bob.fuel / 100f;
                }
            }
            else if (isMoving_02 && isSpecial && !isMoving)
            {
                if (!infPower)
                {
                    bob.superFuel -= 3 * Time.deltaTime;
                    specialProgress.value = bob.superFuel / 100f;
                }
            }
        }
    }

    /// <summary>
    /// Reads the last saved weapon name and sets gunType and currGun. Base guns use 0 to 10, and an
    /// owned gold or platinum variant moves the index to 11 to 20. The BFL has no variant, and an
    /// unknown name leaves both unchanged.
    /// </summary>
    void GunSelected()
    {
        Dictionary<string, List<string>> selected = DBManager.GetAllSelected();
        if(selected.ContainsKey("weapons"))
        {
            string mySelectedGun = string.Empty;

            List<string> weapons = selected["weapons"];
            for (int i = 0; i < weapons.Count; i++)
            {
                mySelectedGun = weapons[i];
            }

            switch (mySelectedGun)
            {
                case "blaster":
                    gunType = mySelectedGun;
                    currGun = 0;

                    // For currGun 0 to 6 the variant index is the base plus 11. Rainbow, lawn and
                    // makeitRain add 10 instead, giving 18, 19 and 20.
                    int goldSpread = DBManager.GetPlayerData("gold_spread").AsInt;
                    if(goldSpread > 0)
                    {
                        currGun = 11;
                    }
                    break;
                case "fireblaster":
                    gunType = mySelectedGun;
                    currGun = 1;

                    int goldFire = DBManager.GetPlayerData("gold_fire").AsInt;
                    if (goldFire > 0)
                    {
                        currGun = 12;
                    }
                    break;
                case "piercer":
                    gunType = mySelectedGun;
                    currGun = 2;

                    int goldPiercer = DBManager.GetPlayerData("gold_piercer").AsInt;
                    if (goldPiercer > 0)
                    {
                        currGun = 13;
                    }
                    break;
                case "rocket":
                    gunType = mySelectedGun;
                    currGun = 3;

                    int goldRocket = DBManager.GetPlayerData("gold_rocket").AsInt;
                    if (goldRocket > 0)
                    {
                        currGun = 14;
                    }
                    break;
                case "shotgun":
                    gunType = mySelectedGun;
                    currGun = 4;

                    int goldShotgun = DBManager.GetPlayerData("gold_shotgun").AsInt;
                    if (goldShotgun > 0)
                    {
                        currGun = 15;
                    }
                    break;
                case "trigun":
                    gunType = mySelectedGun;
                    currGun = 5;

                    int goldTrigun = DBManager.GetPlayerData("gold_trigun").AsInt;
                    if (goldTrigun > 0)
                    {
                        currGun = 16;
                    }
                    break;
                case "freeze":
                    gunType = mySelectedGun;
                    currGun = 6;

                    int goldFreeze = DBManager.GetPlayerData("gold_freeze").AsInt;
                    if (goldFreeze > 0)
                    {
                        currGun = 17;
                    }
                    break;
                case "bfl":
                    gunType = mySelectedGun;
                    currGun = 7;
                    break;
                case "rainbow":
                    gunType = mySelectedGun;
                    currGun = 8;

                    int goldRainbow = DBManager.GetPlayerData("platinum_rainbow").AsInt;
                    if (goldRainbow > 0)
                    {
                        currGun = 18;
                    }
                    break;
                case "lawn":
                    gunType = mySelectedGun;
                    currGun = 9;

                    int goldLawn = DBManager.GetPlayerData("gold_lawn").AsInt;
                    if (goldLawn > 0)
                    {
                        currGun = 19;
                    }
                    break;
                case "makeitRain":
                    gunType = mySelectedGun;
                    currGun = 10;

                    int goldRain = DBManager.GetPlayerData("platinum_make").AsInt;
                    if (goldRain > 0)
                    {
                        currGun = 20;
                    }
                    break;
            }
        }
        else if(string.IsNullOrEmpty(gunType))
        {
            DBManager.SetToSelected("blaster", true);
        }
    }

    /// <summary>
    /// Turns currGun into the gun mode and its stats; each variant shares its base gun's values.
    /// For example, 11 and 0 both give the spread gun with speeds 6 and 8 and drains 0.5 and 2. The
    /// BFL case sets only the drains, and an unlisted id changes nothing.
    /// </summary>
    void SetGuns(int gunID)
    {
        switch(gunID)
        {
            case 0:
                gunSelection = GunSelection.Spreadgun;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 8f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2f;
                break;
            case 11:
                gunSelection = GunSelection.Spreadgun;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 8f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2f;
                break;
            case 1:
                gunSelection = GunSelection.Fireblaster;
                normalBulletSpeed = 4f;
                specialBulletSpeed = 3.5f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2f;
                break;
            case 12:
                gunSelection = GunSelection.Fireblaster;
                normalBulletSpeed = 4f;
                specialBulletSpeed = 3.5f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2f;
                break;
            case 2:
                gunSelection = GunSelection.Piercer;
                normalBulletSpeed = 7f;
                specialBulletSpeed = 7f;
                normalShotDrain = 1f;
                specialShotDrain = 2f;
                break;
            case 13:
                gunSelection = GunSelection.Piercer;
                normalBulletSpeed = 7f;
                specialBulletSpeed = 7f;
                normalShotDrain = 1f;
                specialShotDrain = 2f;
                break;
            case 3:
                gunSelection = GunSelection.Rocket;
                normalBulletSpeed = 2f;
                specialBulletSpeed = 5f;
                normalShotDrain = 2f;
                specialShotDrain = 3.5f;
                break;
            case 14:
                gunSelection = GunSelection.Rocket;
                normalBulletSpeed = 2f;
                specialBulletSpeed = 5f;
                normalShotDrain = 2f;
                specialShotDrain = 3.5f;
                break;
            case 4:
                gunSelection = GunSelection.ShotGun;
                normalBulletSpeed = 3f;
                specialBulletSpeed = 6f;
                normalShotDrain = 3.5f;
                specialShotDrain = 4f;
                break;
            case 15:
                gunSelection = GunSelection.ShotGun;
                normalBulletSpeed = 3f;
                specialBulletSpeed = 6f;
                normalShotDrain = 3.5f;
                specialShotDrain = 4f;
                break;
            case 5:
                gunSelection = GunSelection.Trigun;
                normalBulletSpeed = 3.5f;
                specialBulletSpeed = 1f;
                normalShotDrain = 1.5f;
                specialShotDrain = 3f;
                break;
            case 16:
                gunSelection = GunSelection.Trigun;
                normalBulletSpeed = 3.5f;
                specialBulletSpeed = 1f;
                normalShotDrain = 1.5f;
                specialShotDrain = 3f;
                break;
            case 6:
                gunSelection = GunSelection.Freeze;
                normalBulletSpeed = 4f;
                specialBulletSpeed = 5f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2.5f;
                break;
            case 17:
                gunSelection = GunSelection.Freeze;
                normalBulletSpeed = 4f;
                specialBulletSpeed = 5f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2.5f;
                break;
            case 7:
                gunSelection = GunSelection.BFL;
                normalShotDrain = 3f;
                specialShotDrain = 5f;
                break;
            case 8:
                gunSelection = GunSelection.Rainbow;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 8f;
                normalShotDrain = 0.5f;
                specialShotDrain = 1f;
                break;
            case 18:
                gunSelection = GunSelection.Rainbow;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 8f;
                normalShotDrain = 0.5f;
                specialShotDrain = 1f;
                break;
            case 9:
                gunSelection = GunSelection.Lawn;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 7f;
                normalShotDrain = 0.5f;
                specialShotDrain = 1f;
                break;
            case 19:
                gunSelection = GunSelection.Lawn;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 7f;
                normalShotDrain = 0.5f;
                specialShotDrain = 1f;
                break;
            case 10:
                gunSelection = GunSelection.MakeItRain;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 6f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2f;
                break;
            case 20:
                gunSelection = GunSelection.MakeItRain;
                normalBulletSpeed = 6f;
                specialBulletSpeed = 6f;
                normalShotDrain = 0.5f;
                specialShotDrain = 2f;
                break;
        }
    }

    /// <summary>
    /// Rebuilds the stats from gunSelection alone, for the Rainbow special swap and the swap back.
    /// It covers every gun the random swap can reach plus Rainbow, and leaves the stats unchanged
    /// for BFL and MakeItRain.
    /// </summary>
    void SetGunSetUp()
    {
        if(gunSelection == GunSelection.Spreadgun)
        {
            normalBulletSpeed = 6f;
            specialBulletSpeed = 8f;
            normalShotDrain = 0.5f;
            specialShotDrain = 2f;
        }
        else if (gunSelection == GunSelection.Fireblaster)
        {
            normalBulletSpeed = 4f;
            specialBulletSpeed = 3.5f;
            normalShotDrain = 0.5f;
            specialShotDrain = 2f;
        }
        else if (gunSelection == GunSelection.Piercer)
        {
            normalBulletSpeed = 7f;
            specialBulletSpeed = 7f;
            normalShotDrain = 1f;
            specialShotDrain = 2f;
        }
        else if (gunSelection == GunSelection.Rocket)
        {
            normalBulletSpeed = 2f;
            specialBulletSpeed = 5f;
            normalShotDrain = 2f;
            specialShotDrain = 3.5f;
        }
        else if (gunSelection == GunSelection.ShotGun)
        {
            normalBulletSpeed = 3f;
            specialBulletSpeed = 6f;
            normalShotDrain = 3.5f;
            specialShotDrain = 4f;
        }
        else if (gunSelection == GunSelection.Trigun)
        {
            normalBulletSpeed = 3.5f;
            specialBulletSpeed = 1f;
            normalShotDrain = 1.5f;
            specialShotDrain = 3f;
        }
        else if (gunSelection == GunSelection.Freeze)
        {
            normalBulletSpeed = 4f;
            specialBulletSpeed = 5f;
            normalShotDrain = 0.5f;
            specialShotDrain = 2.5f;
        }
        else if (gunSelection == GunSelection.Lawn)
        {
            normalBulletSpeed = 6f;
            specialBulletSpeed = 7f;
            normalShotDrain = 0.5f;
            specialShotDrain = 1f;
        }
        else if (gunSelection == GunSelection.Rainbow)
        {
            normalBulletSpeed = 6f;
            specialBulletSpeed = 8f;
            normalShotDrain = 0.5f;
            specialShotDrain = 1f;
        }
    }

    /// <summary>
    /// Hides and shows the body, gun and arm ten times, 0.1 seconds each way, so the character
    /// stays invincible for 2 seconds of scaled time, which is 4 real seconds in slow motion. All
    /// three renderers end visible.
    /// </summary>
    public IEnumerator BobBlink()
    {
        isInvincible = true;

        for (int i = 0; i < 10; i++)
        {

            bobRender.enabled = false;
            gun.enabled = false;
            arm.enabled = false;
            yield return new WaitForSeconds(0.1f);
            bobRender.enabled = true;
            gun.enabled = true;
            arm.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }

        bobRender.enabled = true;
        gun.enabled = true;
        arm.enabled = true;
        isInvincible = false;
    }

    /// <summary>
    /// Steps through the blinkFuel sprite names at 0.1 seconds each. It then re-arms isBlinking, so
    /// Update starts another pass while fuel stays under 25.
    /// </summary>
    IEnumerator FuelBlink()
    {
        for (int i = 0; i < blinkFuel.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);

            normalFuel.spriteName = blinkFuel[i];
        }

        isBlinking = true;
    }

    /// <summary>
    /// Special spread burst: three bullets 0.05 seconds apart at SuperBulletSpeed. Each bullet
    /// checks doubleDmg when it spawns, so a power-up that ends mid-burst affects only the later
    /// bullets.
    /// </summary>
    IEnumerator SuperBullet()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.05f);
            GameObject clone = Instantiate(SuperBullets[0], bulletPos.position, Quaternion.identity) as GameObject;
            clone.SetActive(true);
            SoundManager.PlaySFX("spreadgun(special)");
            clone.transform.parent = BulletParent.transform;

            Bullets Bullet = clone.GetComponent<Bullets>();

            if (doubleDmg)
            {
                Bullet.sprayBullet.damage *= 2;
            }

            Bullet.vertical = SuperBulletSide;
            Bullet.speed = SuperBulletSpeed;
        }
    }

    /// <summary>
    /// Special MakeItRain burst: three bullets 0.05 seconds apart, each from SuperBullets index 8
    /// or 9 at random, at SuperBulletSpeed.
    /// </summary>
    IEnumerator SuperRain()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.05f);
            GameObject clone = Instantiate(SuperBullets[UnityEngine.Random.Range(8, 10)], bulletPos.position, Quaternion.identity) as GameObject;
            clone.SetActive(true);
            SoundManager.PlaySFX("maikitraingun_special");
            clone.transform.parent = BulletParent.transform;

            Bullets Bullet = clone.GetComponent<Bullets>();

            if (doubleDmg)
            {
                Bullet.sprayBullet.damage *= 2;
            }

            Bullet.vertical = SuperBulletSide;
            Bullet.speed = SuperBulletSpeed;
        }
    }

    /// <summary>
    /// Spawns one shotgun blast over several frames: five normal pellets 0.03 seconds apart from
    /// the muzzle, or six special pellets each shifted up or down by as much as 0.45. isSpecial is
    /// read once, so the whole blast keeps the mode it started in.
    /// </summary>
    IEnumerator ShotgunShot()
    {
        if(!isSpecial)
        {
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForSeconds(0.03f);
                float tmpRand = UnityEngine.Random.Range(-60.5f, 60.5f);

                GameObject clone = Instantiate(bullets[4], new Vector2(bulletPos.position.x, bulletPos.position.y), Quaternion.identity) as GameObject;

                clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                clone.SetActive(true);
                clone.transform.parent = BulletParent.transform;

                Bullets Bullet = clone.GetComponent<Bullets>();

                Bullet.sprayBullet.damage = 1;
                if (doubleDmg)
                {
                    Bullet.sprayBullet.damage *= 2;
                }

                Bullet.vertical = bulletSide;
                Bullet.speed = bulletSpeed;
            }
        }
        else if(isSpecial)
        {
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(0.03f);
                
                GameObject clone = Instantiate(SuperBullets[4], new Vector2(bulletPos.position.x, bulletPos.position.y + UnityEngine.Random.Range(-0.45f, 0.45f)), Quaternion.identity) as GameObject;

                clone.transform.localScale = new Vector2(bulletScale, clone.transform.localScale.y);
                clone.SetActive(true);
                clone.transform.parent = BulletParent.transform;

                Bullets Bullet = clone.GetComponent<Bullets>();
                Bullet.sprayBullet.damage = 1;
                if (doubleDmg)
                {
                    Bullet.sprayBullet.damage *= 2;
                }

                Bullet.vertical = bulletSide;
                Bullet.speed = bulletSpeed;
            }
        }
    }
    
    /// <summary>
    /// Ends a shot after 0.05 seconds by clearing the gun's shoot flag, then waits the gun's
    /// cooldown before clearing hasShot. For the shotgun and the rocket it also clears the body's
    /// shoot and armorShoot flags at that point.
    /// </summary>
    IEnumerator BulletCooldown(float time)
    {
        if (gunSelection == GunSelection.ShotGun)
        {
            yield return new WaitForSeconds(0.05f);
            anim.SetBool("shoot", false);
            gunAnim.SetBool("shoot", false);
            anim.SetBool("armorShoot", false);
        }
        else if (gunSelection == GunSelection.Rocket)
        {
            yield return new WaitForSeconds(0.05f);
            anim.SetBool("shoot", false);
            gunAnim.SetBool("shoot", false);
            anim.SetBool("armorShoot", false);
        }
        else
        {
            yield return new WaitForSeconds(0.05f);
            gunAnim.SetBool("shoot", false);
        }
        
        // WaitForSeconds follows the time scale, so at the slow-motion scale of 0.5, half the time
        // gives the same real cooldown. A cooldown of 0.13 becomes 0.065 scaled seconds, still
        // 0.13 real seconds.
        if (!isSlowMo)
        {
            yield return new WaitForSeconds(time);
        }
        else if (isSlowMo)
        {
            yield return new WaitForSeconds(time/2);
        }

        hasShot = false;
    }

    /// <summary>
    /// Re-arms the homing missile after the given scaled time.
    /// </summary>
    IEnumerator MissleCooldown(float time)
    {
        yield return new WaitForSeconds(time);
        isMissleFired = false;
    }

    /// <summary>
    /// The death effect is parented to the character so it moves along with it.
    /// </summary>
    void DeathParticle()
    {
        GameObject clone = Instantiate(BobDeathParticle, this.transform.position, BobDeathParticle.transform.rotation) as GameObject;
        clone.transform.parent = this.gameObject.transform;
        clone.SetActive(true);
    }

    /// <summary>
    /// Dispatches on the tag of the touched collider. Enemy, Spike, EnemyBullet and FrostyLazer
    /// take the shield first and a life otherwise, stones drain fuel, and the other tags are
    /// pickups that apply their effect and destroy the pickup. Damage is ignored while isInferno or
    /// isInvincible is set.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        #region Enemy
        // With one life, the first unshielded hit starts the death sequence. dead itself is set
        // later by GameOverDude, so pickups still pass their checks until then.
        if (other.tag == "Enemy" && bob.life > 0 && bob.shield == 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            bob.life--;
            if (bob.life < 1)
            {
                DeathParticle();

                // The final death sound plays once the extra life has already been used.
                if(!hasExtraLife)
                {
                    SoundManager.PlaySFX("bobsdeath1");
                }
                else
                {
                    SoundManager.PlaySFX("bobsdeathFINAL");
                }

                // Power-ups are cleared so no effect or slow motion outlives the death.
                CleanUpPowerUp();
                anim.SetBool("death", true);
                isMoving = false;
                isMoving_02 = false;
                GameOverScore.text = bob.score.ToString("N0", nfi);
                isShooting = false;
            }
        }
        else if (other.tag == "Enemy" && bob.shield > 0)
        {
            // A shielded hit costs only the shield and starts BobBlink, whose two seconds of
            // invincibility keep further hits in that window from taking the life.
            if (isInferno || isInvincible)
            {
                return;
            }

            hasArmor = false;
            bob.shield = 0;
            ShieldManager();
            anim.SetBool("armor", hasArmor);
            StartCoroutine(BobBlink());
            shieldPart.enableEmission = false;
        }
        #endregion
        #region Enemy Spikes
        else if (other.tag == "Spike" && bob.life > 0 && bob.shield == 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            bob.life--;
            if (bob.life < 1)
            {
                DeathParticle();

                if (!hasExtraLife)
                {
                    SoundManager.PlaySFX("bobsdeath1");
                }
                else
                {
                    SoundManager.PlaySFX("bobsdeathFINAL");
                }

                CleanUpPowerUp();
                anim.SetBool("death", true);
                isMoving = false;
                isMoving_02 = false;
                GameOverScore.text = bob.score.ToString("N0", nfi);
                isShooting = false;
            }
        }
        else if (other.tag == "Spike" && bob.shield > 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            hasArmor = false;
            bob.shield = 0;
            ShieldManager();
            anim.SetBool("armor", hasArmor);
            StartCoroutine(BobBlink());
            shieldPart.enableEmission = false;
        }
        #endregion
        #region Stones
        else if (other.tag == "BigStone")
        {
            // Stones never take a life. They lower fuel by 10 over one second through FuelCountTo,
            // so fuel 57.6 starts at 57 and ends at 47, and they flash BobWhite for 0.1 seconds.
            // The target may be below 0, and Update clamps it.
            if(!dead)
            {
                int target = (int)bob.fuel - 10;
                // Started by name so fuel pickups and SpecialDuration can stop it with
                // StopCoroutine by name.
                StartCoroutine("FuelCountTo", target);
                BobWhite.SetActive(true);
                StartCoroutine(RockHit());
            }
        }
        else if (other.tag == "MidStone")
        {
            if(!dead)
            {
                int target = (int)bob.fuel - 10;
                StartCoroutine("FuelCountTo", target);
                BobWhite.SetActive(true);
                StartCoroutine(RockHit());
            }
        }
        else if (other.tag == "SmallStone")
        {
            if(!dead)
            {
                int target = (int)bob.fuel - 10;
                StartCoroutine("FuelCountTo", target);
                BobWhite.SetActive(true);
                StartCoroutine(RockHit());
            }
        }
        #endregion
        #region Bullets
        else if (other.tag == "EnemyBullet" && bob.life > 0 && bob.shield == 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            bob.life--;
            if (bob.life < 1)
            {
                DeathParticle();

                if (!hasExtraLife)
                {
                    SoundManager.PlaySFX("bobsdeath1");
                }
                else
                {
                    SoundManager.PlaySFX("bobsdeathFINAL");
                }

                CleanUpPowerUp();
                anim.SetBool("death", true);
                isMoving = false;
                isMoving_02 = false;
                GameOverScore.text = bob.score.ToString("N0", nfi);
                isShooting = false;
            }
        }
        else if (other.tag == "EnemyBullet" && bob.shield > 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            hasArmor = false;
            bob.shield = 0;
            ShieldManager();
            anim.SetBool("armor", hasArmor);
            StartCoroutine(BobBlink());
            shieldPart.enableEmission = false;
        }
        #endregion
        #region Frosty
        else if(other.tag == "FrostyLazer" && bob.life > 0 && bob.shield == 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            bob.life--;
            if(bob.life < 1)
            {
                DeathParticle();

                if (!hasExtraLife)
                {
                    SoundManager.PlaySFX("bobsdeath1");
                }
                else
                {
                    SoundManager.PlaySFX("bobsdeathFINAL");
                }

                CleanUpPowerUp();
                anim.SetBool("death", true);
                isMoving = false;
                isMoving_02 = false;
                GameOverScore.text = bob.score.ToString("N0", nfi);
                isShooting = false;
            }
        }
        else if (other.tag == "FrostyLazer" && bob.shield > 0)
        {
            if (isInferno || isInvincible)
            {
                return;
            }

            hasArmor = false;
            bob.shield = 0;
            ShieldManager();
            anim.SetBool("armor", hasArmor);
            StartCoroutine(BobBlink());
            shieldPart.enableEmission = false;
        }
        #endregion
        #region Fuel
        else if (other.tag == "NormalFuel")
        {
            // Stops a running stone countdown first, since FuelCountTo would otherwise keep
            // writing its lower value over the refill.
            if(!dead)
            {
                StopCoroutine("FuelCountTo");
                bob.fuel = 100f;
                SoundManager.PlaySFX("fuel_pickup");
                hasNoFuel = false;
                fuelAchiev = false;
                StopCoroutine("FuelAchivmentCheck");

                FuelSpeedUp.SetActive(true);
                Instantiate(SpeedUpParticle, other.gameObject.transform.position, Quaternion.identity);
                Destroy(other.gameObject);
            }
        }
        #endregion
        #region Microwave
        else if (other.tag == "Microwave")
        {
            // A microwave pickup gives one shield point, shows the armored layer through
            // ShieldManager and plays the shield effect.
            if(!dead)
            {
                bob.shield = 1;
                hasArmor = true;

                GameObject clone = Instantiate(ShieldParticle, this.gameObject.transform.position, Quaternion.identity) as GameObject;
                clone.transform.parent = this.gameObject.transform;
                clone.SetActive(true);

                SoundManager.PlaySFX("SHIELD");
                BobWhiteShield.SetActive(true);
                ShieldManager();
                anim.SetBool("armor", hasArmor);
                Destroy(other.gameObject);
            }
        }
        #endregion

        else if (other.tag == "SpecialFuel")
        {
            // Special fuel fills superFuel to 100, swaps the fuel bar and jet to special mode and
            // clears the dry state.
            if (!dead)
            {
                StopCoroutine("FuelCountTo");
                bob.superFuel = 100f;
                isSpecial = true;
                hasNoFuel = false;
                fuelAchiev = false;
                SoundManager.PlaySFX("Specialfuel_upPickUp");
                StopCoroutine("FuelAchivmentCheck");

                SpecialPick.SetActive(true);
                Instantiate(SpecialFuelParticle, other.gameObject.transform.position, Quaternion.identity);

                this.SpecialFuel(isSpecial);
                partSys.enableEmission = false;
                specialPartSys.enableEmission = true;

                // Special Property
                if (gunSelection == GunSelection.Rainbow)
                {
                    // The random int from 0 to 7 maps to Spreadgun through Lawn, and SetGunSetUp
                    // loads that gun's stats.
                    gunSelection = (GunSelection)UnityEngine.Random.Range(0, 8);
                    SpecialRainbow = true;
                    SetGunSetUp();
                }

                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "SmallFuel")
        {
            // Adds 30 fuel with no cap here; Update cuts anything over 100.
            if (!dead)
            {
                StopCoroutine("FuelCountTo");
                bob.fuel += 30f;
                hasNoFuel = false;
                fuelAchiev = false;
                StopCoroutine("FuelAchivmentCheck");

                Instantiate(SmallfuelParticle, other.gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("fuel_pickup");
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "bobFreeze")
        {
            // Shows the freeze effect and sets isFrozen, after which further bobFreeze pickups are
            // ignored.
            if (!dead && !isFrozen)
            {
                SoundManager.PlaySFX("iceshield");
                BobFreeze.SetActive(true);
                Destroy(other.gameObject);
                isFrozen = true;
            }
        }


        #region Rockets
        #region SpeedUp
        else if (other.tag == "SpeedUp")
        {
            // Every timed pickup follows one pattern. CleanUpPowerUp ends the old power-up,
            // powerUpMode and the PowerUpEnd timer are set, bob.powerUp and powerduration take the
            // duration, powerTime restarts at 1 for the bar, and a floating HUD label is added at
            // HudPos.
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                SpeedUpPower power = other.gameObject.GetComponent<SpeedUpPower>();
                PowerUpSprite.spriteName = power.speedUp.name;
                powerUpMode = PowerUpsMode.SpeedUp;
                // Started by name so CleanUpPowerUp can stop it when another power-up replaces
                // this one before it ends.
                StartCoroutine("PowerUpEnd", power.speedUp.duration);
                bob.powerUp = power.speedUp.duration;
                powerduration = power.speedUp.duration;
                FuelSpeedUp.SetActive(true);
                
                Instantiate(SpeedUpParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, SpeedUpColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Speed Up", Color.white, 1f);
                powerTime = 1f;
                // isSpeedUp raises the move joystick speed to 2 and shows speedUpFx in
                // HandleOn_JoystickMove.
                isSpeedUp = true;
                bobPowerSpeed = 1.2f;
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region InfiniteFuel
        else if (other.tag == "InfiniteFuel")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                InfiniteFuelPower power = other.gameObject.GetComponent<InfiniteFuelPower>();
                PowerUpSprite.spriteName = power.infiniteFuel.name;
                powerUpMode = PowerUpsMode.InfiniteFuel;
                StartCoroutine("PowerUpEnd", power.infiniteFuel.duration);
                bob.powerUp = power.infiniteFuel.duration;
                powerduration = power.infiniteFuel.duration;
                InfiniteFuelPick.SetActive(true);

                Instantiate(InfiniteParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, InfiniteColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Infinite Fuel", Color.white, 1f);
                powerTime = 1f;
                // While set, no shot or movement drains fuel, until PowerUpEnd or CleanUpPowerUp
                // clears it.
                infPower = true;
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region DoubleDamage
        else if (other.tag == "DoubleDamage")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                DoubleDamage power = other.gameObject.GetComponent<DoubleDamage>();
                PowerUpSprite.spriteName = power.doubleDamage.name;
                powerUpMode = PowerUpsMode.DoubleDamage;
                StartCoroutine("PowerUpEnd", power.doubleDamage.duration);
                bob.powerUp = power.doubleDamage.duration;
                powerduration = power.doubleDamage.duration;
                DoublePick.SetActive(true);

                Instantiate(DoubleParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, DoubleColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Double Damage", Color.white, 1f);
                powerTime = 1f;
                doubleDmg = true;
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region AlliFuel
        else if (other.tag == "AlliFuel")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                AlliFuelPow power = other.gameObject.GetComponent<AlliFuelPow>();
                PowerUpSprite.spriteName = power.alliFuel.name;
                powerUpMode = PowerUpsMode.AlliFuel;
                StartCoroutine("PowerUpEnd", power.alliFuel.duration);
                bob.powerUp = power.alliFuel.duration;
                powerduration = power.alliFuel.duration;
                AlliPick.SetActive(true);

                Instantiate(AlliParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, AlliColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Guard", Color.white, 1f);
                powerTime = 1f;

                // An extra value of 1 calls AlliUpdate on the prefab's Alli component before the
                // prefab is shown.
                if(power.alliFuel.extra == 1)
                {
                    Alli alliScript = AlliPrefab.GetComponent<Alli>();
                    alliScript.AlliUpdate();
                }
                AlliPrefab.SetActive(true);
                SoundManager.PlaySFX("power_up(pickupV2)");
                Destroy(other.gameObject);
            }
        }
        #endregion
        #region Explosion
        else if (other.tag == "Explosion")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);
                ExplosionPack.SetActive(true);
                exploFollow.FollowExplosion();

                ExplosionPower power = other.gameObject.GetComponent<ExplosionPower>();
                PowerUpSprite.spriteName = power.explosion.name;
                // The pickup's extra value becomes the radius the bomb collider grows to in
                // Update.
                explosionRadius = power.explosion.extra;
                powerUpMode = PowerUpsMode.Explosion;
                StartCoroutine("PowerUpEnd", power.explosion.duration);
                bob.powerUp = power.explosion.duration;
                powerduration = power.explosion.duration;
                ExplosionPick.SetActive(true);

                Instantiate(ExplosionParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, ExplosionColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Explosion", Color.white, 1f);
                powerTime = 1f;
                isExploding = true;
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region Homing
        else if (other.tag == "Homing")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                HomingPower power = other.gameObject.GetComponent<HomingPower>();
                PowerUpSprite.spriteName = power.homing.name;
                powerUpMode = PowerUpsMode.Homing;
                StartCoroutine("PowerUpEnd", power.homing.duration);
                bob.powerUp = power.homing.duration;
                powerduration = power.homing.duration;
                // The Homing pickup's extra value is the interval between missiles in seconds.
                missileCooldown = power.homing.extra;

                if(power.isHoming)
                {
                    HomingIsSpecial = true;
                }

                HomingPick.SetActive(true);

                Instantiate(HomingParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, HomingColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Homing Missile", Color.white, 1f);
                powerTime = 1f;
                misslePower = true;
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region Inferno
        else if (other.tag == "Inferno")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                InfernoPower power = other.gameObject.GetComponent<InfernoPower>();
                PowerUpSprite.spriteName = power.inferno.name;
                powerUpMode = PowerUpsMode.Inferno;
                StartCoroutine("PowerUpEnd", power.inferno.duration);
                bob.powerUp = power.inferno.duration;
                powerduration = power.inferno.duration;
                InfernoPick.SetActive(true);

                Instantiate(InfernoParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, InfernoColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Inferno", Color.white, 1f);
                powerTime = 1f;
                isInferno = true;
                // Inferno enables its own collider and makes every damage branch return early,
                // until PowerUpEnd or CleanUpPowerUp clears isInferno.
                InfernoCollider.enabled = true;
                InfernoFx.SetActive(true);
                SoundManager.PlaySFX("Inferno");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region TimeMines
        else if (other.tag == "MineTime")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                MineTime power = other.gameObject.GetComponent<MineTime>();
                PowerUpSprite.spriteName = power.mineTime.name;
                powerUpMode = PowerUpsMode.TimeMines;
                StartCoroutine("PowerUpEnd", power.mineTime.duration);
                bob.powerUp = power.mineTime.duration;
                powerduration = power.mineTime.duration;
                MinePick.SetActive(true);

                Instantiate(MineParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, MineColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Timed Mines", Color.white, 1f);
                powerTime = 1f;
                // MineTimer restarts itself every 2 seconds and drops one timed mine each time,
                // roughly one mine per 2 seconds of duration, until it is stopped by name.
                StartCoroutine("MineTimer");
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region ProxMines
        else if (other.tag == "MineProx")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                MineProx power = other.gameObject.GetComponent<MineProx>();
                PowerUpSprite.spriteName = power.mineProx.name;
                powerUpMode = PowerUpsMode.ProxMines;
                StartCoroutine("PowerUpEnd", power.mineProx.duration);
                bob.powerUp = power.mineProx.duration;
                powerduration = power.mineProx.duration;
                MinePick.SetActive(true);

                Instantiate(MineParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, MineColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Proximity Mines", Color.white, 1f);
                powerTime = 1f;
                // Same loop as the timed mines, dropping a proximity mine every 2 seconds.
                StartCoroutine("MineProx");
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region FullCombo
        else if (other.tag == "FullCombo")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                FullCombo power = other.gameObject.GetComponent<FullCombo>();
                PowerUpSprite.spriteName = power.fullCombo.name;
                powerUpMode = PowerUpsMode.FullCombo;
                StartCoroutine("PowerUpEnd", power.fullCombo.duration);
                bob.powerUp = power.fullCombo.duration;
                powerduration = power.fullCombo.duration;
                ComboPick.SetActive(true);

                Instantiate(ComboParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, ComboColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Full Combo", Color.white, 1f);
                powerTime = 1f;
                // Full Combo fills the meter at once. Update then sees it above 99 and switches to
                // the full-combo sprites and drain.
                bob.combo = 100;
                SoundManager.PlaySFX("power_up(pickupV2)");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region SlowMotion
        else if (other.tag == "SlowMotion")
        {
            if(!dead)
            {
                CleanUpPowerUp();
                PowerUpSprite.gameObject.SetActive(true);

                SlowMotionPower power = other.gameObject.GetComponent<SlowMotionPower>();
                PowerUpSprite.spriteName = power.slowmotion.name;
                powerUpMode = PowerUpsMode.SlowMotion;
                StartCoroutine("PowerUpEnd", power.slowmotion.duration);
                bob.powerUp = power.slowmotion.duration;
                powerduration = power.slowmotion.duration;
                AlliPick.SetActive(true);

                Instantiate(SlowMotionParticle, other.gameObject.transform.position, Quaternion.identity);
                GameObject sClone = NGUITools.AddChild(HUDRoot.go, SlowMotionColor);
                sClone.AddComponent<UIFollowTarget>().target = HudPos;
                HUDText mClone = sClone.GetComponentInChildren<HUDText>();
                mClone.Add("Slow Motion", Color.white, 1f);
                powerTime = 1f;
                // Halving the global time scale makes the WaitForSeconds in PowerUpEnd take twice
                // as long in real time, so a 5-second slow motion lasts 10 real seconds. The
                // joystick handlers double bullet speeds and BulletCooldown halves its wait to
                // keep shots at real-time pace.
                isSlowMo = true;
                SlowMoFx.SetActive(true);
                Time.timeScale = 0.5f;
                SoundManager.PlaySFX("Slomotion");

                Destroy(other.gameObject);
            }
        }
        #endregion
        #region Coin
        else if (other.tag == "Coin")
        {
            if(!dead)
            {
                // Coins go to both the run count and the stored funds, and the same amount is
                // passed to Missions as its coins argument: 10 per coin, or 20 with doubleCoin.
                if(!isDoubleCoin)
                {
                    bob.coins += 10;
                    SIS.DBManager.IncreaseFunds("coins", 10);
                    Missions(null, 0, 0, 0, 10, null);
                }
                else if (isDoubleCoin)
                {
                    bob.coins += 20;
                    SIS.DBManager.IncreaseFunds("coins", 20);
                    Missions(null, 0, 0, 0, 20, null);
                }
                
                Instantiate(CoinParticle, other.gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("coin");
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "redcoin")
        {
            // Red coins are worth double a normal coin: 20, or 40 with doubleCoin.
            if(!dead)
            {
                if(!isDoubleCoin)
                {
                    bob.coins += 20;
                    SIS.DBManager.IncreaseFunds("coins", 20);
                    Missions(null, 0, 0, 0, 20, null);
                }
                else if (isDoubleCoin)
                {
                    bob.coins += 40;
                    SIS.DBManager.IncreaseFunds("coins", 40);
                    Missions(null, 0, 0, 0, 40, null);
                }
                
                Instantiate(CoinRedParticle, other.gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("coin");
                Destroy(other.gameObject);
            }
        }
        #endregion
        #region Diamond
        else if (other.tag == "Crystal")
        {
            // One crystal goes to the stored funds and the run count each.
            if(!dead)
            {
                SIS.DBManager.IncreaseFunds("crystal", 1);
                bob.diamonds += 1;
                SoundManager.PlaySFX("diamond_pickup");

                GameObject clone = Instantiate(DiamondParticle, other.gameObject.transform.position, DiamondParticle.transform.rotation) as GameObject;
                clone.SetActive(true);

                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "clooney")
        {
            
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Shows a floating Saved! label at textPos and a diamond prefab at diamondPos under the HUD
    /// root. Without a HUD root it removes this component instead.
    /// </summary>
    void SaveMe()
    {
        if (HUDRoot.go == null)
        {
            Destroy(this);
            return;
        }

        GameObject sClone = NGUITools.AddChild(HUDRoot.go, ScoreGold);
        tmpHudChild = sClone;
        sClone.AddComponent<UIFollowTarget>().target = textPos.transform;
        mText = sClone.GetComponentInChildren<HUDText>();
        sClone.AddComponent<UIFollowTarget>().target = textPos.transform;
        mText.Add("Saved!", Color.white, 1f);

        GameObject diamond = NGUITools.AddChild(HUDRoot.go, DiamondPrefab);
        diamond.AddComponent<UIFollowTarget>().target = diamondPos.transform;
    }
    #endregion
    #region Functions
    /// <summary>
    /// Switches off every timed power-up effect at once and stops the three coroutines started by
    /// name. It runs before each new pickup, on death and in Start, and restores the time scale to
    /// 1. It does not hide PowerUpSprite; each pickup shows it again right after.
    /// </summary>
    void CleanUpPowerUp()
    {
        StopCoroutine("PowerUpEnd");
        StopCoroutine("MineTimer");
        StopCoroutine("MineProx");

        isSlowMo = false;
        bob.powerUp = 0;
        powerTime = 0f;
        powerduration = 0f;
        PowerUpTime.value = 0f;
        isSpeedUp = false;
        isInferno = false;
        bobsCollider.enabled = true;
        InfernoCollider.enabled = false;
        ExplosionPack.SetActive(false);
        InfernoAnim.SetBool("stop", true);
        infPower = false;
        doubleDmg = false;
        misslePower = false;
        isExploding = false;
        OverloadSpeed = 0f;
        BombCollider.radius = 0f;
        AlliPrefab.SetActive(false);
        SlowMoFx.SetActive(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Waits the pickup's duration in scaled seconds, then undoes only the effect named by
    /// powerUpMode and hides the power-up icon. It must be started by name, because CleanUpPowerUp
    /// stops it by name when a new pickup arrives first.
    /// </summary>
    IEnumerator PowerUpEnd(float time)
    {
        yield return new WaitForSeconds(time);

        switch (powerUpMode)
        {
            case PowerUpsMode.SpeedUp:
                PowerUpSprite.gameObject.SetActive(false);
                isSpeedUp = false;
                bobPowerSpeed = 0;
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.InfiniteFuel:
                PowerUpSprite.gameObject.SetActive(false);
                infPower = false;
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.DoubleDamage:
                PowerUpSprite.gameObject.SetActive(false);
                doubleDmg = false;
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.AlliFuel:
                PowerUpSprite.gameObject.SetActive(false);
                AlliPrefab.SetActive(false);
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.Explosion:
                PowerUpSprite.gameObject.SetActive(false);
                ExplosionPack.SetActive(false);
                BombCollider.radius = 0f;
                isExploding = false;
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.Homing:
                PowerUpSprite.gameObject.SetActive(false);
                misslePower = false;
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.Inferno:
                PowerUpSprite.gameObject.SetActive(false);
                isInferno = false;
                InfernoCollider.enabled = false;
                InfernoAnim.SetBool("stop", true);
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.TimeMines:
                PowerUpSprite.gameObject.SetActive(false);
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                StopCoroutine("MineTimer");
                break;
            case PowerUpsMode.ProxMines:
                PowerUpSprite.gameObject.SetActive(false);
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                StopCoroutine("MineProx");
                break;
            case PowerUpsMode.FullCombo:
                PowerUpSprite.gameObject.SetActive(false);
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
            case PowerUpsMode.SlowMotion:
                PowerUpSprite.gameObject.SetActive(false);
                SlowMoFx.SetActive(false);
                isSlowMo = false;
                Time.timeScale = 1f;
                bob.powerUp = 0;
                powerTime = 0f;
                powerduration = 0f;
                break;
        }
    }

    /// <summary>
    /// Ends the white flash of a stone hit after 0.1 seconds.
    /// </summary>
    IEnumerator RockHit()
    {
        yield return new WaitForSeconds(0.1f);
        BobWhite.SetActive(false);
    }

    /// <summary>
    /// Restarts itself after each mine, so it keeps running until PowerUpEnd or CleanUpPowerUp
    /// stops it by name.
    /// </summary>
    IEnumerator MineTimer()
    {
        yield return new WaitForSeconds(2f);
        GameObject clone = Instantiate(MineTimed, this.transform.position, Quaternion.identity) as GameObject;
        clone.SetActive(true);
        StartCoroutine("MineTimer");
    }

    IEnumerator MineProx()
    {
        yield return new WaitForSeconds(2f);
        GameObject clone = Instantiate(MineProximity, this.transform.position, Quaternion.identity) as GameObject;
        clone.SetActive(true);
        StartCoroutine("MineProx");
    }

    /// <summary>
    /// Moves fuel linearly from its whole-number value to target over duration seconds, writing
    /// bob.fuel every frame, then sets the exact target. With start 57 and target 47, fuel is 52 at
    /// half a second. Any other change to fuel in that window is overwritten, so pickups stop it
    /// first.
    /// </summary>
    IEnumerator FuelCountTo(int target)
    {
        int start = (int)bob.fuel;
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            float progress = timer / duration;
            bob.fuel = Mathf.Lerp(start, target, progress);
            yield return null;
        }
        bob.fuel = target;
    }

    /// <summary>
    /// Shows or hides the armored animator layer of the current suit, which is its base layer plus
    /// one, an odd number from 1 to 37, together with the Shield object. Losing the shield also
    /// plays the depleted sound. An unlisted suit changes no layer.
    /// </summary>
    void ShieldManager()
    {
        if (bob.shield > 0)
        {
            if(suitSelection == SuitSelection.Normal)
            {
                anim.SetLayerWeight(1, 1f);
            }
            else if (suitSelection == SuitSelection.Worker)
            {
                anim.SetLayerWeight(3, 1f);
            }
            else if (suitSelection == SuitSelection.BobZilla)
            {
                anim.SetLayerWeight(5, 1f);
            }
            else if (suitSelection == SuitSelection.Wife)
            {
                anim.SetLayerWeight(7, 1f);
            }
            else if (suitSelection == SuitSelection.Alien)
            {
                anim.SetLayerWeight(9, 1f);
            }
            else if (suitSelection == SuitSelection.BountyBob)
            {
                anim.SetLayerWeight(11, 1f);
            }
            else if (suitSelection == SuitSelection.Larry)
            {
                anim.SetLayerWeight(13, 1f);
            }
            else if (suitSelection == SuitSelection.Droid)
            {
                anim.SetLayerWeight(15, 1f);
            }
            else if (suitSelection == SuitSelection.Engineer)
            {
                anim.SetLayerWeight(17, 1f);
            }
            else if (suitSelection == SuitSelection.George)
            {
                anim.SetLayerWeight(19, 1f);
            }
            else if (suitSelection == SuitSelection.Hitch)
            {
                anim.SetLayerWeight(21, 1f);
            }
            else if (suitSelection == SuitSelection.IceSuit)
            {
                anim.SetLayerWeight(23, 1f);
            }
            else if (suitSelection == SuitSelection.Jellybean)
            {
                anim.SetLayerWeight(25, 1f);
            }
            else if (suitSelection == SuitSelection.Luke)
            {
                anim.SetLayerWeight(27, 1f);
            }
            else if (suitSelection == SuitSelection.Robobob)
            {
                anim.SetLayerWeight(29, 1f);
            }
            else if (suitSelection == SuitSelection.Survivor)
            {
                anim.SetLayerWeight(31, 1f);
            }
            else if (suitSelection == SuitSelection.Tuxedo)
            {
                anim.SetLayerWeight(33, 1f);
            }
            else if (suitSelection == SuitSelection.Zombie)
            {
                anim.SetLayerWeight(35, 1f);
            }
            else if (suitSelection == SuitSelection.GoldSuit)
            {
                anim.SetLayerWeight(37, 1f);
            }

            anim.SetBool("armor", true);
            Shield.SetActive(true);
        }
        if (bob.shield < 1)
        {
            if (suitSelection == SuitSelection.Normal)
            {
                anim.SetLayerWeight(1, 0f);
            }
            else if (suitSelection == SuitSelection.Worker)
            {
                anim.SetLayerWeight(3, 0f);
            }
            else if (suitSelection == SuitSelection.BobZilla)
            {
                anim.SetLayerWeight(5, 0f);
            }
            else if (suitSelection == SuitSelection.Wife)
            {
                anim.SetLayerWeight(7, 0f);
            }
            else if (suitSelection == SuitSelection.Alien)
            {
                anim.SetLayerWeight(9, 0f);
            }
            else if (suitSelection == SuitSelection.BountyBob)
            {
                anim.SetLayerWeight(11, 0f);
            }
            else if (suitSelection == SuitSelection.Larry)
            {
                anim.SetLayerWeight(13, 0f);
            }
            else if (suitSelection == SuitSelection.Droid)
            {
                anim.SetLayerWeight(15, 0f);
            }
            else if (suitSelection == SuitSelection.Engineer)
            {
                anim.SetLayerWeight(17, 0f);
            }
            else if (suitSelection == SuitSelection.George)
            {
                anim.SetLayerWeight(19, 0f);
            }
            else if (suitSelection == SuitSelection.Hitch)
            {
                anim.SetLayerWeight(21, 0f);
            }
            else if (suitSelection == SuitSelection.IceSuit)
            {
                anim.SetLayerWeight(23, 0f);
            }
            else if (suitSelection == SuitSelection.Jellybean)
            {
                anim.SetLayerWeight(25, 0f);
            }
            else if (suitSelection == SuitSelection.Luke)
            {
                anim.SetLayerWeight(27, 0f);
            }
            else if (suitSelection == SuitSelection.Robobob)
            {
                anim.SetLayerWeight(29, 0f);
            }
            else if (suitSelection == SuitSelection.Survivor)
            {
                anim.SetLayerWeight(31, 0f);
            }
            else if (suitSelection == SuitSelection.Tuxedo)
            {
                anim.SetLayerWeight(33, 0f);
            }
            else if (suitSelection == SuitSelection.Zombie)
            {
                anim.SetLayerWeight(35, 0f);
            }
            else if (suitSelection == SuitSelection.GoldSuit)
            {
                anim.SetLayerWeight(37, 0f);
            }

            SoundManager.PlaySFX("SHIELD(depleted)");
            Shield.SetActive(false);
            anim.SetBool("armor", false);
        }
    }

    /// <summary>
    /// Swaps the normal fuel bar for the special one and sets the special frame icon.
    /// </summary>
    void SpecialFuel(bool special)
    {
        progressNormal.SetActive(false);
        progressSpecial.SetActive(special);

        FuelFrame.spriteName = "fuell_icon(special)";
    }

    /// <summary>
    /// Ends special mode after time seconds. It restores the normal bar and icon, refills fuel to
    /// 100 and empties superFuel, and during a Rainbow swap it returns gunSelection to Rainbow with
    /// its stats. A running stone countdown is stopped first so it cannot lower the refill.
    /// </summary>
    IEnumerator SpecialDuration(float time)
    {
        yield return new WaitForSeconds(time);
        progressNormal.SetActive(true);
        progressSpecial.SetActive(false);

        StopCoroutine("FuelCountTo");
        bob.fuel = 100f;
        bob.superFuel = 0f;

        if(SpecialRainbow)
        {
            gunSelection = GunSelection.Rainbow;
            SetGunSetUp();
            SpecialRainbow = false;
        }

        FuelFrame.spriteName = "fuell_icon";
        isSpecial = false;
    }

    /// <summary>
    /// Sets dead and picks one of three outcomes. Before the extra life has been used, it shows the
    /// offer; after a revive with the revenge perk, it shows the last-resort screen and raises
    /// onLastResort; otherwise it ends the run and reports the results.
    /// </summary>
    public void GameOverDude()
    {
        dead = true;

        // Both joysticks are stopped only on the first call.
        if (resetJoy)
        {
            endJoy_01.CustomStop();
            endJoy_02.CustomStop();
            resetJoy = false;
        }

        if (!hasExtraLife)
        {
            ExtraLifeGO.SetActive(true);
        }
        else if(lastResort)
        {
            _LastResort.SetActive(true);
            if (onLastResort != null) onLastResort();
        }
        else if (!lastResort)
        {
            UISplit.SetActive(true);
            // The score stored in player data, reset to 0 in Start, is what gets compared and
            // saved, not bob.score.
            JSONNode score = SIS.DBManager.GetPlayerData("score");

            if (score.AsInt > oldScore)
            {
                hasHighScore = true;
                InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Score, score.AsInt);
            }

            // Only coins earned after the revive are reported. With 150 coins at the revive and
            // 230 at the end, 80 is reported.
            int tmpCoins = bob.coins - beforeExtra;
            gameOver.OnGameOver(tmpCoins, bob.diamonds, score.AsInt);

            // A stored user id is required before the score is posted.
            if (!string.IsNullOrEmpty(fbuser.id))
            {
                SendScore(fbuser.id, fbuser.first_name, fbuser.last_name, score.AsInt, fbuser.email);
            }
        }
    }

    /// <summary>
    /// Adds fuel without a cap and clears the dry flag; Update cuts the total to 100 on the next
    /// frame.
    /// </summary>
    public void AddEnergy(int energy) { bob.fuel += energy; hasNoFuel = false; }

    /// <summary>
    /// Revives the character for the extra life. It refreshes the stored totals for the game-over
    /// screen, shows the life bomb for two seconds, plays the death animation in reverse, refills
    /// fuel, restores one life, clears dead and grants two seconds of BobBlink invincibility.
    /// </summary>
    public void LifeActivate()
    {
        totCoins = SIS.DBManager.GetFunds("coins");
        gameOver.GetTotal(totCoins, totDiamonds, oldScore);
        
        hasExtraLife = true;
        // DeathSound leaves hasShot set, so it must be cleared here or no gun could fire after the
        // revive.
        hasShot = false;
        LifeBomb.gameObject.SetActive(true);
        lifeExplosionFollow.FollowExplosion();
        StartCoroutine(ExtraExplosion());
        anim.SetBool("death", false);
        anim.SetBool("reverse", true);

        bob.fuel = 100f;
        hasNoFuel = false;
        bob.life = 1;
        dead = false;
        // Recorded so GameOverDude reports only coins earned after this point.
        beforeExtra = bob.coins;
        if (onExtraLifeGet != null) onExtraLifeGet();
        StartCoroutine(BobBlink());
    }

    IEnumerator ExtraExplosion()
    {
        yield return new WaitForSeconds(2f);
        LifeBomb.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the run with the full coin count, unlike GameOverDude, which subtracts beforeExtra. It
    /// saves a better score and posts it when a user id is stored.
    /// </summary>
    public void RealGameOver()
    {
        UISplit.SetActive(true);
        JSONNode score = SIS.DBManager.GetPlayerData("score");
        gameOver.OnGameOver(bob.coins, bob.diamonds, score.AsInt);

        if (score.AsInt > oldScore)
        {
            hasHighScore = true;
            InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Score, score.AsInt);
        }

        if (!string.IsNullOrEmpty(fbuser.id))
        {
            SendScore(fbuser.id, fbuser.first_name, fbuser.last_name, score.AsInt, fbuser.email);
        }
    }

    /// <summary>
    /// Shows the results without saving a high score or posting the score.
    /// </summary>
    public void NoInternetOk()
    {
        UISplit.SetActive(true);
        JSONNode score = SIS.DBManager.GetPlayerData("score");
        gameOver.OnGameOver(bob.coins, bob.diamonds, score.AsInt);
    }

    /// <summary>
    /// Finishes a revive: stops the reverse animation, restores the gun sprite and animator layer
    /// for currGun and re-enables the spawner.
    /// </summary>
    void StopReverseAnim()
    {
        anim.SetBool("reverse", false);
        gun.sprite = guns[currGun];
        gunAnim.SetLayerWeight(currGun, 1);
        spawnManager.enabled = true;
    }

    /// <summary>
    /// Stops input effects at death. It clears the movement and shooting flags and jets, hides the
    /// BFL beam by scaling its x to 0, and sets hasShot so no gun fires until LifeActivate clears
    /// it.
    /// </summary>
    void DeathSound()
    {
        isMoving_02 = false;
        partSys.enableEmission = false;
        specialPartSys.enableEmission = false;
        isShooting = false;
        isMoving = false;
        Megabullet.transform.localScale = new Vector3(0, 1, 1);
        mega.isShoot = false;
        hasShot = true;
    }

    /// <summary>
    /// Lowers powerTime by the share of duration that passed this frame and returns it. duration
    /// must be above 0; Update calls this only while bob.powerUp is positive, and pickups set both
    /// to the same value.
    /// </summary>
    float PowerUpTimer(float duration)
    {
        powerTime -= (Time.deltaTime / duration);
        return powerTime;
    }

	/// <summary>
	/// Subscribes to the static joystick and special-effect events. OnDisable removes the same
	/// handlers, so a disabled character stops receiving them.
	/// </summary>
	private void OnEnable()
    {
        EasyJoystick.On_JoystickMoveStart += HandleOn_JoystickMoveStart;
        EasyJoystick.On_JoystickTouchUp += HandleOn_JoystickMoveEnd;
        EasyJoystick.On_JoystickMove += HandleOn_JoystickMove;
        SpecialFxManager.spFx += HandlespFx;
        SpecialFxManager.specialFxDisable += FxDisable;
    }

    private void OnDisable()
    {
        EasyJoystick.On_JoystickMoveStart -= HandleOn_JoystickMoveStart;
        EasyJoystick.On_JoystickTouchUp -= HandleOn_JoystickMoveEnd;
        EasyJoystick.On_JoystickMove -= HandleOn_JoystickMove;
        SpecialFxManager.spFx -= HandlespFx;
        SpecialFxManager.specialFxDisable -= FxDisable;
    }

    /// <summary>
    /// Shows the completed-mission banner and pays the coin and crystal rewards to both the run
    /// counters and the stored funds. It then plays the missionCompleted tween forward and, through
    /// MissionCompleteBack, backward 2 seconds later.
    /// </summary>
    void OnMission(string missionTexture, string missionDescription, int _Creward, int _Dreward, bool Greward)
    {
        missionCompleteIcon.spriteName = missionTexture;
        missionCompleteDesc.text = missionDescription;

        // Update Rewards
        bob.coins += _Creward;
        bob.diamonds += _Dreward;

        // Save it to Inventory!
        SIS.DBManager.IncreaseFunds("coins", _Creward);
        SIS.DBManager.IncreaseFunds("crystal", _Dreward);

        HOTween.PlayForward("missionCompleted");
        StartCoroutine("MissionCompleteBack");
    }

    IEnumerator MissionCompleteBack()
    {
        yield return new WaitForSeconds(2);
        HOTween.PlayBackwards("missionCompleted");
    }

    /// <summary>
    /// Resumes shooting when a special effect ends: isShooting is set again and a 0.2-second
    /// BulletCooldown clears hasShot.
    /// </summary>
    void FxDisable()
    {
        isShooting = true;
        fxEnable = false;
        StartCoroutine(BulletCooldown(0.2f));
    }

    /// <summary>
    /// A special effect pauses shooting. isShooting is cleared, and fxEnable blocks
    /// HandleOn_JoystickMove until FxDisable runs.
    /// </summary>
    void HandlespFx()
    {
        isShooting = false;
        fxEnable = true;
        StopCoroutine("BulletCooldown");
    }

    /// <summary>
    /// Touching the move joystick stops any drift and starts the jet of the current mode. Touching
    /// the aim joystick sets isMoving and drops its dead zone to 0, which its release restores to
    /// 37.
    /// </summary>
    void HandleOn_JoystickMoveStart(MovingJoystick move)
    {
        if (move.joystick.name == "MovingJoystick")
        {
            isMoving_02 = true;

            if (!isSpecial)
            {
                partSys.enableEmission = true;
            }
            else if (isSpecial)
            {
                specialPartSys.enableEmission = true;
            }

            joyDirx = 0;
            joyDiry = 0;
        }

        if (move.joystick.name == "RotationJoystick")
        {
            isMoving = true;
            move.joystick.deadZone = 0;
        }
    }

    /// <summary>
    /// Handles each joystick move, ignored while an effect runs or the character is dead. The aim
    /// joystick turns shooting on and sets facing, bullet direction, beam direction and tilt from
    /// the sign of x. The move joystick sets facing only while not aiming, then picks the joystick
    /// speed.
    /// </summary>
    void HandleOn_JoystickMove(MovingJoystick move)
    {
        if (fxEnable == false && dead == false)
        {
            if (move.joystick.name == "RotationJoystick")
            {
                isShooting = true;
                joystickoff = false;

                // A positive x leaves the character unflipped and gives negative bullet speeds; a
                // negative x mirrors the character and gives positive speeds. An x of exactly 0
                // changes neither.
                if (move.joystickAxis.x > 0)
                {
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                    if (!isSlowMo)
                    {
                        bulletSpeed = -normalBulletSpeed;
                        SuperBulletSpeed = -specialBulletSpeed;
                    }
                    else if (isSlowMo)
                    {
                        // In slow motion the speeds are doubled to match the halved time scale, so
                        // 6 becomes -12 or 12.
                        bulletSpeed = -normalBulletSpeed * 2f;
                        SuperBulletSpeed = -specialBulletSpeed * 2f;
                    }
                    bulletScale = 1f;
                    mega.megaSpeed = 50f;
                    mega.isShoot = true;
                    move.joystick.inverseYAxis = false;
                    // The tilt uses the angle stored by the previous event, since axis is updated
                    // only after both branches.
                    transform.eulerAngles = new Vector3(0, 0, axis + -89); // For horizontal Aim
                }

                if (move.joystickAxis.x < 0)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                    if (!isSlowMo)
                    {
                        bulletSpeed = normalBulletSpeed;
                        SuperBulletSpeed = specialBulletSpeed;
                    }
                    else if (isSlowMo)
                    {
                        bulletSpeed = normalBulletSpeed * 2f;
                        SuperBulletSpeed = specialBulletSpeed * 2f;
                    }
                    bulletScale = -1f;
                    mega.megaSpeed = -50f;
                    mega.isShoot = true;
                    move.joystick.inverseYAxis = false;
                    transform.eulerAngles = new Vector3(0, 0, axis + 89);  // For horizontal Aim
                }

                axis = move.Axis2Angle(true);
            }

            if (move.joystick.name == "MovingJoystick")
            {
                // The move joystick turns the character only while the aim joystick is idle. Its
                // flip is the reverse of the aiming branch for the same x sign, while the speeds
                // and bulletScale match that branch.
                if (!isMoving)
                {
                    if (move.joystickAxis.x > 0)
                    {
                        gameObject.transform.localScale = new Vector3(-1, 1, 1);
                        if (!isSlowMo)
                        {
                            bulletSpeed = -normalBulletSpeed;
                            SuperBulletSpeed = -specialBulletSpeed;
                        }
                        else if (isSlowMo)
                        {
                            bulletSpeed = -normalBulletSpeed * 2f;
                            SuperBulletSpeed = -specialBulletSpeed * 2f;
                        }
                        bulletScale = 1f;
                        mega.megaSpeed = 50f;
                        mega.isShoot = true;
                        move.joystick.inverseYAxis = false;
                    }

                    if (move.joystickAxis.x < 0)
                    {
                        gameObject.transform.localScale = new Vector3(1, 1, 1);
                        if (!isSlowMo)
                        {
                            bulletSpeed = normalBulletSpeed;
                            SuperBulletSpeed = specialBulletSpeed;
                        }
                        else if (isSlowMo)
                        {
                            bulletSpeed = normalBulletSpeed * 2f;
                            SuperBulletSpeed = specialBulletSpeed * 2f;
                        }
                        bulletScale = -1f;
                        mega.megaSpeed = -50f;
                        mega.isShoot = true;
                        move.joystick.inverseYAxis = false;
                    }
                }

                joystickMoveAxis.x = move.joystickAxis.x;

                if (!isSpeedUp)
                {
                    speedUpFx.SetActive(false);
                }

                // The joystick speed comes from the first true case: speed-up 2, slow motion 2.4,
                // frozen 1, fueled 1.4, dry 0.9.
                if (isSpeedUp)
                {
                    speedUpFx.SetActive(true);
                    move.joystick.speed = new Vector2(2, 2);
                }
                else if (isSlowMo)
                {
                    move.joystick.speed = new Vector2(2.4f, 2.4f);
                }
                else if (isFrozen)
                {
                    move.joystick.speed = new Vector2(1f, 1f);
                }
                else if (!hasNoFuel)
                {
                    move.joystick.speed = new Vector2(1.4f, 1.4f);
                }
                else if (hasNoFuel)
                {
                    move.joystick.speed = new Vector2(0.9f, 0.9f);
                }
            }
        }
    }

    /// <summary>
    /// Handles joystick release. Releasing the aim joystick stops shooting and the beam and
    /// restores the dead zone. Releasing the move joystick starts the drift that Update applies, at
    /// the release axis or a fifth of it when dry, so an x of 0.8 drifts at 0.8 or 0.16 units per
    /// second.
    /// </summary>
    void HandleOn_JoystickMoveEnd(MovingJoystick move)
    {
        gunAnim.SetBool("shoot", false);

        if (move.joystick.name == "RotationJoystick" && fxEnable == false)
        {
            isShooting = false;
            isMoving = false;
            Megabullet.transform.localScale = new Vector3(0, 1, 1);
            mega.isShoot = false;
            move.joystick.deadZone = 37;
        }

        if (move.joystick.name == "MovingJoystick")
        {
            joystickoff = true;
            speedUpFx.SetActive(false);

            if (!hasNoFuel)
            {
                // Only non-zero axes are copied; a zero axis keeps whatever drift value it already
                // had.
                if (move.joystickAxis.x < 0 || move.joystickAxis.x > 0)
                {
                    joyDirx = move.joystickAxis.x;
                }
                if (move.joystickAxis.y < 0 || move.joystickAxis.y > 0)
                {
                    joyDiry = move.joystickAxis.y;
                }
            }
            else if (hasNoFuel)
            {
                if (move.joystickAxis.x < 0 || move.joystickAxis.x > 0)
                {
                    joyDirx = move.joystickAxis.x / 5;
                }
                if (move.joystickAxis.y < 0 || move.joystickAxis.y > 0)
                {
                    joyDiry = move.joystickAxis.y / 5;
                }
            }


            isMoving_02 = false;
            partSys.enableEmission = false;
            specialPartSys.enableEmission = false;
        }

        // All shoot flags are cleared on any release, whichever joystick it was.
        anim.SetBool("shoot", false);
        anim.SetBool("special", false);
        anim.SetBool("armorShoot", false);
        anim.SetBool("specialArmor", false);

        gunAnim.SetBool("shoot", false);
    }
    #endregion
    #region "FB + Other Stuff"
    /// <summary>
    /// Sets the unique id that BuildMessage puts in its outer layer. Only when a first name is
    /// given does it build an MSG message and post it; a kill count of 0 in player data is sent as
    /// nul.
    /// </summary>
    public void SendScore(string id, string name = null, string lastname = null, int score = 0, string email = null)
    {
        Settings.uniqueId = id;
        if (name != null)
        {
            string abTest = string.Empty;

            abTest = "nul";

            JSONNode enemyKills = DBManager.GetPlayerData("enemykills");
            string kCounter = string.Empty;
            string wCount = spawnManager.waveCount.ToString();

            if (enemyKills.AsInt > 0)
            {
                kCounter = enemyKills.AsInt.ToString();
            }
            else
            {
                kCounter = "nul";
            }

            // The items follow the action name in this order: id, first name, last name, score,
            // email, test field, kills, waves.
            string msg = BuildMessage("MSG", new string[] { id, name, lastname, score.ToString(), email, abTest, kCounter, wCount });
            StartCoroutine(SendMainMsg(msg));

            id = string.Empty;
            name = string.Empty;
            lastname = string.Empty;
            score = 0;
            email = string.Empty;
            abTest = string.Empty;
        }
    }

    /// <summary>
    /// Posts the message as form field msg to Url with a custom User-Agent header. A reply of 32 or
    /// more characters is decrypted with the current session key and becomes the new key, which
    /// BuildMessage then uses; a shorter reply keeps the key. If building the request throws, the
    /// exception is logged and nothing is sent.
    /// </summary>
    IEnumerator SendMainMsg(string msg)
    {
        WWW www = null;
        WWWForm form = new WWWForm();
        form.AddField("msg", msg);

        Hashtable head = new Hashtable();
        head.Add("User-Agent", "ZALVAVIK");

        Dictionary<string, string> send = new Dictionary<string, string>();
        send.Add("User-Agent", "ZALVAVIK");

        try
        {
            www = new WWW(Url, form.data, send);
        }
        catch (System.SystemException e)
        {
            Debug.Log(e);
        }

        if (www != null)
        {
            yield return www;
            string tmpText = www.text;
            if (tmpText.Length < 32)
            {
            }
            else
            {
                string decrypted = Crypt.RijnDec(Settings.sesKey, tmpText);
                Settings.sesKey = decrypted;
            }

            // rivalScore is enabled only after a run that set a new best.
            if (www.isDone && hasHighScore)
            {
                rivalScore.enabled = true;
            }
        }
    }

    /// <summary>
    /// Joins action and items with Settings.msgSplitter and ends with the value of RND.Next(). The
    /// inner layer is encrypted with the session key once it has 32 or more characters, otherwise
    /// with InitKey. For any action but INIT, the unique id and a splitter are put in front and the
    /// result is encrypted again with InitKey.
    /// </summary>
    string BuildMessage(string action, string[] items)
    {
        string txt = string.Empty;

        txt += action;

        for (int n = 0; n < items.Length; n++)
        {
            txt += Settings.msgSplitter;
            txt += items[n];
        }

        txt += Settings.msgSplitter;
        txt += RND.Next().ToString();

        // For MSG with items a and b, the plain text is MSG, a, b and the number, each separated
        // by the splitter, before this step.
        if (Settings.sesKey.Length < 32)
        {
            txt = Crypt.RijnEnc(InitKey, txt);
        }
        else
        {
            txt = Crypt.RijnEnc(Settings.sesKey, txt);
        }

        if (action != "INIT")
        {
            txt = Settings.uniqueId + Settings.msgSplitter + txt;
            txt = Crypt.RijnEnc(InitKey, txt);
        }

        
        return txt;
    }

    /// <summary>
    /// Returns the MD5 hash of the input's ASCII bytes as 32 uppercase hex characters, two per hash
    /// byte. Characters outside ASCII are turned into question marks before hashing.
    /// </summary>
    public string Md5Sum(string input)
    {
        MD5 md5 = System.Security.Cryptography.MD5.Create();

        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);

        byte[] hash = md5.ComputeHash(inputBytes);

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }

        return sb.ToString();
    }
    #endregion
}
