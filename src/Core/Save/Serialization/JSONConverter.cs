/*
 * Converts objects and GameObject hierarchies into a tree of JSON fields and fills existing
 * objects back from such a tree, using reflection over the fields each type saves. Saving and
 * loading keep static state, so each runs as a session. During a save, every reference-type object
 * met gets a numeric id in _savedIds, and any later meeting of that instance, like every Unity
 * object, is written as that id alone; FinalizeSaving resets the numbering. On load, Register maps
 * saved ids to the objects being filled, while references are queued as setters and applied only
 * by FinalizeLoading, so references to objects read later still resolve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Serialization;
using UnityEngine;

public static class JSONConverter
{
	/// <summary>
	/// Keyed by identity, so two distinct objects that compare equal still get separate ids.
	/// </summary>
	private static Dictionary<object, long> _savedIds = new Dictionary<object, long>(ReferenceEqualityComparer.Instance);
	private static Dictionary<long, object> _loadedObjects = new Dictionary<long, object>();
	private static List<Action> _pendingReferences = new List<Action>();
	/// <summary>
	/// Per-type cache for GetSavedFields; nothing here clears it.
	/// </summary>
	private static Dictionary<Type, FieldInfo[]> _savedFields = new Dictionary<Type, FieldInfo[]>();

	public static JSONField ToJSON(string name, object value)
	{
		// Unity's overloaded == makes a destroyed Unity object count as null, so it is saved as
		// null.
		if (value == null || (value is UnityEngine.Object unityObject && unityObject == null))
		{
			return new JSONNullField(name);
		}
		Type type = value.GetType();
		if (value is string || type.IsEnum)
		{
			return new JSONStringField(name, value.ToString());
		}
		if (value is DateTime time)
		{
			return new JSONStringField(name, time.ToString("o", CultureInfo.InvariantCulture));
		}
		if (value is bool boolValue)
		{
			return new JSONBoolField(name, boolValue);
		}
		if (type.IsPrimitive)
		{
			string number = Convert.ToString(value, CultureInfo.InvariantCulture);
			// Non-finite values go into a string field because JSON numbers can't hold them:
			// float.NaN is written as "NaN" and read back through Convert.ChangeType in FromJSON.
			return double.IsFinite(Convert.ToDouble(value)) ? new JSONNumberField(name, number) : new JSONStringField(name, number);
		}
		if (value is IList list)
		{
			JSONField[] items = new JSONField[list.Count];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = ToJSON(null, list[i]);
			}
			return new JSONArrayField(name, items);
		}
		// A new object gets its id before its fields are written, so a field that leads back to it
		// ends here as a reference rather than recursing without end.
		if (value is UnityEngine.Object || _savedIds.ContainsKey(value))
		{
			return IdField(name, value);
		}
		List<JSONField> fields = new List<JSONField>();
		// Structs get no id: they are copied by value and can't be referred to.
		if (!type.IsValueType)
		{
			fields.Add(IdField("id", value));
		}
		AddSavedFields(fields, value);
		return new JSONObjectField(name, new JSONObject(fields.ToArray()));
	}

	// The first field is the GameObject's name, the first component the Transform with its "position" as "x,y,z".
	public static JSONObject ToJSON(GameObject gameObject, bool includeChildren, bool includeInactiveChildren)
	{
		List<JSONObject> components = new List<JSONObject> { ComponentToJSON(gameObject.transform) };
		// Besides the Transform, only MonoBehaviours are saved, so other built-in components are
		// left out.
		foreach (MonoBehaviour component in gameObject.GetComponents<MonoBehaviour>())
		{
			if (!(component is INonSavable))
			{
				components.Add(ComponentToJSON(component));
			}
		}
		// Ids follow the order in which things are first met. On a fresh save, a GameObject with a
		// Transform and one MonoBehaviour that reference nothing else gives the Transform 1, the
		// MonoBehaviour 2 and the GameObject 3.
		List<JSONField> fields = new List<JSONField>
		{
			new JSONStringField("name", gameObject.GetSanitisedName()),
			IdField("id", gameObject),
			new JSONBoolField("active", gameObject.activeSelf),
			new JSONArrayField("Components", components.ToArray())
		};
		if (includeChildren)
		{
			List<JSONObject> children = new List<JSONObject>();
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				if (includeInactiveChildren || child.activeSelf)
				{
					// Children always pass includeChildren as true, so the whole subtree is saved.
					children.Add(ToJSON(child, true, includeInactiveChildren));
				}
			}
			fields.Add(new JSONArrayField("Children", children.ToArray()));
		}
		return new JSONObject(fields.ToArray());
	}

	public static T FromJSON<T>(JSONField json)
	{
		object value = null;
		// The setter only stores the loaded value in this local, and plain values and objects are
		// set before FromJSON returns.
		FromJSON(json, typeof(T), null, loaded => value = loaded);
		return (T)value;
	}

	// Fills the components (matched by type, in order) and, if asked, the children (matched by name) of an existing GameObject.
	public static void LoadGameObjectDataFromJSON(GameObject gameObject, JSONObject json, bool includeChildren)
	{
		// Registered under its saved id so that references to this GameObject resolve in
		// FinalizeLoading.
		Register(json, gameObject);
		List<Component> components = new List<Component>(gameObject.GetComponents<Component>());
		foreach (JSONObject componentJSON in ((JSONArrayField)json.GetField("Components")).Elements)
		{
			string typeName = (string)componentJSON.GetField("type").GetValue();
			// Find takes the first still-unmatched component of that full type name, and removing
			// it pairs a second component of the same type with the second entry. Entries with no
			// such component are skipped.
			Component component = components.Find(candidate => candidate.GetType().FullName == typeName);
			if (component != null)
			{
				components.Remove(component);
				Register(componentJSON, component);
				LoadSavedFields(componentJSON, component);
			}
		}
		if (includeChildren && json.GetField("Children") is JSONArrayField childrenJSON)
		{
			List<GameObject> children = new List<GameObject>();
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				children.Add(gameObject.transform.GetChild(i).gameObject);
			}
			foreach (JSONObject childJSON in childrenJSON.Elements)
			{
				// Fields[0] is the name that ToJSON writes first. Removing the match pairs
				// children with the same name in order.
				GameObject child = children.Find(candidate => candidate.GetSanitisedName() == (string)childJSON.Fields[0].GetValue());
				if (child != null)
				{
					children.Remove(child);
					LoadGameObjectDataFromJSON(child, childJSON, true);
				}
			}
		}
		// Activation is set last, after every component and child has been filled.
		gameObject.SetActive((bool)json.GetField("active").GetValue());
	}

	public static void FinalizeSaving()
	{
		// Clearing restarts ids at 1 for the next save and releases the saved objects.
		_savedIds.Clear();
	}

	public static void FinalizeLoading()
	{
		// Must run after everything in one load has been read and registered; a queued id with no
		// registered object sets null.
		foreach (Action link in _pendingReferences)
		{
			link();
		}
		_pendingReferences.Clear();
		_loadedObjects.Clear();
	}

	private static JSONObject ComponentToJSON(Component component)
	{
		List<JSONField> fields = new List<JSONField> { new JSONStringField("type", component.GetType().FullName), IdField("id", component) };
		if (component is Transform transform)
		{
			Vector3 position = transform.position;
			// The invariant culture keeps "." as the decimal mark, so the commas only separate x,
			// y and z, e.g. "1.5,0,-2".
			fields.Add(new JSONStringField("position", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", position.x, position.y, position.z)));
		}
		AddSavedFields(fields, component);
		return new JSONObject(fields.ToArray());
	}

	private static JSONField IdField(string name, object obj)
	{
		if (!_savedIds.TryGetValue(obj, out long id))
		{
			// Entries are never removed within a save, so ids are 1-based and dense: the nth
			// distinct object gets n.
			id = _savedIds.Count + 1;
			_savedIds[obj] = id;
		}
		return new JSONNumberField(name, id.ToString(CultureInfo.InvariantCulture));
	}

	private static void Register(JSONObject json, object obj)
	{
		// JSON without a numeric id, such as a struct's, registers nothing.
		if (json.GetField("id") is JSONNumberField id)
		{
			_loadedObjects[long.Parse(id.Value, CultureInfo.InvariantCulture)] = obj;
		}
	}

	// Components save only their [SaveField]s; other objects their [SaveField]s, or every instance field if they mark none (Vector3, Color…).
	private static FieldInfo[] GetSavedFields(Type type)
	{
		if (!_savedFields.TryGetValue(type, out FieldInfo[] saved))
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			// Taking DeclaredOnly at each level also gathers private fields of base classes, which
			// GetFields on the derived type leaves out.
			for (Type declaringType = type; declaringType != null; declaringType = declaringType.BaseType)
			{
				fields.AddRange(declaringType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			saved = fields.FindAll(field => field.IsDefined(typeof(SaveFieldAttribute), false)).ToArray();
			if (saved.Length == 0 && !typeof(Component).IsAssignableFrom(type))
			{
				saved = fields.ToArray();
			}
			_savedFields[type] = saved;
		}
		return saved;
	}

	private static void AddSavedFields(List<JSONField> fields, object obj)
	{
		foreach (FieldInfo field in GetSavedFields(obj.GetType()))
		{
			fields.Add(ToJSON(field.Name, field.GetValue(obj)));
		}
	}

	private static void LoadSavedFields(JSONObject json, object obj)
	{
		foreach (FieldInfo field in GetSavedFields(obj.GetType()))
		{
			// A field missing from the JSON keeps its current value.
			JSONField fieldJSON = json.GetField(field.Name);
			if (fieldJSON != null)
			{
				// The current value is passed so that existing lists and objects are filled in
				// place.
				FromJSON(fieldJSON, field.FieldType, field.GetValue(obj), loaded => field.SetValue(obj, loaded));
			}
		}
	}

	// Hands the value read for a field of the given type to `set`; references are handed over in FinalizeLoading.
	// Existing lists and class instances (e.g. a list with its comparer) are filled in place.
	private static void FromJSON(JSONField json, Type type, object existing, Action<object> set)
	{
		// For an int? field the number converts as an int, and a null field still sets null.
		type = Nullable.GetUnderlyingType(type) ?? type;
		if (json is JSONNullField)
		{
			set(null);
		}
		else if (json is JSONNumberField reference && !type.IsPrimitive)
		{
			long id = long.Parse(reference.Value, CultureInfo.InvariantCulture);
			_pendingReferences.Add(() => set(_loadedObjects.TryGetValue(id, out object obj) ? obj : null));
		}
		else if (json is JSONArrayField array)
		{
			Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			IList list = type.IsArray ? Array.CreateInstance(elementType, array.Items.Length) : (IList)(existing ?? Activator.CreateInstance(type));
			if (!type.IsArray)
			{
				// An existing list is emptied first so that old items don't stay ahead of the
				// loaded ones.
				list.Clear();
			}
			for (int i = 0; i < array.Items.Length; i++)
			{
				// A copy of i for the closure: a setter queued for later would otherwise see the
				// final i.
				int index = i;
				if (!type.IsArray)
				{
					// A slot is added for each element first, so list[index] can be assigned now
					// or later by a deferred reference.
					list.Add(elementType.IsValueType ? Activator.CreateInstance(elementType) : null);
				}
				FromJSON(array.Items[i], elementType, null, loaded => list[index] = loaded);
			}
			set(list);
		}
		else if (json is JSONObjectField objectField)
		{
			// The true argument allows a non-public parameterless constructor, and a struct gets
			// its default value.
			object obj = existing ?? Activator.CreateInstance(type, true);
			Register(objectField.Value, obj);
			LoadSavedFields(objectField.Value, obj);
			set(obj);
		}
		else
		{
			// The number's raw text is used rather than GetValue's double, so a long such as
			// 9007199254740993 keeps its last digit.
			string text = json is JSONNumberField number ? number.Value : Convert.ToString(json.GetValue(), CultureInfo.InvariantCulture);
			if (type.IsEnum)
			{
				set(Enum.Parse(type, text));
			}
			else if (type == typeof(DateTime))
			{
				set(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
			}
			else
			{
				set(Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
			}
		}
	}
}
