/*
 * Declares the game's global enums, outside any namespace, used as integer codes for game flow,
 * items and cosmetics, audio, input, the level editor and scenes. Many use explicit values that
 * skip numbers, run out of declaration order, start at 1 or -1, or repeat a value, so the number
 * held decides which name applies, not the position in the list. An unset field or default(T)
 * holds 0, which is a named member in only some of them.
 */
using System;

public enum AnimState
{
	none = 0,
	intro = 1,
	outro = 2,
}

[Serializable]
public enum AnimType
{
	none = 0,
	step = 1,
	countinous = 2,
}

public enum BallActionType
{
	Step = 0,
	JumpForward = 1,
	JumpUp = 2,
	SpringNext = 3,
	SpringNow = 4,
	Appear = 5,
}

public enum BehavState
{
	OnStateEnter = 0,
	OnStateExit = 1,
	OnBoth = 2,
	None = 3,
}

public enum CharacterId
{
	Blob = 0,
	Alien = 1,
	Hei = 2,
	Pickachu = 3,
	Tubbie = 4,
	Toothless = 5,
	Mouse = 6,
	Ox = 7,
	Tiger = 8,
	Rabbit = 9,
	Dragon = 10,
	Pony = 11,
	Sheep = 12,
	Monkey = 13,
	Chicken = 14,
	Dog = 15,
	Pig = 16,
	Puffer = 17,
	Fox = 18,
	Monster = 19,
	Pumpkin = 20,
	Snowman = 21,
	Panda = 22,
	Unicorn = 23,
	/// <summary>
	/// Classic repeats Blob's value 0, so the two names are one value: comparisons cannot tell them
	/// apart, Enum.Parse of either gives 0, and ToString on 0 may return either name.
	/// </summary>
	Classic = 0,
}

public enum CloudSaveAutoSync
{
	Undecided = 0,
	Off = 1,
	On = 2,
}

public enum ColorId
{
	TileBase = 0,
	TileGreen = 1,
}

/// <summary>
/// Unselected is -1, so an unset field or default(DailyChallengeDifficulty) is Easy (0), not
/// Unselected; Enum.GetValues orders by unsigned magnitude and so lists Unselected last.
/// </summary>
public enum DailyChallengeDifficulty
{
	Unselected = -1,
	Easy = 0,
	Medium = 1,
	Hard = 2,
}

/// <summary>
/// WeightForDifficulty pairs one of these levels with a float weight.
/// </summary>
public enum Difficulty
{
	VERY_EASY = 0,
	EASY = 1,
	MEDIUM = 2,
	HARD = 3,
	VERY_HARD = 4,
}

public enum EGameMode
{
	eGameMode_PVE = 0,
	eGameMode_Relay = 1,
	eGameMode_Arena = 2,
	eGameMode_RealFight = 3,
	eGameMode_Endless = 4,
}

public enum EditorInputMode
{
	Button = 0,
	AxisIsGreaterThanZero = 1,
	AxisIsLessThanZero = 2,
}

public enum EditorInputType
{
	empty = 0,
	mouseScrollWheelAxisIsGreaterThanZero = 1,
	mouseScrollWheelAxisIsLessThanZero = 2,
	mouseRightClick = 3,
}

public enum EffectType
{
	none = 0,
	shield = 1,
	doubleScore = 2,
	doubleCoins = 3,
	extraScore = 4,
	extraCoins = 5,
	ghostState = 6,
	revivable = 7,
	autoRevivable = 8,
}

/// <summary>
/// The underlying type is uint, so converting to int needs a cast, and no member is 0, so an unset
/// value names no reward type.
/// </summary>
public enum EnumAdRewardType : uint
{
	eAdRewardType_Random = 1u,
	eAdRewardType_TreasureBox = 2u,
}

