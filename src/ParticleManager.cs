/*
 * Plays coin-blast particles together with their sound, balloon and coin collection. The
 * parameterised PlayCoinBlast plays the sound, runs the plain overload for the particles and
 * balloon, then passes delayCoinBlast (1.5) to CollectCoin. The level-two blast does the same
 * steps itself, with its own particle system and a fixed delay of 3.
 */
using UnityEngine;

public class ParticleManager : Singleton<ParticleManager>
{
    public ParticleSystem parCoinBlast;
    public ParticleSystem parCoinBlastLV2;

    private float delayCoinBlast = 1.5f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlayCoinBlast()
    {
        parCoinBlast.Play();
        Singleton<AnimationController>.Instance.CheckAndShowCoinBlastBalloon();
    }

    public void PlayCoinBlast(float _value, int _unit)
    {
        Singleton<SoundController>.Instance.PlaySFX(SFXType.CoinBlast);
        PlayCoinBlast();
        Singleton<CollectCoin>.Instance.SetCollectCoin(_value, _unit, delayCoinBlast);
    }

    public void PlayCoinBlastLV2(float _value, int _unit)
    {
        Singleton<SoundController>.Instance.PlaySFX(SFXType.CoinBlast);
        parCoinBlastLV2.Play();
        Singleton<CollectCoin>.Instance.SetCollectCoin(_value, _unit, 3f);
        Singleton<AnimationController>.Instance.CheckAndShowCoinBlastBalloon();
    }
}
