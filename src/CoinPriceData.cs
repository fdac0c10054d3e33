/*
 * Reads coin packs from etc/Coin.pdt into a table keyed by integer id, with each pack's count and
 * price stored as strings. Lookups by id return the parsed count or both raw strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPriceData
{
	struct CoinInfo
	{
		public string number;
		public string price;

		public CoinInfo(string setNumber, string setPrice)
		{
			number = setNumber;
			price = setPrice;
		}
	}

	SortedDictionary<int, CoinInfo> coinTable = new SortedDictionary<int, CoinInfo>();
	
	public CoinPriceData()
	{ 
		ReadData(); 
	}

	public int GetCoinNumber(int id)
	{
		CoinInfo info;
		int coinNumber = 0;

		// An unknown id returns 0, while a known id parses its count string, which throws if the
		// string is not an integer.
		if(coinTable.TryGetValue(id, out info))
		{	
			Debug.Log(info.number);
			coinNumber =  int.Parse(info.number);
		}

		return coinNumber;
	}

	public void GetCoinInfo(int coinID , out string coinNumber ,out string coinPrice)
	{
		// When the id is absent, both outputs stay as empty strings.
		coinNumber = "";
		coinPrice = "";

		CoinInfo info;
		if(coinTable.TryGetValue(coinID , out info))
		{
			coinNumber = info.number;
			coinPrice = info.price;
		}
	}

	private void ReadData()
	{
		CSVLoader loader = new CSVLoader("etc/Coin.pdt");

		for (int i = 0; i < loader.LineMaxNum; ++i)
		{
			// C# evaluates arguments left to right, so each line is read as id, count, price. A
			// repeated id makes Add throw ArgumentException.
			coinTable.Add(loader.GetInt(), new CoinInfo(loader.GetString(), loader.GetString()));
			loader.NextLine();
		}
	}
}
