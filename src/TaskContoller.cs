/*
 * Picks a random task for the player, sets its target from current counters, watches progress
 * every frame and pays out the reward on claim. Awake loads the task profile and both configs.
 * Start defers LoadData by two seconds, or until the tutorial closes. LoadData chooses a task and
 * reward only when the saved profile has none, stores an absolute target and saves. Update
 * compares live FactorySystem counters with that target, sends the remainder to taskPanel and
 * calls CompleteTask; ClaimReward and SkipTask both end in ResetProfile, which clears the task and
 * loads a new one.
 */
using NorriLix;
using UnityEngine;

public class TaskContoller : Singleton<TaskContoller>
{
	public TaskConfig Config;
	public TaskRewardConfig reward;
	public TaskProfile taskProfile;
	public TaskPanel taskPanel;
	/// <summary>
	/// Previous task, kept so LoadData can refuse the same id twice in a row.
	/// </summary>
	TaskData lastTask = new TaskData();
	int randomConfig;
	public bool isCompleteTask;
	int curLeft;

	/// <summary>
	/// Scratch Cost reused each frame for the remaining tap income instead of allocating one per
	/// Update.
	/// </summary>
	Cost curLeftCost = new Cost();
	private bool isLoadAfterTutorial;

	/// <summary>
	/// Stays false until LoadData has run, so Update never checks progress on a task that hasn't
	/// been set up.
	/// </summary>
	private bool isloaded;

	void Awake()
	{
		taskProfile = Local.GetProfile(typeof(TaskProfile)) as TaskProfile;
		Config = Local.GetConfig(typeof(TaskConfig)) as TaskConfig;
		reward = Local.GetConfig(typeof(TaskRewardConfig)) as TaskRewardConfig;
	}

	void Start()
	{
		taskPanel.SetUINull(string.Empty);

		if (Singleton<TutorialManager>.Instance.IsShowingTutorial)
		{
			isLoadAfterTutorial = true;
			return;
		}

		// Invoke looks the method up by its name string, so renaming LoadData silently breaks this
		// delayed load.
		Invoke("LoadData", 2f);
	}

	void Update()
	{
		// When Start found a tutorial showing, loading waits here until it closes and then runs
		// once.
		if (isLoadAfterTutorial && !Singleton<TutorialManager>.Instance.IsShowingTutorial)
		{
			isLoadAfterTutorial = false;
			LoadData();
		}

		// Only a loaded, unfinished task is checked; once CompleteTask sets isCompleteTask the
		// checks stop until a new task loads.
		if (taskProfile.task != null && !isCompleteTask && isloaded)
		{
			switch (taskProfile.task.id)
			{
				case "openBox":
					// Remaining is target minus live total: a target of 120 with 95 parcels opened
					// leaves 25, and TaskPanel shows negatives as 0.
					curLeft = taskProfile.completeAmount - Singleton<FactorySystem>.Instance.TotalParcelOpen;
					taskPanel.UpdateLeft(curLeft);
					if (Singleton<FactorySystem>.Instance.TotalParcelOpen >= taskProfile.completeAmount)
					{
						CompleteTask();
					}

					break;
				case "openCard":
					curLeft = taskProfile.completeAmount - Singleton<FactorySystem>.Instance.TotalCardOpen;
					taskPanel.UpdateLeft(curLeft);
					if (Singleton<FactorySystem>.Instance.TotalCardOpen >= taskProfile.completeAmount)
					{
						CompleteTask();
					}

					break;
				case "upgrade":
					if (taskProfile.task.condition == "elfMana")
					{
						curLeft = taskProfile.completeAmount - Singleton<FactorySystem>.Instance.elfMana.level;
						taskPanel.UpdateLeft(curLeft);
						if (Singleton<FactorySystem>.Instance.elfMana.level >= taskProfile.completeAmount)
						{
							CompleteTask();
						}
					}
					else if (taskProfile.task.condition == "elfMani")
					{
						curLeft = taskProfile.completeAmount - Singleton<FactorySystem>.Instance.elfMani.level;
						taskPanel.UpdateLeft(curLeft);
						if (Singleton<FactorySystem>.Instance.elfMani.level >= taskProfile.completeAmount)
						{
							CompleteTask();
						}
					}
					else if (taskProfile.task.condition == "firmware")
					{
						curLeft = taskProfile.completeAmount - Singleton<FactorySystem>.Instance.firmware.level;
						taskPanel.UpdateLeft(curLeft);
						if (Singleton<FactorySystem>.Instance.firmware.level >= taskProfile.completeAmount)
						{
							CompleteTask();
						}
					}
					else if (taskProfile.task.condition == "newestInvest")
					{
						// Uses the investment index saved at load time, so investments bought
						// later don't change which level counts.
						curLeft = taskProfile.completeAmount -
								  Singleton<FactorySystem>.Instance.Invest(taskProfile.newestInvest).level;
						taskPanel.UpdateLeft(curLeft);
						if (Singleton<FactorySystem>.Instance.Invest(taskProfile.newestInvest).level >=
							taskProfile.completeAmount)
						{
							CompleteTask();
						}
					}

					break;
				case "tab":
					if (taskProfile.task.condition == "count")
					{
						curLeft = taskProfile.completeAmount - Singleton<FactorySystem>.Instance.TotalTap;
						taskPanel.UpdateLeft(curLeft);
						if (Singleton<FactorySystem>.Instance.TotalTap >= taskProfile.completeAmount)
						{
							CompleteTask();
						}
					}
					else if (taskProfile.task.condition == "incomeClick")
					{
						// Remaining income is the target cost minus total tap money, worked out
						// with Cost arithmetic across units.
						curLeftCost.Clear();
						curLeftCost.AddValue(taskProfile.completeCost.value, taskProfile.completeCost.unit);
						curLeftCost.ReduceValue(Singleton<FactorySystem>.Instance.totalTapMoney.value,
							Singleton<FactorySystem>.Instance.totalTapMoney.unit);
						taskPanel.UpdateLeft(curLeftCost);
						
						// Units are compared first: a higher unit means the target is passed, and
						// values are compared only when the units match.
						if (Singleton<FactorySystem>.Instance.totalTapMoney.unit > taskProfile.completeCost.unit)
						{
							Debug.Log(2);
							Debug.LogWarning(
								$"Com: {taskProfile.completeCost.value}{ConvertExtensions.GetUnit(taskProfile.completeCost.unit)}" +
								$"\n cur:{Singleton<FactorySystem>.Instance.totalTapMoney.value}{ConvertExtensions.GetUnit(Singleton<FactorySystem>.Instance.totalTapMoney.unit)}");
							CompleteTask();
						}
						else if (Singleton<FactorySystem>.Instance.totalTapMoney.unit == taskProfile.completeCost.unit)
						{
							if (
								Singleton<FactorySystem>.Instance.totalTapMoney.value >=
								taskProfile.completeCost.value)
							{
							Debug.Log(1);
							Debug.LogWarning(
								$"Com: {taskProfile.completeCost.value}{ConvertExtensions.GetUnit(taskProfile.completeCost.unit)}" +
								$"\n cur:{Singleton<FactorySystem>.Instance.totalTapMoney.value}{ConvertExtensions.GetUnit(Singleton<FactorySystem>.Instance.totalTapMoney.unit)}");
								CompleteTask();
							}
						}

					}

					break;
			}
		}
	}

