/*
 * Shows one shop entry. It binds to the player's Ability whose type full name matches
 * abilityTypeName, sizes its bar from the price list, and passes button presses on as UpgradeEvent
 * with its index. Special abilities change their first price and what they show according to the
 * open themes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UpgradableAbility : MonoBehaviour {
	public string abilityTypeName;
	public Ability ability;
	public GameObject buyButton, openButtonText;
	public int[] levelsPrices;
	public Bar bar;
	public Text priceText, nameText;
	[HideInInspector]
	public int index;

	[Header("Close Themes")]
	public bool isSpecialAbility;							//если это special ability
	public bool specialFirstCost;							//обработка 1-ого уровня	
	public static List<int> countOpenTheme;					//список открытых тем(0 или 1)
																	
	public Action<int> UpgradeEvent;
	public static Action<int> CountEvent;

	/// <summary>
	/// Editor hook that keeps abilityTypeName matching the assigned ability, so Awake can find it
	/// again at runtime.
	/// </summary>
	void OnValidate(){
		if (ability != null) {
			abilityTypeName = ability.GetType ().FullName;
		}
	}
	/// <summary>
	/// The first non-null ability with a matching name wins, and if none matches, the field keeps
	/// its value. The bar total follows the price count.
	/// </summary>
	public void Awake(){
		foreach (Ability a in Player.Instance.abilities) {
			if (a == null)
				continue;
			if (string.Equals (a.GetType ().FullName, abilityTypeName)) {
				ability = a;
				break;
			}
		}
		bar.total = levelsPrices.Length;
		bar.Initialize ();
	}

	void OnEnable(){
		ThemeCost();
	}

	public void ThemeCost(){
		if (isSpecialAbility && CountOpenTheme.Instance) {			
			if (specialFirstCost) {
				// The first-level price is 10 + 5 × open themes, so 2 open themes give 20.
				levelsPrices [0] = 10 + 5 * 
					CountOpenTheme.instance.UpdateCountOpenThemes ();					
			} else if (!specialFirstCost) {
				CountOpenTheme.instance.LevelStartLvlUp ();
			}
			//включить нужный ui - элемент
			if (ability.level == 0) {
				bar.gameObject.SetActive (false);
				if (openButtonText != null)
					openButtonText.SetActive (true);
			} else {
				bar.gameObject.SetActive (true);
				if (openButtonText != null)
					openButtonText.SetActive (false);
			}
		}
	}

	public void Upgrade(){
		// Does nothing when no listener is subscribed.
		if (UpgradeEvent != null) {
			UpgradeEvent (index);
		}
	}
}
