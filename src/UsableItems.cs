using System.Collections.Generic;

/// <summary>
/// 방 배치로 아이템을 사용하는방법을 알려주는 오브젝트에서 보여줄 아이템 클래스
/// </summary>
public class UsableItems
{
    private int themeCount = 0;
    private int itemCount = 8;

    private SortedDictionary<int, IAPItem[]> data = new SortedDictionary<int, IAPItem[]>();
    private string filePath = "Data/etc/UsableItems";

    /// <summary>
    /// 지정 테마,스테이지에 맞는 아이템 8개짜리 배열의 참조를 반환
    /// </summary>
    /// <param name="theme"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public IAPItem[] GetRecomendItem(int theme, int stage)
    {
        // This array is overwritten by TryGetValue, and a missing key returns null rather than an
        // empty array.
        IAPItem[] item = new IAPItem[8];

        // The key is theme * 100 + stage; for example theme 2, stage 5 gives 205.
        data.TryGetValue(theme * 100 + stage, out item);

        return item;

    }

    public UsableItems()
    {
        SetData();
    }

    private void SetData()
    {
        CSVLoader csv = new CSVLoader(filePath);

        csv.SetLine(2);

        int temp = 0;

        IAPItem[] item = null;

        // The first column is the stage and each theme uses eight columns. Example: 17 values gives
        // (17-1)/8 = 2 themes.
        themeCount = (int)(csv.ValueMaxNum - 1) / 8;

        do
        {
            temp = csv.GetInt();
            for (int i = 1; i <= themeCount; i++)
            {
                item = new IAPItem[itemCount];

                // Each slot adds its own index to the CSV value, so slot k resolves to 10000 +
                // value + k.
                item[0] = (IAPItem)(10000 + csv.GetInt());
                item[1] = (IAPItem)(10000 + csv.GetInt() + 1);
                item[2] = (IAPItem)(10000 + csv.GetInt() + 2);
                item[3] = (IAPItem)(10000 + csv.GetInt() + 3);
                item[4] = (IAPItem)(10000 + csv.GetInt() + 4);
                item[5] = (IAPItem)(10000 + csv.GetInt() + 5);
                item[6] = (IAPItem)(10000 + csv.GetInt() + 6);
                item[7] = (IAPItem)(10000 + csv.GetInt() + 7);

                // A duplicate stage row throws, because Add rejects an existing key.
                data.Add(temp + i * 100, item);
            }
        }
        while (csv.NextLine());
    }

}
