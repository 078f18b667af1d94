/*
 * Each time the pollution manager raises its pollution-amount event, this may swap the first
 * sprite of the object's particle texture sheet for a replacement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ParticlePollutionReplacer : MonoBehaviour
{
    private PollutionManager manager;
    private ParticleSystem pSys;
    public Sprite replacement;
    private void Start()
    {
        manager = Singleton<PollutionManager>.Instance;
        manager.OnPollutionAmount += ChangeSprite;
        pSys = GetComponent<ParticleSystem>();
    }
    private void OnEnable()
    {
        // Start subscribes the first time; this subscribes again after a disable.
        if (manager)
        {
            manager.OnPollutionAmount += ChangeSprite;
        }
    }
    private void OnDisable()
    {
        manager.OnPollutionAmount -= ChangeSprite;
    }
    public void ChangeSprite(object sender, Arg1 e)
    {
        // The int overload excludes 6, so only 0 or 1 of the six values pass, a one-in-three
        // chance per event.
        if(Random.Range(0, 6) <= 1)
        {
            pSys.textureSheetAnimation.SetSprite(0, replacement);
        }
    }
}
