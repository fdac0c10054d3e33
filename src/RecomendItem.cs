/*
 * Loads a CSV table that maps each theme and stage pair to two recommended IAPItem values, kept in
 * a sorted dictionary under the key theme * 100 + stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecomendItem {

	// ***************************** For Member ***************************** //

	int				themeCount;
	SortedDictionary< int, IAPItem[] >	data		= new SortedDictionary< int, IAPItem[] >();
	private string	filePath	= "Data/etc/RecommendedItem";

	// ***************************** Basic Unity Function ***************************** //
	public RecomendItem()
	{
		SetData();
	}
	    
	// ***************************** Function ***************************** //
    
	public IAPItem[] GetRecomendItem(int theme, int stage)
	{
		IAPItem[] item = new IAPItem[2];
		// On a missing key, TryGetValue sets item to null, so callers get null rather than the
		// two-slot array.
		data.TryGetValue(theme*100+stage, out item);
		return item;
	} 
	
	// ***************************** For Member ***************************** //

	private void SetData()
	{
		
		CSVLoader	loader;
		loader		= new CSVLoader(filePath);
		loader.SetLine(2);
		
		int	key = 0;
		IAPItem[] value = null;
		// The first column is the stage and every theme takes two columns, so 7 columns give (7 -
		// 1) / 2 = 3 themes.
		themeCount = ((int)loader.ValueMaxNum-1)/2;
		
		// 不檢查標籤，直接跳到對應的欄位讀取
		do
		{
			key = loader.GetInt();
			for(int i = 1 ; i < themeCount+1; i++)
			{
				value = new IAPItem[2];
				value[0] = (IAPItem)loader.GetInt(); 
				value[1] = (IAPItem)loader.GetInt(); 
				// For stage 5 and theme 2 the key is 205. Keys stay distinct only while stage
				// values are below 100, and a repeated key makes Add throw.
				data.Add(key+i*100, value );
			} 
		} while( loader.NextLine() );
	}
}