	public void ResetProfile()
	{
		// Kept before clearing so LoadData can avoid repeating this task.
		lastTask = taskProfile.task;
		taskProfile.reward = null;
		taskProfile.task = null;
		LoadData();
	}

	void LoadData()
	{
		if (taskProfile.task == null || string.IsNullOrEmpty(taskProfile.task.id))
		{
			isCompleteTask = false;
			randomConfig = Random.Range(0, Config.tasks.Count);
			taskProfile.task = Config.tasks[randomConfig];

			bool isComplete = false;

			while (!isComplete)
			{
				isComplete = false;
				randomConfig = Random.Range(0, Config.tasks.Count);
				taskProfile.task = Config.tasks[randomConfig];
				// Upgrade level gates difficulty. Above 121 allows up to 3, above 61 up to 2,
				// otherwise only 1, so level 80 accepts difficulty 1 or 2. A pick with lastTask's
				// id is always rejected and rerolled.
				if (Singleton<UpgradeController>.Instance.upgradeProfile.upgrades.level > 121)
				{
					if (taskProfile.task.difficulty <= 3)
						isComplete = true;
				}
				else if (Singleton<UpgradeController>.Instance.upgradeProfile.upgrades.level > 61)
				{
					if (taskProfile.task.difficulty <= 2)
						isComplete = true;
				}
				else if (taskProfile.task.difficulty == 1)
					isComplete = true;

				if (lastTask.id == taskProfile.task.id)
					isComplete = false;
			}

			// Rolls 0 to 99 and takes the first reward whose luck is at least the roll, so luck
			// acts as an ascending threshold. With luck 50, 80, 100, a roll of 65 picks the second
			// entry.
			randomConfig = Random.Range(0, 100);
			foreach (var config in reward.reward)
			{
				if (randomConfig <= config.luck)
				{
					taskProfile.reward = config;
					break;
				}
			}

			// If no luck value reaches the roll, the last reward entry is used.
			if (taskProfile.reward == null)
			{
				Debug.LogError(taskProfile.reward + "" + randomConfig);
				taskProfile.reward = reward.reward[reward.reward.Count - 1];
			}

			switch (taskProfile.task.id)
			{
				// Targets are stored as the current total plus the task amount, so only progress
				// made after this point counts.
				case "openBox":
					taskProfile.completeAmount =
						Singleton<FactorySystem>.Instance.TotalParcelOpen + taskProfile.task.amount;
					break;
				case "openCard":
					taskProfile.completeAmount = Singleton<FactorySystem>.Instance.TotalCardOpen + taskProfile.task.amount;
					break;
				case "upgrade":
					if (taskProfile.task.condition == "elfMana")
					{
						taskProfile.completeAmount =
							Singleton<FactorySystem>.Instance.elfMana.level + taskProfile.task.amount;
					}
					else if (taskProfile.task.condition == "elfMani")
					{
						taskProfile.completeAmount =
							Singleton<FactorySystem>.Instance.elfMani.level + taskProfile.task.amount;
					}
					else if (taskProfile.task.condition == "firmware")
					{
						int lvFirmware = Singleton<FactorySystem>.Instance.firmware.level;
						// A firmware level of 0 is treated as 1, so amount 5 gives a target of 6.
						if (lvFirmware == 0)
							lvFirmware = 1;

						taskProfile.completeAmount = lvFirmware + taskProfile.task.amount;
					}
					else if (taskProfile.task.condition == "newestInvest")
					{
						taskProfile.newestInvest = Singleton<FactorySystem>.Instance.CountLastInvest();
						taskProfile.completeAmount =
							Singleton<FactorySystem>.Instance.Invest(taskProfile.newestInvest).level +
							taskProfile.task.amount;
					}

					break;
				case "tab":
					if (taskProfile.task.condition == "count")
					{
						taskProfile.completeAmount = Singleton<FactorySystem>.Instance.TotalTap + taskProfile.task.amount;
					}
					else if (taskProfile.task.condition == "incomeClick")
					{
						// Target is current tap money plus per-click income times amount. When
						// per-click income is 0, the raw amount is added instead so the target
						// still lies ahead.
						if (taskProfile.completeCost == null)
							taskProfile.completeCost = new Cost();
						taskProfile.completeCost.Clear();
						taskProfile.completeCost.AddValue(Singleton<FactorySystem>.Instance.totalTapMoney.value,
							Singleton<FactorySystem>.Instance.totalTapMoney.unit);
						taskProfile.completeCost.AddValue(
							Singleton<UpgradeController>.Instance.SumIncomePreClick.value * taskProfile.task.amount,
							Singleton<UpgradeController>.Instance.SumIncomePreClick.unit);
						if (Singleton<UpgradeController>.Instance.SumIncomePreClick.value == 0)
						{
							taskProfile.completeCost.AddValue(taskProfile.task.amount,
								Singleton<UpgradeController>.Instance.SumIncomePreClick.unit);
						}
						
						// Tap money at task start; TaskPanel subtracts it from completeCost to
						// show how much the task asks for.
						if (taskProfile.curTotalCost == null)
							taskProfile.curTotalCost = new Cost();
						taskProfile.curTotalCost.Clear();
						taskProfile.curTotalCost.AddValue(Singleton<FactorySystem>.Instance.totalTapMoney.value,
							Singleton<FactorySystem>.Instance.totalTapMoney.unit);
						Debug.LogWarning(
							$"LoadData Com: {taskProfile.completeCost.value}{ConvertExtensions.GetUnit(taskProfile.completeCost.unit)}" +
							$"\n cur:{Singleton<FactorySystem>.Instance.totalTapMoney.value}{ConvertExtensions.GetUnit(Singleton<FactorySystem>.Instance.totalTapMoney.unit)}");
					}

					break;
			}

			// Saved at once so a restart resumes this task and its targets instead of rolling new
			// ones.
			Local.SaveProfile();
			taskPanel.SetUI(taskProfile, true);
		}
		else
		{
			taskPanel.SetUI(taskProfile, false);
		}

		isloaded = true;
	}