/// <summary>
/// Values 1 and 8 are skipped, so casting either integer gives an unnamed FaceId for which
/// Enum.IsDefined returns false.
/// </summary>
public enum FaceId
{
	None = 0,
	DiverGlasses = 2,
	GasMask = 3,
	GlassFunny1 = 4,
	GlassFunny2 = 5,
	Jason = 6,
	MAD = 7,
	Pacifier = 9,
	Scream = 10,
	SkiGlasses = 11,
	Sunglasses1 = 12,
	Sunglasses2 = 13,
	Sunglasses3 = 14,
	Sunglasses4 = 15,
	Sunglasses5 = 16,
	WeldingMask = 17,
	TheatreMask1 = 18,
	TheatreMask2 = 19,
	Fawkes = 20,
	NoFace = 21,
	Clown = 22,
	Tiki = 23,
	Sunglasses6 = 24,
}

/// <summary>
/// Numbers are explicit and gapped, and 54–59 are declared after 60–62, so Enum.GetValues, which
/// sorts by value, returns them in a different order than written; integer conversions must use
/// these exact values.
/// </summary>
public enum GameCondition
{
	gameStart = 0,
	death = 1,
	passCheckPoint = 2,
	reachTerminalPoint = 3,
	relay = 4,
	jump = 5,
	doubleJump = 6,
	passSpine = 7,
	passMovingPlat = 8,
	revive = 11,
	stageClear = 12,
	gainPoints = 13,
	gainCoins = 14,
	stageTry = 15,
	gainLeagueGameChest = 16,
	reachRank = 17,
	leagueGameChampion = 18,
	arenaGameWin = 19,
	obtainCharacter = 21,
	obtainEquipment = 22,
	finishLeagueGame = 30,
	finishArenaGame = 31,
	openChest = 32,
	CompleteEasyChallenge = 36,
	CompleteNormalChallenge = 37,
	CompleteHardChallenge = 38,
	spendCoins = 39,
	spendGems = 40,
	gainGems = 41,
	deathBySpine = 42,
	deathByStrike = 43,
	combo2 = 45,
	combo3 = 46,
	combo5 = 47,
	combo10 = 48,
	arenaGameStart = 50,
	leagueGameStart = 51,
	JumpForward = 52,
	JumpUp = 53,
	clearElementByNorScale = 60,
	singleJumpCount = 61,
	continuousJumpCount = 62,
	obtainedHoops = 54,
	pickedCoins = 55,
	combo2Time = 56,
	combo3Time = 57,
	combo5Time = 58,
	combo10Time = 59,
}

/// <summary>
/// Uninitialized is 0, so an unset GameState reads as Uninitialized.
/// </summary>
public enum GameState
{
	Uninitialized = 0,
	Initialized = 1,
	BallAppeared = 2,
	Playing = 3,
	FinishedSuccess = 4,
	FinishedFailed = 5,
	Paused = 6,
	Death = 7,
}

public enum Gender
{
	UNKNOW = 0,
	MALE = 1,
	FEMALE = 2,
}

public enum GooglePlayEvents
{
	DailyChallengeReward = 0,
	DoubleCoinSucceeded = 1,
	OfferWallCompleted = 2,
	CoinsPurchased = 3,
	CharacterSpinned = 4,
	CheckpointUsed = 5,
	SongPurchased = 6,
	InterstitialAppeared = 7,
	RewardedVideoWatched = 8,
	Tutorial1Succeeded = 9,
	Tutorial2Succeeded = 10,
	Tutorial3Succeeded = 11,
	Tutorial4Succeeded = 12,
	StageSucceeded = 13,
	StageFailed = 14,
	DailyChallengeSucceeded = 15,
	DailyChallengeFailed = 16,
	StarsEarned = 17,
}

public enum HandId
{
	None = 0,
	Angle = 1,
	Ayakashi = 2,
	Bamboo = 3,
	BaseBall = 4,
	Boxer = 5,
	Captain = 6,
	Death = 7,
	Evil = 8,
	Gentleman = 9,
	Knight = 10,
	Mario = 11,
	MonkeyKing = 12,
	Pirate = 13,
	Soldier = 14,
	Teacher = 15,
	Wizard = 16,
	Wolverine = 17,
	SteamPunk = 18,
	Chopper = 19,
}

