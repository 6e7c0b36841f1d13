/*
 * Loads one hand-written level through the GameTestSetup loader and checks what LevelDataReader
 * builds from it. Each known objectType gives one object, stored under its identifier and parented
 * to the level container. Attachments and portal partners are linked, and positions go from level
 * units, 50 to a scene unit, into local positions.
 */
using RenleDex;
using UnityEngine;
using Xunit;

public class LevelDataReaderTests : GameTestSetup
{
	/// <summary>
	/// A 100 by 100 outline, which is a 2 by 2 square of perimeter 8 in scene units.
	/// </summary>
	const string Square = "\"points\":[[0,100],[100,100],[100,0],[0,0]]";
	/// <summary>
	/// The portal "in" comes before its platform and before its partner, so the links asserted
	/// below cover references to later entries.
	/// </summary>
	const string LevelJson = "{\"numJumpsForPuzzleMode\":5,\"levelObjects\":[" +
		"{\"objectType\":\"Portal\",\"identifier\":\"in\",\"attachedPlatform\":\"a\",\"platformCoordinate\":250,\"portalPartnerID\":\"out\",\"portalType\":1}," +
		"{\"objectType\":\"Platform\",\"identifier\":\"a\",\"globalPosition\":[50,50]," + Square + ",\"attachedObjects\":[\"cheese\",\"in\"]}," +
		"{\"objectType\":\"Platform\",\"identifier\":\"b\",\"globalPosition\":[300,50]," + Square + ",\"attachedObjects\":[\"trap\",\"out\"]}," +
		"{\"objectType\":\"Cheese\",\"identifier\":\"cheese\",\"attachedPlatform\":\"a\",\"platformCoordinate\":50}," +
		"{\"objectType\":\"Trap\",\"identifier\":\"trap\",\"attachedPlatform\":\"b\",\"platformCoordinate\":550,\"clockwiseDirection\":true}," +
		"{\"objectType\":\"Portal\",\"identifier\":\"out\",\"attachedPlatform\":\"b\",\"platformCoordinate\":350,\"portalPartnerID\":\"in\"}," +
		"{\"objectType\":\"Cheese\",\"identifier\":\"loose\",\"initialScreenPosition\":\"{100, 50}\"}," +
		"{\"objectType\":\"Spaceship\",\"identifier\":\"ufo\"}]}";

	[Fact]
	public void LevelObjectsAreMadeByKindAttachedAndLinked()
	{
		LevelDataReader reader = LevelLoader();
		reader.LoadLevel(new TTLevel().Init(JsonDict(LevelJson)));

		// Eight entries give seven objects, because the Spaceship entry makes none.
		Assert.Equal(7, reader.levelObjects.Count);
		Assert.False(reader.levelObjects.ContainsKey("ufo"));
		PlatformObject a = Assert.IsType<PlatformObject>(reader.levelObjects["a"]);
		PlatformObject b = Assert.IsType<PlatformObject>(reader.levelObjects["b"]);
		Cheese cheese = Assert.IsType<Cheese>(reader.levelObjects["cheese"]);
		Trap trap = Assert.IsType<Trap>(reader.levelObjects["trap"]);
		Portal portalIn = Assert.IsType<Portal>(reader.levelObjects["in"]);
		Portal portalOut = Assert.IsType<Portal>(reader.levelObjects["out"]);
		foreach (TTObject o in reader.levelObjects.Values) {
			Assert.Same(reader.levelContainer.transform, o.transform.parent);
		}

		Assert.Same(a, cheese.attachedPlatform);
		Assert.Same(b, trap.attachedPlatform);
		Assert.Same(portalOut, portalIn.portalPartner);
		Assert.Same(portalIn, portalOut.portalPartner);
		Assert.Equal(TTAttachmentState.Attached, trap.attachmentState);
		Assert.True(trap.clockwiseDirection && trap.fatal);
		// 550 level units is 11, once round the square of 8 and 3 more: half way along its top.
		Assert.Equal(3, trap.platformCoordinate, 5);
		// Platform b at (300, 50) is (6, 1), and the top midpoint adds (1, 2).
		Near(new Vector3(7, 3, 0), trap.transform.localPosition);
		// Platform a is at (1, 1), and coordinate 50, one unit along, adds (0, 1).
		Near(new Vector3(1, 2, 0), cheese.transform.localPosition);
		// 250 is 5 units, which adds (2, 1) to platform a; the portal sits at z 1.
		Near(new Vector3(3, 2, 1), portalIn.transform.localPosition);
		// A loose object takes its initialScreenPosition divided by 50, so {100, 50} gives (2, 1).
		Near(new Vector3(2, 1, 0), reader.levelObjects["loose"].transform.localPosition);

		// The bevel strips (texture 16 px high, the lowest eighth bitten off) show the image unstretched.
		foreach (MeshFilter strip in a.GetComponent<PlatformRenderer>().bevelEmbossParent.GetComponentsInChildren<MeshFilter>()) {
			Assert.Equal(0.14f, strip.mesh.vertices[2].y - strip.mesh.vertices[0].y, 5);
			Assert.Equal(0.125f, strip.mesh.uv[0].y, 5);
		}

		Assert.True(reader.levelContainer.isPortalLevel);
		// The container lists five game objects, two fewer than levelObjects holds.
		Assert.Equal(5, reader.levelContainer.ttGameObjects.Count);
	}
}
