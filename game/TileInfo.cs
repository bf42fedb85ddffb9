/*
 * Runs one dungeon grid tile: it shows or hides the tile's contents under fog of war, restores
 * saved gold, water and visibility state, and routes clicks on the tile to whatever it holds.
 * Awake finds the "Dungeon" object and its DungeonMaster (gDM) and records any gold pile's reward;
 * Start then reads the saved fog, reward, destructible and water state back from gDM and calls
 * EnableTileObject to match. Entering a player's fog sphere reveals the tile and its neighbours
 * once a corner sightline is clear, and otherwise queues the tile on that player's list until the
 * sphere leaves. Raising or lowering water blocks input until an iTween completion callback
 * restores it.
 */
using System;
using UnityEngine;

[Serializable]
public class TileInfo : ObjectInfo {
    int gTileVis;
    bool gSelected;
    /// <summary>
    /// Occupying transform; getEntity reports it only while its GameObject is active, and setEntity
    /// fires the tile's trap and trigger.
    /// </summary>
    public Transform gEntity;
    public Transform gTrap;
    public Transform gTrigger;
    public ObjectTypes gObjectType;
    public int gObjectIndex;
    public GameObject gObject;
    public DungeonReward gReward;
    /// <summary>
    /// Ambient props toggled with the tile; the enable and disable loops read Length directly, so
    /// the array must be assigned, while null slots are skipped.
    /// </summary>
    public Transform[] gAmbient;
    public Transform gTrophy;
    public Transform gGoldPile;
    public GameObject gBlocker;
    public DestructableInfo gDestructable;
    public GameObject gWaterObject;
    /// <summary>
    /// bWater marks a water tile; bWaterRaised is loaded in Start and then set only by the two
    /// Finalize callbacks once a tween ends.
    /// </summary>
    public bool bWater;
    public bool bBorder;
    public bool bWaterRaised;
    /// <summary>
    /// The "Surface" child of gWaterObject, found in Awake; while it is null, RaiseWater and
    /// LowerWater do nothing.
    /// </summary>
    protected GameObject gWaterSurface;

    /// <summary>
    /// Caches the water surface and the DungeonMaster, and records any gold pile's reward under
    /// this tile's grid position before Start reads it back.
    /// </summary>
    public virtual void Awake () {
        if (bWater && gWaterObject) {
            Transform mySurface = gWaterObject.transform;
            mySurface = mySurface.Find("Surface");
            gWaterSurface = mySurface ? mySurface.gameObject : null;
        }
		GameObject myGameObject = GameObject.Find("Dungeon");
		if (!gDM) {
			gDM = myGameObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		}
        // Only a gold pile with a DungeonReward component is registered; the reward amount is
        // saved against gGridPos and kept in gReward for Start and OnObjectSelected.
        DungeonReward m_gold = gGoldPile ? gGoldPile.GetComponent(typeof(DungeonReward)) as DungeonReward : null;
        if (gDM && m_gold) {
            Dungeon gd = myGameObject.GetComponent(typeof(Dungeon)) as Dungeon;
            gd.InitItems ();
            gReward = m_gold;
            gDM.SaveReward (gGridPos, gReward.gRewardAmount);
        }
    }
	