/// <summary>
/// HatId repeats HandId's names and values 0–19 and adds 20–22, so an integer cast from HatId to
/// HandId keeps the name only up to 19.
/// </summary>
public enum HatId
{
	None = 0,
	Angle = 1,
	Ayakashi = 2,
	Bamboo = 3,
	BaseBall = 4,
	Boxer = 5,
	Captain = 6,
	Death = 7,
	Evil = 8,
	Gentleman = 9,
	Knight = 10,
	Mario = 11,
	MonkeyKing = 12,
	Pirate = 13,
	Soldier = 14,
	Teacher = 15,
	Wizard = 16,
	Wolverine = 17,
	SteamPunk = 18,
	Chopper = 19,
	Antlers = 20,
	Christmas = 21,
	Viking = 22,
}

public enum InputEventType
{
	Jump = 0,
	HoldDown = 1,
	HoldUp = 2,
	Back = 3,
	Select = 4,
	Tap = 5,
	Input = 6,
	BeatDown = 7,
}

public enum LOGID
{
	DlgFightMain = 0,
	SpellsAndEffectManager = 1,
	Old = 2,
	Panel = 3,
	GoToMain = 4,
	GG = 5,
}

public enum LaneType
{
	Easy = 0,
	Medium = 1,
	Hard = 2,
	Bonus = 3,
}

/// <summary>
/// Actions are numbered in spaced bands (1–2, 40–44, 100–114, 200–208, 225–233, 250–273); a new
/// action needs an unused number, since a repeated value would make two actions indistinguishable.
/// </summary>
public enum LevelEditorActionType
{
	None = 0,
	CreateTileToSelectedPositions = 1,
	CreateXTileToSelectedPositions = 2,
	RemoveTileToSelectedPositions = 40,
	CopySelectedTile = 41,
	CutSelectedTile = 42,
	InsertXColumn = 43,
	DeleteXColumn = 44,
	PasteSelectedTile = 100,
	Redo = 101,
	Undo = 102,
	CreateNewLevel = 103,
	LoadLevel = 104,
	RenameLevel = 105,
	SaveLevel = 106,
	SaveAsLevel = 107,
	RestoreLevel = 108,
	DeleteLevel = 109,
	TestLevel = 110,
	TestLevelToSelectedPosition = 111,
	NextLayer = 112,
	PreviousLayer = 113,
	RefreshLevel3D = 114,
	GenerateEnvironment = 200,
	SaveEnvironment = 201,
	SaveAsEnvironment = 202,
	LoadEnvironment = 203,
	DeleteEnvironment = 204,
	RenameEnvironment = 205,
	ClearAllEnvironment = 206,
	GenerateEnvironmentAssistantSpline = 207,
	GenerateEnvironmentAlternativeMainSpline = 208,
	CreateCurvy = 225,
	SaveCurvy = 226,
	SaveAsCurvy = 227,
	LoadCurvy = 228,
	DeleteCurvy = 229,
	RenameCurvy = 230,
	AddCurvyNextControlPoint = 231,
	DeleteCurvySelectedPoint = 232,
	SaveAsCurvyWithLevelName = 233,
	ZoomIn = 250,
	ZoomOut = 251,
	Select = 252,
	OpenContextMenu = 253,
	FreeSelectStart = 254,
	QuadraticSelectStart = 255,
	CameraMove = 256,
	CameraMoveUp = 257,
	CameraMoveDown = 258,
	CameraMoveLeft = 259,
	CameraMoveRight = 260,
	ChangeCameraView = 261,
	ToggleTooltips = 262,
	ChangeShortcuts = 263,
	ResetProfile = 264,
	LastSelectionMoveUp = 265,
	LastSelectionMoveDown = 266,
	LastSelectionMoveLeft = 267,
	LastSelectionMoveRight = 268,
	SelectXTile = 269,
	ChangeLayout = 270,
	CameraDefaultPosition = 271,
	Camera3DShowOrHidePlatforms = 272,
	TestFromSelectAsEndless = 273,
}

