/*
 * Runs a repeating day of four quarters during play. Each quarter lasts dayLength/4 seconds while
 * the front background sprite fades out; then the background list rotates and periodCount
 * advances. Entering quarter 1 starts a new day and turns the fire off, and entering quarter 3
 * turns it on. Sun intensity is worked out each frame from the same quarter and timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class DayCycle : MonoBehaviour
{
	public static DayCycle instance;

	public bool cycleActive = true;

	public float dayLength = 60f;//number of seconds to simulate a day

	public int dayCount;		//current day count
	public int periodCount;		//current quarter in the day
	public int dayStage;		//0 = morning, 1 = day, 2 =  evening, 3 = night
	public float dayTimer;

	public List<SpriteRenderer> dayBgs;// 0 = morning, 1 = day, 2 =  evening, 3 = night
	public float fadeSpeed;

	public GameObject fire;

	public Light sun;

	private int hourPool;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		InitDayCycle ();

		dayTimer = dayLength / 4f;
		fadeSpeed = dayTimer;
	}

	void Update ()
	{
		if (GameController.instance.gameState == GameState.Game && cycleActive) {
			if (dayTimer > 0f) {
				dayTimer -= Time.deltaTime;

				// Alpha falls from 1 to 0 over the quarter, so the sprite drawn behind shows
				// through. For example, with dayLength 60, 7.5 s left of 15 gives 0.5.
				float alpha = dayTimer / fadeSpeed;
				Color newColor = new Color (255f, 255f, 255f, alpha);
				dayBgs [0].color = newColor;
			} else {
				UpdateBgs ();
				dayTimer = dayLength / 4f;

				if (periodCount < 3) {
					periodCount++;//go to next quarter of the day
					if (periodCount == 1) {
						TurnOffFire ();
						dayCount++;		//we start new day
					} else if (periodCount == 3) {
						TurnOnFire ();
					}
				} else {
					periodCount = 0;
				}
			}

			UpdateClockGui ();
			UpdateSun ();
		}
	}

	public void TurnOffFire ()
	{
		fire.SetActive (false);
	}

	public void TurnOnFire ()
	{
		fire.SetActive (true);
	}

	public void UpdateBgs ()
	{
		// Moves the faded front sprite to the back at full alpha and renumbers the sorting orders
		// 0, -1, -2, -3, so list order matches draw order. The list needs exactly four entries.
		dayBgs.Add (dayBgs [0]);
		dayBgs.RemoveAt (0);
		dayBgs [3].color = new Color (255f, 255f, 255f, 1f);

		for (int i = 0; i < 4; i++) {
			dayBgs [i].sortingOrder = 0 - i;
		}
	}

	public void InitDayCycle ()
	{
		dayCount = 1;
		dayStage = 0;
		periodCount = 1;
		dayTimer = dayLength / 4f;
		fadeSpeed = dayTimer;
		cycleActive = true;
		UpdateSun ();
		TurnOffFire ();
	}

	public void UpdateSun ()
	{
		// Each quarter spans 360 units, so intensity climbs to 1 at 720 and then falls. For
		// example, halfway through quarter 1 the value is 540, giving an intensity of 0.75.
		int curDayTime = (periodCount * 360) + (int)(360f * (1f - (dayTimer / fadeSpeed)));

		float curIntensity = 0f;

		if (curDayTime > 720) {
			curIntensity = curDayTime;
			curIntensity -= 720;
			curIntensity = (720 - curIntensity) / 720;
		} else {
			curIntensity = curDayTime / 720f;
		}

		sun.intensity = curIntensity;
	}

	public void UpdateClockGui ()
	{
		int curTime = (periodCount * 360) + (int)(360f * (1f - (dayTimer / fadeSpeed)));

		int hour = curTime / 60;
		int minute = curTime % 60;

		string hourString = hour.ToString ();
		string minuteString = minute.ToString ();

		if (hour < 10) {
			hourString = "0" + hourString;
		}
		if (minute < 10) {
			minuteString = "0" + minuteString;
		}

		hourPool += curTime;

		if (hourPool >= 60) {
			hourPool -= 60;
		}
	}
}
