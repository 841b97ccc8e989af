using UnityEngine;

/// <summary>
/// The coin burst played on every tap.
/// </summary>
public class CoinParticleController : Singleton<CoinParticleController>
{
    public ParticleSystem coinParticle;

    public void ActiveCoinParticle()
    {
        coinParticle.Play();
    }
}
