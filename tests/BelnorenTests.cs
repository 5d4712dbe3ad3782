using System;
using System.Threading;
using Belnoren;
using UnityEngine;
using Xunit;

public class BelnorenTests
{
	class Marker : MonoBehaviour
	{
	}

	[Fact]
	public void NowSecondsHoldsWithinAFrame()
	{
		Host.Reset();
		Host.Step(0.02f);
		long first = Tools.NowSeconds();
		Thread.Sleep(1100);
		Assert.Equal(first, Tools.NowSeconds());
		Host.Step(0.02f);
		long next = Tools.NowSeconds();
		Assert.True(next > first);
		Assert.Equal(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400, Tools.NowDays());
		Assert.Equal(8, Tools.Power2(3));
	}

	[Fact]
	public void GPoolInstantiatesOnEveryGetAndNeedsAPrefab()
	{
		Host.Reset();
		GameObject prefab = Host.NewPrefab("Fish");
		prefab.AddComponent<Marker>();
		GPool pool = new GPool(prefab);
		GameObject a = pool.Get(), b = pool.Get();
		Assert.NotSame(a, b);
		Assert.Equal("Fish(Clone)", a.name);
		Assert.NotNull(b.GetComponent<Marker>());
		Assert.Throws<ArgumentException>(() => new GPool(null).Get());
	}

	[Fact]
	public void TPoolKeepsItsItemsActiveAndCannotTakeAPrefab()
	{
		Host.Reset();
		TPool pool = new TPool();
		Assert.NotSame(pool.Get(), pool.Get());
		// GetComponent<PoolObject> on the clone: PoolObject is no Component, which Unity refuses.
		Assert.Throws<ArgumentException>(() => new TPool(Host.NewPrefab("Fish")).Get());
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
		Assert.Null(parent.FindComponentInChildWithTag<Marker>("Deep"));
		Assert.Null(parent.FindComponentInChildWithTag<Marker>("None"));
	}
}
