using UnityEngine;
using System.Collections;

#pragma warning disable
public partial class DungeonMaster : MonoBehaviour {
public virtual IEnumerator EndTurn () {
if(bPlayerTurn && bFreeMove) yield break;
myGUI.SetAttackEnabled(false, (attackStats)null, (EntityInfo)null, (EntityInfo)null, false);
Transform[] transforms;
if(bPlayerTurn)  transforms = gPlayerList.ToBuiltin(typeof(Transform)) as Transform[]; else  transforms = gEnemyList.ToBuiltin(typeof(Transform)) as Transform[];
if(bPlayerTurn) lastSelectedPlayer = gEntity;
EscortBehavior escortBeh = gEscort ? gEscort.GetComponent(typeof(EscortBehavior)) as EscortBehavior : (EscortBehavior)null;
if(!bEscortTurn) {
int index = 0;
while(index < transforms.Length) {
EntityInfo ei = transforms[index].GetComponent(typeof(EntityInfo)) as EntityInfo;
ei.EndTurn();
index = index + (1);
}
}
if((gEnemyList.length > 0) && (!bEscortTurn)) {
if(escortBeh && bPlayerTurn) {
bEscortTurn = true;
bPlayerTurn = !bPlayerTurn;
}
else  bPlayerTurn = !bPlayerTurn;
}
else if ((gEnemyList.length > 0) && bEscortTurn) 
bEscortTurn = false;
if(!bEscortTurn)  transforms = bPlayerTurn ? gPlayerList.ToBuiltin(typeof(Transform)) as Transform[] : gEnemyList.ToBuiltin(typeof(Transform)) as Transform[];
if(bPlayerTurn && (transforms.Length == 0)) yield break;
if(bPlayerTurn) {
SetBlockInput(true);
bPlayerTurn = false;
StartCoroutine_Auto(setEntity(null, false));
yield return new WaitForSeconds(0.7f);
myGUI.YourTurn();
while (gPauseGame) { 
yield return new WaitForSeconds(0.1f);
}
myGUI.SetMainHUD(true, true, true);
UpdatePlayerStatusEffects();
SetBlockInput(true);
while (bYieldForStatus || bWaitForDeath) { 
SetBlockInput(true);
yield return new WaitForSeconds(0.1f);
}
SetBlockInput(true);
int current = 0;
current = 0;
while(current < transforms.Length) {
if(transforms[current] == lastSelectedPlayer) { break; }
current = current + (1);
}
if(current >= transforms.Length) current = 0;
bPlayerTurn = true;
StartCoroutine_Auto(setEntity(transforms[current], true));
CheckForFreeMove(true);
SetBlockInput(false);
}
else if (bEscortTurn) {
myGUI.SetEnemyHUD();
StartCoroutine_Auto(setEntity(gEscort, true));
}
else  {
while (bWaitForDeath) { 
yield return new WaitForSeconds(0.1f);
}
myGUI.SetEnemyHUD();
Debug.LogWarning("Enemy turn: " + transforms[0]); 
StartCoroutine_Auto(setEntity(transforms[0], true));
}
UpdateCursorVisibility();
}
#if false // Same as WaitASecond in DungeonMaster.6.cs, left out
private IEnumerator WaitASecond (float amount) {
while (gDMPaused) { 
yield return new WaitForSeconds(amount);
}
if(bFreeMove) {
bFreeMove = false;
Debug.Log("WaitASecond() - Turning Combatonofftext on");
combatOnOffText.gameObject.SetActive(true);
AddEventToQueue(gameObject, "EndGroupMove", null);
AddEventToQueue(combatOnOffText.gameObject, "StartCombat", null);
myGUI.ToggleEndTurn(true);
ClearSelection();
}
}
#endif
public virtual IEnumerator setEntity (Transform entity, bool snap) {
Vector3 newPos;
EntityInfo eInfo;
EnemyBehavior eBeh;
EscortBehavior escBeh;
PlayerInfo plrInfo;
Transform cameraTarget;
newPos = new Vector3();
eInfo = (EntityInfo)null;
eBeh = (EnemyBehavior)null;
plrInfo = (PlayerInfo)null;
eInfo = entity ? entity.GetComponent(typeof(EntityInfo)) as EntityInfo : (EntityInfo)null;
if(eInfo && !eInfo.IsEnemy && eInfo.bEntityHidden) {
yield break; 
}
ClearAoETiles() ;
myGUI.SetAttackEnabled(false, (attackStats)null, (EntityInfo)null, (EntityInfo)null, false);
if(gEntity) {
eInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
if(eInfo.getHealth() > 0) {
newPos = ((DynamicInfo)eInfo).GetTile().transform.position;
eBeh = gEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
if(eBeh && !eBeh.bEnemyVisible) {
EnableNodeAtPosition(newPos, false, 0, eInfo) ;
}
else {
EnableNodeAtPosition(newPos, false, 4, eInfo) ;
}
}
eInfo = null;
}
gEntity = entity;
if(gEntity) {
eBeh = gEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
eInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
newPos = ((DynamicInfo)eInfo).GetTile().transform.position;
if(!eBeh || eBeh.bEnemyVisible) {
myGUI.displayCurrentStats(eInfo, plrInfo) ;
}
if(eBeh && !eBeh.bEnemyVisible) {
EnableNodeAtPosition(newPos, true, 0, eInfo) ;
}
else {
EnableNodeAtPosition(newPos, true, 4, eInfo) ;
}
if(!eInfo.IsEnemy && (eInfo.getCurrentAttack() != null) && eInfo.getCurrentAttack().healing) {
if(eInfo.getCurrentAttack().statusEffect.statusType != statusEffects.DEFEND) {
cameraScript.TogglePlayerHealthBars(true) ;
cameraScript.ToggleEnemyHealthBars(false) ;
}
} else {
cameraScript.TogglePlayerHealthBars(false) ;
}
SetCursorPosition(gEntity.position) ;
}
ClearSelection();
if(snap) if(!eBeh || eBeh.bEnemyVisible) {
newPos = ((DynamicInfo)(gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo)).GetTile().position;
newPos.y = gCamera.transform.position.y;
gCameraTarget.position = new Vector3(newPos.x, gCameraTarget.position.y, newPos.z);
PauseGame(true);
cameraTarget = cameraScript.GetCameraTarget();
newPos = cameraScript.GetCameraPos();
Debug.Log("Moving Camera to Current Entity: " + eInfo.stats.entityName + " to: " + newPos);
cameraScript.TogglePlayerHealthBars(false);
cameraScript.ToggleEnemyHealthBars(false);
Hashtable moveArgs = new Hashtable();
moveArgs.Add("position", newPos);
moveArgs.Add("time", 0.5f);
moveArgs.Add("easeType", iTween.EaseType.easeOutCubic);
moveArgs.Add("onComplete", "UnlockCamera");
iTween.MoveTo(gCamera, moveArgs);
}
eBeh = gEntity ? gEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior : (EnemyBehavior)null;
escBeh = gEntity ? gEntity.GetComponent(typeof(EscortBehavior)) as EscortBehavior : (EscortBehavior)null;
if(eBeh) {
StartCoroutine_Auto(FinalizeStatusAttack(eInfo));
while (bYieldForStatus) {
Debug.Log("Yield for status!");
yield return new WaitForSeconds(1f);
}
while (IsEventRunning() || bWaitForDeath) {
Debug.Log("Wait for death! " + IsEventRunning() + ", " + bWaitForDeath);
yield return new WaitForSeconds(1f);
}
Transform[] attackList;
attackList = eBeh.CheckEnemyTargets(gPlayerList.ToBuiltin(typeof(Transform)) as Transform[], false);
if((attackList != null) && (attackList.Length > 0) && !eInfo.IsStunned()) {
eBeh.MakeMoveFromList(attackList);
}
else if((eBeh.gCurrentState == EnemyStates.Patrol) && !eInfo.IsStunned()) {
eBeh.InitPatrolPath();
}
else if(eInfo.getHealth() > 0) {
yield return new WaitForSeconds(0.001f);
cycleEntity(true) ;
}
}
else if(escBeh) {
StartCoroutine_Auto(FinalizeStatusAttack(eInfo));
while (bYieldForStatus) {
yield return new WaitForSeconds(1f);
}
while (IsEventRunning() || bWaitForDeath) {
yield return new WaitForSeconds(1f);
}
if(!eInfo.IsStunned()) {
escBeh.FollowPlayer(gPlayerList.ToBuiltin(typeof(Transform)) as Transform[]);
}
else {
yield return new WaitForSeconds(0.001f);
EscortEndTurn(eInfo);
}
}
else if(gEntity) {
plrInfo = gEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
PlayPlayerSelectSound(plrInfo) ;
}
}
public virtual IEnumerator EndGroupMove () {
if(allowGroupMove && gEntity) {
Debug.LogWarning("EndGroupMove!!!");
int i = 0;
Component[] renderers = null;
Transform tile = null;
TileInfo tileInfo = null;
Quaternion rotation = gEntity.rotation;
BoxCollider boxCollider = null;
RefreshPlayerInfoList();
CreatePlayerTileList();
for (i = 0; i < gPlayerInfoList.Length; i++) {
if(!gPlayerInfoList[i]) continue;
gPlayerInfoList[i].setCurrentAttackIndex(0);
if(gPlayerInfoList[i].bEntityHidden) {
renderers = gPlayerInfoList[i].GetComponentsInChildren(typeof(Renderer));
foreach (Renderer rend in renderers) {
if(!rend.enabled && rend.gameObject.name != "HealthBar") rend.enabled = true;
}
gPlayerInfoList[i].ToggleTrailRenderers(false, (GameObject)null);
if(gPlayerInfoList[i].myCollider) {
boxCollider = gPlayerInfoList[i].myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
if(boxCollider) boxCollider.enabled = true;
}
gPlayerInfoList[i].transform.rotation = rotation;
gPlayerInfoList[i].bEntityHidden = false;
}
tile = gPlayerTileList[i];
tileInfo = tile ? tile.GetComponent(typeof(TileInfo)) as TileInfo : (TileInfo)null;
if(tileInfo) {
gPlayerInfoList[i].transform.position = new Vector3(tile.position.x, gPlayerInfoList[i].transform.position.y, tile.position.z);
((DynamicInfo)gPlayerInfoList[i]).setPosition(new Vector2(0, 0));
((DynamicInfo)gPlayerInfoList[i]).setPosition(gPlayerInfoList[i].transform.position);
tileInfo.setEntity(gPlayerInfoList[i].transform);
EnableNodeAtPosition(tile.position, false, 4, gPlayerInfoList[i]);
}
}
EscortBehavior escortBeh = gEscort ? gEscort.GetComponent(typeof(EscortBehavior)) as EscortBehavior : (EscortBehavior)null;
if(escortBeh && escortBeh.bGroupMove) {
EntityInfo escortInfo = gEscort.GetComponent(typeof(EntityInfo)) as EntityInfo;
if(escortInfo.bEntityHidden) {
renderers = gEscort.GetComponentsInChildren(typeof(Renderer));
foreach (Renderer rend in renderers) {
if(!rend.enabled && rend.gameObject.name != "HealthBar") rend.enabled = true;
}
if(escortInfo.myCollider) {
boxCollider = escortInfo.myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
if(boxCollider) boxCollider.enabled = true;
}
gEscort.rotation = rotation;
escortInfo.bEntityHidden = false;
}
tile = gEscortTile;
tileInfo = tile ? tile.GetComponent(typeof(TileInfo)) as TileInfo : (TileInfo)null;
if(tileInfo) {
((DynamicInfo)escortInfo).setPosition(new Vector2(0, 0));
gEscort.position = new Vector3(tile.position.x, gEscort.position.y, tile.position.z);
((DynamicInfo)escortInfo).setPosition(gEscort.position);
tileInfo.setEntity(gEscort);
EnableNodeAtPosition(tile.position, false, 4, escortInfo);
}
}
for (i = 0; i < gPlayerInfoList.Length; i++) {
if(gPlayerInfoList[i]) {
StartCoroutine_Auto(setEntity(gPlayerInfoList[i].transform, true));
break;
}
}
CheckEnemySight(true);
}
myGUI.AddMessage("AUTO-SAVING GAME!");
yield return new WaitForSeconds(0.1f);
SaveGameSequential(1);
NextEventFromQueue();
}
public virtual IEnumerator Teleport (Transform[] transforms) {
Transform tile;
Transform obj;
EntityInfo eInfo;
TileInfo tileInfo;
Debug.Log("Teleport() " + transforms[0] + ", " + transforms[1]);
if(transforms.Length != 3) {
Debug.LogWarning("Teleport() - Not enough passed in information!");
yield break; 
}
tile = transforms[0];
obj = transforms[1];
eInfo = obj.GetComponent(typeof(EntityInfo)) as EntityInfo;
if(tile) {
tileInfo = tile.GetComponent(typeof(TileInfo)) as TileInfo;
if(tileInfo) {
if(!tileInfo.getEntity()) {
Debug.Log("Teleport() -2");
obj.position = new Vector3(tile.position.x, obj.position.y, tile.position.z);
obj.rotation = transforms[2].rotation;
((DynamicInfo)eInfo).setPosition(obj.position);
obj.animation.CrossFade("Idle01");
SnapCamera(obj.position) ;
Debug.Log("Teleport() -7");
CheckEnemySight(true) ;
Debug.Log("Teleport() -8");
eInfo.FogOfWarCheck();
if(bConsoleControls) {
StartCoroutine_Auto(setEntity(gEntity, true));
}
yield return new WaitForSeconds(1f);
ClearSelection();
}
else  {
myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 97), Color.red) ;
}
}
}
NextEventFromQueue() ;
}
}
#pragma warning restore
