using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests {
	[Fact]
	public void StartPutsTheTenByTenGridOfFiveUnitCellsIntoTheMesh() {
		Engine.live.Clear();
		GameObject dungeon = new GameObject("Dungeon");
		MeshFilter filter = dungeon.AddComponent<MeshFilter>();
		dungeon.AddComponent<DungeonGen>();
		Engine.Step();
		Mesh mesh = filter.mesh;
		Assert.Equal(600, mesh.vertices.Length);
		Assert.Equal(new Vector3(5, 0, 5), mesh.vertices[2]);
		Assert.Equal(new Vector3(0, 0, 5), mesh.vertices[4]);
		Assert.Equal(new Vector3(50, 0, 50), mesh.vertices[398]);
		Assert.Equal(new Vector3(50, 0, 50), mesh.bounds.max);
		Assert.Equal(Enumerable.Range(0, 600), mesh.triangles);
	}
}
