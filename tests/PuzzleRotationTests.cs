/*
 * Checks PuzzleRotation against a full 3x3x3 cube of voxels built by Cube, which fills the shared
 * _cells array that Faces and AssertVoxelsStandOnTheirCells then inspect. Each test builds a
 * rotation, checks how the constructor has already rearranged _cells, then drives Update with 0.1
 * s frames and checks voxel positions, face counts and completion.
 */
using Tortavel.Kubiko.Gameplay;
using Tortavel.Kubiko.Gameplay.Data;
using UnityEngine;
using Xunit;

public class PuzzleRotationTests : TestHost
{
	static readonly int[][] Slices = { new[] { 0 }, new[] { 1 }, new[] { 2 } };
	Voxel[,,] _cells;

	/// <summary>A 3x3x3 cube full of voxels, as the puzzle scene would hold it.</summary>
	VoxelsData Cube()
	{
		_cells = new Voxel[3, 3, 3];
		// Index i maps to cell [i/9, i/3%3, i%3], so i=14 gives [1,1,2].
		for (int i = 0; i < 27; i++)
			_cells[i / 9, i / 3 % 3, i % 3] = Create<Voxel>();
		return new VoxelsData(_cells);
	}

	int Faces()
	{
		int count = 0;
		foreach (Voxel voxel in _cells)
			count += voxel.Faces.Count;
		return count;
	}

	static void Finish(PuzzleRotation rotation, VoxelsData data)
	{
		// The 100-frame cap ends the loop even if a rotation never completes, so the test fails on
		// its asserts instead of hanging.
		for (int frame = 0; frame < 100 && !rotation.Complete; frame++)
			rotation.Update(0.1f, data);
	}

	void AssertVoxelsStandOnTheirCells()
	{
		// The expected position is each cell index minus 1, centring the cube on the origin: cell
		// [2,0,0] should stand at (1,-1,-1).
		for (int i = 0; i < 27; i++)
			Assert.Equal(new Vector3(i / 9 - 1, i / 3 % 3 - 1, i % 3 - 1), _cells[i / 9, i / 3 % 3, i % 3].transform.localPosition);
	}

	[Fact]
	public void TurnSlice()
	{
		VoxelsData data = Cube();
		Voxel corner = _cells[2, 0, 0];
		var rotation = new PuzzleRotation(RotationAxis.Y, 1, 1, 0, Slices, data, true, 1f, false);

		// The constructor reorders the array at once, moving the corner to [2,0,2], while its
		// transform stays at its old spot until Update moves it.
		Assert.Same(corner, _cells[2, 0, 2]);
		Assert.Equal(new Vector3(1, -1, -1), corner.transform.localPosition);
		Finish(rotation, data);
		AssertVoxelsStandOnTheirCells();
	}

	[Fact]
	public void EaseOutRunsAheadOfLinearHintAndUnanimatedTurnEndsInOneFrame()
	{
		// Each case gives animated, hint and the expected x after the second frame; the unanimated
		// turn lands on x 0 and is already complete.
		foreach (var (animated, hint, x) in new[] { (true, false, 0.3827f), (true, true, 0.9511f), (false, false, 0f) })
		{
			VoxelsData data = Cube();
			Voxel voxel = _cells[2, 1, 1];
			var rotation = new PuzzleRotation(RotationAxis.Y, 1, 1, 1, Slices, data, animated, 1f, hint);
			rotation.Update(0.1f, data);
			// After the first frame the voxel is still at its start (1,0,0) in every case.
			Assert.Equal(new Vector3(1, 0, 0), voxel.transform.localPosition);
			rotation.Update(0.1f, data);
			Assert.Equal(x, voxel.transform.localPosition.x, 3);
			Assert.Equal(!animated, rotation.Complete);
		}
	}

	[Fact]
	public void NeighbourBordersShowDuringTheTurnAndMeshIsRegeneratedOneFrameAfterIt()
	{
		VoxelsData data = Cube();
		var rotation = new PuzzleRotation(RotationAxis.X, -1, 1, 1, Slices, data, false, 1f, false);
		// Besides the 54 outer faces, 2*18 neighbour border faces are shown as soon as the turn
		// starts.
		Assert.Equal(54 + 2 * 18, Faces());

		rotation.Update(0.1f, data);
		rotation.Update(0.1f, data);
		Assert.True(rotation.Complete);
		// The mesh is rebuilt one Update after completion, so the 90 faces remain until the next
		// frame drops them to 54.
		Assert.True(rotation.MeshRegenerationPending);
		Assert.Equal(90, Faces());
		rotation.Update(0.1f, data);
		Assert.Equal(54, Faces());
		AssertVoxelsStandOnTheirCells();
	}

	[Fact]
	public void NegativeGroupTurnsTheWholeCubeAndZeroStepsLeavesItAlone()
	{
		VoxelsData data = Cube();
		Voxel corner = _cells[0, 0, 0], edge = _cells[1, 1, 0];
		// With a zero count the rotation completes at once, no voxel moves and no faces are shown.
		var rotation = new PuzzleRotation(RotationAxis.Z, 1, 0, -1, Slices, data, true, 1f, false);
		Assert.True(rotation.Complete);
		Assert.Same(corner, _cells[0, 0, 0]);
		Assert.Equal(0, Faces());

		// A negative group turns every layer: the corner moves from [0,0,0] to [0,2,0], while
		// [1,1,0], which lies on the Z axis, stays put.
		rotation = new PuzzleRotation(RotationAxis.Z, 1, 1, -1, Slices, data, true, 1f, false);
		Assert.Same(corner, _cells[0, 2, 0]);
		Assert.Same(edge, _cells[1, 1, 0]);
		Finish(rotation, data);
		AssertVoxelsStandOnTheirCells();
	}
}
