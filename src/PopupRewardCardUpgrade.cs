/*
 * Opens a reward popup through CanvasManager, sets its Show animation flag, and fills its text
 * from the reward's upgrade detail.
 */
using UnityEngine;
using UnityEngine.UI;
using NorriLix;
public class PopupRewardCardUpgrade : MonoBehaviour {

	private Animator anim;
	public Text textdetail;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Show(){
		Singleton<CanvasManager>.Instance.OpenPopup (PageType.ShowReward);
		anim.SetBool ("Show",true);
	}

	public void Hide(){
		Singleton<CanvasManager>.Instance.ClosePopup(PageType.ShowReward);
		anim.SetBool ("Show",false);
	}

	public void SetUI(Reward reward)
	{
		Show ();
		// The text shown is what TextManager.GetText returns for detailUpgrade.
		textdetail.text = TextManager.GetText (reward.detailUpgrade);
	}
}
