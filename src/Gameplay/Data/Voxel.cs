using UnityEngine;
using System.Collections.Generic;

namespace Tortavel.Kubiko.Gameplay.Data {
	/// <summary>
	/// One cube of the puzzle. Its transform stands on its cell's position; while a neighbouring
	/// slice turns it is marked as a border, so the faces it shares with that slice are drawn.
	/// </summary>
	public class Voxel : MonoBehaviour {
		/// <summary>
		/// Outward normals of the faces to draw, filled by VoxelsData.FillMeshData.
		/// </summary>
		public readonly List<Vector3> Faces = new List<Vector3>();

		int _borderAxis = -1;
		bool _before;
		bool _after;

		/// <summary>
		/// Marks this voxel as lying just before (lower index) or just after (higher index) a
		/// turning slice along axis.
		/// </summary>
		public void SetBorder(RotationAxis axis, bool before, bool after) {
			_borderAxis = (int)axis;
			_before = before;
			_after = after;
		}

		public void ResetBorder() {
			_borderAxis = -1;
			_before = false;
			_after = false;
		}

		/// <summary>
		/// Whether the face along axis on the side of sign (+1 or -1) faces a turning slice.
		/// </summary>
		public bool IsBorder(int axis, int sign) {
			return axis == _borderAxis && (sign > 0 ? _before : _after);
		}
	}
}
