/*
 * The tests restore saved boards through Resume, or through SaveGame followed by Start, and then
 * drive play with Tap and Run. After that they check the shared static Map state, the PlayerPrefs
 * entries, the fuse and the ad flags. Cells turns compact board strings into cell triples, and
 * Packed checks that a line of cells has been compacted.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, through saved games that the program restores.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Each space-separated "x,y,type" token becomes an int array, so "5,4,1 6,4,1" gives {5,4,1}
	/// and {6,4,1}; a malformed token makes int.Parse throw.
	/// </summary>
	static int[][] Cells(string tiles)
	{
		return tiles.Split(' ').Select(t => t.Split(',').Select(int.Parse).ToArray()).ToArray();
	}

	// Cells are x (1..16, leftwards), y (1..8, downwards), type; the first two are the pair.
	[Theory]
	[InlineData("5,4,1 6,4,1", true)]
	[InlineData("5,4,1 9,4,1", true)]
	[InlineData("5,4,1 8,6,1 8,4,3", true)]
	[InlineData("5,4,1 8,6,1 8,4,3 5,6,4", true)]
	[InlineData("5,1,1 9,1,1 6,1,3 7,1,4 8,1,5 5,2,6 9,2,7", true)]
	[InlineData("1,3,1 1,6,1 1,4,3 1,5,4 2,3,5 2,6,6", true)]
	[InlineData("5,4,1 10,4,1 4,4,3 6,4,4 5,3,5 5,5,6", false)]
	[InlineData("5,4,1 9,6,1 4,4,3 6,4,4 5,5,5 8,6,6 10,6,7 9,5,8", false)]
	[InlineData("5,4,1 6,4,2", false)]
	public void TilesJoinByAtMostThreeSegmentsThroughEmptyCellsAndTheBorder(string tiles, bool joined)
	{
		Resume(0, Cells(tiles));
		// The string is parsed a second time only to read the coordinates of the first two
		// triples, which are the tiles to join.
		int[][] pair = Cells(tiles);
		Assert.Equal(joined, Map.TimDuongDi(Map.itemMap[pair[0][0]][pair[0][1]], Map.itemMap[pair[1][0]][pair[1][1]]));
	}

	/// <summary>Whether the occupied cells from one end of a line run unbroken, the empty ones after them.</summary>
	static bool Packed(Func<int, bool> occupied, int from, int to)
	{
		// The step is +1 or -1, so the loop covers from..to inclusive in either direction. For a
		// column walked from 8 to 1, occupied at 8 and 7 and empty after gives true, while empty
		// at 8 and occupied at 7 gives false.
		int step = Math.Sign(to - from);
		bool gap = false;
		for (int i = from; i != to + step; i += step)
		{
			if (!occupied(i)) gap = true;
			else if (gap) return false;
		}
		return true;
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	public void EachLevelShiftsTheTilesLeftAsItsModeSays(int level)
	{
		// Index i fills column i/8+1 and row i%8+1, so the 128 cells cover the 16x8 board, with
		// types cycling through 2..28.
		int[][] board = Enumerable.Range(0, 128).Select(i => new[] { i / 8 + 1, i % 8 + 1, 2 + i % 27 }).ToArray();
		// Indices 26 and 34 are (4,3) and (5,3), and 67 and 75 are (9,4) and (10,4); these are the
		// only type-1 tiles, which makes two adjacent pairs.
		board[3 * 8 + 2][2] = board[4 * 8 + 2][2] = board[8 * 8 + 3][2] = board[9 * 8 + 3][2] = 1;
		Resume(level, board);
		GameObject[] matched = { Map.itemMap[4][3], Map.itemMap[5][3], Map.itemMap[9][4], Map.itemMap[10][4] };
		Tap(matched[0]);
		Tap(matched[1]);
		// The short wait lets the first match settle before the second pair is tapped.
		Run("wait 0.1");
		Tap(matched[2]);
		Tap(matched[3]);
		Run("wait 0.5");
		// Removing two pairs leaves 128 - 4 = 124 tiles.
		Assert.Equal(124, Tiles().Count);
		Assert.All(matched, t => Assert.True(t == null));
		Func<int, int, bool> at = (x, y) => Map.itemMap[x][y] != null;
		Func<int, int, int, bool> column = (x, from, to) => Packed(y => at(x, y), from, to);
		Func<int, int, int, bool> row = (y, from, to) => Packed(x => at(x, y), from, to);
		int[] columns = Enumerable.Range(1, 16).ToArray(), rows = Enumerable.Range(1, 8).ToArray();
		// Entry 0 is null and is never reached by the level data. Each other entry says which
		// board end, or which halves, the tiles must be packed toward.
		Func<int, bool>[] modes = {
			null,
			l => columns.All(x => column(x, 8, 1)),
			l => columns.All(x => column(x, 1, 8)),
			l => rows.All(y => row(y, 16, 1)),
			l => rows.All(y => row(y, 1, 16)),
			l => columns.All(x => column(x, 1, 4) && column(x, 8, 5)),
			l => columns.All(x => column(x, 4, 1) && column(x, 5, 8)),
			l => rows.All(y => row(y, 1, 8) && row(y, 16, 9)),
			l => rows.All(y => row(y, 8, 1) && row(y, 9, 16)),
		};
		Assert.True(modes[level](level));
	}

	[Fact]
	public void ABoardWithNoMoveLeftIsReshuffledUntilOneExists()
	{
		// The type-1 tiles at (5,4) and (11,4) are each walled in on four sides, and only the
		// type-2 pair at (14,7) and (15,7) can be matched.
		Resume(0, Cells("5,4,1 4,4,3 6,4,4 5,3,5 5,5,6 11,4,1 10,4,7 12,4,8 11,3,9 11,5,10 14,7,2 15,7,2"));
		Tap(Map.itemMap[14][7]);
		Tap(Map.itemMap[15][7]);
		Run("wait 5");
		// Twelve tiles minus the matched pair leaves 10.
		Assert.Equal(10, Tiles().Count);
		Assert.True(Map.existDuongDi());
		Assert.Equal(0, Map.level);
		Assert.DoesNotContain("2", PlayerPrefs.GetString("mainMap").Split(' '));
	}

	[Fact]
	public void ASavedBoardIsRestoredCellByCellAndSavedTheSameWay()
	{
		Resume(2, Cells("1,1,3 16,8,4 7,5,3 7,6,4"));
		string saved = PlayerPrefs.GetString("mainMap");
		Assert.Equal(2, Map.level);
		Assert.Equal(4, Tiles().Count);
		Assert.Equal(3, Type(Map.itemMap[7][5]));
		// The tile at (16,8) must be placed exactly where findPosition puts that cell.
		Assert.Equal(Map.findPosition(16, 8), Map.itemMap[16][8].transform.position);
		Map.SavePlayer();
		// Saving right after the restore must give the same string, so restoring and saving
		// round-trip.
		Assert.Equal(saved, PlayerPrefs.GetString("mainMap"));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(0, 27)]
	public void TheFuseResumesFromTheSavedSegment(int segment, int level = 0)
	{
		// The fuse is saved at the given segment with 0.3 of it left.
		SaveGame(level, segment, 0.3f, Cells("5,4,1 6,4,1"));
		Start();
		Run("wait 1.5");
		LineFireController fuse = UnityEngine.Object.FindObjectOfType<LineFireController>();
		// These are the full lengths of the six segments. Segments before the saved one must be
		// burnt to 0, and later ones must still be full.
		float[] full = { 0.4f, 0.4f, 0.4f, 0.8f, 1.2f, 0.8f };
		for (int i = 0; i < 6; i++)
			if (i < segment) Assert.Equal(0, fuse.lineFire[i].localScale.x);
			else if (i > segment) Assert.Equal(full[i], fuse.lineFire[i].localScale.x);
		float scale = fuse.lineFire[segment].localScale.x;
		Assert.InRange(scale, 0.29f, 0.3f);
		Vector3 fire = fuse.fire.position, end = fuse.lineFire[segment].position;
		// The fire must sit at the segment's remaining length from the segment's position,
		// measured as x plus y distance.
		Assert.Equal(scale, Math.Abs(fire.x - end.x) + Math.Abs(fire.y - end.y), 3);
		Assert.Equal(segment, PlayerPrefs.GetInt("currentLineFire"));
		// Level 27 reaches the 18-and-above rate of 0.0012, and level 0 uses 0.00108; both are
		// scaled by 120 over the cell count.
		Assert.Equal((level >= 18 ? 0.0012f : 0.00108f) * (120f / (Map.ROW * Map.COL)), fuse.speedTime);
	}

	[Fact]
	public void FailedAdsAreRequestedAgainEveryTwentySeconds()
	{
		Environment.SetEnvironmentVariable("INTERNET", "off");
		Start();
		Run("wait 1.5", "tap Play", "wait 2");
		Assert.True(AdsControllerNew.LoadBannerFail && AdsControllerNew.LoadInterestFail);
		// A retry while the network stays off must still fail.
		Run("wait 20");
		Assert.True(AdsControllerNew.LoadBannerFail && AdsControllerNew.LoadInterestFail);
		Environment.SetEnvironmentVariable("INTERNET", null);
		// Once the variable is cleared, the next retry within 20 seconds must load both ads.
		Run("wait 20");
		Assert.False(AdsControllerNew.LoadBannerFail || AdsControllerNew.LoadInterestFail);
		Assert.True(AdsControllerNew.IsBannerLoaded);
		// The banner is loaded but must not be shown or logged.
		Assert.False(AdsControllerNew.IsBannerOnScreen);
		Assert.DoesNotContain("banner shown", Out);
	}
}
