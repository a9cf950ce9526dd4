/*
 * Runs a shop of ability upgrades. Initialize reads a balance sheet by position to give each child
 * UpgradableAbility its name and price list, subscribes Upgrade to each child's event, and
 * collects the BuyableAbility children. Levels and bought flags are stored in PlayerPrefs under
 * keys built from the ability's type name. They are loaded on enable and saved after each
 * successful purchase. The arrays are filled only in Initialize, which then calls OnEnable itself,
 * and UpdateScreen runs every frame to keep bars, prices and buy buttons in step with the current
 * levels.
 */
using UnityEngine;

public class AbilitiesShop : MonoBehaviour {
	static AbilitiesShop instance;
	public bool baseUpgrade;
	BuyableAbility[] buyableAbilities;
	public UpgradableAbility[] upgradableAbilities;
	public AudioSource aud_source;
	bool initialized;

	public string sheetName = string.Empty;

	/// <summary>
	/// Finds the shop in the scene on first access and caches it for later calls.
	/// </summary>
	public static AbilitiesShop Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<AbilitiesShop> ();
			}
			return instance;
		}
	}
	void OnEnable ()
	{			
		LoadPlayerPrefs ();
		UpdateScreen ();
	}

	/// <summary>
	/// The initialized flag makes the events get subscribed only once. Sheet rows are matched to
	/// children by order, so children past the row count keep their inspector names and prices.
	/// </summary>
	public void Initialize(){
		if (!initialized) {
			initialized = true;
			BalanceLoader.AbilityItem[] aI = LANRIDORCloud.ReadSheet<BalanceLoader.AbilityItem> (LANRIDORCloud.currentBookId, sheetName);
			upgradableAbilities = GetComponentsInChildren<UpgradableAbility> (true);
			for (int i = 0; i < upgradableAbilities.Length; i++) {
				if (aI.Length > i) {
					upgradableAbilities [i].nameText.text = aI [i].name;
					upgradableAbilities [i].levelsPrices = aI [i].Prices ();
				}
				upgradableAbilities [i].UpgradeEvent += Upgrade;
				// The stored index is what the child passes back through UpgradeEvent, so Upgrade
				// knows which entry to change.
				upgradableAbilities [i].index = i;
				upgradableAbilities [i].Awake ();
			}
			buyableAbilities = GetComponentsInChildren<BuyableAbility> (true);
			OnEnable ();
		}
	}

	/// <summary>
	/// For example, a type whose full name is Foo.Bar gives the prefix "Ability_Foo.Bar", and
	/// "_level" or "_bought" is added after it.
	/// </summary>
	string AbilityName(Ability ability){
		return "Ability_" + ability.GetType ().FullName;
	}

	void LoadPlayerPrefs(){
		foreach (var a in upgradableAbilities) {
			if (a.ability == null)
				a.Awake ();
			// A missing key reads as 0, so an ability that was never saved starts at level 0.
			int level = PlayerPrefs.GetInt (AbilityName (a.ability) + "_level");
			a.ability.level = level;
			a.ability.UpdateLevel ();
		}
		foreach (var b in buyableAbilities) {
			b.bought = PlayerPrefs.GetInt (AbilityName (b.ability) + "_bought") != 0;
			// An unbought ability gets this shop registered as a deactivator.
			if (!b.bought)
				b.ability.AddDeactivator (this);
		}
	}

	void SavePlayerPrefs(){
		foreach (var a in upgradableAbilities) {
			PlayerPrefs.SetInt (AbilityName (a.ability) + "_level", a.ability.level);
		}
		foreach (var b in buyableAbilities) {
			PlayerPrefs.SetInt (AbilityName (b.ability) + "_bought", b.bought ? 1 : 0);
		}
	}

	/// <summary>
	/// Charges the price of the next level, levelsPrices[level]. For example, at level 2 with five
	/// prices it charges levelsPrices[2] and moves to level 3. At the top level nothing is charged,
	/// but the screen still refreshes.
	/// </summary>
	public void Upgrade(int index){
		UpgradableAbility up = upgradableAbilities [index];
		Ability a = up.ability;
		if (a.level < up.levelsPrices.Length) { //если уровень меньше количества уровней у улучшения
			int level = a.level;
			if(level < up.levelsPrices.Length && LANRIDOR.GameManager.Instance.Buy(up.levelsPrices[level])) //если цена улучшения соответствующая
			{						
				a.level++;
				if (LANRIDOR.GameManager.Instance.state != LANRIDOR.GameManager.GameState.Shop) {
					GBNHZshow.Instance.Show("upgrade");
					LANRIDORFlurry.Instance.pSetEventKeyVal ("Buy Skill ", up.nameText.text + a.level.ToString ());
				} else {
					GBNHZshow.Instance.Show("buyitem");
					LANRIDORFlurry.Instance.pSetEventKeyVal ("Buy Upgrade ", up.nameText.text + a.level.ToString ());
				}				
				a.UpdateLevel ();

				if (aud_source != null)
					aud_source.Play ();
				// Stat abilities also refill to their new maximum after a level up.
				StatAbility stat = a as StatAbility;
				if (stat != null) {
					stat.UpdateToMaxValue();
				}
				SavePlayerPrefs ();
			}
		}
		UpdateScreen ();
	}

	void Update ()
	{
		UpdateScreen ();
	}

	/// <summary>
	/// For each entry, the bar fill is the level and its maximum is the number of prices. Once the
	/// level reaches that number, the buy button and price are hidden.
	/// </summary>
	void UpdateScreen ()
	{
		foreach (var up in upgradableAbilities) {
			Ability a = up.ability;
			up.bar.Fill = a.level;
			if (up.bar is ItemBar) {
				// The bonus text shows the next level, so level 2 shows "+3".
				int level = a.level + 1;
				(up.bar as ItemBar).bonusText.text = "+" + level.ToString ();
			}			
			up.ThemeCost();
			up.bar.MaxValue = up.levelsPrices.Length;
			if (a.level >= up.levelsPrices.Length) {
				up.buyButton.SetActive (false);
				up.priceText.gameObject.SetActive (false);
			} else {
				up.buyButton.SetActive (true);
				up.priceText.gameObject.SetActive (true);
				up.priceText.text = up.levelsPrices [a.level].ToString ();
			}
		}
	}
}
