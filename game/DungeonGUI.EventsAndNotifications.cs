/*
 * Events, notices, the end-of-level panel, button checks and tap or cursor selection for the
 * dungeon HUD. Events pass through the DungeonMaster's queue, where BeginEventQueued either starts
 * an EventSequence or moves the queue on at once. Notifications are drawn by gEvtController, while
 * these wrappers and YourTurn keep the DungeonMaster's pause in step with what is on screen.
 * Selection casts a ray from the camera through the mouse, a finished tap or the gamepad cursor,
 * and offers each hit, nearest first, the chance to take it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public partial class DungeonGUI : MonoBehaviour
{
	//--------//
	// Events //
	//--------//

	public virtual void BeginEvent(GameObject eventObject)
	{
		// waits its turn in the DungeonMaster's event queue
		gDM.AddEventToQueue(gameObject, "BeginEventQueued", eventObject);
	}

	public virtual void BeginEventQueued(GameObject eventObject)
	{
		EventSequence eventSequence = eventObject ? eventObject.GetComponent(typeof(EventSequence)) as EventSequence : null;
		if (eventSequence)
			BeginEventImmediately(eventObject); // its EndEvent advances the queue
		else
			gDM.NextEventFromQueue(); // nothing to play, go on with the queue
	}

	/// <summary>
	/// The sequence is stored here and on the DungeonMaster before it starts, so GetCurrentEvent
	/// and NextEvent reach it; eventObject must carry an EventSequence.
	/// </summary>
	public virtual void BeginEventImmediately(GameObject eventObject)
	{
		EventSequence eventSequence = eventObject.GetComponent(typeof(EventSequence)) as EventSequence;
		gEventSequence = eventSequence;
		gDM.SetActiveEventSequence(eventSequence);
		eventSequence.BeginEvent(eventObject);
	}

	public virtual EventSequence GetCurrentEvent()
	{
		return gEventSequence;
	}

	public virtual void NextEvent()
	{
		if (gEventSequence)
			gEventSequence.NextEvent(false, false);
	}

	public virtual void SetSkipButton(bool bActive)
	{
		if (guSkipButton)
			guSkipButton.SetActive(bActive);
	}

	public virtual void SetTutorialMessage(string message)
	{
		if (gTutorialMessageUgui)
			gTutorialMessageUgui.text = message;
	}

	//---------------//
	// Notifications //
	//---------------//

	public virtual void RegularNotification(string displayText, bool pauseGame)
	{
		RegularNotification(displayText, pauseGame, false);
	}

	public virtual void RegularNotification(string displayText, bool pauseGame, bool advanceEvent)
	{
		// The pause set here is lifted or kept by CloseNotification according to the next queued
		// notice.
		if (pauseGame)
			gDM.PauseGame(true);
		gEvtController.RegularNotification(displayText, pauseGame, advanceEvent);
	}

	public virtual void AdjustableNotification(bool pauseGame, Vector2 position, Vector2 dimensions, string displayText, GameObject imageToDisplay)
	{
		if (pauseGame)
			gDM.PauseGame(true);
		gEvtController.AdjustableNotification(pauseGame, position, dimensions, displayText, imageToDisplay);
	}

	public virtual void CloseNotification()
	{
		// the pause follows the notice shown next, set before the controller may start the next queued event
		Notification[] queue = gEvtController.gNotificationQueue;
		// E.g. closing a pausing notice with a non-pausing one next unpauses; closing the last
		// pausing notice also unpauses, as bNextPauses is then false; when both notices agree the
		// pause is left alone.
		bool bNextPauses = queue != null && queue.Length > 1 && queue[1].notifyPause;
		if (queue != null && queue.Length > 0 && queue[0].notifyPause != bNextPauses)
			gDM.PauseGame(bNextPauses);
		gEvtController.CloseNotification();
	}

	public virtual void YourTurn()
	{
		// the caller waits while the game is paused, so the banner holds the turn until it is closed
		bYourTurnActive = true;
		gDM.PauseGame(true);
		guMainHUDAnimator.SetInteger("YourTurn", 1);
	}

	public virtual void CloseYourTurn()
	{
		bYourTurnActive = false;
		guMainHUDAnimator.SetInteger("YourTurn", 0);
		gDM.PauseGame(false);
	}

	public virtual void EndLevelPanel(bool pauseGame, int damageDealt, int damageTaken, int damageHealed, int xpEarned, int goldAccrued, int secretsFound, int totalSecrets)
	{
		if (pauseGame)
			gDM.PauseGame(true);
		SetMainHUD(false, false, false);

		string secrets = secretsFound.ToString();
		// A totalSecrets of -1 shows only the found count: 3 found stays "3", while 8 in total
		// gives "3/8".
		if (totalSecrets > -1)
			secrets += "/" + totalSecrets;

		// Each line is a localized MENU label followed by its value.
		uGUIComponentsObj.levelClearedText.text = EndLevelLabel(113) + "\n\n" +
			EndLevelLabel(109) + " " + damageDealt + "\n" +
			EndLevelLabel(111) + " " + damageTaken + "\n" +
			EndLevelLabel(110) + " " + damageHealed + "\n" +
			EndLevelLabel(116) + " " + xpEarned + "\n" +
			EndLevelLabel(112) + " " + goldAccrued + "\n" +
			EndLevelLabel(115) + " " + secrets;
		uGUIComponentsObj.levelClearedPanel.SetActive(true);
	}

	private string EndLevelLabel(int index)
	{
		// the MENU table marks colours as [#RRGGBB], each running to the next mark
		string label = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, index);
		// E.g. "[#FF8000]Dealt" becomes "<color=#FF8000>Dealt</color>"; text before the first
		// mark, or a label without marks, is kept as it is.
		return Regex.Replace(label, @"\[#([0-9A-Fa-f]{6})\]([^\[]*)", "<color=#$1>$2</color>");
	}

	//-------//
	// Input //
	//-------//

	public virtual bool HandleInputCheck(string button, bool held)
	{
		// the NVIDIA pad reports its zoom triggers as axes 12 and 13, not as buttons
		if (gDM.bConsoleControls && gDM.controllerType == ControllerTypes.NVIDIA)
		{
			if (button == "Zoom Out")
			{
				bool bAxis12 = Input.GetAxis("Joystick Axis 12") > 0.5f;
				// Unless held, the trigger counts only on the frame it rises past 0.5 from at or
				// below it; every call updates the stored previous state.
				bool bPressed12 = bAxis12 && (held || !prevNvidia12Axis);
				prevNvidia12Axis = bAxis12;
				if (bPressed12)
					return true;
			}
			else if (button == "Zoom In")
			{
				bool bAxis13 = Input.GetAxis("Joystick Axis 13") > 0.5f;
				bool bPressed13 = bAxis13 && (held || !prevNvidia13Axis);
				prevNvidia13Axis = bAxis13;
				if (bPressed13)
					return true;
			}
		}

		// When the trigger did not fire, the named button is read as usual.
		if (held)
			return Input.GetButton(button);
		return Input.GetButtonDown(button);
	}

	public virtual void HandleMouseSelect()
	{
		Vector3 screenPos = Input.mousePosition;
		// A finished tap that is still selectable takes the place of the mouse position.
		if (bCanSelect && gPossibleSelect.phase == TouchPhase.Ended)
			screenPos = gPossibleSelect.position;

		SelectAlongRay(dCam.GetCamera().ScreenPointToRay(screenPos));
	}

	public virtual void HandleCursorSelect()
	{
		// the gamepad cursor stands where the mouse would point
		Transform cameraTransform = dCam.GetCamera().transform;
		// The ray runs from the camera through the cursor's world position.
		SelectAlongRay(new Ray(cameraTransform.position, gDM.GetCursorPosition() - cameraTransform.position));
	}

	private bool SelectAlongRay(Ray ray)
	{
		// RaycastAll returns hits in no set order, so they are sorted nearest first with
		// CompareHits; the ray reaches 1000 units.
		RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction, 1000.0f);
		System.Array.Sort(hits, CompareHits);

		// nearest first; each object passes the selection on to gDM.SelectTile
		for (int i = 0; i < hits.Length; i++)
		{
			DestructableInfo destructable = hits[i].transform.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
			if (destructable)
			{
				// A destructable either takes the selection or is passed over without an
				// ObjectInfo check; hits behind it are still tried.
				if (destructable.OnObjectSelectedAtPosition(hits[i].point))
					return true;
				continue;
			}

			ObjectInfo objectInfo = hits[i].transform.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
			if (objectInfo && objectInfo.OnObjectSelected(true))
				return true;
		}
		// False when no hit took the selection.
		return false;
	}

	public virtual int CompareHits(RaycastHit hitA, RaycastHit hitB)
	{
		return hitA.distance.CompareTo(hitB.distance);
	}
}
