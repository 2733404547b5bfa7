/*
 * Runs a fresh scene with creature spawns off through DayCycle's quarters. Each 15 s wait advances
 * periodCount through 2, 3, 0 and 1. By 7 s morning's background is half faded and the sun is
 * dimmed, and a spent background moves to the back of dayBgs at full alpha and sortingOrder -3.
 * The fire burns during quarters 3 and 0, and dayCount rises when quarter 1 comes round.
 */
using UnityEngine;
using Xunit;

public class DayCycleTests
{
	[Fact]
	public void QuartersFadeAndRotateTheSkyCountDaysLightTheFireAndMoveTheSun ()
	{
		Play.Start ();
		SpawnController.instance.maxSpawns = 0;
		DayCycle day = DayCycle.instance;
		SpriteRenderer morning = day.dayBgs [0];
		Assert.Equal (1, day.dayCount);
		Assert.False (day.fire.activeSelf);

		Play.Type ("wait 7");
		Assert.InRange (morning.color.a, 0.45f, 0.55f);
		Assert.InRange (day.sun.intensity, 0.72f, 0.78f);

		Play.Type ("wait 8");
		Assert.Equal (2, day.periodCount);
		Assert.Same (morning, day.dayBgs [3]);
		Assert.Equal (1f, morning.color.a);
		Assert.Equal (-3, morning.sortingOrder);
		Assert.False (day.fire.activeSelf);

		Play.Type ("wait 15");
		Assert.Equal (3, day.periodCount);
		Assert.True (day.fire.activeSelf);
		Play.Type ("wait 15");
		Assert.Equal (0, day.periodCount);
		Assert.True (day.fire.activeSelf);
		Assert.Equal (1, day.dayCount);
		Play.Type ("wait 15");
		Assert.Equal (1, day.periodCount);
		Assert.Equal (2, day.dayCount);
		Assert.False (day.fire.activeSelf);
	}
}
