/*
 * Turns a set of voxel slices around one axis as a single move. The constructor picks the slice
 * indexes and computes the target angle and duration. Start marks the slices that border the set,
 * queues one rotation per slice on the VoxelsData and performs them. Each later Update passes the
 * VoxelsData an incremental Euler rotation until the target is reached. It then clears the borders
 * and leaves the mesh refill to the following Update, so callers must keep calling Update after
 * Complete turns true.
 */
using UnityEngine;
using System.Collections.Generic;
using Tortavel.Kubiko.Gameplay.Data;

namespace Tortavel.Kubiko.Gameplay {
	public class PuzzleRotation {
		const float stepAngle = 90;
		const float stepDuration = 0.5f;
		
		RotationAxis _axis;
		
		int _direction;
		int[] _indexes;
		int _steps;
		
		float _from;
		float _to;
		float _current;
		float _duration;
		float _timer;
		bool _complete;
		bool _empty;
		bool _animated;
		bool _hint;
		bool _skipFirst;

		bool _regenerateMeshNextFrame;
		bool _generateMeshDataAtStart;
		bool _generateMeshDataInTheEnd;

		public PuzzleRotation(RotationAxis axis, int direction, int steps, int group, int[][] groups, VoxelsData data, bool animated, float speedModifier, bool hint, bool generateMeshDataAtStart = true, bool generateMeshDataInTheEnd = true) {
			// A negative group selects every group: all arrays in groups are joined in order into
			// one index list.
			if(group < 0) {
				var indexesList = new List<int>();
				for(int i = 0; i < groups.Length; i++) {
					indexesList.AddRange(groups[i]);
				}
				_indexes = indexesList.ToArray();
				indexesList.Clear();
			}
			else {
				_indexes = groups[group];
			}
			_axis = axis;
			_direction = direction;
			_steps = steps;
			_from = _current = 0;
			// Axes other than X flip the sign. Example: 2 steps with direction 1 on Y give 90 * 2
			// * -1 * 1 = -180 degrees; on X the same move gives +180.
			_to = stepAngle * _steps * (_axis != RotationAxis.X ? -1 : 1) * _direction;
			// Each step takes half a second, scaled by speedModifier; 2 steps at 1.0 take 1
			// second.
			_duration = stepDuration * _steps * speedModifier;
			_timer = 0f;
			_complete = false;
			_empty = true;
			_animated = animated;
			_hint = hint;
			_generateMeshDataAtStart = generateMeshDataAtStart;
			_generateMeshDataInTheEnd = generateMeshDataInTheEnd;
			Start(data);
		}
		
		void Start(VoxelsData data) {
			// With no steps the rotation is complete at once: no borders are marked and nothing is
			// queued.
			if(_steps < 1) {
				_complete = true;
				return;
			}
			SetBorderOnNeighbourGroups(_indexes, data);
			int firstGroup = _indexes[0];
			int lastGroup = _indexes[_indexes.Length - 1];
			// Groups are scanned until one holds a voxel and the groups before it are skipped.
			// Once _empty is false, every later group is queued without a scan.
			foreach(int group in _indexes) {
				foreach(Voxel voxel in data.Voxels(group, _axis)) {
					if(voxel != null) {
						_empty = false;
						break;
					}
				}
				if(_empty) continue;
				data.QueueRotation(
					_axis,
					_direction,
					group,
					group == firstGroup,
					group == lastGroup,
					_steps
				);
			}
			data.PerformRotations(_generateMeshDataAtStart);
			// The first Update after Start only runs the mesh check and returns.
			_skipFirst = true;
			_regenerateMeshNextFrame = false;
		}

		public void RegenerateMesh(VoxelsData data) {
			if(_generateMeshDataInTheEnd && _regenerateMeshNextFrame) {
				_regenerateMeshNextFrame = false;
				data.FillMeshData();
			}
		}
		
		public void Update(float dt, VoxelsData data) {
			RegenerateMesh(data);
			if(_skipFirst) {
				_skipFirst = false;
				return;
			}
			if(Complete) return;
			// Rotate returns only the change since its previous call, so each slice is turned by
			// that increment and not by the total angle.
			Vector3 euler = Rotate(dt);
			foreach(int i in _indexes) {
				data.RotateVoxels(i, _axis, euler, Vector3.zero, Complete);
			}
			// Borders on the neighbour slices are cleared, and the mesh refill waits for the next
			// Update.
			if(Complete) {
				SetBorderOnNeighbourGroups(_indexes, data, true);
				_regenerateMeshNextFrame = true;
			}
		}
		
		public bool Complete {
			get { return _complete; }
		}
		
		public bool Hint {
			get { return _hint; }
		}
		
		public bool MeshRegenerationPending {
			get { return _regenerateMeshNextFrame; }
		}
		
		Vector3 Rotate(float dt) {
			// Without animation the timer jumps to the full duration, so the whole angle is
			// applied in one call.
			if(!_animated) {
				_timer = _duration;
			}
			else {
				_timer += dt;
			}
			float percents = _timer / _duration;
			float tmp = 0;
			if(_hint) {
				tmp = linear(_from, _to, percents);
			}
			else {
				// Example: with _to = -180, half the duration gives -180 * (1 - 2^-5) = -174.375.
				tmp = easeOutExpo(_from, _to, percents);
			}
			// easeOutExpo at 1 reaches only end * (1 - 2^-10), about 0.999 of the angle, so the
			// last step snaps to _to exactly.
			if(percents >= 1) {
				percents = 1f;
				tmp = _to;
			}
			float angle = tmp - _current;
			_current = tmp;
			Vector3 euler;
			switch(_axis) {
			case RotationAxis.X:
				euler = new Vector3(angle, 0, 0);
				break;
			case RotationAxis.Y:
				euler = new Vector3(0, angle, 0);
				break;
			case RotationAxis.Z:
				euler = new Vector3(0, 0, angle);
				break;
			default:
				euler = new Vector3(0, angle, 0);
				break;
			}
			if(percents >= 1) {
				_complete = true;
			}
			return euler;
		}

		/// <summary>
		/// Marks the slice just below the first index and the one just above the last index; the
		/// two flags tell which side faces the moving set. With remove set, the borders are reset
		/// instead. Only the first and last elements of indexes are read.
		/// </summary>
		void SetBorderOnNeighbourGroups(int[] indexes, VoxelsData data, bool remove = false) {
			int firstGroup = indexes[0];
			int lastGroup = indexes[indexes.Length - 1];
			if(firstGroup > 0) {
				foreach(Voxel voxel in data.Voxels(firstGroup - 1, _axis)) {
					if(voxel != null) {
						if(remove) {
							voxel.ResetBorder();
						}
						else {
							voxel.SetBorder(_axis, true, false);
						}
					}
				}
			}
			// Neighbour above the last group exists only if it is below the last slice, Size - 1.
			if(lastGroup < data.Size - 1) {
				foreach(Voxel voxel in data.Voxels(lastGroup + 1, _axis)) {
					if(voxel != null) {
						if(remove) {
							voxel.ResetBorder();
						}
						else {
							voxel.SetBorder(_axis, false, true);
						}
					}
				}
			}
		}
		
		float easeOutExpo(float start, float end, float value) {
			end -= start;
			return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
		}

		float linear(float start, float end, float value) {
			return Mathf.Lerp(start, end, value);
		}
		
	}
}
