/*
 * Places one decal on the ship with a position, rotation and scale vector; ToString prints each
 * vector through Model.ToString, like the other models.
 */
using UnityEngine;

namespace WelteVia
{
	/// <summary>
	/// Where a decal sits on the ship.
	/// </summary>
	public class DecalPlacementModel
	{
		public string decal;
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale;

		public DecalPlacementModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[DecalPlacementModel: decal={0}, position={1}, rotation={2}, scale={3}]", decal, Model.ToString(position), Model.ToString(rotation), Model.ToString(scale));
		}
	}
}
