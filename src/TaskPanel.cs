/*
 * Shows the current task's quest, reward and remaining amount, and swaps between the skip and
 * claim buttons. TaskContoller drives it: SetUI stores the profile and rebuilds text, UpdateLeft
 * feeds progress, and SetCompleteTask switches to the claim state. UpdateText is also registered
 * with TextManager. Update copies quest and progress into one summary label each frame.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : MonoBehaviour
{
	public Button btClaim;
	public CanvasGroup claimCanvest;
	public Button btSkip;
	public CanvasGroup skipCanvest;
	public Text lbQuest;
	public Text lbReward;
	public Text left;
	public Button completeBT;
	public Text lbShowTaskUI;

	private TaskProfile taskProfile;
	Animator animTextComplet;
	

	private string questOpenBoxStr = "Open box [amount] boxes!";

	private string questOpenCardStr = "Open Card [amount] cards!";

	private string questUpgradeStr = "Upgrade [type] [amount] Level";

	private string questUpgradeInvestStr = "Invest in [type] [amount] times";

	private string questUpgradeElfStr = "Train [type] for [amount] level";

	private string questTapCountStr = "Tap [amount] Times";

	private string rewardMoneyStr = "Gain [amount]x income instantly!";

	private string rewardGemStr = "Gain [amount] Gem instantly!";

	private string rewardTapStr = "Income is [amount]x for [time] Sec!";

	private Cost value = new Cost();

	private void OnDestroy()
	{
		TextManager.RemoveInvoke(UpdateText);
	}

	private void Start()
	{
		// Registered here and removed in OnDestroy so TextManager doesn't call into a destroyed
		// panel.
		TextManager.AddInvoke(UpdateText);
	}

	private void Update()
	{
		lbShowTaskUI.text = lbQuest.text + "\n" + left.text;
	}

	public void UpdateLeft(int _left)
	{
		// Overshoot shows as 0: a target of 50 with 53 done gives -3, displayed as 0.
		if (_left < 0)
			_left = 0;

		left.text = TextManager.GetText("Left:") + " " + _left;
	}

	public void UpdateLeft(Cost leftCost)
	{
		left.text = TextManager.GetText("Left:") + " " + leftCost.value.ToString("#,##0.00")
			+ " " + ConvertExtensions.GetUnit(leftCost.unit);
	}

	public void SetUI(TaskProfile _taskProfile, bool isNewTask)
	{
		// Both branches reset to the skip state; only SetCompleteTask enables claiming.
		if (isNewTask)
		{
			SwiteButtonClaim(false);
		}
		else
		{
			SwiteButtonClaim(false);
		}

		taskProfile = _taskProfile;
		// Hidden here because UpdateText checks whether it is active to decide on the Complete
		// label.
		completeBT.gameObject.SetActive(false);

		UpdateText();
	}

	private void UpdateText()
	{
		if (taskProfile == null)
			return;

		switch (taskProfile.task.id)
		{
			case "openBox":
				lbQuest.text = TextManager.GetText(questOpenBoxStr);
				break;
			case "openCard":
				lbQuest.text = TextManager.GetText(questOpenCardStr);
				break;
			case "upgrade":
				if (taskProfile.task.condition != "newestInvest")
				{
					string condition = taskProfile.task.condition;
					if (condition == "elfMana" || condition == "elfMani")
					{
						lbQuest.text = TextManager.GetText(questUpgradeElfStr)
							.Replace("[type]", TextManager.GetText(condition));
					}
					else
					{
						lbQuest.text =
							TextManager.GetText(questUpgradeStr).Replace("[type]", TextManager.GetText(condition));
					}
				}
				else if (taskProfile.task.condition == "newestInvest")
				{
					// The investment id saved at task load doubles as the text key for the type.
					var invest = taskProfile.newestInvest;
					lbQuest.text = TextManager.GetText(questUpgradeInvestStr)
						.Replace("[type]", TextManager.GetText(invest));
				}

				break;
			case "tab":
				if (taskProfile.task.condition == "count")
				{
					lbQuest.text = TextManager.GetText(questTapCountStr);
				}
				else if (taskProfile.task.condition == "incomeClick")
				{
					// Shows the total the task asks for, target cost minus the tap money stored at
					// load, not what is left; live progress reaches left through UpdateLeft.
					value.Clear();
					value.AddValue(taskProfile.completeCost.value, taskProfile.completeCost.unit);
					value.ReduceValue(taskProfile.curTotalCost.value, taskProfile.curTotalCost.unit);
					lbQuest.text = $"{TextManager.GetText("Tap")} {value.value.ToString("#,##0.00")} { ConvertExtensions.GetUnit(value.unit)}";
				}

				break;
		}

		switch (taskProfile.reward.reward)
		{
			case "money":
				lbReward.text = TextManager.GetText(rewardMoneyStr);
				break;
			case "gem":
				lbReward.text = TextManager.GetText(rewardGemStr);
				break;
			case "tap":
				lbReward.text = TextManager.GetText(rewardTapStr);
				break;
		}

		// Placeholders are filled after the template is chosen; only the tap reward template has
		// [time].
		lbQuest.text = lbQuest.text.Replace("[amount]", taskProfile.task.amount + "");
		lbReward.text = lbReward.text.Replace("[amount]", taskProfile.reward.amount + "").Replace("[time]",
			taskProfile.reward.timeInSec + "");
		// Keeps the green Complete label through a text refresh once the task is finished.
		if (completeBT.gameObject.activeSelf)
		{
			left.text = "<color=#22A500FF>" + TextManager.GetText("Complete") + "</color>";
		}
	}

	public void SetCompleteTask()
	{
		// The Animator on lbShowTaskUI is looked up once and cached.
		if(animTextComplet == null)
			animTextComplet = lbShowTaskUI.GetComponent<Animator>();
		animTextComplet.SetTrigger("Show");
		completeBT.gameObject.SetActive(true);
		SwiteButtonClaim(true);
		left.text = "<color=#22A500FF>" + TextManager.GetText("Complete") + "</color>";
	}

	public void GoToTask()
	{
		// Ignored while a tap special runs, that is while currentTap is not NONE.
		if (Singleton<SpecialManager>.Instance.currentTap != SpecialType.NONE)
			return;
		Singleton<BrowserController>.Instance.OpenBrowser();
		Singleton<BrowserController>.Instance.OpenTask();
	}

	private void SwiteButtonClaim(bool isClaim)
	{
		// Exactly one of the two buttons is usable at a time. The active one is white,
		// interactable and blocks raycasts; the other is transparent and lets clicks through.
		if (isClaim)
		{
			btClaim.interactable = true;
			btClaim.image.color = Color.white;
			claimCanvest.blocksRaycasts = true;
			btSkip.interactable = false;
			btSkip.image.color = Color.clear;
			skipCanvest.blocksRaycasts = false;
		}
		else
		{
			btClaim.interactable = false;
			btClaim.image.color = Color.clear;
			claimCanvest.blocksRaycasts = false;
			btSkip.interactable = true;
			btSkip.image.color = Color.white;
			skipCanvest.blocksRaycasts = true;
		}
	}

	public void SetUINull(string p)
	{
		lbQuest.text = string.Empty;
		lbReward.text = string.Empty;
		left.text = string.Empty;
	}
}
