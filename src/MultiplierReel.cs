/*
 * Animates the reel at child index 4 of ReelsParent as a multiplier reel, with bottle overlays
 * that follow the reel icons each frame. LateUpdate copies each icon's world position onto its
 * overlay and gives an overlay a random bottle when its icon has moved up past it, until the spin
 * ends. Once SetIconMessage reports an index above 11, LateUpdate shows the bottle for that reel
 * symbol at the stop slot. Special plays an intro: it spins the reel on its own while flying a
 * special icon onto random overlays five times. It then calls PrepareToSpin, which halts the spin
 * and re-lays the icons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

using Random = UnityEngine.Random;
public class MultiplierReel : BaseSlotBehaviour
{
	/// <summary>
	/// Maps multiplier values to indices in multipliersIcon and fullBottles; for example, symbol 10
	/// selects index 3. A key not in the map makes GetIcon throw.
	/// </summary>
	readonly Dictionary<int, int> mapping = new Dictionary<int, int>
	{
		{ 2, 0 },
		{ 3, 1 },
		{ 5, 2 },
		{ 10, 3 },
		{ 20, 4 }
	};
	[SerializeField]
	Transform			ReelsParent;
	List<Transform>		reel4Icons = new List<Transform>();
	[SerializeField]
	SpriteRenderer		specialRenderer;
	Transform			specialTransform;

	[SerializeField]
	Sprite[]			specialIcons;
	[SerializeField]
	SpriteRenderer[]	iconOverlay;
	[SerializeField]
	Transform[]			iconOvervayTransform;

	[SerializeField]
	Sprite[]			fullBottles;
	[SerializeField]
	Sprite[]			emptyBottles;

	[SerializeField]
	Sprite[]			multipliersIcon;

	bool spinEnd = false;
	bool iconHasSet = false;
	int	indexSet;

	bool stopSpin = false;
	const int REEL_INDEX = 4;

	[SerializeField]
	CurrentSlotInfo		slotInfo;

	public Sprite GetIcon(int index)
	{
		return multipliersIcon[mapping[index]];
	}


	void Awake()
	{
        ActivateListener();
		// iconOvervayTransform must be at least as long as iconOverlay, because each slot caches
		// the transform of the matching overlay.
		for (int i = 0; i < iconOverlay.Length; i++)
		{
			iconOvervayTransform[i] = iconOverlay[i].transform;
		}
	}

	/// <summary>
	/// Waits to the end of the first frame before reading the reel's children. It seeds each
	/// overlay with a random empty bottle, so iconOverlay needs one entry per child.
	/// </summary>
	IEnumerator Start()
	{
		specialTransform = specialRenderer.transform;
		yield return new WaitForEndOfFrame();
		Transform reel4 = ReelsParent.GetChild(REEL_INDEX);
		for (int i = 0; i < reel4.childCount; i++)
		{
			reel4Icons.Add(reel4.GetChild(i));

			iconOverlay[i].sprite = emptyBottles[Random.Range(0, 5)];	
		}
	}

	public IEnumerator Special()
	{
		specialTransform.gameObject.SetActive(true);
		StartCoroutine(Spin());
		for (int i = 0; i < 5; i++)
		{
			int rnd = Random.Range(0, specialIcons.Length);
			Vector3 end = iconOvervayTransform[rnd].localPosition;

			specialTransform.localPosition = new Vector3(-4, 0, 0);
			specialRenderer.sprite = specialIcons[rnd];

			// The icon starts at x = -4 and moves at (end.x + 4) / 0.5 units per second, so each
			// flight takes about half a second. Its y rises from 0 at end.y / 0.5 per second.
			while (specialTransform.localPosition.x < end.x)
			{
				Vector3 pos = specialTransform.localPosition;

				yield return new WaitForEndOfFrame();

				pos.x += ((end.x + 4) / 0.5f) * Time.deltaTime;
				pos.y += (end.y / 0.5f) * Time.deltaTime;

				specialTransform.localPosition = pos;
			}

			specialTransform.localPosition = iconOvervayTransform[rnd].localPosition;
			SoundManager.Instance.Play("freegame:start:anim");
		}

		specialTransform.gameObject.SetActive(false);
		PrepareToSpin();
	}

	void PrepareToSpin()
	{
		stopSpin = true;

		Transform reel4 = ReelsParent.GetChild(REEL_INDEX);

		// Setting stopSpin ends Spin's loop. The reel container is moved to its local origin and
		// each icon's y is mirrored around the old offset; with the reel at y = -3, an icon at 1
		// moves to 2.
		float y = Mathf.Abs(reel4.transform.localPosition.y);
		reel4.transform.localPosition = Vector3.zero;

		for (int i = 0; i < reel4Icons.Count; i++)
		{
			Vector3 pos = reel4Icons[i].localPosition;
			pos.y = y - pos.y;
			reel4Icons[i].localPosition = pos;
		}
	}

	void LateUpdate()
	{
		float minY = float.PositiveInfinity;
		int index = 0;

		// This code is for making sure that bottles stopped in corect position
		for (int i = 0; i < reel4Icons.Count; i++)
		{
			Vector3 pos = reel4Icons[i].position;

			if (pos.y < minY)
			{
				minY = pos.y;
				index = i;
			}

			// An icon whose world y is above its overlay's last y has wrapped to the top, so it
			// gets a fresh random bottle unless the spin has ended.
			if (!Mathf.Approximately(pos.y, iconOvervayTransform[i].position.y))
			{
				if (pos.y > iconOvervayTransform[i].position.y && !spinEnd)
				{
					
					UpdateIcon(iconOverlay[i]);
				}
			}

			iconOvervayTransform[i].position = pos;
		}

		if (iconHasSet)
		{
			// This code is for showing the correct bottle on the stop position

			iconHasSet = false;
			// The stop slot is the icon just before the lowest one in list order, wrapping around:
			// lowest index 0 gives 4, and lowest index 3 gives 2. The modulus assumes five icons.
			index = (index + 4) % 5;
			int icon = GameState.CurrentGame.ReelSymbols[indexSet];

			// Symbol 1, or any value missing from mapping, shows a random empty bottle; any other
			// value shows the full bottle for its multiplier.
			if(icon == 1 || !mapping.ContainsKey(icon))
				iconOverlay[index].sprite = emptyBottles[Random.Range(0, 5)];
			else
				iconOverlay[index].sprite = fullBottles[mapping[icon]];
		}
	}

	float GetMaxPosition()
	{
		float max = Mathf.NegativeInfinity;

		foreach(var elem in reel4Icons)
		{
			if (elem.localPosition.y > max)
				max = elem.localPosition.y;
		}
		return max;
	}

	float GetMinPosition()
	{
		float min = Mathf.Infinity;

		foreach (var elem in reel4Icons)
		{
			if (elem.localPosition.y < min)
				min = elem.localPosition.y;
		}
		return min;
	}

	float GetDelta()
	{
		// Average spacing between icons. For example, five icons spanning y from -2 to 2 give a
		// spacing of 1.
		return (GetMaxPosition() - GetMinPosition()) / (reel4Icons.Count - 1);
	}

	IEnumerator Spin()
	{
		stopSpin = false;

		float delta = GetDelta();
		float min = GetMinPosition();
		float timer = 0f;

		// Runs for at most 3 seconds unless PrepareToSpin sets stopSpin. Icons fall at half of
		// slotSpeed. An icon that drops below the starting minimum gets a new bottle and is moved
		// up by the full span, delta × (count − 1).
		while (timer < 3.0f && !stopSpin)
		{
			for (int i = 0; i < reel4Icons.Count; i++)
			{
				Vector3 pos = reel4Icons[i].localPosition;
				pos.y -= slotInfo.slotSpeed * Time.deltaTime/2;
				if(pos.y < min)
				{
					UpdateIcon(iconOverlay[i]);
					pos.y += Mathf.Abs(delta) * (reel4Icons.Count - 1);
				}
				reel4Icons[i].localPosition = pos;
			}
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}
	}

	void UpdateIcon(SpriteRenderer place)
	{
		// A full bottle has a one-in-four chance. The sprite index runs from 0 to 4, so both
		// bottle arrays need five entries.
		bool empty = Random.Range(0, 4) != 0;
		int bottle = Random.Range(0, 5);
		if(empty)
		{
			place.sprite = emptyBottles[bottle];
		}
		else
		{
			place.sprite = fullBottles[bottle];
		}
	}

    /// <summary>
    /// Only indices above 11 are acted on. The index is stored for LateUpdate, and random bottle
    /// swaps stop.
    /// </summary>
    public override void SetIconMessage(int index)
    {
		if(index > 11)
		{
			spinEnd = true;
			indexSet = index;
			iconHasSet = true;
		}
	}

	public override void SpinStartMessage()
	{
		spinEnd = false;
	}
}
