using UnityEngine;
using System;
using System.Collections.Generic;

namespace Tortavel.Kubiko.Gameplay.Data {
	/// <summary>
	/// The puzzle's cube: Size slices along each axis, each cell a Voxel or null. Cell (x, y, z)
	/// stands on CellPosition, centred on the origin, so slices turn about the pivot Vector3.zero.
	/// </summary>
	public class VoxelsData {
		const float stepAngle = 90;

		struct QueuedRotation {
			public RotationAxis axis;
			public int direction;
			public int slice;
			public int steps;
		}

		Voxel[,,] _cells;
		List<QueuedRotation> _queue = new List<QueuedRotation>();

		/// <summary>
		/// Works on cells (a cube, turned in place) and puts each voxel's transform on its cell.
		/// </summary>
		public VoxelsData(Voxel[,,] cells) {
			_cells = cells;
			Size = cells.GetLength(0);
			for(int slice = 0; slice < Size; slice++) {
				foreach(int[] cell in Cells(slice, RotationAxis.X)) {
					Voxel voxel = Cell(cell);
					if(voxel != null) {
						voxel.transform.localPosition = CellPosition(cell);
					}
				}
			}
		}

		public int Size { get; private set; }

		/// <summary>
		/// The cells of one slice across axis, empty ones as null.
		/// </summary>
		public IEnumerable<Voxel> Voxels(int slice, RotationAxis axis) {
			foreach(int[] cell in Cells(slice, axis)) {
				yield return Cell(cell);
			}
		}

		/// <summary>
		/// Queues a turn of one slice by steps quarter turns in direction (1 or -1); first and last
		/// tell whether it ends the turning group, which the turn of a slice does not depend on.
		/// </summary>
		public void QueueRotation(RotationAxis axis, int direction, int slice, bool first, bool last, int steps) {
			_queue.Add(new QueuedRotation { axis = axis, direction = direction, slice = slice, steps = steps });
		}

		/// <summary>
		/// Turns the queued slices in the data, then rebuilds the mesh data if asked.
		/// </summary>
		public void PerformRotations(bool generateMeshData) {
			foreach(QueuedRotation rotation in _queue) {
				Rotate(rotation);
			}
			_queue.Clear();
			if(generateMeshData) {
				FillMeshData();
			}
		}

		/// <summary>
		/// Turns the transforms of a slice's voxels by euler about pivot; when complete they settle
		/// on the position of the nearest cell.
		/// </summary>
		public void RotateVoxels(int slice, RotationAxis axis, Vector3 euler, Vector3 pivot, bool complete) {
			foreach(Voxel voxel in Voxels(slice, axis)) {
				if(voxel == null) continue;
				Vector3 position = Turn(voxel.transform.localPosition, euler, pivot);
				voxel.transform.localPosition = complete ? CellPosition(CellOf(position)) : position;
			}
		}

		/// <summary>
		/// Rebuilds each voxel's faces: those with no neighbour, or facing a turning slice.
		/// </summary>
		public void FillMeshData() {
			for(int slice = 0; slice < Size; slice++) {
				foreach(int[] cell in Cells(slice, RotationAxis.X)) {
					Voxel voxel = Cell(cell);
					if(voxel == null) continue;
					voxel.Faces.Clear();
					for(int axis = 0; axis < 3; axis++) {
						for(int sign = -1; sign <= 1; sign += 2) {
							int[] next = (int[])cell.Clone();
							next[axis] += sign;
							Voxel neighbour = Cell(next);
							if(neighbour == null || voxel.IsBorder(axis, sign) || neighbour.IsBorder(axis, -sign)) {
								voxel.Faces.Add(AxisVector((RotationAxis)axis, sign));
							}
						}
					}
				}
			}
		}

		void Rotate(QueuedRotation rotation) {
			// The same angle PuzzleRotation animates: X keeps the sign of the direction, Y and Z flip it.
			float angle = stepAngle * rotation.steps * (rotation.axis != RotationAxis.X ? -1 : 1) * rotation.direction;
			Vector3 euler = AxisVector(rotation.axis, angle);
			var voxels = new List<Voxel>();
			var targets = new List<int[]>();
			foreach(int[] cell in Cells(rotation.slice, rotation.axis)) {
				Voxel voxel = Cell(cell);
				if(voxel == null) continue;
				voxels.Add(voxel);
				targets.Add(CellOf(Turn(CellPosition(cell), euler, Vector3.zero)));
				_cells[cell[0], cell[1], cell[2]] = null;
			}
			for(int i = 0; i < voxels.Count; i++) {
				_cells[targets[i][0], targets[i][1], targets[i][2]] = voxels[i];
			}
		}

		IEnumerable<int[]> Cells(int slice, RotationAxis axis) {
			int a = ((int)axis + 1) % 3;
			int b = ((int)axis + 2) % 3;
			for(int i = 0; i < Size; i++) {
				for(int j = 0; j < Size; j++) {
					int[] cell = new int[3];
					cell[(int)axis] = slice;
					cell[a] = i;
					cell[b] = j;
					yield return cell;
				}
			}
		}

		Voxel Cell(int[] cell) {
			foreach(int c in cell) {
				if(c < 0 || c >= Size) return null;
			}
			return _cells[cell[0], cell[1], cell[2]];
		}

		/// <summary>
		/// The one mapping from a cell to the position its voxel stands on (CellOf is its inverse).
		/// </summary>
		Vector3 CellPosition(int[] cell) {
			float half = (Size - 1) / 2f;
			return new Vector3(cell[0] - half, cell[1] - half, cell[2] - half);
		}

		int[] CellOf(Vector3 position) {
			float half = (Size - 1) / 2f;
			return new int[] {
				(int)Math.Round(position.x + half),
				(int)Math.Round(position.y + half),
				(int)Math.Round(position.z + half)
			};
		}

		static Vector3 AxisVector(RotationAxis axis, float length) {
			return new Vector3(axis == RotationAxis.X ? length : 0, axis == RotationAxis.Y ? length : 0, axis == RotationAxis.Z ? length : 0);
		}

		/// <summary>
		/// Turns position about pivot by euler degrees, about Z, then X, then Y, as the engine applies them.
		/// </summary>
		static Vector3 Turn(Vector3 position, Vector3 euler, Vector3 pivot) {
			double x = position.x - pivot.x;
			double y = position.y - pivot.y;
			double z = position.z - pivot.z;
			Spin(ref x, ref y, euler.z);
			Spin(ref y, ref z, euler.x);
			Spin(ref z, ref x, euler.y);
			return new Vector3((float)x + pivot.x, (float)y + pivot.y, (float)z + pivot.z);
		}

		static void Spin(ref double a, ref double b, float degrees) {
			double radians = degrees * Math.PI / 180;
			double turned = a * Math.Cos(radians) - b * Math.Sin(radians);
			b = a * Math.Sin(radians) + b * Math.Cos(radians);
			a = turned;
		}
	}
}