public enum LevelEditorMovingType
{
	Up = 0,
	Down = 1,
	Left = 2,
	Right = 3,
}

/// <summary>
/// Numbering starts at 1, so 0 is not a lock type.
/// </summary>
public enum LockType
{
	coin = 1,
	diamond = 2,
	cash = 3,
	achievement = 4,
	chest = 5,
	activity = 6,
	activity_two = 7,
}

/// <summary>
/// HasSymbolAndMatch (3) equals HasSymbol | HasMatch (1 | 2), so OR-ing the two single states
/// yields it, and (state &amp; HasMatch) != 0 holds for both HasMatch and HasSymbolAndMatch.
/// </summary>
internal enum MatchState
{
	HasSymbol = 1,
	HasMatch = 2,
	HasSymbolAndMatch = 3,
}

public enum MovingTileState
{
	Left = 0,
	Right = 1,
}

public enum MusicSelectState
{
	Hidden = 0,
	Selecting = 1,
}

/// <summary>
/// Each Sample_ value is its plain counterpart plus 9894, e.g. Forest001 120 gives Sample_Forest001
/// 10014; the plain themes sit 100 apart from Laboratory at 20, with Menu at 1–2.
/// </summary>
public enum MusicType
{
	Menu001 = 1,
	Menu002 = 2,
	Laboratory001 = 20,
	Laboratory002 = 21,
	Forest001 = 120,
	Forest002 = 121,
	Forest003 = 122,
	Computer001 = 220,
	Computer002 = 221,
	Computer003 = 222,
	Office001 = 320,
	Office002 = 321,
	Playroom001 = 420,
	Playroom002 = 421,
	Sample_Laboratory001 = 9914,
	Sample_Laboratory002 = 9915,
	Sample_Forest001 = 10014,
	Sample_Forest002 = 10015,
	Sample_Computer001 = 10114,
	Sample_Computer002 = 10115,
	Sample_Office001 = 10214,
	Sample_Office002 = 10215,
	Sample_Playroom001 = 10314,
	Sample_Playroom002 = 10315,
}

public enum NativeAudioType
{
	Music = 0,
	Sound = 1,
	Voice = 2,
	Master = 3,
}

public enum PermissionType
{
	RECORD_AUDIO = 1,
}

/// <summary>
/// Empty (0) and None (4) are distinct values; an unset PickupType is Empty.
/// </summary>
public enum PickupType
{
	Empty = 0,
	Coin = 1,
	Point = 2,
	Relay = 3,
	None = 4,
}

public enum QualityPreset
{
	Low = 0,
	Medium = 1,
	High = 2,
}

/// <summary>
/// Rarity counts from 0 while Client.GameMain.EQuality numbers the same three tiers 1–3, so
/// converting by integer needs an offset of one: Rare is 1 here, eRare is 2.
/// </summary>
public enum Rarity
{
	Common = 0,
	Rare = 1,
	Legendary = 2,
}

public enum SaveDataType
{
	MainMenuSaveData = 0,
	OptionsSaveData = 1,
	InGameSaveData = 2,
	WorldMapSaveData = 3,
	ClientSaveData = 4,
}

/// <summary>
/// Init (4) is declared second but numbered after Loading (3), so numeric order differs from
/// declaration order; code mapping integers to scenes must use these values.
/// </summary>
public enum Scenes
{
	Splash = 0,
	Init = 4,
	MainMenu = 1,
	Ingame = 2,
	Loading = 3,
	LevelEditor = 5,
	RandomMenu = 6,
}

/// <summary>
/// None is -1, so an unset SelectedModule is ControlPanel (0).
/// </summary>
public enum SelectedModule
{
	None = -1,
	ControlPanel = 0,
	Editor2D = 1,
	Editor3D = 2,
	Curvy = 3,
}

