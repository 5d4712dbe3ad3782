/*
 * Checks how SkinMeta.state counts copies: unseen copies count negative, CleanNew turns the count
 * positive, and the size of the count stops at 4. AddUnique keeps a single copy and sets
 * lastSkinId only for the first one.
 */
using Xunit;

// The skin counts and signs: new copies count down, seen copies count up, capped at four.
public class EconomyTests
{
	static SkinMeta Skin(int _id) => (SkinMeta)Scenes.Skins.allMetas[_id];

	[Fact]
	public void AddOneCountsNewCopiesDownAndSeenCopiesUpToFour()
	{
		Play.Launch();
		SkinMeta skin = Skin(10);

		skin.AddOne();
		skin.AddOne();
		// Two AddOne calls on an unseen skin give -2; CleanNew turns that into 2. Equipping one of
		// the two leaves left at 1.
		Assert.Equal(-2, skin.state.content);
		Assert.Equal(10, GeneralStats.lastSkinId.content);
		skin.CleanNew();
		Assert.Equal(2, skin.state.content);
		skin.Equipped();
		Assert.Equal(1, skin.left);
		// Five more adds starting from 2 stop at 4, not 7; on the unseen skin below, six adds stop
		// at -4.
		for (int i = 0; i < 5; i++) skin.AddOne();
		Assert.Equal(4, skin.state.content);

		SkinMeta fresh = Skin(11);
		for (int i = 0; i < 6; i++) fresh.AddOne();
		Assert.Equal(-4, fresh.state.content);
	}

	[Fact]
	public void AddUniqueKeepsOneCopyAndRemembersOnlyTheFirst()
	{
		Play.Launch();
		SkinMeta skin = Skin(12);

		skin.AddUnique();
		Assert.Equal(-1, skin.state.content);
		Assert.Equal(12, GeneralStats.lastSkinId.content);
		// lastSkinId is reset to -1 so the check at the end shows the later AddUnique calls, made
		// while the skin is already owned, did not record it again.
		GeneralStats.lastSkinId.SetValue(-1);
		skin.AddUnique();
		skin.CleanNew();
		skin.AddUnique();
		Assert.Equal(1, skin.state.content);
		Assert.Equal(-1, GeneralStats.lastSkinId.content);
	}
}
