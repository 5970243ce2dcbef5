// Stand-in for the Unity engine: UnityEngine.Transform (parent/child hierarchy composing position, rotation, scale) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : Quaternion.Multiply(_parent.rotation, _localRotation); }
			set { _localRotation = _parent == null ? value : Quaternion.Multiply(Quaternion.Inverse(_parent.rotation), value); }
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index)
		{
			// A bad index throws the list's ArgumentOutOfRangeException here, where Unity throws a
			// UnityException for a child index out of bounds.
			return _children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		// worldPositionStays keeps world position, rotation and scale; moving under an (in)active parent (de)activates.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, _parent))
			{
				return;
			}
			bool wasActive = _gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = LossyScale;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = parent;
			if (parent != null)
			{
				parent._children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				_localScale = parent == null ? worldScale : Divide(worldScale, parent.LossyScale);
			}
			Engine.ActivationChanged(_gameObject, wasActive);
		}

		public void SetAsLastSibling()
		{
			// With no parent this does nothing, whereas Unity moves a root object to the end of
			// its scene's root order.
			if (_parent != null)
			{
				_parent._children.Remove(this);
				_parent._children.Add(this);
			}
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		internal Transform Root { get { return _parent == null ? this : _parent.Root; } }

		internal Vector3 LossyScale { get { return _parent == null ? _localScale : Multiply(_parent.LossyScale, _localScale); } }

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = _localPosition + Quaternion.Rotate(_localRotation, Multiply(_localScale, point));
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
			return Divide(Quaternion.Rotate(Quaternion.Inverse(_localRotation), inParent - _localPosition), _localScale);
		}

		// Hands the hierarchy place and local values over to `replacement` (a RectTransform replacing a Transform).
		internal void MoveTo(Transform replacement)
		{
			replacement._localPosition = _localPosition;
			replacement._localRotation = _localRotation;
			replacement._localScale = _localScale;
			replacement._parent = _parent;
			if (_parent != null)
			{
				_parent._children[_parent._children.IndexOf(this)] = replacement;
			}
			replacement._children.AddRange(_children);
			foreach (Transform child in _children)
			{
				child._parent = replacement;
			}
			_gameObject.SetTransform(replacement);
			_destroyed = true;
		}

		internal virtual void CopyLocalValues(Transform target)
		{
			target._localPosition = _localPosition;
			target._localRotation = _localRotation;
			target._localScale = _localScale;
		}

		internal static Vector3 Multiply(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	// Unity's rect layout with the anchors at the parent's centre (the only anchors used here): a sizeDelta large rect
	// around the pivot; anchoredPosition is the pivot's position relative to the parent rect's centre.
	public sealed class RectTransform : Transform
	{
		private Vector2 _pivot = new Vector2(0.5f, 0.5f);
		private Vector2 _sizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }

		public Vector2 anchoredPosition
		{
			get { return (Vector2)_localPosition - AnchorReference; }
			set
			{
				Vector2 local = AnchorReference + value;
				_localPosition = new Vector3(local.x, local.y, _localPosition.z);
			}
		}

		// Bottom left, top left, top right, bottom right.
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			// A null array or one shorter than four throws here, where Unity logs an error and
			// returns.
			Vector2 size = _sizeDelta;
			Vector2 min = new Vector2(-_pivot.x * size.x, -_pivot.y * size.y);
			fourCornersArray[0] = new Vector3(min.x, min.y, 0f);
			fourCornersArray[1] = new Vector3(min.x, min.y + size.y, 0f);
			fourCornersArray[2] = new Vector3(min.x + size.x, min.y + size.y, 0f);
			fourCornersArray[3] = new Vector3(min.x + size.x, min.y, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
			}
		}

		// Where the parent rect's centre is in the parent's local space (its origin is its pivot).
		private Vector2 AnchorReference
		{
			get
			{
				RectTransform parentRect = _parent as RectTransform;
				if (parentRect == null)
				{
					return Vector2.zero;
				}
				return new Vector2((0.5f - parentRect._pivot.x) * parentRect._sizeDelta.x, (0.5f - parentRect._pivot.y) * parentRect._sizeDelta.y);
			}
		}

		internal override void CopyLocalValues(Transform target)
		{
			base.CopyLocalValues(target);
			RectTransform rect = (RectTransform)target;
			rect._pivot = _pivot;
			rect._sizeDelta = _sizeDelta;
		}
	}
}