public enum SharedGameFunction
{
	noFunction = 0,
	arenaGame = 1,
	leagueGame = 2,
	rankUp = 3,
	newCharacter = 4,
	passLevel = 5,
	None = 6,
}

public enum SoundPlayMode
{
	Normal = 0,
	Random = 1,
	PingPong = 2,
}

public enum SoundTriggerType
{
	particle = 0,
	animation = 1,
	onEnable = 2,
	onDisable = 3,
	onEnableDisableStop = 4,
	onEnableDisablePause = 5,
	Random = 6,
	sinusIntense = 7,
}

/// <summary>
/// Sounds are grouped into numbered bands (61–67, 101–125, 201–210, 301–305), with None at 0.
/// </summary>
public enum SoundType
{
	None = 0,
	SuccessEnd = 61,
	Game_Die = 62,
	Game_PickUp_Coin = 63,
	Game_StartAnim = 64,
	Game_EndAnim = 65,
	Game_Blob_Reveal = 66,
	Game_Checkpoint = 67,
	JumpOver01 = 101,
	JumpOver02 = 102,
	JumpOver03 = 103,
	JumpOver04 = 104,
	JumpOver05 = 105,
	JumpOver06 = 106,
	JumpOver07 = 107,
	JumpOver08 = 108,
	JumpOver09 = 109,
	JumpOver10 = 110,
	JumpOver11 = 111,
	JumpOver12 = 112,
	JumpUpA01 = 113,
	JumpUpA02 = 114,
	JumpUpA03 = 115,
	JumpUpB01 = 116,
	JumpUpB02 = 117,
	JumpUpB03 = 118,
	JumpUpC01 = 119,
	JumpUpC02 = 120,
	JumpUpC03 = 121,
	JumpUpD01 = 122,
	JumpUpD02 = 123,
	JumpUpD03 = 124,
	EyeBlink01 = 125,
	Bubble01 = 201,
	oilSplat01 = 202,
	LadyBirdFly01 = 203,
	Snail01 = 204,
	PCFan01 = 205,
	Stapler01 = 206,
	ToyHorse01 = 207,
	ToyTrain01 = 208,
	ToyTrain02 = 209,
	PCBeep01 = 210,
	LaborEnvironmentLoop = 301,
	ForestEnvironmentLoop = 302,
	ComputerEnvironmentLoop = 303,
	OfficeEnvironmentLoop = 304,
	KidsRoomEnvironmentLoop = 305,
}

public enum ThemeId
{
	Laboratory = 0,
	Jungle = 1,
	Computer = 2,
	Office = 3,
	Kidsroom = 4,
}

public enum TileType
{
	Empty = 0,
	Basic = 1,
	Start = 2,
	End = 3,
	Spike = 4,
	CeilingSpike = 5,
	HorizontalMoving = 6,
	VerticalGrowing = 7,
	Checkpoint = 8,
}

/// <summary>
/// Quality falls as the number rises, ultraHigh being 0 and low 3, the reverse of QualityPreset,
/// where Low is 0.
/// </summary>
public enum TypeShaderQuallity
{
	ultraHigh = 0,
	high = 1,
	medium = 2,
	low = 3,
}

public enum UnlockType
{
	UnlockedByDefault = 0,
	Achievement = 1,
	Coin = 2,
	Diamond = 3,
	Box = 4,
	VideoAd = 5,
}

public enum VoiceName
{
	BallKilled = 0,
	BallBorn = 1,
	BallLaneChange = 2,
	BallJump = 101,
}

/// <summary>
/// VoiceType numbers BallKilled and BallBorn 1 and 2, one above their VoiceName values 0 and 1, so
/// the two enums are not interchangeable by integer cast.
/// </summary>
public enum VoiceType
{
	BallKilled = 1,
	BallBorn = 2,
	Jump001 = 40,
	Jump002 = 41,
	Jump003 = 42,
	Jump004 = 43,
	ia_appear = 44,
	leia_appear = 45,
	lenido_appear = 46,
	pablo_am_appear = 47,
}
