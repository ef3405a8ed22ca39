/*
 * Loads the XML catalogs from the test's Data folder into the XMLDetails singleton's server fields
 * and runs Init. It then checks the parsed lists against each other and against the game's enums:
 * the counts, the location order, the species of each location, the bait and hook indexes of each
 * fish, the unlock levels, the rising XP thresholds and the price of the first item of each kind.
 */
using System;
using System.IO;
using Xunit;

public class CatalogTests
{
	static string Data(string file) { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)); }

	[Fact]
	public void ServedCatalogsParseIntoListsTheGameIndexes()
	{
		XMLDetails x = XMLDetails.GetInstance();
		// Each catalog has to be in place before Init, which parses these fields.
		x.rodDataFromServer = Data("rods.xml"); x.lineDataFromServer = Data("lines.xml"); x.hookDataFromServer = Data("hooks.xml");
		x.foodDataFromServer = Data("food.xml"); x.baitDataFromServer = Data("baits.xml"); x.fishDataFromServer = Data("fishes.xml");
		x.locationDataFromServer = Data("locations.xml"); x.levelUpDataFromServer = Data("levels.xml");
		x.Init();

		Assert.Equal(16, x.rods.Count);
		Assert.True(x.baits.Count >= 13 && x.hooks.Count >= 9);
		Assert.Equal(Enum.GetNames(typeof(XMLDetails.LocationNames)).Length, x.locations.Count);
		for (int i = 0; i < x.locations.Count; i++)
		{
			// Locations must come in the same order as the LocationNames enum, since the game
			// indexes the list with it.
			Assert.Equal(((XMLDetails.LocationNames)i).ToString(), x.locations[i].name);
			foreach (string species in x.locations[i].availableSpecies.Split(','))
			{
				// Enum.Parse ignores case, but the next assertion then needs the fish's own name
				// to match the location's spelling exactly.
				int fish = (int)Enum.Parse(typeof(XMLDetails.FishType), species, true);
				Assert.Equal(species, x.fishes[fish].name);
			}
		}
		foreach (XMLDetails.FishDetails fish in x.fishes)
		{
			Assert.Equal(fish.reqBaits.Count, fish.baitsAttractionRate.Count);
			Assert.All(fish.reqBaits, b => Assert.InRange(b, 0, x.baits.Count - 1));
			Assert.All(fish.reqHooks, h => Assert.InRange(h, 0, x.hooks.Count - 1));
			// Level 0 is never an unlock level, and no fish may unlock past the last level in the
			// table.
			Assert.InRange(fish.unlockLevel, 1, x.levelUpDetails.Count - 1);
		}
		for (int level = 1; level < x.levelUpDetails.Count; level++)
			Assert.True(x.levelUpDetails[level].totalXpReq > x.levelUpDetails[level - 1].totalXpReq);
		// A sum of zero means all four first items are free, as long as none of them costs less
		// than zero.
		Assert.Equal(0, x.rods[0].coins + x.reels[0].coins + x.hooks[0].coins + x.baits[0].coins);
	}
}
