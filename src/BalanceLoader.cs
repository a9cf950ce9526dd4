/*
 * Registers OnLoadEnded as a load listener with GBNHZinit when LoadBalance is called, and removes
 * it when the component is destroyed. When loading ends, it reads the ItemsShop sheet from the
 * current book, then has ShopController load its shops, then sets the static shopLoad flag. The
 * static abilitiesShop dictionary is shared by all instances and is emptied only by
 * ClearDictionary. AbilityItem holds up to ten price tiers, and Prices turns them into an array.
 */
using UnityEngine;
using FyberPlugin;
using Object = System.Object;
using System;
using System.Collections.Generic;

public class BalanceLoader : MonoBehaviour {

	private static BalanceLoader _instance;

	private string listName = "ItemsShop";

	public static BalanceLoader Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType< BalanceLoader >();
			}

			return _instance;
		}
	}

	public void LoadBalance() {
		GBNHZinit.AddOnLoadListener(OnLoadEnded);
	}

	void OnDestroy() {
		GBNHZinit.RemoveOnLoadListener(OnLoadEnded);
	}
	public static Dictionary<string,AbilityItem>abilitiesShop=new Dictionary<string, AbilityItem>();
	public static bool shopLoad = false;

	public void OnLoadEnded(bool a){
		LANRIDORCloud.ReadSheet<BalanceLoader>(LANRIDORCloud.currentBookId, listName);
		ShopController.Instance.LoadShops();
		shopLoad = true;
	}

	public void ClearDictionary(){
		abilitiesShop.Clear ();
	}

	[Serializable]
	public class AbilityItem{
		public string name;
		public int price1;
		public int price2;
		public int price3;
		public int price4;
		public int price5;
		public int price6;
		public int price7;
		public int price8;
		public int price9;
		public int price10;

		/// <summary>
		/// Adds prices in tier order and stops at the first one that is zero or negative, so no
		/// later tier is read. For example, price1=10, price2=20, price3=0, price4=50 gives [10,
		/// 20].
		/// </summary>
		public int[] Prices(){
			List<int> a = new List<int> ();
			if (price1 > 0) {
				a.Add (price1);
			} else {
				return a.ToArray ();
			}
			if (price2 > 0) {
				a.Add (price2);
			} else {
				return a.ToArray ();
			}
			if (price3 > 0) {
				a.Add (price3);
			} else {
				return a.ToArray ();
			}
			if (price4 > 0) {
				a.Add (price4);
			} else {
				return a.ToArray ();
			}
			if (price5 > 0) {
				a.Add (price5);
			} else {
				return a.ToArray ();
			}
			if (price6 > 0) {
				a.Add (price6);
			} else {
				return a.ToArray ();
			}
			if (price7 > 0) {
				a.Add (price7);
			} else {
				return a.ToArray ();
			}
			if (price8 > 0) {
				a.Add (price8);
			} else {
				return a.ToArray ();
			}
			if (price9 > 0) {
				a.Add (price9);
			} else {
				return a.ToArray ();
			}
			if (price10 > 0) {
				a.Add (price10);
			} else {
				return a.ToArray ();
			}
			return a.ToArray ();
		}
	}
}
