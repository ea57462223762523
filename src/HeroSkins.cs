/*
 * Applies sprites from the SkinsManager skins and bows arrays to a character's renderers, using
 * either names saved in PlayerPrefs or random names for an enemy. Start chooses the source by
 * needRandomSkin and then calls ChangeBody, ChangeHead and ChangeBow in turn. Each Change method
 * finds the name's array index with a linear search and does nothing when the name is not found or
 * SkinsManager.instance is missing. The left and right arm and leg renderers receive the same
 * sprite for each upper or lower piece. A name is written to PlayerPrefs only when needSave is
 * true and the lookup succeeded.
 */
using UnityEngine;

public class HeroSkins : MonoBehaviour {

	/// <summary>
	/// When true, Start ignores the saved choices and takes random names from SkinsManager instead.
	/// </summary>
	public bool needRandomSkin;

	public SpriteRenderer golova;
	public SpriteRenderer telo;

	public SpriteRenderer rukaRT;
	public SpriteRenderer rukaRB;
	public SpriteRenderer rukaLT;
	public SpriteRenderer rukaLB;

	public SpriteRenderer nogaRT;
	public SpriteRenderer nogaRB;
	public SpriteRenderer nogaLT;
	public SpriteRenderer nogaLB;

	/// <summary>
	/// These three renderers may be left unassigned, because ChangeBow checks each one before
	/// writing; the body renderers are used without a check.
	/// </summary>
	public SpriteRenderer bow;
	public SpriteRenderer bowString1;
	public SpriteRenderer bowString2;

	// Use this for initialization
	void Start () {

		if (needRandomSkin) {
			GenericRandomForEnemy ();
		} else {
			// On a first run with no saved keys, the defaults are "skin1" for body and head and
			// "bow1" for the bow. If a saved name matches no entry, the renderers keep the sprites
			// set on the prefab.
			string skinBody = PlayerPrefs.GetString ("skinBody", "skin1");
			string skinHead = PlayerPrefs.GetString ("skinHead", "skin1");
			string skinBow = PlayerPrefs.GetString("skinBow", "bow1");

			Debug.Log ("skinBody = " + skinBody);
			Debug.Log ("skinHead = " + skinHead);
			Debug.Log ("skinBow  = " + skinBow);

			// needSave is false because these names were just read from PlayerPrefs.
			ChangeBody (skinBody, false);
			ChangeHead (skinHead, false);
			ChangeBow (skinBow, false);
		}
	}

	private void InitSkin(int index) {
		if (SkinsManager.instance && index >= 0 && index < SkinsManager.instance.skins.Length) {
			golova.sprite = SkinsManager.instance.skins [index].golova;
			telo.sprite = SkinsManager.instance.skins [index].telo;

			rukaRT.sprite = SkinsManager.instance.skins [index].rukaVerh;
			rukaRB.sprite = SkinsManager.instance.skins [index].rukaNiz;
			rukaLT.sprite = SkinsManager.instance.skins [index].rukaVerh;
			rukaLB.sprite = SkinsManager.instance.skins [index].rukaNiz;

			nogaRT.sprite = SkinsManager.instance.skins [index].nogaVerh;
			nogaRB.sprite = SkinsManager.instance.skins [index].nogaNiz;
			nogaLT.sprite = SkinsManager.instance.skins [index].nogaVerh;
			nogaLB.sprite = SkinsManager.instance.skins [index].nogaNiz;
		}
	}

	/// <summary>
	/// Sets telo and all eight limb renderers, and leaves golova to ChangeHead. Upper pieces get
	/// rukaVerh or nogaVerh and lower pieces get rukaNiz or nogaNiz.
	/// </summary>
	public void ChangeBody(string name, bool needSave) {
		int index = GetIndexForNameSkin (name);
		if (SkinsManager.instance && index >= 0 && index < SkinsManager.instance.skins.Length) {
			
			telo.sprite = SkinsManager.instance.skins [index].telo;

			rukaRT.sprite = SkinsManager.instance.skins [index].rukaVerh;
			rukaRB.sprite = SkinsManager.instance.skins [index].rukaNiz;
			rukaLT.sprite = SkinsManager.instance.skins [index].rukaVerh;
			rukaLB.sprite = SkinsManager.instance.skins [index].rukaNiz;

			nogaRT.sprite = SkinsManager.instance.skins [index].nogaVerh;
			nogaRB.sprite = SkinsManager.instance.skins [index].nogaNiz;
			nogaLT.sprite = SkinsManager.instance.skins [index].nogaVerh;
			nogaLB.sprite = SkinsManager.instance.skins [index].nogaNiz;

			if (needSave) {
				PlayerPrefs.SetString ("skinBody", name);
				Debug.Log ("set skinBody = " + name);
			}
		}
	}

	public void ChangeHead(string name, bool needSave) {
		int index = GetIndexForNameSkin (name);
		if (SkinsManager.instance && index >= 0 && index < SkinsManager.instance.skins.Length) {
			golova.sprite = SkinsManager.instance.skins [index].golova;

			if (needSave) {
				PlayerPrefs.SetString ("skinHead", name);
				Debug.Log ("set skinHead = " + name);
			}
		}
	}

	/// <summary>
	/// The name is looked up in bows, not skins. Only the bow sprite is replaced; both strings are
	/// tinted with colorTeteva and keep their own sprites.
	/// </summary>
	public void ChangeBow(string name, bool needSave) {
		int index = GetIndexForNameSkinBow (name);
		if (SkinsManager.instance && index >= 0 && index < SkinsManager.instance.bows.Length) {
			if (bow) {
				bow.sprite = SkinsManager.instance.bows [index].bow;
			}

			if (bowString1) {
				bowString1.color = SkinsManager.instance.bows [index].colorTeteva;
			}

			if (bowString2) {
				bowString2.color = SkinsManager.instance.bows [index].colorTeteva;
			}


			if (needSave) {
				PlayerPrefs.SetString ("skinBow", name);
				Debug.Log ("set skinBow = " + name);
			}
		}
	}

	public void ChangeArrow(string name) {


	}

	/// <summary>
	/// Returns the position of the first entry whose name equals the argument, or -1 when nothing
	/// matches or there is no SkinsManager. For example, with names skin1, skin2 and skin3, "skin2"
	/// returns 1. If names are duplicated, the first one wins.
	/// </summary>
	private int GetIndexForNameSkin(string name) {
		int ind = 0;
		if (SkinsManager.instance) {
			foreach (SkinInfo info in SkinsManager.instance.skins) {
				if (info.name == name) {
					return ind;
				}

				ind++;
			}
		}

		return -1;
	}

	private int GetIndexForNameSkinBow(string name) {
		int ind = 0;
		if (SkinsManager.instance) {
			foreach (BowInfo info in SkinsManager.instance.bows) {
				if (info.name == name) {
					return ind;
				}

				ind++;
			}
		}

		return -1;
	}

	/// <summary>
	/// Without a SkinsManager nothing changes, so the enemy keeps the sprites set on the prefab.
	/// </summary>
	private void GenericRandomForEnemy() {
		if (SkinsManager.instance) {	
			string skinBody = SkinsManager.instance.GetRandomBodySkinName ();
			string skinHead = SkinsManager.instance.GetRandomHeadSkinName ();
			string skinBow = SkinsManager.instance.GetRandomBowSkinName ();

			ChangeBody (skinBody, false);
			ChangeHead (skinHead, false);
			ChangeBow (skinBow, false);
		}
	}
}
