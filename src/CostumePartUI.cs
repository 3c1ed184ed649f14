/*
 * Tints every Image in ColorPart with one color, given either as an HTML color string or as a
 * costume part key and color index looked up in the game data's costume part table.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumePartUI : MonoBehaviour
{
	public Image[] ColorPart;
	private void Awake()
	{
		foreach (Image image in ColorPart)
		{
			// Awake only logs an unassigned entry; SetColor still loops over every entry,
			// including the null one.
			if (image == null) Debug.LogError("CostumePartUI 의 ColorPart에 지정되지 않은 파츠가 있습니다."+
				"코스튬 파츠UI의 스프라이트를 모두 설정했는지 확인하세요." + gameObject.name);
		}
	}
	public void SetColor(string hexString)
    {
		foreach (Image image in ColorPart)
		{
			Color ParsingColor;
			ColorUtility.TryParseHtmlString(hexString, out ParsingColor);
			image.color = ParsingColor;
		}
	}
	public void SetColor_partsKeyAndColorIndex(string partsKeyAndColorIndex)
	{
		// The key is the text before the first '#' and the index is the text after the last one,
		// so "hat#2" gives key "hat" and color index 2.
		string[] segments = partsKeyAndColorIndex.Split('#');
		int index;
		if (int.TryParse(segments[segments.Length - 1], out index))
		{
			SetColor(GameDataManager.Instance.gameData.costumePartTable[segments[0]].colorCode[index]);
		}
		else
		{
			Debug.LogError("잘못된 int값을 파싱하려합니다. partsKeyAndColorIndex:" + partsKeyAndColorIndex);
		}
	}
}
