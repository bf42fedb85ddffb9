/*
 * Static helpers that wrap LeanTween for rotations and camera fades. They also start an audio fade
 * through LTAudioFader and provide a position-shake coroutine that runs without LeanTween.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LTHelpers
{
    /// <summary>
    /// Accepts time as any convertible object and turns it into a float with Convert.ToSingle. The
    /// look rotation keeps the target's current up vector.
    /// </summary>
    public static LTDescr LookTo(GameObject target, Vector3 lookPos, object time)
    {
        Vector3 rotateTo = Quaternion.LookRotation(lookPos - target.transform.position, target.transform.up).eulerAngles;
        return LeanTween.rotate(target, rotateTo, Convert.ToSingle(time));
    }

    public static LTDescr RotateBy(GameObject target, Vector3 amount, float time)
    {
        Vector3 currentRot = target.transform.rotation.eulerAngles;
        // Adds per-axis Euler offsets to the current angles, so (0, 350, 0) plus (0, 20, 0) passes
        // 370 on y to LeanTween.
        Vector3 rotateTo = currentRot + amount;
        Debug.Log("ROBIN CHECK ROT: RotateBy" + rotateTo);
        return LeanTween.rotate(target, rotateTo, time);
    }

    public static void AudioTo(GameObject target, float currentVolume, float endVolume, float time)
    {
        ((LTAudioFader) target.AddComponent(typeof(LTAudioFader))).FadeTo(currentVolume, endVolume, time);
    }

    public static LTCameraFader CameraFadeAdd()
    {
        Debug.Log("CAMERA INSTANCE");
        // Reuses any LTCameraFader already in the scene, and otherwise adds one to the main
        // camera.
        return (LTCameraFader) UnityEngine.Object.FindObjectOfType(typeof(LTCameraFader)) ? (LTCameraFader) UnityEngine.Object.FindObjectOfType(typeof(LTCameraFader)) : (LTCameraFader) Camera.main.gameObject.AddComponent(typeof(LTCameraFader));
    }

    public static IEnumerator ShakePosition(GameObject target, Vector3 amount, float time)
    {
        float elapsed = 0;
        Vector3 origin = target.transform.position;
        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / time;
            // Keeps the shake at full strength for the first 75% of time, then lowers it linearly
            // to zero. At 87.5% complete, 4*0.875-3 = 0.5, which halves it.
            float damper = 1.0F - Mathf.Clamp(4.0F * percentComplete - 3.0F, 0, 1);
            float x = (UnityEngine.Random.value * 2.0F - 1.0F) * amount.x * damper;
            float y = (UnityEngine.Random.value * 2.0F - 1.0F) * amount.y * damper;
            float z = (UnityEngine.Random.value * 2.0F - 1.0F) * amount.z * damper;
            target.transform.position = origin + new Vector3(x, y, z);
            yield return new WaitForFixedUpdate();
        }
        // Must run through StartCoroutine, and it ends by restoring the exact start position.
        target.transform.position = origin;
    }
}