	/// <summary>
	/// Without a DungeonMaster none of the saved state can be read, so the method returns before
	/// any renderer or node is touched.
	/// </summary>
	public virtual void Start () {
		if (!gDM) {
			Debug.Log("No DM Found!");
			return;
		}
		
		// Three cases: unseen with fog on hides the tile; unseen with fog off marks it seen and
		// saves that; already seen simply shows its contents.
		gInitiallyVisible = gDM.LoadFogVisibility(gGridPos);
		if (!gInitiallyVisible && PlayerPrefsScript.bFogOfWar) {
			renderer.enabled = false;
            EnableTileObject(false);
		}
		else if (!gInitiallyVisible && !PlayerPrefsScript.bFogOfWar) {
			gDM.SaveFogVisibility(gGridPos);
			gInitiallyVisible = true;
            EnableTileObject(true);
		}
		else if (gInitiallyVisible) {
            EnableTileObject(true);
		}
        // The saved amount is compared with the pile placed in the scene: for example, a saved 150
        // and a scene pile of 100 spawn 50 extra, while a saved 0 destroys the scene pile.
        int rewardAmount = gDM.LoadReward(gGridPos);
        if (rewardAmount > 0) {
            if (gReward) {
                rewardAmount -= gReward.gRewardAmount;
            }
            if (rewardAmount > 0) {
                gDM.SpawnGoldAtTile(this, rewardAmount);
            }
        }
        else if (gReward) {
            DestroyImmediate(gReward.gameObject);
        }
        // An active destructible registers this tile and the node under it is disabled, with 5
        // passed as the third argument.
        if (gDestructable && gDestructable.gameObject.active) {
            gDestructable.AddContainingTile(transform);
            gDM.EnableNodeAtPosition(transform.position, false, 5, null);
        }
        // Raised water snaps the tile to y 0 and the surface to y -1 without tweening; lowered
        // water disables the nodes for arguments 1, 0 and 2, as FinalizeLowerWater does.
        bWaterRaised = gDM.LoadWaterLevel(gGridPos);
        if (bWater && bWaterRaised && gWaterObject && gWaterSurface) {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            gWaterSurface.transform.position = new Vector3(transform.position.x, -1, transform.position.z);
        } else if (bWater && gWaterObject) {
            gDM.EnableNodeAtPosition(transform.position, false, 1, null);
            gDM.EnableNodeAtPosition(transform.position, false, 0, null);
            gDM.EnableNodeAtPosition(transform.position, false, 2, null);
        }
    }
    public virtual Transform[] GetAmbientList () {
        return gAmbient;
    }
    /// <summary>
    /// GetComponentsInChildren includes each prop's own renderer, so the prop itself and all its
    /// descendants are hidden together.
    /// </summary>
    public virtual void DisableAmbientObjects () {
        for (int i=0; i<gAmbient.Length; i++) {
            if (gAmbient[i]) {
                Component[] renders = null;
    
                renders = gAmbient[i].GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer render in renders) {
                    render.enabled = false;
                }
            }
        }
    }
    public virtual void EnableAmbientObjects () {
        for (int i=0; i<gAmbient.Length; i++) {
            if (gAmbient[i]) {
                Component[] renders = null;
    
                renders = gAmbient[i].GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer render in renders) {
                    render.enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// Acts only on chest entities; a looted chest stays hidden even when enable is true, and other
    /// entity types are left untouched.
    /// </summary>
    public virtual void EnableEntityObject (bool enable) {
        ChestInfo m_chest;
        Component[] children;
        
        if (gEntity && gObjectType == ObjectTypes.Chest) {
            m_chest = gEntity.gameObject.GetComponent(typeof(ChestInfo)) as ChestInfo;
            if (!enable || (m_chest && m_chest.IsLooted())) {
                enable = false;
            } else {
                enable = true;
            }
            children = gEntity.GetComponentsInChildren(typeof(Renderer));
            foreach (Renderer child in children) {
                child.enabled = enable;
            }
        }
    }
    public virtual Transform GetGoldPile () {
        return gGoldPile;
    }
    public virtual void DisableGoldPileObjects () {
        if (gGoldPile) {
            Component[] renders = null;
                
            renders = gGoldPile.GetComponentsInChildren(typeof(Renderer));
            foreach (Renderer render in renders) {
                render.enabled = false;
            }
        }
    }
    /// <summary>
    /// Unlike the trophy, the gold pile's renderers are enabled unconditionally whenever the pile
    /// exists.
    /// </summary>
    public virtual void EnableGoldPileObjects () {
        if (gGoldPile) {
            DungeonReward m_goldPile = gGoldPile.GetComponent(typeof(DungeonReward)) as DungeonReward;
            if (gGoldPile) {
                Component[] renders = null;
                    
                renders = gGoldPile.GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer render in renders) {
                    render.enabled = true;
                }
            }
        }
    }
    public virtual Transform GetTrophy () {
        return gTrophy;
    }
    public virtual void DisableTrophyObjects () {
        if (gTrophy) {
            Component[] renders = null;
                
            renders = gTrophy.GetComponentsInChildren(typeof(Renderer));
            foreach (Renderer render in renders) {
                render.enabled = false;
            }
        }
    }
    /// <summary>
    /// A found trophy keeps its renderers off and its whole hierarchy is deactivated; this assumes
    /// gTrophy carries a TrophyInfo component.
    /// </summary>
    public virtual void EnableTrophyObjects () {
        if (gTrophy) {
            TrophyInfo m_trophy = gTrophy.GetComponent(typeof(TrophyInfo)) as TrophyInfo;
            if (gTrophy) {
                Component[] renders = null;
                    
                renders = gTrophy.GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer render in renders) {
                    render.enabled = !m_trophy.bFoundTrophy;
                }
                if (m_trophy.bFoundTrophy) {
                    m_trophy.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }
    /// <summary>
    /// Reveals the tile when a player's fog sphere touches it and a corner sightline is clear;
    /// otherwise hands the tile to that player's pending list.
    /// </summary>
    public virtual void OnTriggerEnter (Collider other) {
        int layerMask;
        Vector3 direction;
        float distance;
        RaycastHit[] hit;
        Vector3 _worldPosition;
        Vector3 _targetPos1;
        Vector3 _targetPos2;
        Vector3 _targetPos3;
        Vector3 point;
        Vector3 point2;
        Vector3 point3;
        Vector3 point4;
        bool hitWall = false;

        // Only a collider named "FogSphere", with fog of war enabled, whose parent has PlayerInfo
        // counts; tiles already seen are ignored.
        if (other.name == "FogSphere" && PlayerPrefsScript.bFogOfWar) {
            Transform _transform = other.transform ? other.transform.parent : null;
            PlayerInfo _playerInfo = _transform ? _transform.GetComponent(typeof(PlayerInfo)) as PlayerInfo : null;
            if (!gInitiallyVisible && _playerInfo) {
                layerMask = 1 << 8 | 1 << 15;
                // Four corners at ±4.9 around the sphere's centre at height 7.75 are paired with
                // the matching corners of this tile in point to point4, and each pair is tested
                // with a ray.
                _worldPosition = new Vector3(other.transform.position.x - 4.9f, 7.75f, other.transform.position.z + 4.9f);
                _targetPos1 = new Vector3(other.transform.position.x + 4.9f, 7.75f, other.transform.position.z + 4.9f);
                _targetPos2 = new Vector3(other.transform.position.x + 4.9f, 7.75f, other.transform.position.z - 4.9f);
                _targetPos3 = new Vector3(other.transform.position.x - 4.9f, 7.75f, other.transform.position.z - 4.9f);
                point = new Vector3(transform.position.x - 4.9f, 7.75f, transform.position.z + 4.9f);
                point2 = new Vector3(transform.position.x + 4.9f, 7.75f, transform.position.z + 4.9f);
                point3 = new Vector3(transform.position.x + 4.9f, 7.75f, transform.position.z - 4.9f);
                point4 = new Vector3(transform.position.x - 4.9f, 7.75f, transform.position.z - 4.9f);

                // A corner is tested only if it rounds into the same 10-unit cell as the sphere
                // centre. With the centre at x 23, the corner at 18.1 gives 2 and 2.3 gives 2, so
                // it is tested; with the centre at x 26, 21.1 gives 2 but 2.6 gives 3, so it is
                // skipped.
                if (Mathf.RoundToInt(_worldPosition.x/10) == Mathf.RoundToInt(other.transform.position.x/10)) {
                    if (Mathf.RoundToInt(_worldPosition.z/10) == Mathf.RoundToInt(other.transform.position.z/10)) {
                        direction = (point - _worldPosition).normalized;
                        distance = Vector3.Distance(_worldPosition, point);
                        // hitWall becomes true when the ray meets no collider on the masked
                        // layers, and the later corners check !hitWall, so the first clear corner
                        // ends the testing.
                        hit = Physics.RaycastAll(_worldPosition, direction, distance, layerMask);
                        if (hit.Length == 0) {
                            hitWall = true;
                        }
                    }
                }
                if (Mathf.RoundToInt(_targetPos1.x/10) == Mathf.RoundToInt(other.transform.position.x/10)) {
                    if (Mathf.RoundToInt(_targetPos1.z/10) == Mathf.RoundToInt(other.transform.position.z/10) && !hitWall) {
                        direction = (point2 - _targetPos1).normalized;
                        distance = Vector3.Distance(_targetPos1, point2);
                        hit = Physics.RaycastAll(_targetPos1, direction, distance, layerMask);
                        if (hit.Length == 0) {
                            hitWall = true;
                        }
                    }
                }
                if (Mathf.RoundToInt(_targetPos2.x/10) == Mathf.RoundToInt(other.transform.position.x/10)) {
                    if (Mathf.RoundToInt(_targetPos2.z/10) == Mathf.RoundToInt(other.transform.position.z/10) && !hitWall) {
                        direction = (point3 - _targetPos2).normalized;
                        distance = Vector3.Distance(_targetPos2, point3);
                        hit = Physics.RaycastAll(_targetPos2, direction, distance, layerMask);
                        if (hit.Length == 0) {
                            hitWall = true;
                        }
                        }
                }
                if (Mathf.RoundToInt(_targetPos3.x/10) == Mathf.RoundToInt(other.transform.position.x/10)) {
                    if (Mathf.RoundToInt(_targetPos3.z/10) == Mathf.RoundToInt(other.transform.position.z/10) && !hitWall) {
                        direction = (point4 - _targetPos3).normalized;
                        distance = Vector3.Distance(_targetPos3, point4);
                        hit = Physics.RaycastAll(_targetPos3, direction, distance, layerMask);
                        if (hit.Length == 0) {
                            hitWall = true;
                        }
                    }
                }
                // On success the eight neighbouring grid cells are revealed, then this tile's
                // visibility is saved and its renderer and contents are shown.
                if (hitWall) {
                    RevealSurroundingWalls((int)(gGridPos.x+1), (int)gGridPos.y);
                    RevealSurroundingWalls((int)(gGridPos.x-1), (int)gGridPos.y);
                    RevealSurroundingWalls((int)gGridPos.x, (int)(gGridPos.y-1));
                    RevealSurroundingWalls((int)gGridPos.x, (int)(gGridPos.y+1));
                    RevealSurroundingWalls((int)(gGridPos.x+1), (int)(gGridPos.y+1));
                    RevealSurroundingWalls((int)(gGridPos.x+1), (int)(gGridPos.y-1));
                    RevealSurroundingWalls((int)(gGridPos.x-1), (int)(gGridPos.y+1));
                    RevealSurroundingWalls((int)(gGridPos.x-1), (int)(gGridPos.y-1));
                    gDM.SaveFogVisibility(gGridPos);
                    gInitiallyVisible = true;
                    renderer.enabled = true;
                    EnableTileObject(true);
                } else {
                    // No clear corner, so the tile waits on the player's list; OnTriggerExit takes
                    // it off again.
                    _playerInfo.gFloorVisibilityList.Push(this);
                }
            }
        }
    }
    /// <summary>
    /// A wall at (x, y) is simply made fog-visible. Otherwise the tile at Vector2(y, x) is checked,
    /// and only if its active entity is a secret door is that tile shown and its visibility saved.
    /// </summary>
    public virtual void RevealSurroundingWalls (int x, int y) {
        WallInfo _wall = null;
        SecretDoorInfo _door = null;
        TileInfo _tile = null;
        Transform _entity = null;

        _wall = gDM.GetWallAtPosition(new Vector2(x, y));
        if (_wall) {
            _wall.SetFogVisibility(true);
        } else {
            _tile = gDM.GetTileInfoAtPosition(new Vector2(y, x));
            if (_tile) {
                _entity = _tile.getEntity();
                _door = _entity ? _entity.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo : null;
                if (_door) {
                    _tile.renderer.enabled = true;
                    _tile.gInitiallyVisible = true;
                    _tile.EnableTileObject(true);
                    gDM.SaveFogVisibility(_tile.gGridPos);
                }
            }
        }
    }
    /// <summary>
    /// Shared show and hide switch used by Start, OnTriggerEnter and RevealSurroundingWalls; it
    /// covers the entity, ambient props, trophy, gold, placed object, trigger and water.
    /// </summary>
    public virtual void EnableTileObject (bool enable) {
        if (enable) {
            EnableEntityObject(true);
            EnableAmbientObjects();
            EnableTrophyObjects();
            EnableGoldPileObjects();
        } else {
            EnableEntityObject(false);
            DisableAmbientObjects();
            DisableTrophyObjects();
            DisableGoldPileObjects();
        }
        if (gObject) {
            // Renderers are toggled only for the door, static, chest and destructable object
            // types; any other object still gets gInitiallyVisible set below.
            switch (gObjectType) {
                case ObjectTypes.Door:
                case ObjectTypes.Static:
                case ObjectTypes.Chest:
                case ObjectTypes.Destructable:
                Component[] renders = null;
    
                renders = gObject.GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer render in renders) {
                    render.enabled = enable;
                }
                break;
            }
            ObjectInfo _objectInfo;
            _objectInfo = gObject.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
            if (_objectInfo) {
                _objectInfo.gInitiallyVisible = enable;
            }
            // When a tile is revealed, an enemy standing on it that is not yet visible re-checks
            // its targets against the current player list.
            if (enable) {
                EnemyBehavior _en = gObject.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
                if (_en && !_en.bEnemyVisible) {
                    _en.CheckEnemyTargets(gDM.GetPlayerList(), false);
                }
            }
        }
        // The teleporter display follows visibility only while the trigger's GameObject is active.
        if (gTrigger && gTrigger.gameObject.active) {
            TriggerInfo _ti;
            _ti = gTrigger.GetComponent(typeof(TriggerInfo)) as TriggerInfo;
            if (_ti) {
                _ti.ShowTeleporter(enable);
            }
        }
        // The whole water hierarchy, including the Surface child, is activated or deactivated with
        // the tile.
        if (gWaterObject) {
            gWaterObject.SetActiveRecursively(enable);
        }
    }
    /// <summary>
    /// Input stays blocked until FinalizeRaiseWater runs from the tile tween's onComplete, two
    /// seconds later. The raised state is saved at once, before the tween finishes.
    /// </summary>
    public virtual void RaiseWater () {
        if (gWaterSurface) {
            gDM.SetBlockInput(true);
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, 0, transform.position.z),
                                                  "time", 2.0f, 
                                                  "easeType", iTween.EaseType.linear,
                                                  "onComplete", "FinalizeRaiseWater"));
            iTween.MoveTo(gWaterSurface, iTween.Hash("position", new Vector3(transform.position.x, -1, transform.position.z),
                                                     "time", 2.0f, 
                                                     "easeType", iTween.EaseType.linear));
            gDM.SaveWaterLevel(gGridPos, true);
        }
    }
    /// <summary>
    /// Mirrors RaiseWater, but sends the tile to y -5. The surface target is y -1 in both
    /// directions, and the lowered state is saved before the tween ends.
    /// </summary>
    public virtual void LowerWater () {
        if (gWaterSurface) {
            gDM.SetBlockInput(true);
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, -5, transform.position.z),
                                                  "time", 2.0f, 
                                                  "easeType", iTween.EaseType.linear,
                                                  "onComplete", "FinalizeLowerWater"));
            iTween.MoveTo(gWaterSurface, iTween.Hash("position", new Vector3(transform.position.x, -1, transform.position.z),
                                                     "time", 2.0f, 
                                                     "easeType", iTween.EaseType.linear));
            gDM.SaveWaterLevel(gGridPos, false);
        }
    }
    /// <summary>
    /// The node is re-enabled with argument 5 only when no active entity stands on the tile.
    /// </summary>
    public virtual void FinalizeRaiseWater () {
        gDM.SetBlockInput(false);
        bWaterRaised = true;
        if (!getEntity()) {
            gDM.EnableNodeAtPosition(transform.position, true, 5, null);
        }
    }
    /// <summary>
    /// Disables the same three nodes as Start does for a tile whose water is lowered.
    /// </summary>
    public virtual void FinalizeLowerWater () {
        gDM.SetBlockInput(false);
        bWaterRaised = false;
        gDM.EnableNodeAtPosition(transform.position, false, 1, null);
        gDM.EnableNodeAtPosition(transform.position, false, 0, null);
        gDM.EnableNodeAtPosition(transform.position, false, 2, null);
    }
    /// <summary>
    /// Removes this tile from the leaving player's pending list; the match is by reference, and
    /// only the first match is removed.
    /// </summary>
    public virtual void OnTriggerExit (Collider other) {
        if (other.name == "FogSphere" && PlayerPrefsScript.bFogOfWar) {
            Transform _transform = other.transform ? other.transform.parent : null;
            PlayerInfo _playerInfo = _transform ? _transform.GetComponent(typeof(PlayerInfo)) as PlayerInfo : null;
            if (_playerInfo) {
                for (int i=0; i<_playerInfo.gFloorVisibilityList.length; i++) {
                    if (_playerInfo.gFloorVisibilityList[i] == (object)this) {
                        _playerInfo.gFloorVisibilityList.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }
	/// <summary>
	/// The entity is stored first so the trap and trigger see it. Traps spring only outside initial
	/// setup and free move; triggers fire outside initial setup even in free move.
	/// </summary>
	public virtual void setEntity(Transform thisEntity) {
		gEntity = thisEntity;
		
        if (gDM && !gDM.bInitialSetup && !gDM.bFreeMove && gTrap && gTrap.gameObject.active) {
            TrapInfo _trap;
            _trap = gTrap.GetComponent(typeof(TrapInfo)) as TrapInfo;
            _trap.SpringTrap(thisEntity);
        }
        if (gDM && !gDM.bInitialSetup && gTrigger && gTrigger.gameObject.active) {
            TriggerInfo _triggerInfo;
            _triggerInfo = gTrigger.GetComponent(typeof(TriggerInfo)) as TriggerInfo;
            _triggerInfo.Trigger(thisEntity);
        }
    }
	public virtual Transform getEntity() {
		return gEntity && gEntity.gameObject.active ? gEntity : null;
    }
    /// <summary>
    /// Returns 1 when the entity has an EntityInfo and 0 otherwise; gEntity must not be null.
    /// </summary>
    public virtual int GetEntityType () {
        EntityInfo _enemy = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
        return _enemy == null ? 0 : 1;
    }
    public virtual void setTrap(Transform trap) {
		gTrap = trap;
    }
    public virtual Transform getTrap() {
        // In free move no trap is reported; getTrapEditor ignores free move and checks only that
        // the trap is active.
        return !(gDM && gDM.bFreeMove) && gTrap && gTrap.gameObject.active ? gTrap : null;
    }
    public virtual Transform getTrapEditor() {
        return gTrap && gTrap.gameObject.active ? gTrap : null;
    }
    public virtual void setTrigger(Transform trigger) {
        gTrigger = trigger;
    }
    /// <summary>
    /// Objective triggers are hidden from play code, which assumes an active trigger carries
    /// TriggerInfo; getTriggerEditor returns gTrigger even when inactive.
    /// </summary>
    public virtual Transform getTrigger() {
        if (gTrigger && gTrigger.gameObject.active) {
            TriggerInfo _ti;
            _ti = gTrigger.GetComponent(typeof(TriggerInfo)) as TriggerInfo;
            if (!_ti.bObjective) {
                return gTrigger;
            }
        }
        return null;
    }
    public virtual Transform getTriggerEditor() {
        return gTrigger;
    }
    public virtual Vector3 GetTileWorldPosition () {
        return transform.position;
    }
    /// <summary>
    /// Returns null for a tile without a DungeonMaster, a tile still unseen, or one whose entity is
    /// a secret door. Otherwise an active destructible takes priority over an active entity.
    /// </summary>
    public virtual Transform GetTileObject () {
        SecretDoorInfo _door = gEntity ? gEntity.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo : null;
        if (gDM != null && gInitiallyVisible && !_door) {
            if (gDestructable && gDestructable.gameObject.active) {
                return gDestructable.transform;
            }
            if (gEntity && gEntity.gameObject.active) {
                return gEntity;
            }
        }
        return null;
    }
    /// <summary>
    /// With selectTarget false, it only reports whether the entity has an EntityInfo. With true, a
    /// seen tile without an active secret door is tried in order: gold on the player's turn,
    /// destructible, detected trap on an empty tile, lowered water on an empty tile, then the
    /// entity.
    /// </summary>
    public override bool OnObjectSelected (bool selectTarget) {
        SecretDoorInfo _door = gEntity ? gEntity.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo : null;
        TrapInfo _trap = gTrap && gTrap.gameObject.active ? gTrap.GetComponent(typeof(TrapInfo)) as TrapInfo : null;
        EntityInfo _enemy;
        DungeonReward _gold;
        if (!selectTarget) {
            Debug.Log("OnObjectSelected() - Checking for display enemy");
            _enemy = gEntity ? gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo : null;
            if (_enemy) {
                return true;
            }
            return false;
        } 
        if (gDM != null && gInitiallyVisible && !(_door && _door.gameObject.active) && selectTarget) {
            // The gold pile handles the click itself, and execution then falls through to the
            // final return false.
            if (gDM.bPlayerTurn && gReward) {
                _gold = gReward.GetComponent(typeof(DungeonReward)) as DungeonReward;
                _gold.OnObjectSelected(selectTarget);
            }
            else if (gDestructable && gDestructable.gameObject.active) {
                return gDM.SelectTile(transform, gDestructable.transform);
            }
            else if (!gEntity && _trap && gDM.TestTileForDetectedTraps(_trap.GetTile().GetComponent(typeof(TileInfo)) as TileInfo)) {
                return gDM.SelectTile(transform, gTrap);
            }
            else if (!gEntity && bWater && gWaterObject && !bWaterRaised) {
                return false;
            }
            else {
                // Reached also when gEntity is null, so SelectTile receives the tile with no
                // target.
                return gDM.SelectTile(transform, gEntity);
            }
        }
        return false;
    }
}
