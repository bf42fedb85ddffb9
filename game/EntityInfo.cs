/*
 * Holds one grid entity's combat and movement state: health, movement points, its attacks, and
 * status effects kept both in the live list gCurrentStatus and in 23-slot arrays indexed by status
 * ID, which Start replays. Update runs every frame and handles pause edges, idle variation,
 * sinking after death, and finishing attacks and projectiles. Path requests go out through
 * Seeker.StartPath, and each result comes back to PathComplete, which routes it by whichever scan
 * flag or cache index is set. Only one scan chain should therefore run at a time. Walking then
 * runs through FindPoint/Patrol/MoveTowards or EmbarkPath/PathUpdate and ends in Stop or StopPath,
 * which hand control back to gDM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Relies on members it does not declare (gDM, gDungeon, gGridPos, GetTile, SetTile, setPosition),
/// and overrides OnObjectSelected from its base.
/// </summary>
[System.Serializable]
public class EntityInfo : DynamicInfo {
	[HideInInspector]
	public GameObject gBlobShadow;
	/// <summary>
	/// Index of the path-cache entry currently being pathed. -1 means no path-cache scan is
	/// running, and PathComplete tests this before gBuildTargetCacheIndex to decide where a result
	/// belongs.
	/// </summary>
	[HideInInspector]
	public int gBuildPathCacheIndex;
	/// <summary>
	/// CachedPath entries for tiles the entity could step onto (empty tiles or tiles holding a
	/// hidden enemy), filled by BuildPathCache.
	/// </summary>
	public Array gPathCache;
	[HideInInspector]
	public int gBuildTargetCacheIndex;
	/// <summary>
	/// CachedPath entries for occupied tiles that might be attacked or interacted with.
	/// </summary>
	public Array gTargetCache;
	[HideInInspector]
	public GameObject myCollider;
	/// <summary>
	/// Read by ToggleLights. A hidden non-enemy entity has its lights switched off even when lights
	/// are requested on.
	/// </summary>
	public bool bEntityHidden;
	/// <summary>
	/// Playback speed of the Walk clip. UnPauseAnimations reapplies it after the blanket reset to
	/// 1.
	/// </summary>
	public float walkSpeed;
	/// <summary>
	/// Stop and StopPath restore speed to this value; MoveTowards overwrites speed with 40 or 30
	/// while walking.
	/// </summary>
	protected float defaultSpeed;
	protected float speed;
	protected float rotationSpeed;
	private float pickNextWaypointDistance;
	private float maxStop;
	/// <summary>
	/// True while a path is being walked. On a living entity with alt pathing, Update then drives
	/// FindPoint and Patrol every frame instead of the attack checks.
	/// </summary>
	protected bool followingPath;
	/// <summary>
	/// makingAttack runs from MakeAttack until FinalizeAttack. finalizingAttack then stays set
	/// until IsAttackAnimFinished or projectile cleanup clears it. facingTarget false makes Update
	/// rotate toward the selection before the attack animation starts.
	/// </summary>
	protected bool makingAttack;
	protected bool finalizingAttack;
	protected bool facingTarget;
	/// <summary>
	/// Destination MoveTowards interpolates toward, and the point Stop snaps to after rounding.
	/// </summary>
	private Vector3 waypointPosition;
	protected Vector3[] points;
	/// <summary>
	/// Index into points of the waypoint currently being approached.
	/// </summary>
	protected int curpoint;
	protected Transform attackTarget;
	protected Transform attackTile;
	public bool IsEnemy;
	public int XPValue;
	public entityStats stats;
	public bool IsFlying;
	public attackStats[] attacks;
	/// <summary>
	/// Index into attacks. It may be out of range, so getRange, getCurrentAttack and
	/// GetAttackAnimString fall back instead of indexing.
	/// </summary>
	private int attackIndex;
	public SoundEffects sounds;
	protected PlayerPrefsScript playerPrefsScript;
	/// <summary>
	/// minIdleTimer counts down only while Idle01 plays. Once it is spent, idleChangeTimer counts a
	/// further random 1 to 5 seconds before Idle02 is inserted.
	/// </summary>
	private float minIdleTimer;
	private float idleChangeTimer;
	/// <summary>
	/// Random Idle01 speed chosen in Awake, kept so unpausing restores it.
	/// </summary>
	private float idle1Speed;
	/// <summary>
	/// True while animations are running. Update flips it on each pause and unpause edge so
	/// PauseAnimations and UnPauseAnimations run once per transition.
	/// </summary>
	protected bool runOnceWhenPaused;
	private GameObject healthBar;
	[HideInInspector]
	public int curMovement;
	public int curHealth;
	/// <summary>
	/// Ranged search state. The candidate list is pathed one entry at a time, and
	/// gRangedPath/gRangedTarget hold the best result so far.
	/// </summary>
	private Transform[] gRangedTargetList;
	private bool bHasRangedTarget;
	private int nRangedTargetIndex;
	private Vector3[] gRangedPath;
	private Transform gRangedTarget;
	private bool bSeekingRanged;
	[HideInInspector]
	public bool bSeekingBlocked;
	/// <summary>
	/// Tile found just short of a blocker. It is reused as the next path destination and passed on
	/// to behaviors.
	/// </summary>
	private Transform gBlockedTarget;
	/// <summary>
	/// Tile distance of a Charge attack. It is added to GetBonusDamage and sets how far
	/// InitiateCharge travels.
	/// </summary>
	protected int gChargeDistance;
	protected bool bMakingCharge;
	/// <summary>
	/// Destination of a knockback in progress. It equals gKnockbackNull, the (-1,-1,-1) sentinel,
	/// when none is pending.
	/// </summary>
	private Vector3 gKnockbackTarget;
	private Vector3 gKnockbackNull;
	/// <summary>
	/// Live list of StatusEffect objects. gStatusType/gStatusInfo mirror it by statusID, with min,
	/// max and duration packed as x, y and z.
	/// </summary>
	protected Array gCurrentStatus;
	public int[] gStatusType;
	public Vector3[] gStatusInfo;
	[HideInInspector]
	public bool bStunned;
	/// <summary>
	/// Set when a hidden enemy attacks without animating, so IsAttackAnimFinished reports finished
	/// without waiting.
	/// </summary>
	protected bool bHiddenAttack;
	[HideInInspector]
	public bool bHasAttacked;
	[HideInInspector]
	public bool bCanDefend;
	/// <summary>
	/// Projectile spawned by SpawnProjectile. While it exists the attack is not counted as done,
	/// and IsMoving returns true.
	/// </summary>
	protected UnityEngine.GameObject activeProjectile;
	private UnityEngine.Transform gTransform_Emitter;
	/// <summary>
	/// Two fixed slots each, filled from the emitters under the "Got Hit Emitter" and "Block
	/// Emitter" children.
	/// </summary>
	protected UnityEngine.ParticleEmitter[] gGotHitEmitters;
	protected bool bGotHitEmitter;
	private UnityEngine.ParticleEmitter[] gBlockEmitters;
	private bool bBlockEmitter;
	private UnityEngine.ParticleEmitter gStunEmitter;
	public UnityEngine.GameObject walkDust;
	public UnityEngine.GameObject impactEffect;
	public UnityEngine.TrailRenderer[] slashFX;
	/// <summary>
	/// Fixed per-frame factor used by RotateTowards, set in Start from the target frame rate.
	/// </summary>
	protected float tempTime;
	/// <summary>
	/// Request to stop at the next waypoint. While set, IsMoving reports false; PathUpdate and
	/// StopPath read and clear it.
	/// </summary>
	protected bool bStopMove;
	public UnityEngine.GameObject shieldEffect;
	public bool currentlyRotating;
	/// <summary>
	/// isTweening false makes the next MoveTowards restart its interpolation from sourcePos.
	/// timeToTake is the Lerp fraction.
	/// </summary>
	private bool isTweening;
	private float timeToTake;
	private float timeToTake2;
	private Vector3 sourcePos;
	private float speedX;
	private float speedZ;
	private LTDescr MoveTween;
	public UnityEngine.GameObject deathParticles;
	/// <summary>
	/// Keeps death particles from spawning more than once while the body sinks.
	/// </summary>
	private bool bDeathParticleActive;
	/// <summary>
	/// Parallel queues of text and colour, drained one entry per 0.6 seconds by
	/// UpdateOverheadParticles.
	/// </summary>
	private Array gParticleStrings;
	private Array gParticleColors;
	private float gParticleTimer;

	/// <summary>
	/// Field defaults for a new component. The knockback target starts equal to the sentinel, so no
	/// knockback is pending.
	/// </summary>
	public EntityInfo() {
		// -1 in both cache indices means no cache scan is in progress.
		gBuildPathCacheIndex = -1;
		gPathCache = new Array();
		gBuildTargetCacheIndex = -1;
		gTargetCache = new Array();
		walkSpeed = 1f;
		defaultSpeed = 20f;
		speed = defaultSpeed;
		rotationSpeed = 10f;
		pickNextWaypointDistance = 1f;
		maxStop = 0.5f;
		facingTarget = true;
		IsEnemy = true;
		minIdleTimer = 5f;
		idleChangeTimer = 1f;
		runOnceWhenPaused = true;
		gKnockbackTarget = new Vector3(-1, -1, -1);
		gKnockbackNull = new Vector3(-1, -1, -1);
		gCurrentStatus = new Array();
		timeToTake = 1f;
		gParticleStrings = new Array();
		gParticleColors = new Array();
	}

	/// <summary>
	/// Sets a red gizmo colour for enemies and blue for others at 0.8 alpha. No gizmo is drawn
	/// here.
	/// </summary>
	public virtual void OnDrawGizmos () {
		Color gizmoColor = (!IsEnemy) ? Color.blue : Color.red;
		gizmoColor.a = 0.8f;
		Gizmos.color = gizmoColor;
	}

	/// <summary>
	/// Freezes every clip by setting its speed to 0, leaving normalized times untouched so playback
	/// resumes where it stopped.
	/// </summary>
	public virtual void PauseAnimations () {
		foreach (AnimationState animationState in base.animation) {
			animationState.speed = 0f;
		}
	}

	/// <summary>
	/// Sets every clip back to speed 1, then reapplies the two clips whose speeds differ from 1:
	/// the randomized idle and the walk.
	/// </summary>
	public virtual void UnPauseAnimations () {
		foreach (AnimationState animationState in base.animation) {
			animationState.speed = 1f;
		}
		base.animation["Idle01"].speed = idle1Speed;
		base.animation["Walk"].speed = walkSpeed;
	}

	/// <summary>
	/// One slot per status ID, 23 in total. A slot's index is the effect's statusID, not its
	/// position in gCurrentStatus. Awake calls this, so anything stored in these arrays before
	/// Awake is replaced with zeros.
	/// </summary>
	public virtual void AllocateStatusArrays () {
		gStatusType = new int[23];
		gStatusInfo = new Vector3[23];
		for (int statusIndex = 0; statusIndex < 23; statusIndex++) {
			gStatusType[statusIndex] = 0;
			gStatusInfo[statusIndex] = new Vector3(0, 0, 0);
		}
	}

	/// <summary>
	/// Order matters here. AddDefenseAbility must extend attacks before anything reads the attack
	/// count, and the hierarchy is activated before children are searched.
	/// </summary>
	public virtual void Awake () {
		AddDefenseAbility();
		// Activates the whole hierarchy so the Find and GetComponentsInChildren lookups below see
		// every child.
		gameObject.SetActiveRecursively(true);
		AllocateStatusArrays();
		// Needs a child named "Collider". TakePath disables it while walking and Stop/StopPath
		// re-enable it.
		myCollider = ((GameObject)transform.Find("Collider").gameObject);
		curMovement = stats.movement;
		// A curHealth of 0 is treated as not yet set and becomes full health. A nonzero value
		// already on the component is kept.
		if (curHealth == 0) curHealth = stats.healthMax;
		waypointPosition = transform.position;
		followingPath = false;
		// Random start time and speed make entities of the same kind idle out of step with each
		// other.
		if ((bool)(UnityEngine.Object)base.animation) {
			((Animation)base.animation)["Idle01"].normalizedTime = UnityEngine.Random.value;
			((Animation)base.animation)["Idle01"].speed = UnityEngine.Random.Range(0.4f, 1f);
			// Saved so UnPauseAnimations can restore this random speed.
			idle1Speed = ((Animation)base.animation)["Idle01"].speed;
			idleChangeTimer = UnityEngine.Random.Range(1F, 5F);
			((Animation)base.animation)["Walk"].speed = walkSpeed;
		}
		// The emitter children are optional. The flag records whether the array was filled,
		// because TakeDamage and BlockDamage emit only when it is set.
		gTransform_Emitter = transform.Find("Got Hit Emitter");
		gGotHitEmitters = new UnityEngine.ParticleEmitter[2];
		if ((bool)(UnityEngine.Object)gTransform_Emitter) {
			bGotHitEmitter = true;
			UnityEngine.Component[] hitEmitters = ((Component)gTransform_Emitter).GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter));
			int emitterIndex = 0;
			for (int componentIndex = 0; componentIndex < hitEmitters.Length; componentIndex++) {
				UnityEngine.ParticleEmitter emitter = (UnityEngine.ParticleEmitter)hitEmitters[componentIndex].GetComponent(typeof(UnityEngine.ParticleEmitter));
				gGotHitEmitters[emitterIndex] = emitter;
				emitterIndex++;
			}
		}
		// Same two-slot fill as for the got-hit emitters, for the block effect used by
		// BlockDamage.
		gTransform_Emitter = transform.Find("Block Emitter");
		gBlockEmitters = new UnityEngine.ParticleEmitter[2];
		if ((bool)(UnityEngine.Object)gTransform_Emitter) {
			bBlockEmitter = true;
			UnityEngine.Component[] blockEmitters = ((Component)gTransform_Emitter).GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter));
			int emitterIndex = 0;
			for (int componentIndex = 0; componentIndex < blockEmitters.Length; componentIndex++) {
				UnityEngine.ParticleEmitter emitter = (UnityEngine.ParticleEmitter)blockEmitters[componentIndex].GetComponent(typeof(UnityEngine.ParticleEmitter));
				gBlockEmitters[emitterIndex] = emitter;
				emitterIndex++;
			}
		}
		// The stun emitter starts switched off. The STUN branch of AddStatusEffect turns it on,
		// and removing the last STUN turns it off.
		gTransform_Emitter = transform.Find("Stun Emitter");
		if ((bool)(UnityEngine.Object)gTransform_Emitter) {
			gStunEmitter = (UnityEngine.ParticleEmitter)((Component)gTransform_Emitter).GetComponentInChildren(typeof(UnityEngine.ParticleEmitter));
			gStunEmitter.emit = false;
		}
		// Every trail renderer under the entity is collected and deactivated. ToggleTrailRenderers
		// switches them on only during an attack.
		UnityEngine.Component[] trails = ((Component)this).gameObject.GetComponentsInChildren(typeof(UnityEngine.TrailRenderer));
		if (trails != null) {
			slashFX = new UnityEngine.TrailRenderer[trails.Length];
			int trailIndex = 0;
			for (int componentIndex = 0; componentIndex < trails.Length; componentIndex++) {
				slashFX[trailIndex] = (UnityEngine.TrailRenderer)trails[componentIndex];
				slashFX[trailIndex].gameObject.active = false;
				trailIndex++;
			}
		}
		// Disables renderers under every object in the scene tagged DisableInitially, not only
		// under this entity, and does so each time an entity wakes.
		GameObject[] hiddenObjects = GameObject.FindGameObjectsWithTag("DisableInitially");
		for (int objectIndex = 0; objectIndex < hiddenObjects.Length; objectIndex++) {
			UnityEngine.Component[] renderers = hiddenObjects[objectIndex].GetComponentsInChildren(typeof(UnityEngine.Renderer));
			foreach (UnityEngine.Renderer childRenderer in renderers) {
				childRenderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Picks the RotateTowards step: 0.04 when the target frame rate is exactly 60, 0.06 otherwise.
	/// </summary>
	public virtual void Start () {
		if ((float)Application.targetFrameRate == 60f) tempTime = 0.04f;
		else tempTime = 0.06f;
		// Expects a HealthBarScript somewhere in the children; UpdateHealthBar sends the fill
		// fraction to its object.
		healthBar = ((GameObject)((HealthBarScript)this.GetComponentInChildren(typeof(HealthBarScript))).gameObject);
		UpdateHealthBar();
		UnityEngine.Transform shadowBlob = transform.Find("ShadowBlob");
		// The shadow blob may sit at the root or under the biped's footsteps bone.
		if (!(bool)(UnityEngine.Object)shadowBlob) shadowBlob = transform.Find("Bip01/Bip01 Footsteps/ShadowBlob");
		if ((bool)(UnityEngine.Object)shadowBlob) {
			gBlobShadow = ((Component)shadowBlob).gameObject;
			// The shadow stays off when the bBlobShadows preference is false.
			if (!PlayerPrefsScript.GetBool("bBlobShadows")) gBlobShadow.SetActiveRecursively(false);
		}
		// Replays every nonzero status slot as a fresh effect with 100 hit chance and no source,
		// and without overhead text. For example, a slot holding FIRE with (2,5,3) becomes FIRE
		// with damage 2 to 5 for 3 turns.
		for (int statusIndex = 0; statusIndex < gStatusType.Length; statusIndex++) {
			StatusEffect savedEffect = new StatusEffect();
			savedEffect.statusID = statusIndex;
			savedEffect.hitChance = 100;
			savedEffect.statusType = (statusEffects)gStatusType[statusIndex];
			savedEffect.minDamage = (int)gStatusInfo[statusIndex].x;
			savedEffect.maxDamage = (int)gStatusInfo[statusIndex].y;
			savedEffect.turnDuration = (int)gStatusInfo[statusIndex].z;
			if (savedEffect.statusType != statusEffects.NONE) this.AddStatusEffect(savedEffect, null, false);
			savedEffect = null;
		}
	}

	/// <summary>
	/// Entities whose Animation has an InitDefend clip get a self-targeted healing Defend attack
	/// appended last to attacks. A placeholder clip is appended to sounds.attackSound so sound
	/// indices keep matching attack indices. StopPath and Stop depend on Defend being last, since
	/// they select getNumAttacks() - 1.
	/// </summary>
	public virtual void AddDefenseAbility () {
		bCanDefend = false;
		// The animation's state indexer is used as a lookup for the clip; the ability is added
		// only when the lookup yields a state.
		if ((bool)(UnityEngine.TrackedReference)((Animation)base.animation)["InitDefend"]) {
			bCanDefend = true;
			Array attackList = new Array((IEnumerable)attacks);
			attackStats defendAttack = new attackStats();
			defendAttack.attackName = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, 56);
			defendAttack.attackNameID = 56;
			defendAttack.attackTypeDescription = string.Empty;
			defendAttack.attackDescription = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, 57);
			defendAttack.attackDescriptionID = 57;
			defendAttack.attackColor = Color.blue;
			defendAttack.attackRangeMin = 1;
			defendAttack.attackRangeMax = 1;
			defendAttack.attackAccuracy = 100;
			defendAttack.damageMin = 0;
			defendAttack.damageMax = 0;
			defendAttack.iconIndex = 20;
			defendAttack.attackAnim = ((Animation)base.animation)["InitDefend"].clip;
			defendAttack.healing = true;
			defendAttack.attackShape = AttackShapes.Self;
			defendAttack.statusEffect = new StatusEffect();
			// Status ID 18 is the one HasDefendStatus and RemoveDefendStatus look for, and which
			// GetCurrentFlaskEffect(3) counts as a defense bonus.
			defendAttack.statusEffect.statusID = 18;
			defendAttack.statusEffect.statusType = statusEffects.DEFEND;
			defendAttack.statusEffect.hitChance = 100;
			// These 2/2 values are replaced in the DEFEND branch of AddStatusEffect with min 3 and
			// max 2.
			defendAttack.statusEffect.minDamage = 2;
			defendAttack.statusEffect.maxDamage = 2;
			defendAttack.statusEffect.turnDuration = 2;
			attackList.Push(defendAttack);
			attacks = (attackStats[])attackList.ToBuiltin(typeof(attackStats));
			Array soundList = new Array((IEnumerable)sounds.attackSound);
			// Empty placeholder that keeps sounds.attackSound the same length as attacks.
			soundList.Push(new UnityEngine.AudioClip());
			sounds.attackSound = (UnityEngine.AudioClip[])soundList.ToBuiltin(typeof(UnityEngine.AudioClip));
			attackList = null;
			defendAttack = null;
		}
	}

	public virtual void Update () {
		// Does nothing until the entity has a gDM.
		if (!(bool)(UnityEngine.Object)gDM) return;
		if (gDM.gPauseGame) {
			// First frame of a pause: freeze animations once and clear the flag so later paused
			// frames skip this.
			if (runOnceWhenPaused) {
				runOnceWhenPaused = false;
				PauseAnimations();
			}
		} else {
			// The other pause state returns before overhead text and the resume edge are
			// processed.
			if (gDM.GetDMPaused()) return;
			this.UpdateOverheadParticles();
			if (!runOnceWhenPaused) {
				runOnceWhenPaused = true;
				UnPauseAnimations();
			}
			// Example: Idle01 must play for 5 seconds, then idleChangeTimer (say 3) counts down.
			// Idle02 is then queued with Idle01 after it, about 8 seconds of idle time after the
			// cycle began, and both timers reset.
			if (((Animation)base.animation).IsPlaying("Idle01")) minIdleTimer -= UnityEngine.Time.deltaTime;
			if (((Animation)base.animation).IsPlaying("Idle01") && !(minIdleTimer > 0f)) {
				idleChangeTimer -= UnityEngine.Time.deltaTime;
				if (!(idleChangeTimer > 0f)) {
					minIdleTimer = 5f;
					idleChangeTimer = UnityEngine.Random.Range(1F, 5F);
					((Animation)base.animation).CrossFadeQueued("Idle02", 0.3f, UnityEngine.QueueMode.CompleteOthers);
					((Animation)base.animation).PlayQueued("Idle01", UnityEngine.QueueMode.CompleteOthers);
				}
			}
			// A dead entity sinks once Die passes 80 percent, at 3 units per second straight down
			// in world space. When Die is no longer playing, the entity is removed through
			// DisableEntity.
			if (curHealth == 0) {
				if (((Animation)base.animation).IsPlaying("Die") && gameObject.active) {
					UnityEngine.Vector3 sinkDirection = default(UnityEngine.Vector3);
					if (!(((Animation)base.animation)["Die"].normalizedTime < 0.8f)) {
						sinkDirection = transform.TransformDirection(-UnityEngine.Vector3.up);
						transform.Translate(sinkDirection * 3f * UnityEngine.Time.deltaTime, UnityEngine.Space.World);
						if (!bDeathParticleActive) {
							UnityEngine.GameObject particles = null;
							if (deathParticles != null) {
								// The particle object is parented here only to place it at the
								// entity's origin, then moved under gDM so it stays alive after
								// this object is deactivated.
								particles = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(deathParticles);
								particles.transform.parent = this.transform;
								particles.transform.localPosition = UnityEngine.Vector3.zero;
								particles.transform.parent = gDM.transform;
							}
							bDeathParticleActive = true;
						}
					}
				} else {
					DisableEntity();
				}
			} else if (followingPath) {
				// Without alt pathing nothing moves the entity here; EmbarkPath and PathUpdate
				// take that role.
				if (gDM.bUseAltPathing) {
					FindPoint(curpoint);
					Patrol();
				}
			} else if (makingAttack && !facingTarget) {
				// Keeps turning toward gDM's selection. RotateTowards starts the attack animation
				// once within 1 degree.
				RotateTowards(gDM.GetSelected().position);
			} else {
				// A melee or hidden attack counts as done only once no projectile is in flight. On
				// the enemies' turn the coroutine then passes control to the next entity.
				if (IsAttackAnimFinished()) {
					bool setAttacked = true;
					bHiddenAttack = false;
					if (activeProjectile == null) {
						if (setAttacked) SetAttacked();
						if (!gDM.bPlayerTurn) StartCoroutine(WaitForASecond());
					}
				}
			}
			// A ranged attack completes here once the attack animation has ended and the
			// projectile reports it reached its destination.
			if (activeProjectile && !IsAttackAnimPlaying() && (activeProjectile.GetComponent(typeof(ProjectileBehavior)) as ProjectileBehavior).DestinationReached()) {
				UnityEngine.Object.DestroyImmediate(activeProjectile);
				activeProjectile = null;
				SetAttacked();
				finalizingAttack = false;
				if (!gDM.bPlayerTurn) StartCoroutine(WaitForASecond());
			}
		}
	}

	/// <summary>
	/// Order matters: gDM must register the death and move its current entity off this one before
	/// the lists are cleaned and the object deactivated. Clearing bWaitForDeath last releases any
	/// WaitForASecond loop.
	/// </summary>
	public virtual void DisableEntity () {
		gDM.KillEntity(transform);
		if (gDM.GetEntity() == transform) gDM.cycleEntity(true);
		gDM.CleanEntityFromLists(transform);
		gameObject.SetActive(false);
		// Only on the player's turn are the move tiles rebuilt, since the dead entity's tile has
		// become free.
		if (gDM.bPlayerTurn) gDM.CreateMoveTileCache();
		gDM.SetBlockInput(false);
		gDM.CheckEnemySight(true);
		gDM.bWaitForDeath = false;
	}

	public virtual void UpdateHealthBar () {
		if ((bool)(UnityEngine.Object)healthBar && (UnityEngine.Object)gDM != null) {
			// Multiplying by 1f forces float division. For example, 15 of 20 health sends 0.75.
			float healthFraction = (curHealth * 1f) / ((getHealthMax() * 1f));
			healthBar.gameObject.SendMessage("UpdateUguiHealthBar", healthFraction);
		}
	}

	/// <summary>
	/// Waits half a second, then polls every 0.1 seconds until no death animation is pending, and
	/// only then advances to the next entity.
	/// </summary>
	public virtual IEnumerator WaitForASecond () {
		yield return new WaitForSeconds(0.5f);
		while (gDM.bWaitForDeath) {
			yield return new WaitForSeconds(0.1f);
		}
		gDM.cycleEntity(true);
	}

	/// <summary>
	/// True when an attack is finalizing and either its animation has stopped, the entity has no
	/// EnemyBehavior, or that enemy is not visible. True in every case for a hidden attack. A true
	/// result turns the trails off and clears finalizingAttack, so it reports true once per attack.
	/// </summary>
	public virtual bool IsAttackAnimFinished () {
		EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
		if ((!this.IsAttackAnimPlaying() || !(bool)(UnityEngine.Object)enemyBehavior || !enemyBehavior.bEnemyVisible) && finalizingAttack || bHiddenAttack) {
			this.ToggleTrailRenderers(false, getCurrentAttack().trailRenderer);
			finalizingAttack = false;
			return true;
		}
		return false;
	}

	public virtual bool IsAttackAnimPlaying () {
		string attackAnimName = GetAttackAnimString(getCurrentAttackIndex());
		return ((Animation)base.animation).IsPlaying(attackAnimName);
	}

	public virtual bool IsAnimPlaying (string animName) {
		return ((Animation)base.animation).IsPlaying(animName);
	}

	/// <summary>
	/// Returns the clip's name when the attack has one, "Attack" when its clip is unset, and an
	/// empty string when the index is past the end of attacks.
	/// </summary>
	public virtual string GetAttackAnimString (int attackIndex) {
		return (attackIndex < attacks.Length) ? ((string)((bool)(UnityEngine.Object)(attacks[attackIndex].attackAnim) ? ((attacks[attackIndex].attackAnim).name) : "Attack")) : (string)string.Empty;
	}

	public virtual void AddStatusEffect (StatusEffect effect, EntityInfo sourceScript) {
		// The two-argument form always shows overhead text and log messages.
		AddStatusEffect(effect, sourceScript, true);
	}

	public virtual void AddStatusEffect (StatusEffect effect, EntityInfo sourceScript, bool displayStatus) {
		int statusIndex = 0;
		bool alreadyApplied = false;
		int statusId = effect.statusID;
		statusEffects statusType = effect.statusType;
		// Packs min, max and duration as x, y and z, the same layout stored in gStatusInfo and
		// read back in Start.
		Vector3 statusInfo = new Vector3((float)effect.minDamage, (float)effect.maxDamage, (float)effect.turnDuration);
		UnityEngine.Debug.Log("Add Status Effect: " + effect.statusType + ", " + sourceScript);
		// Duplicates are matched by statusID only, so a second effect with an ID already present
		// is ignored. Gold-steal and restore-attack text is still shown, because it comes before
		// this check.
		alreadyApplied = this.HasEffect(effect);
		if (statusType == statusEffects.ACCURACY) UnityEngine.Debug.Log("Drinking Accuracy - " + alreadyApplied);
		// GOLDSTEAL and RESTOREATTACK match no case of the switch below, so they are announced but
		// never stored.
		if (statusType == statusEffects.GOLDSTEAL) {
			this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 38), new Color(255f, 177f, 0f), false);
		} else if (statusType == statusEffects.RESTOREATTACK) {
			this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 39), new Color(0f, 0f, 255f), false);
		}
		if (!alreadyApplied) {
			switch (statusType) {
			case statusEffects.FIRE:
			case statusEffects.ICE:
			case statusEffects.POISON:
			case statusEffects.STUN:
			case statusEffects.SHIELD:
			case statusEffects.FLASK:
			case statusEffects.DEFEND:
			case statusEffects.MOVEBOOST:
			case statusEffects.ATTACKBOOST:
			case statusEffects.ACCURACY:
			{
				// A shield arriving with zero duration gets random hit points between min and max,
				// rounded and kept in turnDuration. For example, min 3 and max 6 rolling 4.4 give
				// a 4-point shield. ModifyDamage spends these points, and DecrementStatusDuration
				// never ticks them.
				if (statusType == statusEffects.SHIELD && statusInfo.z == 0) {
				effect.turnDuration = (int)Mathf.Round(UnityEngine.Random.Range(statusInfo.x, statusInfo.y));
					statusInfo.z = (float)effect.turnDuration;
					if ((bool)(UnityEngine.Object)sourceScript) gDM.myGUI.AddShieldMessage(sourceScript.stats.entityName, stats.entityName, (int)statusInfo.z);
				} else if ((statusType == statusEffects.FLASK && statusInfo.x == 4) || statusType == statusEffects.MOVEBOOST) {
				curMovement = (int)(curMovement + statusInfo.y);
				} else if (statusType == statusEffects.ICE) {
				// Ice costs 2 movement, floored at 0. This matches the 2 that GetEffectOfType
				// returns for ICE in the movement formulas.
				curMovement = (int)(curMovement - 2);
				if (curMovement < 0) curMovement = 0;
				} else if (statusType == statusEffects.FLASK && statusInfo.x == 5) {
				// A type-5 flask heals by max. getHealthMax also adds the type-5 flask bonus, so
				// the healed amount fits under the raised cap.
				curHealth = (int)(curHealth + statusInfo.y);
				} else if (statusType == statusEffects.STUN) {
				SetStunned(true);
				if ((bool)(UnityEngine.Object)gStunEmitter) gStunEmitter.emit = true;
				} else if (statusType == statusEffects.DEFEND) {
				// Defend is rewritten so min 3 makes GetCurrentFlaskEffect(3) treat it as a
				// defense bonus, and max 2 is that bonus.
				int defendBonus = 3;
				effect.minDamage = defendBonus;
				effect.maxDamage = 2;
				statusInfo.x = (float)defendBonus;
				statusInfo.y = 2f;
				}
				if (statusType == statusEffects.ACCURACY) UnityEngine.Debug.Log("Drank Accuracy Potion");
				// The effect instance itself is stored, so later turnDuration changes are also
				// seen by whoever passed it in.
				gCurrentStatus.Push(effect);
				// The mirror slot is chosen by statusID, the same index Start,
				// DecrementStatusDuration and RemoveStatusEffect use.
				gStatusType[statusId] = (int)statusType;
				gStatusInfo[statusId] = statusInfo;
				if (displayStatus) {
				switch (statusType) {
					case statusEffects.POISON:
						{
							this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 40), new Color(195f, 0f, 251f), false);
						}
						break;
					case statusEffects.FIRE:
						{
							this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 41), new Color(255f, 177f, 0f), false);
						}
						break;
					case statusEffects.ICE:
						{
							this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 42), new Color(0f, 0f, 255f), false);
						}
						break;
					case statusEffects.STUN:
						{
							this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 43), new Color(255f, 255f, 255f), false);
						}
						break;
				}
					gDM.myGUI.AddApplyStatusMessage(stats.entityName, statusType);
				}
				break;
			}
			case statusEffects.KNOCKBACK:
				// Knockback needs a source that stands on a tile. Its duration is the distance in
				// tiles, pushed away from the source tile's ground position.
				if ((bool)(UnityEngine.Object)(sourceScript)) {
				UnityEngine.Debug.Log("Adding Knockback status");
				UnityEngine.Transform sourceTile = sourceScript.GetTile();
				if ((bool)(UnityEngine.Object)sourceTile) KnockbackFrom(new Vector3(sourceTile.position.x, 0f, sourceTile.position.z), effect.turnDuration);
				}
				break;
			case statusEffects.CURE:
				{
					// Removes up to turnDuration negative effects, each picked at random. A pick
					// landing on a shield, flask, defend or boost is rerolled. HasStatusEffect
					// makes sure at least one negative effect is left before each pass.
					int cureCount = 0;
					int randomIndex = 0;
					statusIndex = 0;
					for (; HasStatusEffect() && statusIndex < effect.turnDuration; statusIndex++) {
						// Random.Range with integer bounds excludes the upper bound, so the index
						// always lies inside the list.
						randomIndex = (int)Mathf.Round((float)UnityEngine.Random.Range(0, gCurrentStatus.length));
						statusType = ((StatusEffect)gCurrentStatus[randomIndex]).statusType;
						for (; statusType == statusEffects.SHIELD || statusType == statusEffects.FLASK || statusType == statusEffects.DEFEND || statusType == statusEffects.MOVEBOOST || statusType == statusEffects.ATTACKBOOST; statusType = ((StatusEffect)gCurrentStatus[randomIndex]).statusType) randomIndex = (int)Mathf.Round((float)UnityEngine.Random.Range(0, gCurrentStatus.length));
						RemoveStatusEffect(randomIndex);
						cureCount++;
					}
					if (cureCount > 0) {
						this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 44), Color.white, false);
						gDM.myGUI.AddCureMessage(sourceScript.stats.entityName, stats.entityName, cureCount);
					}
				}
				break;
			case statusEffects.UNSTUN:
				{
					this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 45), Color.white, false);
					gDM.myGUI.AddMessage(stats.entityName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 46));
					// Walks the list backwards so RemoveAt does not shift entries that have not
					// been visited yet. The same pattern is used for thaw, douse and antidote.
					statusIndex = gCurrentStatus.length - 1;
					for (; statusIndex >= 0; statusIndex--) {
						statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
						if (statusType == statusEffects.STUN) RemoveStatusEffect(statusIndex);
					}
					// Unstun also clears the flag directly, in case no STUN entry was present to
					// trigger the reset in RemoveStatusEffect.
					SetStunned(false);
				}
				break;
			case statusEffects.THAW:
				{
					this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 47), Color.white, false);
					gDM.myGUI.AddMessage(stats.entityName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 48));
					statusIndex = gCurrentStatus.length - 1;
					for (; statusIndex >= 0; statusIndex--) {
						statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
						if (statusType == statusEffects.ICE) RemoveStatusEffect(statusIndex);
					}
				}
				break;
			case statusEffects.DOUSE:
				{
					this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 49), Color.white, false);
					gDM.myGUI.AddMessage(stats.entityName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 50));
					statusIndex = gCurrentStatus.length - 1;
					for (; statusIndex >= 0; statusIndex--) {
						statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
						if (statusType == statusEffects.FIRE) RemoveStatusEffect(statusIndex);
					}
				}
				break;
			case statusEffects.ANTIDOTE:
				{
					this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 51), Color.white, false);
					gDM.myGUI.AddMessage(stats.entityName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 52));
					statusIndex = gCurrentStatus.length - 1;
					for (; statusIndex >= 0; statusIndex--) {
						statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
						if (statusType == statusEffects.POISON) RemoveStatusEffect(statusIndex);
					}
				}
				break;
			case statusEffects.TAUNT:
				{
					// Taunt applies only to an entity with EnemyBehavior and a known source, which
					// becomes its forced target for turnDuration turns.
					EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
					if ((bool)(UnityEngine.Object)enemyBehavior && (bool)(UnityEngine.Object)sourceScript) {
						this.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 53), Color.white, false);
						enemyBehavior.SetTauntTarget(sourceScript.transform, effect.turnDuration);
					}
				}
				break;
			}
		}
	}

	public virtual bool HasEffect (StatusEffect effect) {
		// Matches by statusID, not by type.
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) if (((StatusEffect)gCurrentStatus[statusIndex]).statusID == effect.statusID) return true;
		return false;
	}

	public virtual int GetEffectOfType (statusEffects statusType) {
		// Returns 2 when any effect of the type is active and 0 otherwise. Callers subtract it,
		// for example 2 movement for ICE or 2 defense for FIRE.
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) if (((StatusEffect)gCurrentStatus[statusIndex]).statusType == statusType) return 2;
		return 0;
	}

	public virtual int GetModifiedAccuracy (statusEffects statusType) {
		// Max value of the first active effect of the type, or -1 when there is none.
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) if (((StatusEffect)gCurrentStatus[statusIndex]).statusType == statusType) return ((StatusEffect)gCurrentStatus[statusIndex]).maxDamage;
		return -1;
	}

	/// <summary>
	/// Sums nothing: it returns the max value of the first ID-17 effect whose min equals flaskType,
	/// and for type 3 also considers the ID-18 defend effect. The types read here are 2 for damage,
	/// 3 for defense, 4 for movement and 5 for health. For example, defending (min 3, max 2) gives
	/// +2 defense.
	/// </summary>
	public virtual int GetCurrentFlaskEffect (int flaskType) {
		StatusEffect currentEffect = null;
		int flaskStatusId = 17;
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			currentEffect = (StatusEffect)gCurrentStatus[statusIndex];
			if (currentEffect.statusID == flaskStatusId || (flaskType == 3 && currentEffect.statusID == 18)) if (currentEffect.minDamage == flaskType) return currentEffect.maxDamage;
		}
		return 0;
	}

	/// <summary>
	/// Same lookup for status ID 1, matching min against buffType and returning max, or 0 when
	/// absent.
	/// </summary>
	public virtual int GetCurrentBuffEffect (int buffType) {
		StatusEffect currentEffect = null;
		int buffStatusId = 1;
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			currentEffect = (StatusEffect)gCurrentStatus[statusIndex];
			if (currentEffect.statusID == buffStatusId && currentEffect.minDamage == buffType) return currentEffect.maxDamage;
		}
		return 0;
	}

	/// <summary>
	/// The min value of the first ID-17 effect, as a potion type. -1 means no flask is active.
	/// </summary>
	public virtual PotionTypes GetCurrentFlaskType () {
		StatusEffect currentEffect = null;
		int flaskStatusId = 17;
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			currentEffect = (StatusEffect)gCurrentStatus[statusIndex];
			if (currentEffect.statusID == flaskStatusId) return (PotionTypes)currentEffect.minDamage;
		}
		return (PotionTypes)(-1);
	}

	/// <summary>
	/// Snaps the push direction to one of eight compass directions and steps up to numTiles tiles.
	/// It stops before the first tile that is occupied or rejected by CheckNodeAtPosition, then
	/// tweens to the last free tile.
	/// </summary>
	public virtual void KnockbackFrom (Vector3 sourcePos, int numTiles) {
		Vector3 flatPosition = new Vector3(transform.position.x, 0f, transform.position.z);
		float diagonal = 0.7071068f;
		Vector3 knockbackDirection = (flatPosition - sourcePos).normalized;
		UnityEngine.Debug.LogWarning("knockbackDirection = " + knockbackDirection);
		// Vector3.Angle yields 0 to 180, and negative x mirrors it to 180 to 360 clockwise from
		// +z. For example, (-1,0,0) gives 90, which becomes 270, and that maps back to (-1,0,0).
		float angle = UnityEngine.Vector3.Angle(knockbackDirection, UnityEngine.Vector3.forward);
		if (!(knockbackDirection.x >= 0f)) angle = 360f - angle;
		// Rounding to 45 degrees can produce 0 or 360; both fall through to the +z case.
		int newAngle = (int)Mathf.Round(Mathf.Round(angle / 45f) * 45f);
		if (newAngle == 45) knockbackDirection = new Vector3(diagonal, 0f, diagonal);
		else if (newAngle == 90) knockbackDirection = new Vector3(1f, 0f, 0f);
		else if (newAngle == 135) knockbackDirection = new Vector3(diagonal, 0f, -diagonal);
		else if (newAngle == 180) knockbackDirection = new Vector3(0f, 0f, -1f);
		else if (newAngle == 225) knockbackDirection = new Vector3(-diagonal, 0f, -diagonal);
		else if (newAngle == 270) knockbackDirection = new Vector3(-1f, 0f, 0f);
		else if (newAngle == 315) knockbackDirection = new Vector3(-diagonal, 0f, diagonal);
		else knockbackDirection = new Vector3(0f, 0f, 1f);
		UnityEngine.Debug.LogWarning("newAngle = " + newAngle + ", knockbackDirection = " + knockbackDirection);
		float tileDistance = 10f;
		// A diagonal step has to cross one tile diagonally: the square root of (10 x 10 x 2),
		// about 14.14 units.
		if (knockbackDirection.x != 0 && knockbackDirection.z != 0) tileDistance = UnityEngine.Mathf.Sqrt(tileDistance * tileDistance * 2);
		Vector3 targetPosition = transform.position;
		float moveTime = 0.5f;
		bool canMove = false;
		Vector3 nextPosition = default(Vector3);
		for (int tileIndex = 0; tileIndex < numTiles; tileIndex++) {
			nextPosition = targetPosition + knockbackDirection * tileDistance;
			bool occupied = false;
			Transform[] entityList = gDM.GetPlayerList();
			EntityInfo otherEntity = null;
			for (int entityIndex = 0; entityIndex < entityList.Length; entityIndex++) {
				otherEntity = (EntityInfo)entityList[entityIndex].GetComponent(typeof(EntityInfo));
				// Another entity that is itself being knocked back counts as occupying its
				// destination; otherwise it counts as occupying its current tile.
				if ((bool)(UnityEngine.Object)otherEntity) if ((otherEntity.GetKnockbackTarget() != gKnockbackNull && otherEntity.GetKnockbackTarget() == nextPosition) || (otherEntity.GetKnockbackTarget() == gKnockbackNull && otherEntity.GetTile().position == nextPosition)) {
						occupied = true;
						break;
					}
			}
			if (!occupied) {
				entityList = gDM.GetEnemyList();
				for (int entityIndex = 0; entityIndex < entityList.Length; entityIndex++) {
					otherEntity = (EntityInfo)entityList[entityIndex].GetComponent(typeof(EntityInfo));
					if ((bool)(UnityEngine.Object)otherEntity) if ((otherEntity.GetKnockbackTarget() != gKnockbackNull && otherEntity.GetKnockbackTarget() == nextPosition) || (otherEntity.GetKnockbackTarget() == gKnockbackNull && otherEntity.GetTile().position == nextPosition)) {
							occupied = true;
							break;
						}
				}
			}
			if (!occupied && gDM.CheckNodeAtPosition(nextPosition, 4)) {
				targetPosition = nextPosition;
				canMove = true;
			} else {
				break;
			}
		}
		// Nothing happens unless at least one tile was free. The destination is published at once
		// through gKnockbackTarget so other knockbacks treat it as taken, and FinishKnockback runs
		// when the tween completes.
		if (canMove) {
			UnityEngine.Debug.Log("Knocking back " + this + " to " + nextPosition);
			iTween.MoveTo(gameObject, iTween.Hash(new object[] { "position", targetPosition, "time", moveTime, "easeType", iTween.EaseType.linear, "onComplete", "FinishKnockback" }));
			gKnockbackTarget = targetPosition;
			// This call passes the tile being left, with true; FinishKnockback makes the matching
			// call with false on the tile arrived at.
			if (curHealth > 0) gDM.EnableNodeAtPosition(this.GetTile().position, true, 4, this);
		}
	}

	public virtual void FinishKnockback () {
		// Dead entities are not re-registered on a tile. The node call is also skipped for gDM's
		// current entity.
		if (curHealth > 0) this.setPosition(transform.position);
		gKnockbackTarget = gKnockbackNull;
		if (curHealth > 0 && transform != gDM.GetEntity()) gDM.EnableNodeAtPosition(this.GetTile().position, false, 4, this);
	}

	public virtual Vector3 GetKnockbackTarget () {
		return gKnockbackTarget;
	}

	public virtual bool HasStatusEffect () {
		statusEffects statusType = default(statusEffects);
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
			// Shields, flasks, defend and both boosts are not negative. Any other type makes this
			// return true.
			if (statusType == statusEffects.SHIELD || statusType == statusEffects.FLASK || statusType == statusEffects.DEFEND || statusType == statusEffects.MOVEBOOST || statusType == statusEffects.ATTACKBOOST) continue;
			return true;
		}
		return false;
	}

	public virtual int GetNegativeStatusCount () {
		int negativeCount = 0;
		statusEffects statusType = default(statusEffects);
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
			if (statusType == statusEffects.SHIELD || statusType == statusEffects.FLASK || statusType == statusEffects.DEFEND || statusType == statusEffects.MOVEBOOST || statusType == statusEffects.ATTACKBOOST) continue;
			negativeCount++;
		}
		return negativeCount;
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers that change it change the entity's statuses.
	/// </summary>
	public virtual Array GetCurrentStatus () {
		return gCurrentStatus;
	}

	public virtual int GetCurrentShieldAmount () {
		int shieldAmount = 0;
		statusEffects statusType = default(statusEffects);
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
			// A shield's turnDuration holds its remaining absorb points, so the total is how much
			// damage all shields can still soak.
			if (statusType == statusEffects.SHIELD) shieldAmount += ((StatusEffect)gCurrentStatus[statusIndex]).turnDuration;
		}
		return shieldAmount;
	}

	public virtual void DecrementStatusDuration (int statusIndex) {
		// Shields and defend never expire by turns. Every other effect loses one turn, mirrors the
		// new count into slot z, and is removed at 0. For example, poison with 1 turn left is
		// removed here.
		switch (((StatusEffect)gCurrentStatus[statusIndex]).statusType) {
		case statusEffects.SHIELD:
		case statusEffects.DEFEND:
			break;
		default:
		{
			StatusEffect currentEffect = ((StatusEffect)gCurrentStatus[statusIndex]);
			int remainingTurns = currentEffect.turnDuration - 1;
			currentEffect.turnDuration = remainingTurns;
			int statusId = currentEffect.statusID;
			gStatusInfo[statusId].z = (float)remainingTurns;
			if (currentEffect.turnDuration <= 0) RemoveStatusEffect(statusIndex);
			break;
		}
		}
	}

	public virtual bool HasDefendStatus () {
		StatusEffect currentEffect = null;
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			currentEffect = (StatusEffect)gCurrentStatus[statusIndex];
			if (currentEffect.statusID == 18) return true;
		}
		return false;
	}

	public virtual void RemoveDefendStatus () {
		// Removes only the first ID-18 entry.
		for (int statusIndex = 0; statusIndex < gCurrentStatus.length; statusIndex++) {
			StatusEffect currentEffect = (StatusEffect)gCurrentStatus[statusIndex];
			if (currentEffect.statusID == 18) {
				RemoveStatusEffect(statusIndex);
				break;
			}
		}
	}

	public virtual void RemoveAllStatusEffects () {
		// Backwards, so each removal leaves the remaining lower indices valid.
		for (int statusIndex = gCurrentStatus.length - 1; statusIndex >= 0; statusIndex--) RemoveStatusEffect(statusIndex);
	}

	public virtual void RemoveStatusEffect (int statusIndex) {
		statusEffects statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
		int statusId = ((StatusEffect)gCurrentStatus[statusIndex]).statusID;
		// The STUN count includes the entry being removed. Only when it is the last one is the
		// stun undone: emitter off, flags cleared, and movement recomputed from the base plus the
		// type-4 flask minus the ice penalty.
		if (statusType == statusEffects.STUN) {
			int stunCount = 0;
			for (int otherIndex = 0; otherIndex < gCurrentStatus.length; otherIndex++) {
				statusType = ((StatusEffect)gCurrentStatus[otherIndex]).statusType;
				if (statusType == statusEffects.STUN) stunCount++;
			}
			if (stunCount == 1) {
				if ((bool)(UnityEngine.Object)gStunEmitter) gStunEmitter.emit = false;
				bStunned = false;
				bHasAttacked = false;
				curMovement = stats.movement + GetCurrentFlaskEffect(4) - this.GetEffectOfType(statusEffects.ICE);
				gDM.ClearSelection();
			}
		} else if (statusType == statusEffects.ICE) {
			UnityEngine.Debug.Log("RemovingStatusEffects() ICE : " + gameObject.name + ", curMovement: " + curMovement + ", stats.movement: " + stats.movement);
			// Removing ice sets movement straight back to the base stat, discarding any other
			// adjustment made this turn.
			curMovement = stats.movement;
			UnityEngine.Debug.Log("curMovement after: " + curMovement);
		}
		// Clears the ID's slot and rebuilds gDM's move tiles, since removed effects may change
		// movement.
		gCurrentStatus.RemoveAt(statusIndex);
		gStatusType[statusId] = 0;
		gStatusInfo[statusId] = new Vector3(0, 0, 0);
		gDM.CreateMoveTileCache();
	}

	public virtual bool IsStunned () {
		return bStunned;
	}

	public virtual void SetStunned (bool stunned) {
		bStunned = stunned;
		// Only stunning has side effects. Passing false just clears the flag; EndTurn and
		// RemoveStatusEffect restore movement separately.
		if (bStunned) {
			curMovement = 0;
			bHasAttacked = true;
			if (gDM.bPlayerTurn && !IsEnemy) gDM.ClearSelection();
		}
	}

	public virtual void FinalizeAttack () {
		// A ranged attack with a projectile only spawns it here; Update finishes the attack when
		// the projectile arrives. Other attacks apply camera shake and effect, then resolve
		// immediately through gDM.FinalizeAttack.
		if (attacks[attackIndex].attackRangeMax > 1 && (bool)(UnityEngine.Object)attacks[attackIndex].projectile) SpawnProjectile();
		else if ((bool)(UnityEngine.Object)gDM) {
			attackStats currentAttack = getCurrentAttack();
			if (currentAttack.shakeCam) gDM.ShakeCamera(1f);
			if ((bool)(UnityEngine.Object)currentAttack.activateEffect) {
				ManualEffect manualEffect = currentAttack.activateEffect.GetComponent(typeof(ManualEffect)) as ManualEffect;
				// Effects carrying a ManualEffect are not spawned here. ActivateManualEffect
				// triggers them through their own coroutine.
				if (!(bool)(UnityEngine.Object)manualEffect) {
					UnityEngine.GameObject effectObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(currentAttack.activateEffect, transform.position, transform.rotation);
					if ((bool)(UnityEngine.Object)effectObject) effectObject.transform.parent = this.transform;
				}
			}
			gDM.FinalizeAttack(attackTarget);
		}
		makingAttack = false;
		finalizingAttack = true;
		if ((bool)(UnityEngine.Object)gDM) StartCoroutine(gDM.CheckIfAllPlayersAttacked());
	}

	public virtual void FinalizeDisarm () {
		// attackTarget must carry a TrapInfo. It is disarmed and input is unblocked before the
		// attack flags switch to finalizing.
		TrapInfo trapInfo = attackTarget.GetComponent(typeof(TrapInfo)) as TrapInfo;
		if ((bool)(UnityEngine.Object)gDM.GetTextManager()) gDM.GetTextManager().DisplayCombatText(trapInfo.GetTile(), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 71), Color.red, false);
		gDM.myGUI.AddMessage(stats.entityName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 55));
		trapInfo.DisarmTrap();
		gDM.myGUI.BlockInput(false);
		gDM.SetBlockInput(false);
		makingAttack = false;
		finalizingAttack = true;
		if ((bool)(UnityEngine.Object)gDM) StartCoroutine(gDM.CheckIfAllPlayersAttacked());
	}

	public virtual void FinalizeAoEAttack () {
		// Same effect handling as FinalizeAttack, but the hit goes to gDM.FinalizeAoEAttack with
		// the current attack and this entity.
		if ((bool)(UnityEngine.Object)gDM) {
			attackStats currentAttack = getCurrentAttack();
			if (currentAttack.shakeCam) gDM.ShakeCamera(1f);
			if ((bool)(UnityEngine.Object)currentAttack.activateEffect) {
				ManualEffect manualEffect = currentAttack.activateEffect.GetComponent(typeof(ManualEffect)) as ManualEffect;
				if (!(bool)(UnityEngine.Object)manualEffect) {
					UnityEngine.GameObject effectObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(currentAttack.activateEffect, transform.position, transform.rotation);
					if ((bool)(UnityEngine.Object)effectObject) effectObject.transform.parent = this.transform;
				}
			}
			gDM.FinalizeAoEAttack(currentAttack, this);
		}
		makingAttack = false;
		finalizingAttack = true;
		if ((bool)(UnityEngine.Object)gDM) StartCoroutine(gDM.CheckIfAllPlayersAttacked());
	}

	public virtual void ActivateManualEffect () {
		attackStats currentAttack = getCurrentAttack();
		if ((bool)(UnityEngine.Object)currentAttack.activateEffect) {
			ManualEffect manualEffect = currentAttack.activateEffect.GetComponent(typeof(ManualEffect)) as ManualEffect;
			if ((bool)(UnityEngine.Object)manualEffect) StartCoroutine(manualEffect.Activate());
		}
	}

	public virtual int getMovement () {
		return curMovement;
	}

	public virtual void setMovement (int movement) {
		curMovement = movement;
	}

	public virtual int getMovementMax () {
		// Base movement plus the type-4 flask, minus 2 when iced, plus the type-4 buff. For
		// example, 4 + 1 - 2 + 0 gives 3.
		return stats.movement + GetCurrentFlaskEffect(4) - GetEffectOfType(statusEffects.ICE) + GetCurrentBuffEffect(4);
	}

	public virtual Vector2 getRange () {
		// Falls back to a range of 1 to 1 when the attack index is past the end.
		return (attackIndex < attacks.Length) ? new Vector2((float)attacks[attackIndex].attackRangeMin, (float)attacks[attackIndex].attackRangeMax) : new Vector2(1f, 1f);
	}

	public virtual int GetAttackArea () {
		// 0 means the attack has no area block.
		return (attacks[attackIndex].aoeStats == null) ? 0 : attacks[attackIndex].aoeStats.attackArea;
	}

	public virtual int GetBlastWidth () {
		return attacks[attackIndex].aoeStats.attackWidth;
	}

	public virtual attackStats getCurrentAttack () {
		return (attackIndex < attacks.Length) ? attacks[attackIndex] : null;
	}

	public virtual int getNumAttacks () {
		return attacks.Length;
	}

	public virtual AttackShapes getCurrentAttackShape () {
		return attacks[attackIndex].attackShape;
	}

	public virtual int getCurrentAttackIndex () {
		return attackIndex;
	}

	public virtual void setCurrentAttackIndex (int index) {
		// On the player's turn outside free move, changing attack clears gDM's selection.
		if ((bool)(UnityEngine.Object)gDM && gDM.bPlayerTurn && !gDM.bFreeMove) gDM.ClearSelection();
		attackIndex = index;
	}

	public virtual int getHealth () {
		return curHealth;
	}

	public virtual void setHealth (int health) {
		curHealth = health;
		this.UpdateHealthBar();
	}

	public virtual int getHealthMax () {
		// A type-5 flask raises maximum health for as long as it lasts.
		return stats.healthMax + GetCurrentFlaskEffect(5);
	}

	public virtual bool IsMoving () {
		// Always false while a stop is requested. Otherwise true if any of these holds: walking,
		// attack animation playing, charging, or a projectile in flight.
		bool moving = !bStopMove;
		if (moving) {
			moving = followingPath;
			if (!moving) {
				moving = IsAttackAnimPlaying();
			}
			if (!moving) {
				moving = bMakingCharge;
			}
			if (!moving) {
				moving = activeProjectile != null;
			}
		}
		return moving;
	}

	public virtual bool IsCharging () {
		return bMakingCharge;
	}

	public virtual bool HasAttacked () {
		bool attacked = bHasAttacked;
		if (attacked) {
			// Enemies always report false, even after attacking.
			attacked = !IsEnemy;
		}
		return attacked;
	}

	public virtual void SetAttacked () {
		// In free move the entity keeps its movement and attack. Otherwise both are spent and the
		// path cache is dropped because it no longer applies.
		if (!gDM.bFreeMove) {
			curMovement = 0;
			bHasAttacked = true;
			gPathCache.Clear();
			gBuildPathCacheIndex = -1;
		}
		gDM.ClearSelectionAfterAttack();
	}

	public virtual void SpawnProjectile () {
		// Only one projectile at a time; a leftover one is destroyed first.
		if ((bool)(UnityEngine.Object)activeProjectile) {
			UnityEngine.Object.Destroy(activeProjectile);
			activeProjectile = null;
		}
		// Spawns at the entity's x and z but at the height the projectile prefab was authored at.
		float projectileHeight = attacks[attackIndex].projectile.transform.position.y;
		activeProjectile = ((GameObject)UnityEngine.Object.Instantiate(attacks[attackIndex].projectile, new Vector3(transform.position.x, projectileHeight, transform.position.z), transform.rotation) as GameObject);
		// Prefabs authored at a 270-degree yaw have their forward swapped to their right axis so
		// they fly the right way.
		if (attacks[attackIndex].projectile.transform.rotation.eulerAngles.y == 270) activeProjectile.transform.forward = activeProjectile.transform.right;
		activeProjectile.transform.parent = transform;
		activeProjectile.name = "Projectile";
		Transform selected = gDM.GetSelected();
		(activeProjectile.GetComponent(typeof(ProjectileBehavior)) as ProjectileBehavior).SetDestination((selected != null) ? selected.position : attackTile.position, attacks[attackIndex].projectileSpeed, attackTarget);
		UnityEngine.Transform projectileLight = activeProjectile.transform.Find("Light");
		// The projectile's child light is on only when gDungeon.bHdVersion is set.
		if (gDungeon.bHdVersion) {
			if ((bool)(UnityEngine.Object)projectileLight) {
				UnityEngine.Debug.Log("Turning projectile light on");
				projectileLight.gameObject.active = true;
			}
		} else if ((bool)(UnityEngine.Object)projectileLight) projectileLight.gameObject.active = false;
	}

	public virtual Transform GetProjectile () {
		return (!activeProjectile) ? null : activeProjectile.transform;
	}

	public virtual int PreModifyDamage (int damage, bool isHealing, bool sourceIsEnemy) {
		// Deterministic damage preview without rolling or shields. Defense is the base stat plus
		// flask and buff type 3 and any armor, minus 2 when burning. For example, damage 8 against
		// defense 2, armor 3 and fire gives 8 - 3 = 5, then the difficulty adjustment, floored at
		// 1.
		if (!isHealing) {
			int defense = stats.defense;
			int defenseModifier = GetCurrentFlaskEffect(3) + GetCurrentBuffEffect(3) - GetEffectOfType(statusEffects.FIRE);
			defense += defenseModifier;
			PlayerInfo playerInfo = this.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			int armorValue = 0;
			DungeonItem armor = null;
			if ((bool)(UnityEngine.Object)playerInfo) {
				armor = playerInfo.GetEquippedArmor();
				armorValue = (armor == null) ? 0 : armor.itemValue;
			}
			defense += armorValue;
			damage -= defense;
			damage = gDM.ModifyDamageForDifficulty(damage, sourceIsEnemy);
			if (damage <= 0) damage = 1;
		}
		return damage;
	}

	public virtual Vector2 ModifyDamage (int minDamage, int maxDamage, bool isHealing, bool sourceIsEnemy) {
		return ModifyDamage(minDamage, maxDamage, isHealing, false, sourceIsEnemy);
	}

	public virtual Vector2 ModifyDamage (int minDamage, int maxDamage, bool isHealing, bool isTrap, bool sourceIsEnemy) {
		int absorbed = 0;
		int damage = default(int);
		// Healing skips defense and shields and simply rolls between min and max inclusive. The
		// result is (damage, absorbed) packed in a Vector2.
		if (!isHealing) {
			int defense = stats.defense;
			int defenseModifier = GetCurrentFlaskEffect(3) + GetCurrentBuffEffect(3) - GetEffectOfType(statusEffects.FIRE);
			defense += defenseModifier;
			PlayerInfo playerInfo = this.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			int armorValue = 0;
			DungeonItem armor = null;
			if ((bool)(UnityEngine.Object)playerInfo) {
				armor = playerInfo.GetEquippedArmor();
				armorValue = (armor == null) ? 0 : armor.itemValue;
			}
			defense += armorValue;
			// Trap damage ignores every defense source.
			if (isTrap) defense = 0;
			minDamage -= defense;
			minDamage = gDM.ModifyDamageForDifficulty(minDamage, sourceIsEnemy);
			if (minDamage <= 0) minDamage = 1;
			maxDamage -= defense;
			maxDamage = gDM.ModifyDamageForDifficulty(maxDamage, sourceIsEnemy);
			if (maxDamage <= 0) maxDamage = 1;
			// Integer Random.Range excludes the upper bound, so max + 1 makes max reachable. Both
			// bounds were floored at 1 first.
			damage = (int)Mathf.Round((float)UnityEngine.Random.Range(minDamage, maxDamage + 1));
			int shieldAmount = GetCurrentShieldAmount();
			if (shieldAmount > 0) {
				statusEffects statusType = default(statusEffects);
				// Shields are spent newest first. For example, a roll of 6 against a 4-point
				// shield absorbs 4, removes the shield and leaves 2. Against a 10-point shield,
				// the roll is fully absorbed and 4 points remain. A shield exactly equal to the
				// damage is used up and removed.
				for (int statusIndex = gCurrentStatus.length - 1; statusIndex >= 0; statusIndex--) {
					statusType = ((StatusEffect)gCurrentStatus[statusIndex]).statusType;
					if (statusType == statusEffects.SHIELD) if (((StatusEffect)gCurrentStatus[statusIndex]).turnDuration > damage) {
							((StatusEffect)gCurrentStatus[statusIndex]).turnDuration = ((StatusEffect)gCurrentStatus[statusIndex]).turnDuration - damage;
							// Keeps the saved slot's z in step with the shield's remaining points
							// so Start restores the reduced shield.
							gStatusInfo[((StatusEffect)gCurrentStatus[statusIndex]).statusID].z = (float)((StatusEffect)gCurrentStatus[statusIndex]).turnDuration;
							absorbed += damage;
							damage = 0;
						} else {
							absorbed += ((StatusEffect)gCurrentStatus[statusIndex]).turnDuration;
							damage -= ((StatusEffect)gCurrentStatus[statusIndex]).turnDuration;
							RemoveStatusEffect(statusIndex);
						}
				}
				if ((bool)(UnityEngine.Object)shieldEffect && absorbed > 0) UnityEngine.Object.Instantiate(shieldEffect, transform.position, shieldEffect.transform.rotation);
			}
		} else damage = (int)Mathf.Round((float)UnityEngine.Random.Range(minDamage, maxDamage + 1));
		return new Vector2((float)damage, (float)absorbed);
	}

	public virtual int GetBonusDamage () {
		// Strength plus weapon value plus flask and buff type 2, plus the tiles charged. For
		// example, strength 3, weapon 2 and a 4-tile charge give 9.
		int bonusDamage = stats.strength;
		PlayerInfo playerInfo = this.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
		int weaponValue = 0;
		DungeonItem weapon = null;
		if ((bool)(UnityEngine.Object)playerInfo) {
			weapon = playerInfo.GetEquippedWeapon();
			weaponValue = (weapon == null) ? 0 : weapon.itemValue;
		}
		bonusDamage += weaponValue;
		int buffBonus = GetCurrentFlaskEffect(2) + GetCurrentBuffEffect(2);
		bonusDamage += buffBonus;
		if (gChargeDistance > 0) bonusDamage += gChargeDistance;
		return bonusDamage;
	}

	public virtual void TakeDamage (int damage, bool playImpact) {
		// Hits on a dead entity are ignored.
		if (curHealth <= 0) return;
		// Three achievements are checked against health before the hit: a one-shot kill from full
		// health, damage exactly equal to health, and overkill by 20 or more. For example, 25
		// damage on 5 health is overkill. Each is stored once through PlayerPrefsScript and, on
		// Android, also reported through PlayGameServices except on some device models.
		if (curHealth == getHealthMax() && damage >= curHealth) {
			UnityEngine.Debug.Log("ACHIEVEMENT - Deadly Force");
			if (PlayerPrefsScript.GetBool("ACHIEVEMENT_DeadlyForce") == false) {
				PlayerPrefsScript.SetBool("ACHIEVEMENT_DeadlyForce", true);
				if (Application.platform == RuntimePlatform.Android) {
					if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon")) PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_DEADLY_FORCE", true);
				}
			}
		}
		if (damage == curHealth) {
			UnityEngine.Debug.Log("ACHIEVEMENT - Damage Miser");
			if (PlayerPrefsScript.GetBool("ACHIEVEMENT_DamageMiser") == false) {
				PlayerPrefsScript.SetBool("ACHIEVEMENT_DamageMiser", true);
				if (Application.platform == RuntimePlatform.Android) {
					if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon")) PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_DAMAGE_MISER", true);
				}
			}
		}
		if ((damage - curHealth) >= 20) {
			UnityEngine.Debug.Log("ACHIEVEMENT - Overkill");
			if (PlayerPrefsScript.GetBool("ACHIEVEMENT_Overkill") == false) {
				PlayerPrefsScript.SetBool("ACHIEVEMENT_Overkill", true);
				if (Application.platform == RuntimePlatform.Android) {
					if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon")) PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_OVERKILL", true);
				}
			}
		}
		// Lethal hits increment gDM's gAoECounter.
		if (damage >= curHealth) gDM.gAoECounter = gDM.gAoECounter + 1;
		curHealth -= damage;
		this.UpdateHealthBar();
		// On death, health is clamped to 0. A hidden enemy is removed at once with no animation.
		// Otherwise Die plays, bWaitForDeath holds the turn flow until DisableEntity runs after
		// the animation, and input stays blocked.
		if (curHealth <= 0) {
			curHealth = 0;
			EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			if ((bool)(UnityEngine.Object)enemyBehavior && !enemyBehavior.bEnemyVisible) {
				this.DisableEntity();
				return;
			}
			UnityEngine.Debug.Log("Pushing: " + gameObject.name + " to the death list");
			((Animation)base.animation).Play("Die");
			gDM.bWaitForDeath = true;
			if ((bool)(UnityEngine.Object)gDM) {
				((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
				if ((bool)(UnityEngine.Object)sounds.deathSound) ((AudioSource)base.audio).PlayOneShot(sounds.deathSound);
			}
			// A player entity dying for the first time shows a one-off notification and saves that
			// it was shown.
			if (!IsEnemy && !(PlayerPrefsScript.bFirstTimeDying)) {
				PlayerPrefsScript.bFirstTimeDying = true;
				PlayerPrefsScript.SetBool("bFirstTimeDying", true);
				gDM.myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 72), true);
			}
			gDM.SetBlockInput(true);
		} else if (damage > 0) {
			((Animation)base.animation).CrossFade("Got Hit");
			((Animation)base.animation).PlayQueued("Idle01", UnityEngine.QueueMode.CompleteOthers);
			// A non-lethal hit above zero has already crossfaded to Got Hit with Idle01 queued.
			// The impact emitters fire only when playImpact is set.
			if (bGotHitEmitter) {
				if (playImpact) {
					for (int emitterIndex = 0; emitterIndex < gGotHitEmitters.Length; emitterIndex++) gGotHitEmitters[emitterIndex].Emit();
				}
			}
		}
		// Negative damage heals, capped at maximum. For example, 18 of 20 health taking -5 becomes
		// 23, then 20.
		if (curHealth > getHealthMax()) curHealth = getHealthMax();
	}

	/// <summary>
	/// Plays the defend reaction, the block emitters when present, and the defend sound at the
	/// saved volume.
	/// </summary>
	public virtual void BlockDamage () {
		((Animation)base.animation).CrossFade("Defend");
		((Animation)base.animation).PlayQueued("Idle01", UnityEngine.QueueMode.CompleteOthers);
		if (bBlockEmitter) {
			for (int emitterIndex = 0; emitterIndex < gBlockEmitters.Length; emitterIndex++) gBlockEmitters[emitterIndex].Emit();
		}
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		if ((bool)(UnityEngine.Object)sounds.defendSound) ((AudioSource)base.audio).PlayOneShot(sounds.defendSound);
	}

	public virtual void ScanBlockedPath (Transform targetTile) {
		Seeker seeker = this.GetComponent(typeof(Seeker)) as Seeker;
		Vector3 startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
		Vector3 endPosition = targetTile.position;
		// The flag routes the coming PathComplete result to TestBlockedPath. Grid 2 is the pathing
		// grid used only for this scan.
		bSeekingBlocked = true;
		seeker.grid = 2;
		seeker.StartPath(startPosition, endPosition);
	}

	/// <summary>
	/// Walks the path from its end toward its start and stops at the first tile holding an entity
	/// or an active destructible. It returns the tile after that one, one step nearer the start, or
	/// null when nothing blocks. Grid coordinates are (-z/10, x/10); for example, (30,0,-20) gives
	/// (2,3).
	/// </summary>
	public virtual Transform TestBlockedPath (Vector3[] testPath) {
		bool foundBlocker = false;
		EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
		for (int pointIndex = testPath.Length - 1; pointIndex >= 0; pointIndex--) {
			Transform pathTile = gDM.getTileAtPosition(new Vector2(-testPath[pointIndex].z / 10, testPath[pointIndex].x / 10));
			if ((bool)(UnityEngine.Object)pathTile) {
				if (foundBlocker) return pathTile;
				TileInfo tileInfo = pathTile.GetComponent(typeof(TileInfo)) as TileInfo;
				if ((bool)(UnityEngine.Object)tileInfo) {
					Transform tileEntity = tileInfo.getEntity();
					DestructableInfo destructable = tileInfo.gDestructable;
					if ((bool)(UnityEngine.Object)tileEntity || ((bool)(UnityEngine.Object)destructable && destructable.gameObject.active)) {
						EnemyBehavior tileEnemy = (!(bool)(UnityEngine.Object)tileEntity) ? null : (tileEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior);
						// A hidden enemy blocks only when this entity is itself an enemy. Any
						// other occupant always blocks.
						if (!(bool)(UnityEngine.Object)tileEnemy || tileEnemy.bEnemyVisible || (bool)(UnityEngine.Object)enemyBehavior) foundBlocker = true;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Starts a sequential search over the candidates. Each path result comes back through
	/// PathComplete to TestPossibleRangedPath, which requests the next one.
	/// </summary>
	public virtual void SelectRangedPathFromList (Transform[] rangedList) {
		bSeekingRanged = true;
		bHasRangedTarget = false;
		gRangedTargetList = rangedList;
		nRangedTargetIndex = 0;
		gRangedTarget = null;
		gRangedPath = null;
		ScanPossibleRangedPath();
	}

	public virtual void ScanPossibleRangedPath () {
		Seeker seeker = this.GetComponent(typeof(Seeker)) as Seeker;
		Transform rangedTarget = gRangedTargetList[nRangedTargetIndex];
		Vector3 startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
		Vector3 endPosition = rangedTarget.position;
		// Grid choice: 3 for flyers, 0 for enemies, 1 for other entities.
		seeker.grid = (IsFlying) ? 3 : ((IsEnemy) ? 0 : 1);
		seeker.StartPath(startPosition, endPosition);
	}

	public virtual void TestPossibleRangedPath (Vector3[] testPath) {
		// The first result is taken as the best so far; later ones have to beat it in
		// TestPathLength.
		if (!(bool)(UnityEngine.Object)gRangedTarget) {
			gRangedPath = testPath;
			gRangedTarget = gRangedTargetList[nRangedTargetIndex];
		} else TestPathLength(testPath);
		nRangedTargetIndex++;
		// After the last candidate, an enemy without a target evaluates the best path itself.
		// Otherwise a non-empty path is drawn; an empty one triggers a blocked-path scan toward
		// gBlockedTarget or the selection.
		if (nRangedTargetIndex >= gRangedTargetList.Length) {
			EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			bSeekingRanged = false;
			bHasRangedTarget = true;
			if ((bool)(UnityEngine.Object)enemyBehavior && !enemyBehavior.HasTarget()) StartCoroutine(enemyBehavior.TestPossiblePath(gRangedPath, gBlockedTarget));
			else if (gRangedPath.Length != 0) gDM.drawMovePath(gRangedPath);
			else {
				if (!(bool)(UnityEngine.Object)gBlockedTarget) gBlockedTarget = gDM.GetSelected();
				ScanBlockedPath(gBlockedTarget);
			}
		} else ScanPossibleRangedPath();
	}

	/// <summary>
	/// Sorts the tiles into steppable tiles (no tile object, or a hidden enemy) and occupied
	/// targets. Null entries and secret-door tiles are skipped. It then starts a chain that paths
	/// every move tile, then every target, and finally asks gDM to draw the indicators.
	/// </summary>
	public virtual void BuildPathCache (Transform[] pathTargets) {
		gPathCache.Clear();
		gBuildPathCacheIndex = -1;
		gTargetCache.Clear();
		gBuildTargetCacheIndex = -1;
		TileInfo tileInfo = null;
		for (int targetIndex = 0; targetIndex < pathTargets.Length; targetIndex++) if ((bool)(UnityEngine.Object)pathTargets[targetIndex]) {
				CachedPath cachedPath = new CachedPath();
				cachedPath.pathTransform = pathTargets[targetIndex];
				cachedPath.pathTarget = new Vector3(pathTargets[targetIndex].position.x, 0, pathTargets[targetIndex].position.z);
				cachedPath.pathValid = true;
				tileInfo = pathTargets[targetIndex].GetComponent(typeof(TileInfo)) as TileInfo;
				Transform tileEntity = (!(bool)(UnityEngine.Object)tileInfo) ? null : tileInfo.getEntity();
				SecretDoorInfo secretDoor = (!(bool)(UnityEngine.Object)tileEntity) ? null : (tileEntity.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo);
				EnemyBehavior tileEnemy = (!(bool)(UnityEngine.Object)tileEntity) ? null : (tileEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior);
				if (!(bool)(UnityEngine.Object)secretDoor) {
					if ((bool)(UnityEngine.Object)tileInfo && (!(bool)(UnityEngine.Object)tileInfo.GetTileObject() || ((bool)(UnityEngine.Object)tileEnemy && !tileEnemy.bEnemyVisible))) gPathCache.Push(cachedPath);
					else gTargetCache.Push(cachedPath);
				}
				cachedPath = null;
			}
		ScanPossibleCachedPath();
	}

	public virtual void ScanPossibleCachedPath () {
		gBuildPathCacheIndex++;
		// Past the last entry, the index returns to -1 so PathComplete's next results go to the
		// target cache.
		if (gBuildPathCacheIndex >= gPathCache.length) {
			gBuildPathCacheIndex = -1;
			ScanPossibleCachedTarget();
		} else {
			Seeker seeker = this.GetComponent(typeof(Seeker)) as Seeker;
			CachedPath cachedPath = (CachedPath)gPathCache[gBuildPathCacheIndex];
			Vector3 startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
			Vector3 endPosition = cachedPath.pathTarget;
			seeker.grid = (IsFlying) ? 3 : ((IsEnemy) ? 0 : 1);
			// The result arrives at PathComplete, which records it and calls this again for the
			// next entry.
			seeker.StartPath(startPosition, endPosition);
		}
	}

	public virtual void ScanPossibleCachedTarget () {
		gBuildTargetCacheIndex++;
		bool isValidTarget;
		// The target pass ends by drawing the move indicator tiles.
		if (gBuildTargetCacheIndex >= gTargetCache.length) {
			gBuildTargetCacheIndex = -1;
			gDM.DrawMoveIndicatorTiles();
		} else {
			isValidTarget = true;
			CachedPath cachedPath = (CachedPath)gTargetCache[gBuildTargetCacheIndex];
			TileInfo tileInfo = cachedPath.pathTransform.GetComponent(typeof(TileInfo)) as TileInfo;
			Transform tileObject = tileInfo.GetTileObject();
			// A tile whose object has gone is marked invalid and skipped without pathing.
			if (!(bool)(UnityEngine.Object)tileObject) {
				cachedPath.pathValid = false;
				ScanPossibleCachedTarget();
				return;
			}
			EntityInfo targetEntity = default(EntityInfo);
			DestructableInfo targetDestructable = default(DestructableInfo);
			if ((bool)(UnityEngine.Object)tileObject) {
				targetEntity = tileObject.GetComponent(typeof(EntityInfo)) as EntityInfo;
				targetDestructable = tileObject.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
			}
			if ((bool)(UnityEngine.Object)targetEntity || (bool)(UnityEngine.Object)targetDestructable) {
				if (!gDM.CheckTargetValidity(this, targetEntity, targetDestructable, getCurrentAttack().healing, bHasAttacked)) isValidTarget = false;
				else if (!(getRange().y <= 1)) {
					isValidTarget = false;
					if (SeekValidRangedAttackPosition(cachedPath.pathTransform)) {
						ScanPossibleCachedTarget();
						return;
					}
				}
			} else if (IsEnemy) isValidTarget = false;
			Seeker seeker = null;
			Vector3 startPosition = default(Vector3);
			Vector3 endPosition = default(Vector3);
			if (isValidTarget) {
				seeker = this.GetComponent(typeof(Seeker)) as Seeker;
				startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
				endPosition = cachedPath.pathTarget;
				// The occupied target node is toggled with true before pathing so the route can
				// end on it; PathComplete makes the matching call with false.
				if (targetEntity != this) gDM.EnableNodeAtPosition(endPosition, true, 4, targetEntity, true);
				seeker.grid = (IsFlying) ? 3 : ((IsEnemy) ? 0 : 1);
				seeker.StartPath(startPosition, endPosition);
			} else {
				cachedPath.pathValid = false;
				ScanPossibleCachedTarget();
			}
		}
	}

	public virtual bool SeekValidRangedAttackPosition (Transform targetTransform) {
		if ((bool)(UnityEngine.Object)gDM) {
			// Free move accepts every ranged target.
			if (gDM.bFreeMove) return true;
			Vector3 targetPosition = new Vector3(targetTransform.position.x, 0f, targetTransform.position.z);
			Vector3 testPosition = new Vector3(transform.position.x, 0f, transform.position.z);
			int tileDistance = gDM.GetTileDistance(testPosition, targetPosition);
			Vector2 gridPosition = new Vector2(-testPosition.z / 10, testPosition.x / 10);
			Transform testTile = gDM.getTileAtPosition(gridPosition);
			if ((bool)(UnityEngine.Object)testTile && gDM.IsValidAttackPosition(targetTransform, this, tileDistance, getCurrentAttack().attackShape, getRange(), testTile)) return true;
			CachedPath cachedPath = null;
			// Relies on the path-cache pass having already marked each move tile as blocked or out
			// of range, which the order in BuildPathCache ensures.
			for (int pathIndex = 0; pathIndex < gPathCache.length; pathIndex++) {
				cachedPath = (CachedPath)gPathCache[pathIndex];
				if (cachedPath.pathValid && !cachedPath.pathBlocked && !cachedPath.pathOutOfRange) {
					testPosition = new Vector3(cachedPath.pathTarget.x, 0, cachedPath.pathTarget.z);
					tileDistance = gDM.GetTileDistance(testPosition, targetPosition);
					gridPosition = new Vector2(-testPosition.z / 10, testPosition.x / 10);
					testTile = gDM.getTileAtPosition(gridPosition);
					if ((bool)(UnityEngine.Object)testTile && gDM.IsValidAttackPosition(targetTransform, this, tileDistance, getCurrentAttack().attackShape, getRange(), testTile)) return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A path that ends exactly on its target beats one that does not. Among equals the shorter one
	/// wins, and a two-point path whose points coincide counts as standing still and is kept or
	/// taken first. For example, a current 5-point path loses to a reaching 3-point one.
	/// </summary>
	public virtual void TestPathLength (Vector3[] testPath) {
		Transform testTarget = gRangedTargetList[nRangedTargetIndex];
		bool currentReachesTarget = true;
		bool testReachesTarget = true;
		if (gRangedPath.Length < 1 || gRangedPath[gRangedPath.Length - 1] != gRangedTarget.position) currentReachesTarget = false;
		if (testPath.Length < 1 || testPath[testPath.Length - 1] != testTarget.position) testReachesTarget = false;
		if (currentReachesTarget && !testReachesTarget) return;
		if (!currentReachesTarget && testReachesTarget != false) {
			gRangedPath = testPath;
			gRangedTarget = testTarget;
		} else {
			if (gRangedPath.Length < testPath.Length || (gRangedPath.Length == 2 && gRangedPath[0] == gRangedPath[1])) return;
			if (testPath.Length < gRangedPath.Length || testPath.Length == 2 && testPath[0] == testPath[1]) {
				gRangedPath = testPath;
				gRangedTarget = testTarget;
			}
		}
	}

	public virtual void TakePath (Vector3[] newPoints) {
		// The collider is off while walking; Stop and StopPath turn it back on.
		myCollider.active = false;
		points = newPoints;
		followingPath = true;
		if (gDM.bUseAltPathing) FindPoint(0); else StartCoroutine(EmbarkPath());
	}

	public virtual void MakeAttack (Transform targetObj, Transform targetTile, int targetDistance) {
		bHiddenAttack = false;
		// Attacking ends any active defend.
		RemoveDefendStatus();
		gDM.PrepareAttack(transform, targetObj);
		bMakingCharge = false;
		((Animation)base.animation)[GetAttackAnimString(getCurrentAttackIndex())].speed = 1f;
		makingAttack = true;
		finalizingAttack = false;
		// A distance of 0 starts at once; otherwise Update rotates toward the selection first, and
		// RotateTowards starts the attack once facing.
		facingTarget = (targetDistance != 0) ? false : true;
		attackTarget = targetObj;
		attackTile = targetTile;
		gChargeDistance = 0;
		AttackShapes attackShape = getCurrentAttackShape();
		// Only Charge attacks record the distance, which sets both the charge travel and the bonus
		// damage.
		if (attackShape == AttackShapes.Charge) gChargeDistance = targetDistance;
		if (facingTarget) {
			if (attackShape == AttackShapes.Charge) StartCoroutine(InitiateCharge());
			else {
				EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
				if (!(bool)(UnityEngine.Object)enemyBehavior || enemyBehavior.bEnemyVisible) {
					((Animation)base.animation).Play(GetAttackAnimString(getCurrentAttackIndex()));
					((Animation)base.animation).PlayQueued("Idle01", UnityEngine.QueueMode.CompleteOthers);
					this.ToggleTrailRenderers(true, getCurrentAttack().trailRenderer);
				} else {
					// A hidden enemy skips the animation and resolves immediately, with
					// bHiddenAttack letting Update treat it as finished.
					bHiddenAttack = true;
					FinalizeAttack();
				}
			}
		}
	}

	/// <summary>
	/// Travels gChargeDistance - 1 tiles of 10 units, stopping next to the target tile, at 0.2
	/// seconds per tile. For example, distance 4 covers 30 units in 0.6 seconds, after a 1-second
	/// Charge_Dips wind-up. The tween calls FinishCharge on completion.
	/// </summary>
	public virtual IEnumerator InitiateCharge () {
		bMakingCharge = true;
		Vector3 chargeDirection = (new Vector3(attackTile.position.x, 0, attackTile.position.z) - new Vector3(transform.position.x, 0, transform.position.z)).normalized;
		Vector3 newPosition = transform.position + chargeDirection * ((gChargeDistance - 1) * 10);
		float chargeTime = (0.2f * (gChargeDistance - 1));
		((Animation)base.animation).Play("Charge_Dips");
		yield return new WaitForSeconds(1);
		((Animation)base.animation)["Charge_Loop"].wrapMode = UnityEngine.WrapMode.Loop;
		((Animation)base.animation).CrossFade("Charge_Loop");
		PlayChargeSound(1);
		iTween.MoveTo(gameObject, iTween.Hash(new object[] { "position", newPosition, "time", chargeTime, "easeType", iTween.EaseType.linear, "onComplete", "FinishCharge" }));
	}

	public virtual void FinishCharge () {
		// Commits the new tile, resolves the hit, then spends movement and attack.
		this.setPosition(transform.position);
		if (!IsEnemy && PlayerPrefsScript.bFogOfWar == true) FogOfWarCheck();
		FinalizeAttack();
		SetAttacked();
		((Animation)base.animation).CrossFade("Idle01");
		gDM.CheckEnemySight(false);
		curMovement = 0;
		bMakingCharge = false;
	}

	public virtual void SetStopMove () {
		// Alt pathing stops at once; otherwise PathUpdate stops at the next waypoint it reaches.
		if (gDM.bUseAltPathing) Stop();
		else bStopMove = true;
	}

	public virtual IEnumerator EmbarkPath () {
		// Does not start while either pause is active.
		while (gDM.gPauseGame || gDM.GetDMPaused()) {
			yield return new WaitForSeconds(0.1f);
		}
		// Fewer than two points means there is nowhere to go.
		if (points == null || points.Length == 0 || points.Length == 1) StopPath();
		else {
			// Flattens every point to the entity's current height so movement stays level.
			for (int pointIndex = 0; pointIndex < points.Length; pointIndex++) points[pointIndex].y = transform.position.y;
			followingPath = true;
			curpoint = 0;
			// Leaving the first point costs one movement outside free move. PathUpdate charges one
			// more for each waypoint it continues past.
			if (!gDM.bFreeMove) curMovement--;
			((Animation)base.animation).Play("Walk");
			UnityEngine.Debug.Log("Entity - EmbarkPath()");
			yield return null;
		}
	}

	public virtual Vector3[] pointsToBezier (Vector3[] points) {
		List<Vector3> bezierPoints = new List<Vector3>();
		// Each segment becomes four control points: start, start, end, end, a straight cubic
		// segment. For example, 3 points give 8, and fewer than 2 give none.
		for (int pointIndex = 0; pointIndex < points.Length; pointIndex++) if (pointIndex > 0) {
				bezierPoints.Add(points[pointIndex - 1]);
				bezierPoints.Add(points[pointIndex - 1]);
				bezierPoints.Add(points[pointIndex]);
				bezierPoints.Add(points[pointIndex]);
			}
		return bezierPoints.ToArray();
	}

	public virtual void PathUpdate () {
		if (curpoint == points.Length - 1) return;
		UnityEngine.Debug.Log("PathUpdate()");
		Vector3 segmentDirection = (points[curpoint + 1] - points[curpoint]).normalized;
		// Advances only when the entity has reached or passed the next point along a segment whose
		// direction is exactly one unit on x or z.
		if (segmentDirection.x == 1 && transform.position.x >= points[curpoint + 1].x) {
		} else if (segmentDirection.x == -1 && transform.position.x <= points[curpoint + 1].x) {
		} else {
			if (segmentDirection.z == 1 && transform.position.z >= points[curpoint + 1].z) {
			} else if (segmentDirection.z == -1 && (transform.position.z <= points[curpoint + 1].z)) {
			} else {
				return;
			}
		}
		curpoint++;
		Vector3 previousPosition = transform.position;
		// Snaps to the waypoint just long enough to update its tile, enemy sight and fog there.
		// When continuing, the original position is restored afterwards.
		transform.position = points[curpoint];
		Transform currentTile = gDM.getTileAtPosition(new Vector2(Mathf.Round(-transform.position.z / 10), Mathf.Round(transform.position.x / 10)));
		if ((bool)(UnityEngine.Object)currentTile) this.SetTile(currentTile);
		gDM.CheckEnemySight(false);
		if (!IsEnemy && PlayerPrefsScript.bFogOfWar == true) FogOfWarCheck();
		if (bStopMove) {
			// A pending stop ends the walk at this waypoint.
			iTween.StopByName(gameObject, "MoveTween");
			StopPath();
		} else {
			((Animation)base.animation).Play("Walk");
			if (!gDM.bFreeMove) curMovement--;
			transform.position = previousPosition;
		}
	}

	/// <summary>
	/// Alt-pathing step. The entity must be exactly on the current waypoint before it moves to the
	/// next. Each arrival at an intermediate point after the first costs one movement and rechecks
	/// sight and fog. A single-point path just holds position, and moving past the end stops.
	/// </summary>
	public virtual void FindPoint (int cpoint) {
		curpoint = cpoint;
		if (points == null || points.Length == 0 || curpoint >= points.Length) Stop();
		else if (points.Length == 1) {
			// sourcePos equals the waypoint, so MoveTowards has nothing to interpolate.
			waypointPosition = points[0];
			sourcePos = waypointPosition;
			followingPath = true;
		} else {
			followingPath = true;
			waypointPosition = points[curpoint];
			Vector3 levelWaypoint = waypointPosition;
			levelWaypoint.y = transform.position.y;
			float waypointDistance = UnityEngine.Vector3.Distance(transform.position, levelWaypoint);
			if (curpoint < points.Length - 1) {
				if (waypointDistance == 0) {
					if (curpoint > 0) {
						if (!gDM.bFreeMove) curMovement--;
						gDM.CheckEnemySight(false);
						if (!IsEnemy && PlayerPrefsScript.bFogOfWar == true) FogOfWarCheck();
					}
					curpoint++;
					FindPoint(curpoint);
					// Restarts the interpolation from the point just reached toward the new
					// waypoint.
					isTweening = false;
					if (curpoint > 0 && points != null) sourcePos = points[curpoint - 1];
					else sourcePos = transform.position;
					Patrol();
				}
			} else if (waypointDistance == 0) {
				// The final arrival is charged only when it differs from the previous point, so a
				// repeated end point is free.
				if (curpoint > 0 && points[curpoint] != points[curpoint - 1] && !gDM.bFreeMove) curMovement--;
				curpoint++;
				gDM.CheckEnemySight(false);
				if (!IsEnemy && PlayerPrefsScript.bFogOfWar == true) FogOfWarCheck();
				FindPoint(curpoint);
			}
		}
	}

	/// <summary>
	/// Player entities only. Each still-hidden floor tile is tested with rays from the corners of
	/// the entity's tile (inset 4.9, height 7.75) to the tile's corners, against layers 8 and 15.
	/// The first clear ray reveals the tile, saves it, enables its object and reveals walls on all
	/// eight neighbours.
	/// </summary>
	public virtual void FogOfWarCheck () {
		PlayerInfo playerInfo = this.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
		if ((bool)(UnityEngine.Object)playerInfo) {
			int firstBlockingLayer = 8;
			int secondBlockingLayer = 15;
			// Masking the shift with 31 keeps it in range. 1 << 8 | 1 << 15 gives 256 + 32768 =
			// 33024.
			int blockingMask = (1 << (firstBlockingLayer & 31)) | (1 << (secondBlockingLayer & 31));
			// A snapshot array, walked backwards, so removing list entries keeps the list's
			// indices aligned with the snapshot.
			TileInfo[] hiddenTiles = (TileInfo[])playerInfo.gFloorVisibilityList.ToBuiltin(typeof(TileInfo));
			Vector3 rayDirection = default(Vector3);
			float rayLength = default(float);
			Transform currentTile = gDM.getTileAtPosition(new Vector2(Mathf.Round(-transform.position.z / 10), Mathf.Round(transform.position.x / 10)));
			Vector3 currentTopLeft = new Vector3(currentTile.position.x - 4.9f, 7.75f, currentTile.position.z + 4.9f);
			Vector3 currentTopRight = new Vector3(currentTile.position.x + 4.9f, 7.75f, currentTile.position.z + 4.9f);
			Vector3 currentBottomRight = new Vector3(currentTile.position.x + 4.9f, 7.75f, currentTile.position.z - 4.9f);
			Vector3 currentBottomLeft = new Vector3(currentTile.position.x - 4.9f, 7.75f, currentTile.position.z - 4.9f);
			Vector3 targetTopLeft = default(Vector3);
			Vector3 targetTopRight = default(Vector3);
			Vector3 targetBottomRight = default(Vector3);
			Vector3 targetBottomLeft = default(Vector3);
			bool isVisible = default(bool);
			for (int tileIndex = playerInfo.gFloorVisibilityList.length - 1; tileIndex >= 0; tileIndex--) {
				isVisible = false;
				// Tiles already made visible elsewhere are just dropped from the hidden list.
				if (hiddenTiles[tileIndex].gInitiallyVisible) playerInfo.gFloorVisibilityList.RemoveAt(tileIndex);
				else {
					Vector3 tilePosition = hiddenTiles[tileIndex].transform.position;
					targetTopLeft = new Vector3(tilePosition.x - 4.9f, 7.75f, tilePosition.z + 4.9f);
					targetTopRight = new Vector3(tilePosition.x + 4.9f, 7.75f, tilePosition.z + 4.9f);
					targetBottomRight = new Vector3(tilePosition.x + 4.9f, 7.75f, tilePosition.z - 4.9f);
					targetBottomLeft = new Vector3(tilePosition.x - 4.9f, 7.75f, tilePosition.z - 4.9f);
					// Each corner is used only if it rounds, in tens, to the entity's own
					// position.
					if (UnityEngine.Mathf.RoundToInt(currentTopLeft.x / 10) == UnityEngine.Mathf.RoundToInt(transform.position.x / 10)) if (UnityEngine.Mathf.RoundToInt(currentTopLeft.z / 10) == UnityEngine.Mathf.RoundToInt(transform.position.z / 10)) {
							rayDirection = (targetTopLeft - currentTopLeft).normalized;
							rayLength = UnityEngine.Vector3.Distance(currentTopLeft, targetTopLeft);
							if (!UnityEngine.Physics.Raycast(currentTopLeft, rayDirection, rayLength, blockingMask)) isVisible = true;
						}
					if (!isVisible) if (UnityEngine.Mathf.RoundToInt(currentTopRight.x / 10) == UnityEngine.Mathf.RoundToInt(transform.position.x / 10)) if (UnityEngine.Mathf.RoundToInt(currentTopRight.z / 10) == UnityEngine.Mathf.RoundToInt(transform.position.z / 10)) {
								rayDirection = (targetTopRight - currentTopRight).normalized;
								rayLength = UnityEngine.Vector3.Distance(currentTopRight, targetTopRight);
								if (!UnityEngine.Physics.Raycast(currentTopRight, rayDirection, rayLength, blockingMask)) isVisible = true;
							}
					if (!isVisible) if (UnityEngine.Mathf.RoundToInt(currentBottomRight.x / 10) == UnityEngine.Mathf.RoundToInt(transform.position.x / 10)) if (UnityEngine.Mathf.RoundToInt(currentBottomRight.z / 10) == UnityEngine.Mathf.RoundToInt(transform.position.z / 10)) {
								rayDirection = (targetBottomLeft - currentBottomRight).normalized;
								rayLength = UnityEngine.Vector3.Distance(currentBottomRight, targetBottomLeft);
								if (!UnityEngine.Physics.Raycast(currentBottomRight, rayDirection, rayLength, blockingMask)) isVisible = true;
							}
					if (!isVisible) if (UnityEngine.Mathf.RoundToInt(currentBottomLeft.x / 10) == UnityEngine.Mathf.RoundToInt(transform.position.x / 10)) if (UnityEngine.Mathf.RoundToInt(currentBottomLeft.z / 10) == UnityEngine.Mathf.RoundToInt(transform.position.z / 10)) {
								rayDirection = (targetBottomRight - currentBottomLeft).normalized;
								rayLength = UnityEngine.Vector3.Distance(currentBottomLeft, targetBottomRight);
								if (!UnityEngine.Physics.Raycast(currentBottomLeft, rayDirection, rayLength, blockingMask)) isVisible = true;
							}
					if (isVisible) {
						TileInfo revealedTile = hiddenTiles[tileIndex];
						revealedTile.gInitiallyVisible = true;
						((UnityEngine.Renderer)revealedTile.renderer).enabled = true;
						gDM.SaveFogVisibility(revealedTile.gGridPos);
						playerInfo.gFloorVisibilityList.RemoveAt(tileIndex);
						revealedTile.EnableTileObject(true);
						RevealSurroundingWalls((int)(revealedTile.gGridPos.x - 1), (int)revealedTile.gGridPos.y);
						RevealSurroundingWalls((int)(revealedTile.gGridPos.x + 1), (int)revealedTile.gGridPos.y);
						RevealSurroundingWalls((int)revealedTile.gGridPos.x, (int)(revealedTile.gGridPos.y - 1));
						RevealSurroundingWalls((int)revealedTile.gGridPos.x, (int)(revealedTile.gGridPos.y + 1));
						RevealSurroundingWalls((int)(revealedTile.gGridPos.x + 1), (int)(revealedTile.gGridPos.y + 1));
						RevealSurroundingWalls((int)(revealedTile.gGridPos.x + 1), (int)(revealedTile.gGridPos.y - 1));
						RevealSurroundingWalls((int)(revealedTile.gGridPos.x - 1), (int)(revealedTile.gGridPos.y + 1));
						RevealSurroundingWalls((int)(revealedTile.gGridPos.x - 1), (int)(revealedTile.gGridPos.y - 1));
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the wall at the neighbour coordinates if one exists. Otherwise, a tile there holding a
	/// secret door is revealed and saved the same way as a floor tile.
	/// </summary>
	public virtual void RevealSurroundingWalls (int x, int y) {
		WallInfo wallInfo = null;
		SecretDoorInfo secretDoor = null;
		TileInfo tileInfo = null;
		Transform tileEntity = null;
		wallInfo = gDM.GetWallAtPosition(new Vector2((float)x, (float)y));
		if ((bool)(UnityEngine.Object)wallInfo) wallInfo.SetFogVisibility(true);
		else {
			tileInfo = gDM.GetTileInfoAtPosition(new Vector2((float)y, (float)x));
			if ((bool)(UnityEngine.Object)tileInfo) {
				tileEntity = tileInfo.getEntity();
				secretDoor = (!(bool)(UnityEngine.Object)tileEntity) ? null : (tileEntity.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo);
				if ((bool)(UnityEngine.Object)secretDoor) {
					((UnityEngine.Renderer)tileInfo.renderer).enabled = true;
					tileInfo.gInitiallyVisible = true;
					tileInfo.EnableTileObject(true);
					gDM.SaveFogVisibility(tileInfo.gGridPos);
				}
			}
		}
	}

	public virtual void Patrol () {
		if (followingPath) MoveTowards(waypointPosition);
	}

	/// <summary>
	/// Commits the tile and ends the walk. A voluntary stop skips the sight and fog recheck. On the
	/// enemies' turn, a non-escort entity that is not attacking either uses Defend, the last
	/// attack, on itself when it can and is not already defending, or hands the turn on.
	/// </summary>
	public virtual void StopPath () {
		UnityEngine.Debug.Log("StopPath called!");
		// Restores normal time scale, as any accelerated walk ends here.
		UnityEngine.Time.timeScale = 1f;
		speed = defaultSpeed;
		this.setPosition(transform.position);
		if (!bStopMove) {
			gDM.CheckEnemySight(false);
			if (!IsEnemy && PlayerPrefsScript.bFogOfWar == true) FogOfWarCheck();
		}
		myCollider.active = true;
		followingPath = false;
		bStopMove = false;
		points = null;
		((Animation)base.animation).CrossFade("Idle01");
		gDM.FinalizePath();
		EscortBehavior escortBehavior = this.GetComponent(typeof(EscortBehavior)) as EscortBehavior;
		if (!(bool)(UnityEngine.Object)escortBehavior && !makingAttack && !finalizingAttack && !gDM.bPlayerTurn) {
			if (bCanDefend && !this.HasDefendStatus()) {
				setCurrentAttackIndex(getNumAttacks() - 1);
				MakeAttack(transform, GetTile(), 0);
			} else gDM.cycleEntity(true);
		}
	}

	/// <summary>
	/// Alt-pathing counterpart of StopPath. It snaps to the rounded waypoint and skips the sight
	/// and fog recheck, but hands the turn on in the same way.
	/// </summary>
	public virtual void Stop () {
		UnityEngine.Time.timeScale = 1f;
		speed = defaultSpeed;
		myCollider.active = true;
		followingPath = false;
		transform.position = new Vector3(Mathf.Round(waypointPosition.x), transform.position.y, Mathf.Round(waypointPosition.z));
		this.setPosition(transform.position);
		points = null;
		((Animation)base.animation).CrossFade("Idle01");
		gDM.FinalizePath();
		EscortBehavior escortBehavior = this.GetComponent(typeof(EscortBehavior)) as EscortBehavior;
		if (!(bool)(UnityEngine.Object)escortBehavior && !makingAttack && !finalizingAttack && !gDM.bPlayerTurn) {
			if (bCanDefend && !this.HasDefendStatus()) {
				setCurrentAttackIndex(getNumAttacks() - 1);
				MakeAttack(transform, GetTile(), 0);
			} else gDM.cycleEntity(true);
		}
	}

	public virtual void RotateTowards (Vector3 position) {
		float frameTime = tempTime;
		Vector3 lookDirection = position - transform.position;
		lookDirection.y = 0f;
		if (UnityEngine.Vector3.Angle(transform.forward, lookDirection) >= 1) {
			// Turns a fraction of the remaining angle each frame. With rotationSpeed 10 and the
			// 60-fps step 0.04, each frame covers 40 percent of the remaining turn. Dividing by
			// timeScale keeps the turn rate the same under a changed time scale. Pitch and roll
			// are zeroed afterwards.
			transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, UnityEngine.Quaternion.LookRotation(lookDirection), rotationSpeed / UnityEngine.Time.timeScale * frameTime);
			transform.eulerAngles = new UnityEngine.Vector3(0f, transform.eulerAngles.y, 0f);
		} else {
			// Within 1 degree the entity counts as facing, and a pending attack starts: a charge
			// or the attack animation with its trails.
			if (makingAttack) {
				AttackShapes attackShape = getCurrentAttackShape();
				if (attackShape == AttackShapes.Charge) StartCoroutine(InitiateCharge());
				else {
					((Animation)base.animation).Play(GetAttackAnimString(getCurrentAttackIndex()));
					((Animation)base.animation).PlayQueued("Idle01", UnityEngine.QueueMode.CompleteOthers);
					this.ToggleTrailRenderers(true, getCurrentAttack().trailRenderer);
				}
			}
			facingTarget = true;
		}
	}

	/// <summary>
	/// Starts the pending attack without rotating and clears currentlyRotating.
	/// </summary>
	public virtual void RotateTowards2 () {
		if (makingAttack) {
			AttackShapes attackShape = getCurrentAttackShape();
			if (attackShape == AttackShapes.Charge) StartCoroutine(InitiateCharge());
			else {
				((Animation)base.animation).Play(GetAttackAnimString(getCurrentAttackIndex()));
				((Animation)base.animation).PlayQueued("Idle01", UnityEngine.QueueMode.CompleteOthers);
				this.ToggleTrailRenderers(true, getCurrentAttack().trailRenderer);
			}
		}
		facingTarget = true;
		currentlyRotating = false;
	}

	public virtual void MoveTowards (Vector3 position) {
		Vector3 moveDirection = position - transform.position;
		moveDirection.y = 0;
		float remainingDistance = UnityEngine.Vector3.Distance(position, new Vector3(transform.position.x, 0f, transform.position.z));
		// Zero remaining distance on the ground plane ends the walk through Stop.
		if (remainingDistance == 0) Stop();
		else {
			// A Slerp factor of 10 is clamped to 1, so the entity faces the waypoint at once.
			transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, UnityEngine.Quaternion.LookRotation(moveDirection), rotationSpeed);
			transform.eulerAngles = new UnityEngine.Vector3(0f, transform.eulerAngles.y, 0f);
			if ((float)Application.targetFrameRate == 60f) speed = 40f;
			else speed = 30f;
			// The Lerp fraction grows by deltaTime x speed / 10: 4 per second at a 60-fps target,
			// so a 10-unit tile takes 0.25 seconds, and 3 per second otherwise. Lerp clamps at 1,
			// which lands exactly on the waypoint for FindPoint to detect.
			timeToTake += UnityEngine.Time.deltaTime * (speed / 10f);
			if (!isTweening) {
				timeToTake = 0;
				timeToTake2 = 2f;
				speedX = 0;
				speedZ = 0;
				isTweening = true;
			}
			float newX = Mathf.Lerp(sourcePos.x, waypointPosition.x, timeToTake);
			float newZ = Mathf.Lerp(sourcePos.z, waypointPosition.z, timeToTake);
			transform.position = new Vector3(newX, transform.position.y, newZ);
			timeToTake2 -= UnityEngine.Time.deltaTime;
			((Animation)base.animation).Play("Walk");
			gDM.targetXYChanged = true;
		}
	}

	/// <summary>
	/// Receives path results and routes them by state. A path-cache pass records reachability, a
	/// target-cache pass records reachability and validity, and any other result goes to patrol,
	/// ranged search, blocked scans, behaviors or path drawing.
	/// </summary>
	public virtual void PathComplete (Vector3[] points) {
		EnemyBehavior enemyBehavior = this.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
		EscortBehavior escortBehavior = this.GetComponent(typeof(EscortBehavior)) as EscortBehavior;
		Seeker seeker = null;
		Vector3 startPosition = default(Vector3);
		Vector3 endPosition = default(Vector3);
		CachedPath cachedPath = null;
		TileInfo tileInfo = null;
		if (gBuildPathCacheIndex >= 0) {
			cachedPath = (CachedPath)gPathCache[gBuildPathCacheIndex];
			cachedPath.pathPoints = points;
			tileInfo = cachedPath.pathTransform.GetComponent(typeof(TileInfo)) as TileInfo;
			// Steps are points minus one. For example, 4 points is 3 steps, out of range with 2
			// movement. An empty path is blocked. A tile with a detected trap is marked neither
			// blocked nor out of range.
			if (points != null && points.Length == 0 && !gDM.TestTileForDetectedTraps(tileInfo)) cachedPath.pathBlocked = true;
			else if (points.Length - 1 > getMovement() && !gDM.TestTileForDetectedTraps(tileInfo)) cachedPath.pathOutOfRange = true;
			ScanPossibleCachedPath();
		} else if (gBuildTargetCacheIndex >= 0) {
			// Undoes the temporary node change made before pathing to this target, unless the
			// target is this entity or gDM's current entity.
			cachedPath = (CachedPath)gTargetCache[gBuildTargetCacheIndex];
			tileInfo = cachedPath.pathTransform.GetComponent(typeof(TileInfo)) as TileInfo;
			Transform tileObject = tileInfo.GetTileObject();
			Transform currentEntity = gDM.GetEntity();
			EntityInfo targetEntity = (!(bool)(UnityEngine.Object)tileObject) ? null : (tileObject.GetComponent(typeof(EntityInfo)) as EntityInfo);
			InteractiveStaticInfo interactive = (!(bool)(UnityEngine.Object)tileObject) ? null : (tileObject.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo);
			if (targetEntity != this && tileObject != currentEntity) gDM.EnableNodeAtPosition(cachedPath.pathTransform.position, false, 4, targetEntity);
			cachedPath.pathPoints = points;
			if (points != null && points.Length == 0) cachedPath.pathBlocked = true;
			else {
				bool outOfRange = false;
				if (!gDM.bFreeMove) {
					int pathLength = points.Length - 1;
					int movement = getMovement();
					// A non-interactive target may be one step past the movement, since the entity
					// stops next to it. For example, a 5-point path (4 steps) with 3 movement is
					// still in range.
					int reachBonus = (!(bool)(UnityEngine.Object)interactive) ? 1 : 0;
					if (pathLength > movement + reachBonus) {
						cachedPath.pathOutOfRange = true;
						outOfRange = true;
					}
				}
				if (!outOfRange && (bool)(UnityEngine.Object)targetEntity) {
					attackStats currentAttack = getCurrentAttack();
					// Attacks that disarm cannot target entities.
					if (currentAttack != null && currentAttack.statusEffect != null && currentAttack.statusEffect.statusType == statusEffects.DISARM) cachedPath.pathValid = false;
				}
			}
			ScanPossibleCachedTarget();
		} else {
			// Dead entities ignore ordinary path results.
			if (curHealth <= 0) return;
			// Two identical points are collapsed into a single-point path, meaning stay in place.
			if (!(points == null) && points.Length == 2 && points[0] == points[1]) {
				Vector3 singlePoint = points[0];
				points = new UnityEngine.Vector3[1];
				points[0] = singlePoint;
			}
			if ((bool)(UnityEngine.Object)enemyBehavior && enemyBehavior.gCurrentState == EnemyStates.Patrol) {
				enemyBehavior.TakePatrolPath(points);
			} else if ((bool)(UnityEngine.Object)enemyBehavior && !enemyBehavior.HasTarget()) {
				if (bSeekingRanged) TestPossibleRangedPath(points);
				else if (bSeekingBlocked) {
					bSeekingBlocked = false;
					gBlockedTarget = TestBlockedPath(points);
					if ((bool)(UnityEngine.Object)gBlockedTarget) {
						seeker = this.GetComponent(typeof(Seeker)) as Seeker;
						startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
						endPosition = new Vector3(gBlockedTarget.position.x, 0f, gBlockedTarget.position.z);
						seeker.grid = (!IsFlying) ? 0 : 3;
						seeker.StartPath(startPosition, endPosition);
					} else StartCoroutine(enemyBehavior.TestPossiblePath(points, gBlockedTarget));
				} else {
					if (points != null && points.Length == 0) {
						if (!(bool)(UnityEngine.Object)gBlockedTarget) gBlockedTarget = enemyBehavior.GetCurrentTestTarget();
						ScanBlockedPath(gBlockedTarget);
					} else StartCoroutine(enemyBehavior.TestPossiblePath(points, gBlockedTarget));
					gBlockedTarget = null;
				}
			} else if ((bool)(UnityEngine.Object)escortBehavior && !escortBehavior.HasTarget()) {
				if (bSeekingBlocked) {
					bSeekingBlocked = false;
					gBlockedTarget = TestBlockedPath(points);
					if ((bool)(UnityEngine.Object)gBlockedTarget) {
						seeker = this.GetComponent(typeof(Seeker)) as Seeker;
						startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
						endPosition = new Vector3(gBlockedTarget.position.x, 0f, gBlockedTarget.position.z);
						seeker.grid = 0;
						seeker.StartPath(startPosition, endPosition);
					} else escortBehavior.TestPossiblePath(points, gBlockedTarget);
				} else {
					if (points != null && points.Length == 0) {
						if (!(bool)(UnityEngine.Object)gBlockedTarget) gBlockedTarget = escortBehavior.GetCurrentTestTarget();
						ScanBlockedPath(gBlockedTarget);
					} else escortBehavior.TestPossiblePath(points, gBlockedTarget);
					gBlockedTarget = null;
				}
			} else if (bSeekingRanged) TestPossibleRangedPath(points);
			else if (bSeekingBlocked) {
				// A blocked scan that finds a blocker re-paths to the tile just before it; with no
				// blocker, the scanned path is drawn as it is.
				bSeekingBlocked = false;
				gBlockedTarget = TestBlockedPath(points);
				if ((bool)(UnityEngine.Object)gBlockedTarget) {
					seeker = this.GetComponent(typeof(Seeker)) as Seeker;
					startPosition = new Vector3(transform.position.x, 0f, transform.position.z);
					endPosition = new Vector3(gBlockedTarget.position.x, 0f, gBlockedTarget.position.z);
					seeker.grid = (IsFlying) ? 3 : ((IsEnemy || (object)escortBehavior != null) ? 0 : 1);
					seeker.StartPath(startPosition, endPosition);
				} else gDM.drawMovePath(points);
			} else {
				// An empty path falls back to scanning for what blocks the way to the selection,
				// if anything is selected.
				if (points != null && points.Length == 0) {
					if (!(bool)(UnityEngine.Object)gBlockedTarget) gBlockedTarget = gDM.GetSelected();
					if ((bool)(UnityEngine.Object)gBlockedTarget) ScanBlockedPath(gBlockedTarget);
				} else gDM.drawMovePath(points, gBlockedTarget != null);
				gBlockedTarget = null;
			}
		}
	}

	public virtual void PathError () {
		// A failed search is handled exactly like an empty, blocked path.
		PathComplete(new Vector3[0]);
	}

	public virtual void AddOverheadParticle (string textToDisplay, Color theColor, bool bIsNumber) {
		// Looks up the overhead canvas by scene path on every call and shows the text immediately.
		OverheadTextManager textManager = (OverheadTextManager)(GameObject.Find("/uGUI/Overhead Canvas").GetComponent(typeof(OverheadTextManager)) as OverheadTextManager);
		textManager.DisplayCombatText(transform, textToDisplay, theColor, bIsNumber);
	}

	public virtual void UpdateOverheadParticles () {
		// Shows at most one queued text every 0.6 seconds, taking colour and text from the front
		// of both queues together.
		if (!(Time.time < gParticleTimer + 0.6f)) {
			gParticleTimer = Time.time;
			if (gParticleStrings.length > 0) {
				string particleText = (string)gParticleStrings[0];
				gParticleStrings.RemoveAt(0);
				Color particleColor = (Color)gParticleColors[0];
				gParticleColors.RemoveAt(0);
				OverheadTextManager textManager = gDM.GetTextManager();
				if ((bool)(UnityEngine.Object)textManager) textManager.DisplayCombatText(transform, particleText, particleColor, true);
			}
		}
	}

	public virtual void EndTurn () {
		// Ticks every status backwards so expiring entries can be removed. Health is then clamped,
		// since an expired health flask lowers the cap. Attack and movement are reset from the
		// current modifiers, and any stun flag is cleared even if a STUN entry remains.
		for (int statusIndex = gCurrentStatus.length - 1; statusIndex >= 0; statusIndex--) this.DecrementStatusDuration(statusIndex);
		if (curHealth > getHealthMax()) curHealth = getHealthMax();
		bHasAttacked = false;
		curMovement = stats.movement + GetCurrentFlaskEffect(4) - this.GetEffectOfType(statusEffects.ICE) + GetCurrentBuffEffect(4);
		if (this.IsStunned()) this.SetStunned(false);
	}

	public override bool OnObjectSelected (bool selectTarget) {
		if ((UnityEngine.Object)gDM != (UnityEngine.Object)null && getHealth() > 0 && selectTarget) {
			Transform selectedTile = gDM.getTileAtPosition(gGridPos);
			// A living entity forwards its selection to the tile it stands on, passing itself as
			// the occupant.
			if (selectedTile != null) return gDM.SelectTile(selectedTile, curHealth <= 0 ? null : this.transform);
		}
		return false;
	}

	public virtual void PlayAttackSound () {
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		// Sound index matches attack index, which AddDefenseAbility keeps aligned.
		if ((bool)(UnityEngine.Object)sounds.attackSound[getCurrentAttackIndex()]) ((AudioSource)base.audio).PlayOneShot(sounds.attackSound[getCurrentAttackIndex()]);
	}

	public virtual void PlayChargeSound (int which) {
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		// 0 plays the pre-attack sound; any other value plays the current attack's sound.
		if (which == 0) ((AudioSource)base.audio).PlayOneShot(sounds.preAttackSound);
		else if ((bool)(UnityEngine.Object)sounds.attackSound[getCurrentAttackIndex()]) ((AudioSource)base.audio).PlayOneShot(sounds.attackSound[getCurrentAttackIndex()]);
	}

	public virtual void PlayGotHitSound () {
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		if ((bool)(UnityEngine.Object)sounds.gotHitSound) ((AudioSource)base.audio).PlayOneShot(sounds.gotHitSound);
	}

	public virtual void PlayIdleSound () {
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		if ((bool)(UnityEngine.Object)sounds.idleSound) ((AudioSource)base.audio).PlayOneShot(sounds.idleSound);
	}

	public virtual void PlayJumpSound () {
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		if ((bool)(UnityEngine.Object)sounds.jumpSound) ((AudioSource)base.audio).PlayOneShot(sounds.jumpSound);
	}

	public virtual void PlayWalkSound () {
		((AudioSource)base.audio).volume = PlayerPrefsScript.soundVol;
		if ((bool)(UnityEngine.Object)sounds.walkSound) ((AudioSource)base.audio).PlayOneShot(sounds.walkSound);
	}

	public virtual void Actor_SuperSpit () {
	}

	public virtual void EmitWalkDust () {
		if ((bool)(UnityEngine.Object)walkDust && gDM.bEmitWalkDust) UnityEngine.Object.Instantiate(walkDust, new Vector3(transform.position.x, transform.position.y, transform.position.z), walkDust.transform.rotation);
	}

	public virtual void ToggleTrailRenderers (bool onOff, UnityEngine.GameObject specificTrail) {
		UnityEngine.TrailRenderer[] trails = slashFX;
		// A null specificTrail toggles every trail; otherwise only trails whose parent is that
		// object.
		for (int trailIndex = 0; trailIndex < trails.Length; trailIndex++) if (!(bool)(UnityEngine.Object)specificTrail || specificTrail == (trails[trailIndex].transform.parent).gameObject) trails[trailIndex].gameObject.active = onOff;
	}

	public virtual void ToggleLights (bool onOff) {
		// Finds the dungeon on demand. Outside the HD version, requests to turn lights on do
		// nothing.
		if ((UnityEngine.Object)gDungeon == null) this.GetDungeon();
		if (onOff && !gDungeon.bHdVersion) return;
		// Includes inactive children so lights that were switched off can be found again.
		UnityEngine.Component[] lights = ((Component)transform).GetComponentsInChildren(typeof(UnityEngine.Light), true);
		for (int lightIndex = 0; lightIndex < lights.Length; lightIndex++) {
			UnityEngine.GameObject lightObject = ((UnityEngine.Light)lights[lightIndex]).gameObject;
			EnemyBehavior enemyBehavior = this.gameObject.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			UnityEngine.Debug.Log("Toggling light for: " + gameObject.name + ", " + onOff + ", " + bEntityHidden + ", " + lightObject.name + ", hd: " + gDungeon.bHdVersion);
			// Enemies only ever turn lights on here. Other entities turn them on only when not
			// hidden, and off in every other case.
			if ((bool)(UnityEngine.Object)enemyBehavior) {
				if (onOff) lightObject.SetActive(gDungeon.bHdVersion);
			} else if (onOff && !bEntityHidden) {
				UnityEngine.Debug.Log("ToggleLights - On");
				lightObject.SetActive(gDungeon.bHdVersion);
			} else {
				UnityEngine.Debug.Log("ToggleLights - Off");
				lightObject.SetActive(false);
			}
		}
	}

	public virtual void GetDungeon () {
		UnityEngine.GameObject dungeonObject = GameObject.Find("Dungeon");
		// Looks for a Dungeon component on the object named "Dungeon", then tries ACDungeon
		// instead.
		gDungeon = dungeonObject.GetComponent(typeof(Dungeon)) as Dungeon;
		if (gDungeon == null) gDungeon = dungeonObject.GetComponent(typeof(ACDungeon)) as Dungeon;
	}
}