	void CompleteTask()
	{
		Debug.Log("CompleteTask");
		isCompleteTask = true;
		Singleton<SoundController>.Instance.PlaySFX(SFXType.Complete);
		taskPanel.SetCompleteTask();
	}

	public void ClaimReward()
	{
		if (!isCompleteTask)
			return;
		// Money rewards scale the current total income by amount. Tap rewards close the browser
		// and start a tap special lasting timeInSec.
		switch (taskProfile.reward.reward)
		{
			case "gem":
				Singleton<CollectCoin>.Instance.SetCollectGem(taskProfile.reward.amount);
				break;
			case "money":
				Singleton<CollectCoin>.Instance.SetCollectCoin(
					Singleton<InvestContoller>.Instance.SumIncome.value * taskProfile.reward.amount, Singleton<InvestContoller>.Instance.SumIncome.unit);
				break;
			case "tap":
				Singleton<BrowserController>.Instance.CloseBrowserForSpecial();
				Singleton<SpecialManager>.Instance.StartTapSpecial(SpecialType.TAP, taskProfile.reward.amount, taskProfile.reward.timeInSec);
				break;
		}

		// ResetProfile comes last because the reward above must be read before the profile's
		// reward and task are cleared.
		Singleton<FactorySystem>.Instance.AddCompleteTask();
		ResetProfile();
	}

	public void SkipTask()
	{
		// Skipping costs one ruby unless the unlimited purchase is owned. Without a ruby, the
		// no-money panel opens and the task stays.
		if (!Singleton<BrowserController>.Instance.isBuyUnlimited)
		{
			if (Singleton<PlayerInfoManager>.Instance.ruby < 1)
			{
				Singleton<NoMoneyPanel>.Instance.Open();
				return;
			}

			Singleton<PlayerInfoManager>.Instance.ReduceRuby(1);
		}

		ResetProfile();
	}

	public void ShowTask()
	{
	}
}
