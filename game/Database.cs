/*
 * Declares the game's shared vocabulary of enums, covering path layers, object and item kinds,
 * triggers, tutorial and cutscene steps, status effects, load modes, platforms and image-effect
 * settings, plus one constant derived from them. None of these members holds state or logic. Unity
 * saves an enum field as its underlying integer. Inserting or reordering members in an enum
 * without explicit values therefore shifts the stored meaning of every later member in scenes,
 * prefabs and saved data.
 */
using UnityEngine;

/// <summary>
/// Members number from 0 in order, so Entity is 4. TILE.LAYERS.ENTITY copies that value, so
/// reordering this enum also changes that constant.
/// </summary>
[System.Serializable]
public enum PathID{Enemy, Player, Blocked, Flying, Entity, All}
[System.Serializable]
public enum ObjectTypes{Enemy, Static, Chest, Door, Player, Destructable}
[System.Serializable]
public enum EnemyTypes{Basic, Guard, Patrol}
/// <summary>
/// Unknown is 0, the default of any unset ItemTypes field, so an item whose type was never assigned
/// reads as Unknown rather than as a Key.
/// </summary>
[System.Serializable]
public enum ItemTypes{Unknown, Key, Weapon, Armor, Potion, Quest}
[System.Serializable]
public enum SEQUENCE_TYPES{ACTOR_ACTION, CAMERA_ACTION, CONVERSATION, NOTIFICATION, MISC_ACTION, TUTORIAL_ACTION}
[System.Serializable]
public enum InteractiveType {Loot, Lore}
[System.Serializable]
public enum TriggerTypes {Event, Notification, Panel, Teleport, SecretDoor, EndOfLevel, CloseDoor, OpenDoor, UnlockDoor, Ambush, EnableObjects, ToggleWater, StartEscort, DisableObjects, CloseSecretDoor, ToggleAnyDoor, ToggleObjects, ToggleLever, SpawnEnemies}
[System.Serializable]
public enum TUTORIAL_ACTIONS{WAIT_FOR_ROTATE, WAIT_FOR_ZOOM, WAIT_FOR_FIRE1, WAIT_FOR_END_TURN, WAIT_FOR_INVENTORY, WAIT_FOR_CHANGE_PLAYERS, WAIT_FOR_SELECT, WAIT_FOR_SELECTION, WAIT_FOR_CONFIRMATION, MESSAGE, BOBBING_ARROW, DISMISS_ARROW, WAIT_FOR_PLAYER_TURN, WAIT_FOR_ATTACK, WAIT_FOR_CHANGE_ABILITY}
[System.Serializable]
public enum WallObjectOrientation {North, East, South, West}

/// <summary>
/// All is 0, so a field that was never set defaults to every user rather than to one named
/// character.
/// </summary>
[System.Serializable]
public enum ItemUsers{All, Aegon, Roy, Pater, Winfred}
[System.Serializable]
public enum Stores{Weapon, Armor, Potion}
[System.Serializable]
public enum PotionTypes{Healing, Cure, Strength, Defense, Speed, Fortify, UnStun, Antidote, Thaw, Douse, Accuracy}

/// <summary>
/// The trailing count member takes the next value after Trap_Stun (22), which is 23, equal to the
/// number of real IDs before it. Adding an ID anywhere before count raises it by one.
/// </summary>
[System.Serializable]
public enum StatusID {Default, Buff_Status, Recover, Taunt, Egon_Ignite, Egon_Freeze, Egon_Shield, Ray_Shield, Peter_Stun, Winston_Ignite, Goopy_Poison, Banshee_Stun, Gargoyle_Ignite, Goblin_Ignite, Mummy_Poison, Ogre_Stun, Zombie_Poison, Flask_Effect, Defend, Trap_Ignite, Trap_Freeze, Trap_Poison, Trap_Stun, count}
/// <summary>
/// NONE is 0, so a zeroed or unset effect field means no effect.
/// </summary>
[System.Serializable]
public enum statusEffects {NONE, FIRE, ICE, POISON, STUN, KNOCKBACK, SHIELD, CURE, TAUNT, FLASK, DEFEND, DISARM, UNSTUN, LIFESTEAL, GOLDSTEAL, DOUBLEATTACK, RESTOREATTACK, MOVEBOOST, ATTACKBOOST, EQUIP_DEFENSEBOOST, STATUSIMMUNE, EQUIP_FORTIFYHEALTH, EQUIP_MOVEBOOST, THAW, DOUSE, ANTIDOTE, ACCURACY}

