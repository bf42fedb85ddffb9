/*
 * Runs a timed particle burst for a boss; SuperSpit has an effect only when started as a
 * coroutine.
 */
using UnityEngine;
[System.Serializable]
public class BossSuperSpit : MonoBehaviour
{
    public ParticleEmitter superSpit;
    public float emitTimer;
    public BossSuperSpit()
    {
    }
    public virtual System.Collections.IEnumerator SuperSpit()
    {
        superSpit.emit = true;
        // Emission stays on for emitTimer seconds of scaled game time.
        yield return new WaitForSeconds(emitTimer);
        superSpit.emit = false;
    }
    public virtual void Main()
    {
    }
    public virtual void Update()
    {
    }
}
