/*
 * Reads the Balance sheet of the current book as BaseCloudData rows and copies their tuning values
 * into this component's baseCloudData, which other code reaches through the lazily found Instance.
 * BaseCloudData's field initializers supply the defaults used until Load runs.
 */
using UnityEngine;
using FyberPlugin;
using System;

public class BalanceSheet : MonoBehaviour {

	private static BalanceSheet _instance;
	public BaseCloudData baseCloudData; 

	public static BalanceSheet Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType< BalanceSheet >();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Every row writes to the same fields, so only the last row's values remain. A null or empty
	/// array leaves baseCloudData unchanged.
	/// </summary>
	public void LoadData(BaseCloudData[] source){
		if(source != null){
			for (int i = 0; i < source.Length; i++) {
				baseCloudData.gossipsIndex = source [i].gossipsIndex;
				baseCloudData.respectIndex = source [i].respectIndex;
				baseCloudData.topicIndex = source [i].topicIndex;
				baseCloudData.skillTopicIndex = source [i].skillTopicIndex;
				baseCloudData.roomIndex = source [i].roomIndex;
				baseCloudData.passiveMoneyIndex1 = source [i].passiveMoneyIndex1;
				baseCloudData.tapFreelancer = source [i].tapFreelancer;
				baseCloudData.basereward = source [i].basereward;
				baseCloudData.rewardrespectindex = source [i].rewardrespectindex;
				baseCloudData.amazon = source [i].amazon;
			}
		}
	}

	public void Load(){
		LoadData (LANRIDORCloud.ReadSheet<BaseCloudData>(LANRIDORCloud.currentBookId,"Balance"));

	}
	[Serializable]
	public class BaseCloudData{
		public float gossipsIndex = 0.05f;
		public float respectIndex = 6f;
		public float topicIndex = 0.2f;
		public float skillTopicIndex = 0.5f;
		public float roomIndex = 0.02f;
		public float passiveMoneyIndex1 = 4f;
		public float tapFreelancer = 1;
		public int basereward = 15;
		public int rewardrespectindex = 3;
		public int amazon = 5000;
	}
}