[System.Serializable]
public enum EnemyStates {Initial, Inactive, Patrol, Pursue}
[System.Serializable]
public enum EnemyTarget {Closest, Weakest, RandomInRange}

[System.Serializable]
public enum AttackShapes {Single, Self, AoE, Blast, Cleave, Charge}

// Held in PlayerPrefs "gLoadType"; ESMasterObject writes 0, 2 and 4 there as raw ints.
[System.Serializable]
public enum DungeonLoadType {Initial = 0, Reload = 1, Transition = 3, LoadGame = 2, LoadAutoSave = 4}

[System.Serializable]
public enum DeviceTypes {PC, Web, Mac, iOS, Android, BlackBerry}
[System.Serializable]
public enum ControllerTypes {Sony, OUYA, NVIDIA, XBOX}
[System.Serializable]
public enum DIRECTIONS {LEFT, RIGHT, UP, DOWN}

[System.Serializable]
public enum ACTOR_ACTIONS {LOCATION, WALK_TO, TURN_ACTORS_ON, TURN_ACTORS_OFF, PLAY_ANIMATION}
[System.Serializable]
public enum CAMERA_ACTIONS {LOCATION, PLAY_ANIMATION, CAMERA_FADE_IN, CAMERA_FADE_OUT, DISABLE_CUTSCENECAMERA, ENABLE_CUTSCENECAMERA, SET_CAMERATARGET, SHAKE_CAM}
// Index into a notification's platformText / uniqueID (0 touch, 1 PC, 2 console, 3 OUYA, as the tutorial's uniqueID).
[System.Serializable]
public enum PLATFORM_TEXT {TOUCH, PC, CONSOLE, OUYA, XBOX}

// Lines of DMLocalization's MESSAGE table
public enum MESSAGES {DESTRUCTABLE_DESTROYED = 73, DESTRUCTABLE_DAMAGED = 74}

// Node groups of the path grid
public class TILE
{
	public class LAYERS
	{
		/// <summary>
		/// PathID.Entity is the fifth member (Enemy 0 through Entity 4), so this is the constant 4,
		/// usable where an int layer index is needed without a cast at each use.
		/// </summary>
		public const int ENTITY = (int)PathID.Entity;
	}
}

[System.Serializable]
public enum EZGuiTypes{Low, Normal, High}

[System.Serializable]
public enum TransparencyState {VISIBLE, FADING_OUT, FADING_IN, INVISIBLE}

/// <summary>
/// The explicit values match declaration order, so casting an int from 0 to 3 selects the same mode
/// even if the members are listed in another order.
/// </summary>
[System.Serializable]
public enum EdgeDetectMode {TriangleDepthNormals = 0, RobertsCrossDepthNormals = 1, SobelDepth = 2, SobelDepthThin = 3 }
			
[System.Serializable]
public enum SunShaftsResolution {Low = 0, Normal = 1, High = 2}
			
[System.Serializable]
public enum ShaftsScreenBlendMode {Screen = 0, Add = 1}

[System.Serializable]
public enum LensflareStyle34 {Ghosting = 0, Anamorphic = 1, Combined = 2}

[System.Serializable]
public enum TweakMode34 {Basic = 0, Complex = 1}

[System.Serializable]
public enum HDRBloomMode {Auto, On, Off}
