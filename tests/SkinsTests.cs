/*
 * Checks how HeroSkins dresses a hero from a SkinsManager that holds two skins and two bows. The
 * Hero helper gives every SpriteRenderer field a child renderer, then steps once so that Start
 * applies the skin. A change made on one hero is checked on a second hero built afterwards, which
 * shows what was saved.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SkinsTests : World
{
	readonly SkinInfo[] skins = { Skin("skin1"), Skin("skin2") };
	readonly BowInfo[] bows =
	{
		new BowInfo { name = "bow1", bow = new Sprite(), colorTeteva = new Color(1, 0, 0, 1) },
		new BowInfo { name = "bow2", bow = new Sprite(), colorTeteva = new Color(0, 0, 1, 1) },
	};

	public SkinsTests()
	{
		SkinsManager manager = new GameObject("SkinsManager").AddComponent<SkinsManager>();
		manager.skins = skins;
		manager.bows = bows;
	}

	static SkinInfo Skin(string name)
	{
		return new SkinInfo { name = name, golova = new Sprite(), telo = new Sprite(), rukaVerh = new Sprite(), rukaNiz = new Sprite(), nogaVerh = new Sprite(), nogaNiz = new Sprite() };
	}

	/// <summary>
	/// A hero with a renderer for every part, after its Start.
	/// </summary>
	static HeroSkins Hero(bool needRandomSkin)
	{
		GameObject hero = new GameObject("Hero");
		HeroSkins heroSkins = hero.AddComponent<HeroSkins>();
		heroSkins.needRandomSkin = needRandomSkin;
		// Reflection over the public fields covers each part, so a new SpriteRenderer field needs
		// no change here.
		foreach (FieldInfo part in typeof(HeroSkins).GetFields().Where(f => f.FieldType == typeof(SpriteRenderer)))
		{
			part.SetValue(heroSkins, DuelScene.Part(part.Name, hero.transform, false).AddComponent<SpriteRenderer>());
		}
		Engine.Step();
		return heroSkins;
	}

	[Fact]
	public void HeroWearsTheSavedSkinAndBow()
	{
		HeroSkins hero = Hero(false);
		Assert.Same(skins[0].telo, hero.telo.sprite);
		Assert.Same(bows[0].bow, hero.bow.sprite);

		// With true the change is saved: the next hero, built fresh, wears skin2 and bow2.
		hero.ChangeBody("skin2", true);
		hero.ChangeHead("skin2", true);
		hero.ChangeBow("bow2", true);
		HeroSkins next = Hero(false);
		Assert.Same(skins[1].telo, next.telo.sprite);
		Assert.Same(skins[1].nogaNiz, next.nogaLB.sprite);
		Assert.Same(skins[1].golova, next.golova.sprite);
		Assert.Same(bows[1].bow, next.bow.sprite);
		// The bow string takes the bow's colorTeteva.
		Assert.Equal(bows[1].colorTeteva, next.bowString2.color);
	}

	[Fact]
	public void UnknownNameChangesAndSavesNothing()
	{
		HeroSkins hero = Hero(false);
		// Names not in the manager leave both the current look and the saved choice as they were.
		hero.ChangeBody("skin9", true);
		hero.ChangeBow("bow9", true);
		Assert.Same(skins[0].telo, hero.telo.sprite);
		Assert.Same(bows[0].bow, hero.bow.sprite);

		HeroSkins next = Hero(false);
		Assert.Same(skins[0].telo, next.telo.sprite);
		Assert.Same(bows[0].bow, next.bow.sprite);
	}

	[Fact]
	public void EnemyWearsRandomSkinsFromTheManager()
	{
		HeroSkins enemy = Hero(true);
		// needRandomSkin still draws only from the manager's skins and bows.
		Assert.Contains(enemy.telo.sprite, skins.Select(s => s.telo));
		Assert.Contains(enemy.golova.sprite, skins.Select(s => s.golova));
		Assert.Contains(enemy.bow.sprite, bows.Select(b => b.bow));
	}
}
