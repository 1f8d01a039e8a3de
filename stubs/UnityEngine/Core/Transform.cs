// Stand-in for the Unity engine: Transform, the position, rotation, scale and parent of an object.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = new Vector3(0f, 0f, 0f);
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		internal void CopyPoseFrom(Transform other)
		{
			localPositionValue = other.localPositionValue;
			localRotationValue = other.localRotationValue;
			localScaleValue = other.localScaleValue;
		}

		// Hierarchy

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentValue))
			{
				return;
			}
			for (Transform t = p; !ReferenceEquals(t, null); t = t.parentValue)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make a transform a child of itself or of its own children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObjectValue.activeInHierarchy;
			bool wasRoot = ReferenceEquals(parentValue, null);
			if (!ReferenceEquals(parentValue, null))
			{
				parentValue.children.Remove(this);
			}
			parentValue = p;
			if (!ReferenceEquals(p, null))
			{
				p.children.Add(this);
				// A child follows the scene membership of its new parent.
				if (p.gameObjectValue.inScene && !gameObjectValue.inScene)
				{
					EngineHost.EnterScene(gameObjectValue);
				}
			}
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 parentScale = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
				localScaleValue = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
			EngineHost.RootsChanged(this, wasRoot);
			EngineHost.ActiveChanged(gameObjectValue, wasActive);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.parentValue, null))
				{
					t = t.parentValue;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return children[index];
		}

		// The older name of Find.
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Transform Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.gameObjectValue.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// Local pose

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationValue; }
			set { localRotationValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		// World pose

		public Vector3 position
		{
			get { return ReferenceEquals(parentValue, null) ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = ReferenceEquals(parentValue, null) ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentValue, null) ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = ReferenceEquals(parentValue, null) ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentValue, null) ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
			return ReferenceEquals(parentValue, null) ? inParent : parentValue.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = ReferenceEquals(parentValue, null) ? p : parentValue.InverseTransformPoint(p);
			Vector3 unrotated = Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue);
			return new Vector3(Div(unrotated.x, localScaleValue.x), Div(unrotated.y, localScaleValue.y), Div(unrotated.z, localScaleValue.z));
		}

		// Motion

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		public void Rotate(Vector3 eulers)
		{
			localRotationValue = localRotationValue * Quaternion.Euler(eulers);
		}
	}
}
