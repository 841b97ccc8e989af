/*
 * Shows an error panel with an error sound, then closes it by itself after about two seconds.
 */
using UnityEngine;

public class NoMoneyPanel : Singleton<NoMoneyPanel> {

	public Animator anim;
	float cnt;

	public NoMoneyPanel ()
	{
		
	}

	void Awake()
	{
		anim = GetComponent<Animator> ();
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update () {
		// A positive cnt means the timer is running; Close sets it to zero, which stops the
		// countdown.
		if (cnt > 0) {
			cnt -= Time.deltaTime;
			if (cnt < 0) {
				Close ();
			}
		}
	}

	public void Open()
	{
		Singleton<SoundController>.Instance.PlaySFX (SFXType.Error);
		anim.SetBool ("Open", true);
		cnt = 2;
	}

	public void Close()
	{
		anim.SetBool ("Open", false);
		cnt = 0;
	}


}
