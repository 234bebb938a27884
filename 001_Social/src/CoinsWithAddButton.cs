using UnityEngine;

/// <summary>
/// The "coins for an ad" button; plays its coin effect when the reward is given.
/// </summary>
public class CoinsWithAddButton : MonoBehaviour
{
    public ParticleSystem coinEffect;

    public void PlayCoinEffect()
    {
        coinEffect.Play();
    }
}
