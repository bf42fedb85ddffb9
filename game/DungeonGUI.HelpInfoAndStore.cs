/*
 * Runs several small HUD jobs: showing and hiding the rotate-help hint, saving when the
 * application is paused, opening and closing the store panel through animator integers, showing an
 * enemy's stats when it is under the cursor, scrolling the card inventory under console controls,
 * and testing whether the pointer is over UI. Store visits go through gDM's event queue:
 * VisitStore queues VisitStore2, which pauses the game and raises the HUD's "VisitStore" prompt,
 * and DontVisitStore reverses that and moves the queue on. The "VisitStore" animator integer and
 * bVisitingStore are shared with the store coroutine, so closing the store brings the prompt back
 * only if opening the store had cleared it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityScript.Lang;

public partial class DungeonGUI : MonoBehaviour
{
    /// <summary>
    /// Picks the touch or mouse help element, activates it and plays the clip for the direction. On
    /// Android and iPhone the touch element is forced whatever the caller passed. For LEFT and
    /// RIGHT the element's world x is first set to -200 or 250 before the clip plays. UP and DOWN
    /// keep the current position. Any other direction activates the element but plays nothing.
    /// </summary>
    public virtual void DisplayRotateHelp(DIRECTIONS direction, bool touch)
    {
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            touch = true;
        }

        Transform transform = !touch ? gHelpingMouseRotate : gHelpingHandRotate;
        // Unity's object bool test is false for a missing or destroyed transform, so the method
        // warns and returns without showing anything.
        if (!transform)
        {
            Debug.LogWarning("DisplayRotateHelp called, but no help element found in scene.");
            return;
        }

        if (!transform.gameObject.activeSelf)
        {
            transform.gameObject.active = true;
        }

        // Legacy Animation component; without one the element stays visible but is not animated.
        if (transform.animation)
        {
            DIRECTIONS directionsCur = direction;
            int fLeft;
            Vector3 pos;
            int fRight;
            Vector3 pos2;
            if (directionsCur != DIRECTIONS.LEFT)
            {
                if (directionsCur != DIRECTIONS.RIGHT)
                {
                    if (directionsCur != DIRECTIONS.UP)
                    {
                        if (directionsCur == DIRECTIONS.DOWN)
                        {
                            transform.animation.Play("Help Rotate Down");
                        }
                    }
                    else
                    {
                        transform.animation.Play("Help Rotate Up");
                    }
                }
                else
                {
                    fRight = 250;
                    pos2 = transform.position;
                    float fRight2;
                    pos2.x = fRight2 = fRight;
                    Vector3 vector;
                    transform.position = vector = pos2;
                    transform.animation.Play("Help Rotate Right");
                }
            }
            else
            {
                fLeft = -200;
                pos = transform.position;
                float fLeft2;
                pos.x = fLeft2 = fLeft;
                Vector3 vector;
                transform.position = vector = pos;
                transform.animation.Play("Help Rotate Left");
            }
        }
    }



    /// <summary>
    /// Hides both help elements independently, because either one may be shown and either may be
    /// missing from the scene.
    /// </summary>
    public virtual void DismissRotateHelp()
    {
        if (gHelpingHandRotate && gHelpingHandRotate.gameObject.activeSelf)
        {
            gHelpingHandRotate.gameObject.active = false;
        }

        if (gHelpingMouseRotate && gHelpingMouseRotate.gameObject.activeSelf)
        {
            gHelpingMouseRotate.gameObject.active = false;
        }
    }

    /// <summary>
    /// Unity sends this with true when the application is paused and false when it resumes. Only
    /// the pause triggers SaveGameSequential(2), and only when gDM exists.
    /// </summary>
    public virtual void OnApplicationPause(bool pause)
    {
        if ((bool)gDM)
        {
            if (pause)
            {
                gDM.SaveGameSequential(2);
            }
        }
    }

    /// <summary>
    /// Must be started as a coroutine. Opening activates the store, refreshes the gold label, waits
    /// 0.2 s, then records whether the HUD's visit prompt was up (VisitStore == 1) and clears it
    /// before the store animates in. Closing animates the store out, puts the prompt back if it was
    /// recorded, and then waits.
    /// </summary>
    IEnumerator TogglePauseMenuHidden(bool bActive)
    {
        if (bActive)
        {
            guStoreGameObject.SetActive(true);
            uGUIComponentsObj.guStoreHandler.SetGoldAmount();
            yield return new WaitForSeconds(0.2f);
            bVisitingStore = false;
            if (guMainHUDAnimator.GetInteger("VisitStore") == 1)
            {
                bVisitingStore = true;
                guMainHUDAnimator.SetInteger("VisitStore", 0);
            }

            guStoreMenuAnimator.SetInteger("StoreState", 1);
        }
        else
        {
            guStoreMenuAnimator.SetInteger("StoreState", 0);
            if (bVisitingStore)
            {
                guMainHUDAnimator.SetInteger("VisitStore", 1);
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    public virtual Transform GetMainHUDTransform()
    {
        return gMainHUD;
    }

    /// <summary>
    /// Casts a ray from the mouse through the main camera, up to 1000 units, and walks the hits in
    /// the order CompareHits gives. It stops at the first hit whose ObjectInfo accepts
    /// OnObjectSelected(false), taking the EntityInfo on that same object, or the first hit that
    /// carries an EntityColliderInfo. A panel is shown only when the entity found is an enemy; a
    /// null EntityInfo shows nothing.
    /// </summary>
    public virtual void CheckForAndDisplayEntityInformation()
    {
        EntityInfo entityInfo = null;

        Vector3 mousePosition = Input.mousePosition;

        Ray ray = Camera.main.ScreenPointToRay(mousePosition);

        RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction, 1000.0f);

        System.Array.Sort(hits, CompareHits);

        bool bContinue = true;

        int i = 0;

        ObjectInfo objectInfo = null;

        Debug.Log("hits.length: " + hits.Length);
        for (i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];
            Debug.Log("hit: " + hit.collider.gameObject.name);

            objectInfo = hit.transform.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
            if (null != objectInfo)
            {
                // When OnObjectSelected(false) returns false, the same hit is still checked for
                // EntityColliderInfo below.
                if (objectInfo.OnObjectSelected(false))
                {
                    Debug.Log("Found something");
                    entityInfo = objectInfo.GetComponent(typeof(EntityInfo)) as EntityInfo;
                    break;
                }
            }

            EntityColliderInfo entityColInfo = hit.transform.GetComponent(typeof(EntityColliderInfo)) as EntityColliderInfo;
            if ((bool)entityColInfo)
            {
                Debug.Log("Found something");
                entityInfo = entityColInfo.GetEntityInfo();
                break;
            }
        }

        if ((bool)entityInfo && entityInfo.IsEnemy)
        {
            // Builds rich text from <color=#hex> tags produced by RGBToHex: a name line, then four
            // lines that each pair a label from the MENU localization table with a value. The
            // health line reads current and max joined by a backslash, e.g. 7\10.
            string text = "<color=#" + RGBToHex(new Color(224f / 255f, 169f / 255f, 34f / 255f)) + ">" + entityInfo.stats.entityName + "</color>\n";
            text = text + "<color=#" + RGBToHex(Color.red) + ">" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 3) + " </color><color=#" + RGBToHex(Color.white) + ">" + entityInfo.stats.strength + "</color>\n";
            text = text + "<color=#" + RGBToHex(Color.red) + ">" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 6) + " </color><color=#" + RGBToHex(Color.white) + ">" + entityInfo.stats.defense + "</color>\n";
            text = text + "<color=#" + RGBToHex(Color.red) + ">" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 185) + " </color><color=#" + RGBToHex(Color.white) + ">" + entityInfo.stats.movement + "</color>\n";
            text = text + "<color=#" + RGBToHex(Color.red) + ">" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 164) + ": </color><color=#" + RGBToHex(Color.white) + ">" + entityInfo.curHealth + "\\" + entityInfo.stats.healthMax + "</color>\n";
            AdjustableNotification(true, new Vector2(0, 0), new Vector2(300, 250), text, null);
        }
    }

    /// <summary>
    /// Acts only under console controls. It maps an entry index to the scroll position, with index
    /// 0 at the top. Example: iScrollViewCount 5 and itemNumber 2 give 2/4 = 0.5, so the position
    /// is 0.5. Index 0 gives 1 (top) and index 4 gives 0 (bottom). With one entry or none the
    /// divisor guard yields 0, which keeps the view at the top.
    /// </summary>
    public virtual void UpdateScrollRect(float itemNumber)
    {
        if (!gDM.bConsoleControls)
        {
            return;
        }

        float fValue = iScrollViewCount > 1 ? itemNumber / (iScrollViewCount - 1) : 0f;
        uGUIComponentsObj.guCardInventoryScrollRect.verticalNormalizedPosition = 1f - fValue;
    }

    /// <summary>
    /// Defers the visit through gDM's event queue, which later calls VisitStore2 on this object by
    /// name.
    /// </summary>
    public virtual void VisitStore()
    {
        gDM.AddEventToQueue(gameObject, "VisitStore2", null);
    }

    /// <summary>
    /// Leaves the queue waiting. It is moved on by DontVisitStore, not here.
    /// </summary>
    public virtual void VisitStore2()
    {
        Debug.Log("Visiting Store! " + uGUIComponentsObj.visitStorePanel);
        gDM.PauseGame(true);
        guMainHUDAnimator.SetInteger("VisitStore", 1);
    }

    /// <summary>
    /// Unpauses the game, lowers the prompt, and advances the queue held since VisitStore2.
    /// </summary>
    public virtual void DontVisitStore()
    {
        gDM.PauseGame(false);
        guMainHUDAnimator.SetInteger("VisitStore", 0);
        gDM.NextEventFromQueue();
    }

    /// <summary>
    /// Raycasts UI elements at the mouse position. It returns false as soon as any hit carries
    /// UIClickPassThroughScript, even when other UI elements are hit as well. Otherwise it returns
    /// true when anything was hit.
    /// </summary>
    public virtual bool IsPointerOverUIObject()
    {
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, list);
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(list);
        while (enumerator.MoveNext())
        {
            RaycastResult raycastResult = (RaycastResult)enumerator.Current;
            UIClickPassThroughScript uIClickPassThroughScript = raycastResult.gameObject.GetComponent(typeof(UIClickPassThroughScript)) as UIClickPassThroughScript;
            UnityRuntimeServices.Update(enumerator, raycastResult);
            if (uIClickPassThroughScript != null)
            {
                bool result = false;
                return result;
            }
        }

        bool result2 = list.Count > 0;
        return result2;
    }

    /// <summary>
    /// Ignores both arguments and always returns false.
    /// </summary>
    public virtual bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        return false;
    }
}
