// Stand-in for the Unity engine: Instantiate's copy, done the way Unity's serializer does it. Not Unity API.
// Each component of the clone is a new instance (field initialisers run), then gets the original's serialized fields:
// public or [SerializeField], not readonly or [NonSerialized], of a type Unity serializes. Values are copied, arrays, lists
// and [Serializable] classes deep; references to objects inside the original hierarchy point into the clone, others stay;
// UnityEvents start without listeners. Built-in components follow the same rule (their state is in [SerializeField] fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original)._gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> components = new List<Component>();
			GameObject clone;
			Engine.Suspended++;
			try
			{
				clone = CloneHierarchy(source, map, components);
				clone._name = source._name + "(Clone)";
				clone._transform._localPosition = placed ? position : source._transform.position;
				clone._transform._localRotation = placed ? rotation : source._transform.rotation;
				foreach (Component component in components)
				{
					CopyFields(component, map[component], map);
				}
			}
			finally
			{
				Engine.Suspended--;
			}
			if (Engine.IsLive(clone) && clone.activeInHierarchy)
			{
				Engine.Activate(clone);
			}
			return map[original];
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map, List<Component> components)
		{
			GameObject clone = new GameObject(source._name);
			clone.layer = source.layer;
			clone._activeSelf = source._activeSelf;
			if (source._transform is RectTransform)
			{
				clone._transform.MoveTo(new RectTransform());
			}
			source._transform.CopyLocalValues(clone._transform);
			map[source] = clone;
			map[source._transform] = clone._transform;
			for (int i = 1; i < source._components.Count; i++)
			{
				Component component = source._components[i];
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy._gameObject = clone;
				clone._components.Add(copy);
				map[component] = copy;
				components.Add(component);
			}
			foreach (Transform child in source._transform._children)
			{
				Transform childClone = CloneHierarchy(child._gameObject, map, components)._transform;
				childClone._parent = clone._transform;
				clone._transform._children.Add(childClone);
			}
			return clone;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			Behaviour behaviour = source as Behaviour;
			if (behaviour != null)
			{
				((Behaviour)target)._enabled = behaviour._enabled;
			}
			for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(Fields))
				{
					if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerialized(field.FieldType))
					{
						field.SetValue(target, Copy(field.GetValue(source), map));
					}
				}
			}
		}

		private static object Copy(object value, Dictionary<Object, Object> map)
		{
			Object reference = value as Object;
			if ((object)reference != null)
			{
				Object mapped;
				return map.TryGetValue(reference, out mapped) ? mapped : reference;
			}
			// A null array, list or [Serializable] class field stays null in the clone. Unity's
			// serializer instead gives the clone an empty array or list, or a new default instance
			// of the class.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			if (value is UnityEventBase)
			{
				// Persistent listeners set in the Inspector are lost here too, whereas Unity
				// copies those and leaves out only listeners added at runtime.
				return Activator.CreateInstance(value.GetType());
			}
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
				}
				return arrayCopy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					listCopy.Add(Copy(item, map));
				}
				return listCopy;
			}
			Type type = value.GetType();
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
			{
				return value;
			}
			// A [Serializable] struct or class: a fresh copy of its serialized fields (a boxed struct is already a copy).
			object copy = type.IsValueType ? value : type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			// Unity stops nesting [Serializable] classes at a depth of 10, but this copy has no
			// depth limit.
			CopyFields(value, copy, map);
			return copy;
		}

		// The field types Unity serializes.
		private static bool IsSerialized(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsElement(type.GetGenericArguments()[0]);
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
				&& (type.Namespace == null || !type.Namespace.StartsWith("System"));
		}

		private static bool IsElement(Type type)
		{
			return !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && IsSerialized(type);
		}
	}
}
