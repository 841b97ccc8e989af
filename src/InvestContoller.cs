/*
 * Runs the twelve investment shops by loading the saved profile and the config, binding each shop
 * id to a data field and a config field, and keeping the profile, shop panel and investment
 * buttons in step. ShowShop sets curShop, which UpgradeShop, UpgradeOfflineShop and SetUI all read
 * to pick which pair of fields to use. Each upgrade or downgrade changes the entry, refreshes the
 * UI and saves the profile. Each UI refresh recomputes the summed income that SumIncome scales.
 * LoadData ends by handing the profile and config to InvestOfflineController.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvestContoller : Singleton<InvestContoller>
{
	public List<InvestButton> investButton = new List<InvestButton> ();
	public ShopPanel panelShop;
	public NorriLix.InvestConfig investConfig;
	public NorriLix.InvestProfile investProfile;
	/// <summary>
	/// Maps each profile entry's id to that entry and is rebuilt at the end of every LoadData; Add
	/// throws if the profile holds the same id twice.
	/// </summary>
	public Dictionary<string, NorriLix.InvestData> dicInvest = new Dictionary<string, NorriLix.InvestData> ();
	ShopInvest curShop;
	/// <summary>
	/// When set, SumIncome gives zero unless the INCOME special is active.
	/// </summary>
	[HideInInspector]
	public bool isLoseInvest;
	/// <summary>
	/// Returns the shared olderValue object, so the result is overwritten by the next SumIncome or
	/// ReduceInvest call and must be copied if kept. While the INCOME special runs, the sum is
	/// scaled by the special's amount and the elf bonus instead of BonusMoney, and isLoseInvest is
	/// not checked.
	/// </summary>
	public Cost SumIncome
	{
		get {
			olderValue.Clear ();
			if (Singleton<SpecialManager>.Instance.currentIncome == SpecialType.INCOME) {
				olderValue.AddValue (sumIncome.value * Singleton<SpecialManager>.Instance.amountIncome * Singleton<ElfContoller>.Instance.bonusIncomePerSec, sumIncome.unit);
				return olderValue;
			}
			if (isLoseInvest)
				return olderValue;
			olderValue.AddValue (sumIncome.value * Singleton<ElfContoller>.Instance.bonusIncomePerSec * Singleton<PlayerInfoManager>.Instance.BonusMoney, sumIncome.unit);
			return olderValue;
		}
	}

	/// <summary>
	/// Each shop has a data field holding its saved profile entry and a config field below. Both
	/// start as placeholder objects that LoadData replaces with the matching entries, so an id
	/// missing from the profile or config leaves its placeholder in use.
	/// </summary>
	NorriLix.InvestData toolData = new NorriLix.InvestData();
	NorriLix.InvestData seedData = new NorriLix.InvestData();
	NorriLix.InvestData giftData = new NorriLix.InvestData();
	NorriLix.InvestData animalData = new NorriLix.InvestData();
	NorriLix.InvestData medicineData = new NorriLix.InvestData();
	NorriLix.InvestData floristData = new NorriLix.InvestData();
	NorriLix.InvestData clothData = new NorriLix.InvestData();
	NorriLix.InvestData houseOfLuckData = new NorriLix.InvestData();
	NorriLix.InvestData carteData = new NorriLix.InvestData();
	NorriLix.InvestData cooperativeData = new NorriLix.InvestData();
	NorriLix.InvestData bookstoreData = new NorriLix.InvestData();
	NorriLix.InvestData farmData = new NorriLix.InvestData();

	NorriLix.Invest toolConfig = new NorriLix.Invest();
	NorriLix.Invest seedConfig = new NorriLix.Invest();
	NorriLix.Invest giftConfig = new NorriLix.Invest();
	NorriLix.Invest animalConfig = new NorriLix.Invest();
	NorriLix.Invest medicineConfig = new NorriLix.Invest();
	NorriLix.Invest floristConfig = new NorriLix.Invest();
	NorriLix.Invest clothConfig = new NorriLix.Invest();
	NorriLix.Invest houseOfLuckConfig = new NorriLix.Invest();
	NorriLix.Invest carteConfig = new NorriLix.Invest();
	NorriLix.Invest cooperativeConfig = new NorriLix.Invest();
	NorriLix.Invest bookstoreConfig = new NorriLix.Invest();
	NorriLix.Invest farmConfig = new NorriLix.Invest();
	Cost olderValue = new Cost();

	/// <summary>
	/// Raw total of invest and elf income before any bonus, rebuilt by UpdateIncomePerSec.
	/// </summary>
	Cost sumIncome = new Cost();
	/// <summary>
	/// Adds every invest's income and every elf's income per second, each in its own unit, then has
	/// InvestmentController update; SetUI calls this on every refresh.
	/// </summary>
	public void UpdateIncomePerSec()
	{
		sumIncome.Clear ();
		foreach (var data in investProfile.invests)
		{
			sumIncome.AddValue(data.income, data.incomeUnit);
		}

		foreach (var data in Singleton<ElfContoller>.Instance.elfProfile.elfs)
		{
			sumIncome.AddValue (data.incomePerSec, data.incomePerSecUnit);
		}
		Singleton<InvestmentController>.Instance.UpdateAllIncome ();
	}

	/// <summary>
	/// Profile and config are read here so that they exist before Start runs LoadData.
	/// </summary>
	void Awake ()
	{
		investProfile = NorriLix.Local.GetProfile(typeof(NorriLix.InvestProfile)) as NorriLix.InvestProfile;
		investConfig = NorriLix.Local.GetConfig(typeof(NorriLix.InvestConfig)) as NorriLix.InvestConfig;
	}

	void Start ()
	{
		LoadData ();
	}

	void LoadData ()
	{

		// An empty profile means a first run or a Reset, so one entry per known config id is
		// created and added in config order. Otherwise the existing entries are bound to their
		// fields.
		if (investProfile.invests.Count == 0) {
			foreach (var data in investConfig.invests)
			{
				if (data.id == "tool")
				{
					toolData = CreateData (toolData, data);
					investProfile.invests.Add (toolData);
				}

				if (data.id == "seed") {
					seedData = CreateData (seedData, data);
					investProfile.invests.Add (seedData);
				}

				if (data.id == "gift") {
					giftData = CreateData (giftData, data);
					investProfile.invests.Add (giftData);
				}

				if (data.id == "animal") {
					animalData = CreateData (animalData, data);
					investProfile.invests.Add (animalData);
				}

				if (data.id == "medicine") {
					medicineData = CreateData (medicineData, data);
					investProfile.invests.Add (medicineData);
				}

				if (data.id == "florist") {
					floristData = CreateData (floristData, data);
					investProfile.invests.Add (floristData);
				}

				if (data.id == "cloth") {
					clothData = CreateData (clothData, data);
					investProfile.invests.Add (clothData);
				}

				if (data.id == "house") {
					houseOfLuckData = CreateData (houseOfLuckData, data);
					investProfile.invests.Add (houseOfLuckData);
				}

				if (data.id == "carte") {
					carteData = CreateData (carteData, data);
					investProfile.invests.Add (carteData);
				}

				if (data.id == "cooperative") {
					cooperativeData = CreateData (cooperativeData, data);
					investProfile.invests.Add (cooperativeData);
				}

				if (data.id == "bookstore") {
					bookstoreData = CreateData (bookstoreData, data);
					investProfile.invests.Add (bookstoreData);
				}

				if (data.id == "farm") {
					farmData = CreateData (farmData, data);
					investProfile.invests.Add (farmData);
				}
			}
		} else {
			foreach (var data in investProfile.invests)
			{
				if (data.id == "tool")
					toolData = data;

				if (data.id == "seed")
					seedData = data;

				if (data.id == "gift")
					giftData = data;

				if (data.id == "animal")
					animalData = data;

				if (data.id == "medicine")
					medicineData = data;

				if (data.id == "florist")
					floristData = data;
				
				if (data.id == "cloth")
					clothData = data;

				if (data.id == "house")
					houseOfLuckData = data;

				if (data.id == "carte")
					carteData = data;

				if (data.id == "cooperative")
					cooperativeData = data;

				if (data.id == "bookstore")
					bookstoreData = data;

				if (data.id == "farm")
					farmData = data;
			}
		}

		// Config binding runs on both paths, so the config fields are also refreshed after a
		// Reset.
		foreach (var data in investConfig.invests)
		{
			if (data.id == "tool")
				toolConfig = data;

			if (data.id == "seed")
				seedConfig = data;

			if (data.id == "gift")
				giftConfig = data;

			if (data.id == "animal")
				animalConfig = data;

			if (data.id == "medicine")
				medicineConfig = data;

			if (data.id == "florist")
				floristConfig = data;
			
			if (data.id == "cloth")
				clothConfig = data;

			if (data.id == "house")
				houseOfLuckConfig = data;

			if (data.id == "carte")
				carteConfig = data;

			if (data.id == "cooperative")
				cooperativeConfig = data;

			if (data.id == "bookstore")
				bookstoreConfig = data;

			if (data.id == "farm")
				farmConfig = data;
		}

		// The order here is: save, so newly created entries persist; refresh the UI, which also
		// recomputes income; rebuild the id lookup; then compute offline earnings from the same
		// profile.
		NorriLix.Local.SaveProfile ();
		SetUI ();
		dicInvest.Clear ();
		foreach (var data in investProfile.invests)
			dicInvest.Add (data.id, data);
		Singleton<InvestOfflineController>.Instance.SetOfflineIncome (investProfile, investConfig);
	}

	/// <summary>
	/// Starts the entry at the config's level for both the online and offline levels, at base
	/// price, with zero income in unit 0. The object returned by ConvestInvestData is what the
	/// caller stores and adds to the profile.
	/// </summary>
	NorriLix.InvestData CreateData (NorriLix.InvestData _shopData, NorriLix.Invest _investConfig)
	{
		_shopData.id = _investConfig.id;
		_shopData.level = _investConfig.level;
		_shopData.levelOff = _investConfig.level;
		_shopData.price = _investConfig.basePrice;
		_shopData.priceUnit = 0;
		_shopData.income = 0;
		_shopData.incomeUnit = 0;
		_shopData = _shopData.ConvestInvestData ();
		return _shopData;
	}

	/// <summary>
	/// Emptying the list sends LoadData down its creation branch, which rebuilds every entry from
	/// config.
	/// </summary>
	public void Reset ()
	{
		investProfile.invests.Clear ();
		LoadData ();
		NorriLix.Local.SaveProfile ();
	}

	/// <summary>
	/// Upgrades the shop chosen by ShowShop and reports its level to achievements. When the
	/// purchase fails, Upgrade returns the entry unchanged and that unchanged level is reported.
	/// </summary>
	public void UpgradeShop ()
	{
		if (curShop == ShopInvest.ToolShop)
		{
			toolData = Upgrade (toolData, toolConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.tool, toolData.level, true);
		}
		else if (curShop == ShopInvest.SeedShop) 
		{
			seedData = Upgrade (seedData, seedConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.seed, seedData.level, true);
		}
		else if (curShop == ShopInvest.GiftShop) 
		{
			giftData = Upgrade (giftData, giftConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.gift, giftData.level, true);
		}
		else if (curShop == ShopInvest.AnimalShop) 
		{
			animalData = Upgrade (animalData, animalConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.animal, animalData.level, true);
		}
		else if (curShop == ShopInvest.MedicineShop) 
		{
			medicineData = Upgrade (medicineData, medicineConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.medicine, medicineData.level, true);
		}
		else if (curShop == ShopInvest.FloristShop) 
		{
			floristData = Upgrade (floristData, floristConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.florist, floristData.level, true);
		}
		else if (curShop == ShopInvest.ClothShop) 
		{
			clothData = Upgrade (clothData, clothConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.cloth, clothData.level, true);
		}
		else if (curShop == ShopInvest.HouseoOfLuck) 
		{
			houseOfLuckData = Upgrade (houseOfLuckData, houseOfLuckConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.house, houseOfLuckData.level, true);
		}
		else if (curShop == ShopInvest.Carte) 
		{
			carteData = Upgrade (carteData, carteConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.carte, carteData.level, true);
		}
		else if (curShop == ShopInvest.Cooperative) 
		{
			cooperativeData = Upgrade (cooperativeData, cooperativeConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.cooperative, cooperativeData.level, true);
		}
		else if (curShop == ShopInvest.Bookstore) 
		{
			bookstoreData = Upgrade (bookstoreData, bookstoreConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.bookstore, bookstoreData.level, true);
		}
		else if (curShop == ShopInvest.Farm) 
		{
			farmData = Upgrade (farmData, farmConfig);
			Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.farm, farmData.level, true);
		}
		else
			Debug.Log ("Bug!!"+ curShop);
		Singleton<AchievementManager>.Instance.CheckAllInvest ();
	}

	NorriLix.InvestData Upgrade (NorriLix.InvestData _shopData, NorriLix.Invest _shopConfig)
	{
		// Payment is skipped while isBuyUnlimited is set; otherwise a failed ReduceMoney returns
		// the entry untouched.
		if (!Singleton<BrowserController>.Instance.isBuyUnlimited && !Singleton<PlayerInfoManager>.Instance.ReduceMoney (_shopData.price, _shopData.priceUnit))
			return _shopData;
		// Above unit 3 the income keeps its unit and is only scaled by rateIncome. Smaller units
		// are flattened to unit 0 and get the base added: 2 at unit 1 with base 50 and rate 1.1
		// becomes (2000 + 50) * 1.1 = 2255 at unit 0.
		if (_shopData.incomeUnit > 3)
			_shopData.income *= _shopConfig.rateIncome;
		else
		{
			_shopData.income = (_shopData.income *  Mathf.Pow (1000, _shopData.incomeUnit) + _shopConfig.baseIncome) * _shopConfig.rateIncome;
			_shopData.incomeUnit = 0;
		}
		// The price uses level + 1 before the increment, so it belongs to the new level: going
		// from level 3 to 4 sets the next price to basePrice * ratePrice^4.
		_shopData.price = _shopConfig.basePrice * Mathf.Pow (_shopConfig.ratePrice, _shopData.level + 1);
		_shopData.priceUnit = 0;

		_shopData.level++;
		_shopData = _shopData.ConvestInvestData ();
		SetUI ();
		NorriLix.Local.SaveProfile ();
		return _shopData;
	}

	/// <summary>
	/// Raises the offline level of the shop chosen by ShowShop. InvestOfflineController uses that
	/// level both to cap the offline time and to scale offline income.
	/// </summary>
	public void UpgradeOfflineShop ()
	{
		if (curShop == ShopInvest.ToolShop)
			toolData = UpgradeOffline (toolData, toolConfig);
		else if (curShop == ShopInvest.SeedShop) 
			seedData = UpgradeOffline (seedData, seedConfig);
		else if (curShop == ShopInvest.GiftShop) 
			giftData = UpgradeOffline (giftData, giftConfig);
		else if (curShop == ShopInvest.AnimalShop) 
			animalData = UpgradeOffline (animalData, animalConfig);
		else if (curShop == ShopInvest.MedicineShop) 
			medicineData = UpgradeOffline (medicineData, medicineConfig);
		else if (curShop == ShopInvest.FloristShop) 
			floristData = UpgradeOffline (floristData, floristConfig);
		else if (curShop == ShopInvest.ClothShop) 
			clothData = UpgradeOffline (clothData, clothConfig);
		else if (curShop == ShopInvest.HouseoOfLuck) 
			houseOfLuckData = UpgradeOffline (houseOfLuckData, houseOfLuckConfig);
		else if (curShop == ShopInvest.Carte) 
			carteData = UpgradeOffline (carteData, carteConfig);
		else if (curShop == ShopInvest.Cooperative) 
			cooperativeData = UpgradeOffline (cooperativeData, cooperativeConfig);
		else if (curShop == ShopInvest.Bookstore) 
			bookstoreData = UpgradeOffline (bookstoreData, bookstoreConfig);
		else if (curShop == ShopInvest.Farm) 
			farmData = UpgradeOffline (farmData, farmConfig);
		else
			Debug.Log ("Bug!!");
	}

	/// <summary>
	/// Spends the config's gem cost through ReduceRuby, then increments levelOff, refreshes the UI
	/// and saves.
	/// </summary>
	NorriLix.InvestData UpgradeOffline (NorriLix.InvestData _shopData, NorriLix.Invest _shopConfig)
	{
		Singleton<PlayerInfoManager>.Instance.ReduceRuby (_shopConfig.gem);
		_shopData.levelOff++;
		SetUI ();
		NorriLix.Local.SaveProfile ();
		return _shopData;
	}

	public void ShowShop(ShopInvest shopInvest)
	{
		curShop = shopInvest;
		SetUI ();
	}

	/// <summary>
	/// Income totals are recomputed first so the panel and buttons read fresh values. If curShop
	/// matches no shop, the panel is left as it is, but the buttons still refresh.
	/// </summary>
	void SetUI ()
	{
		UpdateIncomePerSec ();
		if (curShop == ShopInvest.ToolShop) {
			panelShop.SetUI (toolData, toolConfig);
		} else if (curShop == ShopInvest.SeedShop) {
			panelShop.SetUI (seedData, seedConfig);
		} else if (curShop == ShopInvest.GiftShop) {
			panelShop.SetUI (giftData, giftConfig);
		} else if (curShop == ShopInvest.AnimalShop) {
			panelShop.SetUI (animalData, animalConfig);
		} else if (curShop == ShopInvest.MedicineShop) {
			panelShop.SetUI (medicineData, medicineConfig);
		} else if (curShop == ShopInvest.FloristShop) {
			panelShop.SetUI (floristData, floristConfig);
		} else if (curShop == ShopInvest.ClothShop) {
			panelShop.SetUI (clothData, clothConfig);
		} else if (curShop == ShopInvest.HouseoOfLuck) {
			panelShop.SetUI (houseOfLuckData, houseOfLuckConfig);
		} else if (curShop == ShopInvest.Carte) {
			panelShop.SetUI (carteData, carteConfig);
		} else if (curShop == ShopInvest.Cooperative) {
			panelShop.SetUI (cooperativeData, cooperativeConfig);
		} else if (curShop == ShopInvest.Bookstore) {
			panelShop.SetUI (bookstoreData, bookstoreConfig);
		} else if (curShop == ShopInvest.Farm) {
			panelShop.SetUI (farmData, farmConfig);
		}
		UpdateInvestButton ();
	}

	/// <summary>
	/// Buttons are matched to profile entries by position, so the two counts must agree; on a
	/// mismatch it logs and calls Reset, which rebuilds the profile.
	/// </summary>
	void UpdateInvestButton ()
	{
		if (investProfile.invests.Count != investButton.Count)
		{
			Debug.LogError ("Bug");
			Reset ();
			return;
		}
		int i = 0;
		foreach (var invest in investProfile.invests)
		{
			investButton [i].SetUI (invest);
			i++;
		}
	}

	/// <summary>
	/// Finds the entry with the largest income by comparing unit first and value second, so 5 at
	/// unit 2 beats 900 at unit 1; on a tie the earlier entry stays. Returns that entry's id, or
	/// empty when amount is zero, and leaves olderValue holding the winning income.
	/// </summary>
	public string ReduceInvest (int amount)
	{
		if (amount == 0)
			return string.Empty;
		olderValue.Clear ();
		string result = string.Empty;
		foreach (var data in investProfile.invests)
		{
			if (olderValue.unit < data.incomeUnit)
			{
				olderValue.value = data.income;
				olderValue.unit = data.incomeUnit;
				result = data.id;
			}
			else if (olderValue.unit == data.incomeUnit && olderValue.value < data.income)
			{
				olderValue.value = data.income;
				olderValue.unit = data.incomeUnit;
				result = data.id;
			}
		}
		return result;
	}

	/// <summary>
	/// Takes a profile id instead of reading curShop; an unknown id changes nothing.
	/// </summary>
	public void DowngradeShop (string nameShop)
	{
		switch (nameShop)
		{
		case "tool":
			toolData = Downgrade (toolData, toolConfig);
			break;
		case "seed":
			seedData = Downgrade (seedData, seedConfig);
			break;
		case "gift":
			giftData = Downgrade (giftData, giftConfig);
			break;
		case "animal":
			animalData = Downgrade (animalData, animalConfig);
			break;
		case "medicine":
			medicineData = Downgrade (medicineData, medicineConfig);
			break;
		case "florist":
			floristData = Downgrade (floristData, floristConfig);
			break;
		case "cloth":
			clothData = Downgrade (clothData, clothConfig);
			break;
		case "house":
			houseOfLuckData = Downgrade (houseOfLuckData, houseOfLuckConfig);
			break;
		case "carte":
			carteData = Downgrade (carteData, carteConfig);
			break;
		case "cooperative":
			cooperativeData = Downgrade (cooperativeData, cooperativeConfig);
			break;
		case "bookstore":
			bookstoreData = Downgrade (bookstoreData, bookstoreConfig);
			break;
		case "farm":
			farmData = Downgrade (farmData, farmConfig);
			break;
		}
	}

	NorriLix.InvestData Downgrade (NorriLix.InvestData _shopData, NorriLix.Invest _shopConfig)
	{
		// This reverses the upgrade formula: divided by rateIncome, then the base taken off. It
		// always flattens to unit 0 without the over-unit-3 branch.
		_shopData.income = _shopData.income *  Mathf.Pow (1000, _shopData.incomeUnit) / _shopConfig.rateIncome - _shopConfig.baseIncome;
		_shopData.incomeUnit = 0;
		// As in Upgrade, the price is computed from level - 1 before the decrement, so it belongs
		// to the new level.
		_shopData.price = _shopConfig.basePrice * Mathf.Pow (_shopConfig.ratePrice, _shopData.level - 1);
		_shopData.priceUnit = 0;

		_shopData.level--;
		_shopData = _shopData.ConvestInvestData ();
		SetUI ();
		NorriLix.Local.SaveProfile ();
		return _shopData;
	}
}
