/*
 * Keeps a list of buyable hero sprites shown in UI cells and saves which cell holds each owned
 * hero in PlayerPrefs. Awake restores owned heroes from keys of the form "HeroId - {id}", whose
 * values are cell ids. Start waits 0.1 s, then selects the cell saved under "LHero".
 * UnblockRandomHero buys a random affordable locked hero into the first free cell. SelectHero
 * scrolls to a cell and puts that cell's hero sprite on the player renderer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

[Serializable]
public class HeroCell
{
	public Image cell;
	public int id;
	public int heroId;
	public bool isFree = true;
}

[Serializable]
public class Hero
{
	public int id;
	public Sprite sprite;
	public uint cost;
	public bool isBlocked = true;
	/// <summary>
	/// Unlocks the hero, shows its sprite in the cell and marks the cell taken. It charges cost
	/// through ScoreCounter unless bought is true, which is the case when restoring from saved
	/// data.
	/// </summary>
	public void SetupHero(SpriteRenderer player, HeroCell heroCell, bool bought = false)
	{
		isBlocked = false;
		heroCell.cell.sprite = sprite;
		heroCell.isFree = false;
		if (!bought)
			ScoreCounter.instance.Buy(cost);
	}
	public void SetSpriteToHero(SpriteRenderer player)
	{
		player.sprite = sprite;
	}
}
public class HeroController : MonoBehaviour
{
	const string HERO_ID = "HeroId - {0}";
	public static HeroController instance = null;
	public List<Hero> heroes = new List<Hero>();
	public List<HeroCell> cells = new List<HeroCell>();
	public MainMenuScript mmScript;

	public SpriteRenderer player;
	public GameObject button;

	private HeroCell _cellCache;

	private bool fromUnlock;

	public bool IsUnlockButtonActive(uint coin)
	{
		return heroes.Any(r => r.isBlocked && r.cost <= coin);
	}

	void Awake()
	{
		instance = this;
		var heroIds = from x in heroes select x.id;
		foreach (var heroId in heroIds)
		{
			var key = string.Format(HERO_ID, heroId);
			{
				if (PlayerPrefs.HasKey(key))
				{
					var heroCell = cells.FirstOrDefault(r => r.isFree && r.id == PlayerPrefs.GetInt(key));
					// Heroes are indexed by their id here, so each hero's id has to equal its
					// position in the list.
					heroCell.heroId = heroes[heroId].id;
					heroes[heroId].SetupHero(player, heroCell, true);
				}
			}
		}

	}
	IEnumerator Start()
	{
		int lastActiveHero = PlayerPrefs.HasKey("LHero") ? PlayerPrefs.GetInt("LHero") : 0;
		yield return new WaitForSeconds(0.1f);
		SelectHero(lastActiveHero);
	}
	public void UnblockRandomHero()
	{
		Debug.Log("==========================================");

		var heroesForUnblock = heroes.Where(r => r.isBlocked && r.cost <= ScoreCounter.instance.Coins).ToList();

		if (heroesForUnblock.Count == 0)
		{
			return;
		}

		// Range(0, 1000) gives 0–999, and the modulo maps it to a candidate: with 3 candidates,
		// 742 % 3 = 1 picks the second.
		int random = UnityEngine.Random.Range(0, 1000) % heroesForUnblock.Count;
		var cell = cells.FirstOrDefault(r => r.isFree);

		cell.heroId = heroesForUnblock[random].id;
		_cellCache = cell;
		fromUnlock = true;
		heroesForUnblock[random].SetupHero(player, cell, false);
		PlayerPrefs.SetInt(string.Format(HERO_ID, heroesForUnblock[random].id), cell.id);
		SoundController.instance.PlayHeroUnlocked();
		// fromUnlock is set, so SelectHero ignores this index and instead scrolls to the cached
		// cell and saves its id as "LHero".
		SelectHero(heroes.IndexOf(heroes.LastOrDefault(h=>!h.isBlocked)));
		button.transform.parent.gameObject.SetActive(false);
		mmScript.setupUnlockButton();
		ScoreCounter.instance.SaveScore();
		ScrollControl.instance.fromHeroClick = true;
	}
	public void SelectHero(int id)
	{
		ScrollControl.instance.fromHeroClick = true;
		if (fromUnlock)
		{
			ScrollControl.instance.GoTo(_cellCache);
			PlayerPrefs.SetInt("LHero", _cellCache.id);
			Debug.LogError("From unlock! :: " + _cellCache.id);
			fromUnlock = false;
		}
		else
		{
			// "LHero" and the id argument are cell ids. The hero shown is whichever heroId that
			// cell holds.
			ScrollControl.instance.GoTo(cells.FirstOrDefault(r => r.id == id));
			PlayerPrefs.SetInt("LHero", cells.FirstOrDefault(r => r.id == id).id);
			ActiveHero(cells.FirstOrDefault(r => r.id == id).heroId);
		}
	}
	public void ActiveHero(int id)
	{
		// A blocked hero or an unknown id matches nothing, and the player's sprite is then left
		// unchanged.
		var hero = heroes.FirstOrDefault(r => r.id == id && !r.isBlocked);
		if (hero != null)
		{
			hero.SetSpriteToHero(player);
		}
	}
}
