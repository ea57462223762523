using UnityEngine;

public class SkinsManager : MonoBehaviour
{
	public static SkinsManager instance;

	public SkinInfo[] skins;
	public BowInfo[] bows;

	void Awake()
	{
		instance = this;
	}

	public string GetRandomBodySkinName()
	{
		return skins[Random.Range(0, skins.Length)].name;
	}

	public string GetRandomHeadSkinName()
	{
		return skins[Random.Range(0, skins.Length)].name;
	}

	public string GetRandomBowSkinName()
	{
		return bows[Random.Range(0, bows.Length)].name;
	}
}

[System.Serializable]
public class SkinInfo
{
	public string name;
	public Sprite golova;
	public Sprite telo;
	public Sprite rukaVerh;
	public Sprite rukaNiz;
	public Sprite nogaVerh;
	public Sprite nogaNiz;
}

[System.Serializable]
public class BowInfo
{
	public string name;
	public Sprite bow;
	public Color colorTeteva;
}
