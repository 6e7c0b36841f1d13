/*
 * Checks that a platform read from a JSON outline is split into straight and arc pieces, measured
 * round its circumference, and maps any coordinate along that outline to a local position.
 * Coordinates below zero or past the circumference wrap round. Both tests build the platform
 * through Read. The second also attaches a Trap, reduces its coordinate the same way, and places
 * it at the platform's offset plus the outline position.
 */
using RenleDex;
using UnityEngine;
using Xunit;

public class PlatformObjectTests : GameTestSetup
{
	// A 100 x 100 box (2 x 2 units) with its corners cut by 15: four straight pieces of 1.4 and
	// four convex quarter circles of radius 0.3, starting upwards at the left side.
	const string Box = "{\"identifier\":\"p\",\"globalPosition\":[50,100],\"points\":" +
		"[[0,70],[15,85],[85,85],[100,70],[100,0],[85,-15],[15,-15],[0,0]]}";
	/// <summary>
	/// Arc length of one quarter circle of radius 0.3: π/2 × 0.3 ≈ 0.471. It is worked out in float
	/// and widened to double, so the sums built from it are compared to 4 places.
	/// </summary>
	static readonly double Corner = Mathf.PI * 0.5f * 0.3f;

	static PlatformObject Read()
	{
		PlatformObject p = new GameObject("p").AddComponent<PlatformObject>();
		p.Init(JsonDict(Box), TTObjectType.Platform);
		return p;
	}

	[Fact]
	public void OutlineGivesPiecesCircumferenceAndPositions()
	{
		Platform platform = Read().platform;

		Assert.Equal(8, platform.pieces.Count);
		Assert.Equal(4 * 1.4 + 4 * Corner, platform.circumference, 4);
		Near(new Vector2(0, 0.7f), platform.GetPositioning(0.7).localPos);
		// Each 1.4 + Corner moves on by one side plus one corner, and 0.7 more lands at that
		// side's middle: the top's middle (1, 1.7), then the right side's middle (2, 0.7).
		Near(new Vector2(1.0f, 1.7f), platform.GetPositioning(1.4 + Corner + 0.7).localPos);
		Near(new Vector2(2.0f, 0.7f), platform.GetPositioning(2 * (1.4 + Corner) + 0.7).localPos);
		// Half way round the first corner: 45 degrees on the arc about (0.3, 1.4).
		PlatformPositioning mid = platform.GetPositioning(1.4 + Corner / 2);
		Assert.True(mid.piece.isCircular && mid.piece.isConvex);
		Near(new Vector2(0.3f - 0.3f * (float)System.Math.Sqrt(0.5), 1.4f + 0.3f * (float)System.Math.Sqrt(0.5)), mid.localPos);
	}

	[Fact]
	public void CoordinatesWrapAroundTheOutline()
	{
		PlatformObject p = Read();
		double c = p.platform.circumference;

		Near(p.platform.GetPositioning(0.7).localPos, p.platform.GetPositioning(0.7 + c).localPos);
		Near(p.platform.GetPositioning(c - 0.5).localPos, p.platform.GetPositioning(-0.5).localPos);
		// The distance is taken the short way across the start, 0.1 + 0.1 = 0.2, not c − 0.2 the
		// long way round.
		Assert.Equal(0.2f, p.platform.DistanceBetweenCoords(0.1, c - 0.1), 4);

		Trap trap = new GameObject("trap").AddComponent<Trap>();
		trap.attachedPlatform = p;
		trap.SetPlatformCoordinateMod(0.7 + 2 * c);
		Assert.Equal(0.7, trap.platformCoordinate, 6);
		trap.SetPlatformCoordinateMod(-0.5);
		Assert.Equal(c - 0.5, trap.platformCoordinate, 6);
		trap.UpdatePostureFromAttachement(trap.transform);
		// The outline's 100 units are 2 units of position, so globalPosition (50, 100) becomes the
		// offset (1, 2) added to the outline position.
		Near(p.platform.GetPositioning(c - 0.5).localPos + new Vector2(1, 2), trap.transform.localPosition);
	}
}
