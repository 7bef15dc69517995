// Stands in for NGUI's UIAtlas: the list of sprites a sprite sheet holds.
using System.Collections.Generic;

[System.Serializable]
public class UIAtlas
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite of that name, or null when the atlas has none.</summary>
	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}
}
