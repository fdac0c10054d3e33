/*
 * Reads etc/GoodsPrice.pdt into a map from goods id to price and answers price lookups by IAPGoods
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPSellGoodsData
{
    private SortedDictionary<int, int> goodsList = new SortedDictionary<int, int>();

    public IAPSellGoodsData()
    {
        ReadData();
    }

    /// <summary>
    /// IAP 재화의 가격을 얻어온다
    /// </summary>
    public int GetIAPGoodsPrice(IAPGoods goods)
    {
        // An enum value with no row in the file throws KeyNotFoundException.
        return goodsList[(int)goods];
    }

    private void ReadData()
    {
        CSVLoader loader = new CSVLoader("etc/GoodsPrice.pdt");

        for (int i = 0; i < loader.LineMaxNum; ++i)
        {
			// The first column is the key and the second is the price. A duplicate key throws.
			goodsList.Add(loader.GetInt(), loader.GetInt());
            loader.NextLine();
        }
    }
}
