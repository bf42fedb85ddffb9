using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The in-level camera on "Dungeon/Camera". It keeps its offset from the dungeon's CameraTarget, orbits and zooms
// around it, and places the overhead health bars of the players and enemies.
// Every camera move ends in UnlockCamera, which un-pauses the DungeonMaster that paused for the move.
[System.Serializable]
public class DungeonCamera : MonoBehaviour
{
	public Transform cameraTarget;
	public float distanceMin = 10f;
	public float distanceMax = 30f;
	public float zoomStep = 5f;
	public float zoomTime = 0.3f;
	public float rotateTime = 0.5f;
	
	private DungeonMaster gDM;
	private Camera gCamera;
	private Vector3 offsetDir;			// from the target towards the camera, unit length
	private float zoomDistance;
	private bool bRotating = false;
	
	private List<HealthBarScript> playerHealthBars = new List<HealthBarScript>();
	private List<HealthBarScript> enemyHealthBars = new List<HealthBarScript>();
	
	public virtual void Awake()
	{
		GameObject dungeonObject = GameObject.Find("Dungeon");
		if(dungeonObject)
			gDM = dungeonObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		if(!cameraTarget) {
			GameObject targetObject = GameObject.Find("Dungeon/CameraTarget");
			if(targetObject)
				cameraTarget = targetObject.transform;
		}
		gCamera = GetComponent(typeof(Camera)) as Camera;
		
		// the scene places the camera against its target: keep that offset
		zoomDistance = distanceMin;
		offsetDir = Vector3.up;
		if(cameraTarget) {
			Vector3 offset = transform.position - cameraTarget.position;
			zoomDistance = Vector3.Distance(transform.position, cameraTarget.position);
			if(zoomDistance > 0f)
				offsetDir = offset / zoomDistance;
		}
	}
	
	public virtual void Start()
	{
		// the units present at the start; the ones enabled later come through AddHealthBar
		if(gDM) {
			Component[] entities = gDM.GetComponentsInChildren(typeof(EntityInfo));
			foreach(EntityInfo entity in entities)
				AddHealthBar(entity.transform, entity.IsEnemy);
		}
	}
	
	public virtual void LateUpdate()
	{
		DrawHealthBars(playerHealthBars);
		DrawHealthBars(enemyHealthBars);
	}
	
	public virtual Camera GetCamera()
	{
		return gCamera;
	}
	
	public virtual Transform GetCameraTarget()
	{
		return cameraTarget;
	}
	
	// Where the camera belongs for the target's present position
	public virtual Vector3 GetCameraPos()
	{
		if(!cameraTarget)
			return transform.position;
		return cameraTarget.position + offsetDir * zoomDistance;
	}
	
	public virtual float GetZoomDistance()
	{
		return zoomDistance;
	}
	
	// dir 1 zooms in, -1 zooms out
	public virtual void ZoomCamera(float dir)
	{
		if(gDM && gDM.gPauseGame)		// a camera move (or a menu) holds the game
			return;
		zoomDistance = Mathf.Clamp(zoomDistance - dir * zoomStep, distanceMin, distanceMax);
		iTween.MoveTo(gameObject, iTween.Hash("position", GetCameraPos(), "time", zoomTime, "easeType", iTween.EaseType.easeOutCubic));
	}
	
	// Orbits the camera about the target; the caller has paused the game for it
	public virtual void RotateAround(float degrees)
	{
		if(bRotating)
			return;
		StartCoroutine(RotateAroundTarget(degrees));
	}
	
	public virtual IEnumerator RotateAroundTarget(float degrees)
	{
		bRotating = true;
		Vector3 startDir = offsetDir;
		Quaternion startRotation = transform.rotation;
		float t = 0f;
		while(t < rotateTime) {
			t += Time.deltaTime;
			Quaternion turn = Quaternion.Euler(0f, Mathf.Lerp(0f, degrees, t / rotateTime), 0f);
			offsetDir = turn * startDir;
			transform.position = GetCameraPos();
			transform.rotation = turn * startRotation;
			yield return null;
		}
		bRotating = false;
		UnlockCamera();
	}
	
	public virtual void UnlockCamera()
	{
		if(gDM)
			gDM.PauseGame(false);
	}
	
	public virtual void AddHealthBar(Transform entity, bool isEnemy)
	{
		HealthBarScript healthBar = entity.GetComponentInChildren(typeof(HealthBarScript)) as HealthBarScript;
		if(!healthBar)
			return;
		List<HealthBarScript> healthBars = isEnemy ? enemyHealthBars : playerHealthBars;
		if(!healthBars.Contains(healthBar))
			healthBars.Add(healthBar);
	}
	
	public virtual void TogglePlayerHealthBars(bool onOff)
	{
		ToggleHealthBars(playerHealthBars, onOff);
	}
	
	public virtual void ToggleEnemyHealthBars(bool onOff)
	{
		ToggleHealthBars(enemyHealthBars, onOff);
	}
	
	public virtual void ToggleHealthBars(List<HealthBarScript> healthBars, bool onOff)
	{
		foreach(HealthBarScript healthBar in healthBars)
			if(healthBar)
				healthBar.ToggleUguiHealthBar(onOff && healthBar.gameObject.activeInHierarchy);	// the dead stay hidden
	}
	
	public virtual void DrawHealthBars(List<HealthBarScript> healthBars)
	{
		foreach(HealthBarScript healthBar in healthBars)
			if(healthBar && healthBar.gameObject.activeInHierarchy)
				healthBar.DrawHealthBar();
	}
}
