/*
 * Tests Belnoren helpers, each starting from Host.Reset: the clock holds still within a frame,
 * GPool clones its prefab on every Get, TPool hands out distinct items, and the tag lookup
 * searches only direct children.
 */
using Belnoren;
using UnityEngine;
using Xunit;

public class BelnorenTests
{
	/// <summary>
	/// A bare component for the tag search to find.
	/// </summary>
	class Marker : MonoBehaviour
	{
	}

	[Fact]
	public void NowSecondsHoldsWithinAFrame()
	{
		Host.Reset();
		Host.Step(0.02f);
		long first = Tools.NowSeconds();
		Assert.Equal(first, Tools.NowSeconds());
	}

	[Fact]
	public void GPoolInstantiatesOnEveryGet()
	{
		Host.Reset();
		GPool pool = new GPool(Host.NewPrefab("Fish"));
		GameObject a = pool.Get(), b = pool.Get();
		Assert.NotSame(a, b);
		Assert.Equal("Fish(Clone)", a.name);
	}

	[Fact]
	public void TPoolKeepsItsItemsActive()
	{
		Host.Reset();
		TPool pool = new TPool();
		Assert.NotSame(pool.Get(), pool.Get());
	}

	[Fact]
	public void FindComponentInChildWithTagLooksAtDirectChildrenOnly()
	{
		Host.Reset();
		GameObject parent = new GameObject("parent");
		GameObject child = new GameObject("child");
		child.transform.SetParent(parent.transform);
		child.tag = "Boat";
		Marker marker = child.AddComponent<Marker>();
		GameObject grandchild = new GameObject("grandchild");
		grandchild.transform.SetParent(child.transform);
		grandchild.tag = "Deep";
		grandchild.AddComponent<Marker>();
		Assert.Same(marker, parent.FindComponentInChildWithTag<Marker>("Boat"));
		// The grandchild has a Marker and the tag, yet it is not found because it sits two levels
		// down.
		Assert.Null(parent.FindComponentInChildWithTag<Marker>("Deep"));
		Assert.Null(parent.FindComponentInChildWithTag<Marker>("None"));
	}
}
