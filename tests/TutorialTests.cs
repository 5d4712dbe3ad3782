using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void BaitStepGivesItsThreeBaitsOnceHoweverOftenItIsShown()
	{
		Play.Launch();
		NewTutorial.instance.PrepareFor(14);
		Play.Wait(0.6f);
		NewTutorial.instance.TutorialTap();
		Play.Wait(0.1f);
		Assert.Equal(3, Fishing.baitsQty.prefs[0].content);
		Assert.Equal("3", NewTutorial.instance.baitsQty[0].text);

		NewTutorial.instance.BaitButton();
		Assert.False(NewTutorial.instance.tutorialVeil.activeSelf);
		NewTutorial.instance.PrepareFor(15);
		Assert.Equal(2, Fishing.baitsQty.prefs[0].content);

		Assert.True(Scenes.Launch());
		NewTutorial.instance.PrepareFor(15);
		Assert.Equal("2", NewTutorial.instance.baitsQty[0].text);
	}

	[Fact]
	public void StepsThatFreezeTimeRestoreItWhenTapped()
	{
		Play.Launch();
		foreach (int step in new[] { 18, 19, 22, 24 })
		{
			NewTutorial.instance.PrepareFor(step);
			Assert.Equal(0f, Time.timeScale);
			for (int tap = 0; tap < 2 && NewTutorial.instance.tutorialVeil.activeSelf; tap++)
			{
				Play.Wait(0.6f);
				NewTutorial.instance.TutorialTap();
				Play.Wait(0.1f);
			}
			Assert.False(NewTutorial.instance.tutorialVeil.activeSelf);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
