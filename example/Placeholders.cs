// Blank placeholders, as a scene whose art is missing would give: each unset reference a component
// holds gets a child object named after the field, with the component the field asks for.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Placeholders
{
	// The scripts that others point back to are set by the scene or by code, never made blank.
	static readonly Type[] owners = { typeof(MainGameplay), typeof(MainMenu), typeof(Vehicle), typeof(AI_Pedestrians), typeof(AI_Traffic) };

	/// <summary>Adds a component to a new object and fills its unset references.</summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent, false);
		return Fill(g.AddComponent<T>());
	}

	public static T Fill<T>(T c, int depth = 0) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool scene_set = f.IsPublic || f.IsDefined(typeof(SerializeField));
				if (!scene_set || f.IsDefined(typeof(HideInInspector)) || !IsUnset(f.GetValue(c)))
					continue;
				object v = Blank(f.FieldType, f.Name, c.transform, depth);
				if (v != null)
					f.SetValue(c, v);
			}
		return c;
	}

	/// <summary>Fills the named references of a component with placeholders under another parent.</summary>
	public static void Put(Component c, Transform parent, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = c.GetType().GetField(name);
			f.SetValue(c, Blank(f.FieldType, name, parent, 0));
		}
	}

	static bool IsUnset(object v) => v == null || (v is UnityEngine.Object o && !o);

	static object Blank(Type type, string name, Transform parent, int depth)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
			return Activator.CreateInstance(type);
		if (type == typeof(GameObject))
			return Child(name, parent);
		if (type == typeof(Transform))
			return Child(name, parent).transform;
		if (type == typeof(Material))
			return new Material();
		if (type == typeof(Texture) || type == typeof(Texture2D))
			return new Texture2D(1, 1);
		if (type == typeof(RenderTexture))
			return new RenderTexture(1, 1, 0);
		if (type == typeof(AudioClip))
			return new AudioClip();
		if (!typeof(Component).IsAssignableFrom(type) || owners.Any(o => o.IsAssignableFrom(type)) || depth > 3)
			return null;
		if (type == typeof(Collider))
			type = typeof(BoxCollider);
		else if (type == typeof(Renderer))
			type = typeof(MeshRenderer);
		Component c = Child(name, parent).AddComponent(type);
		return c is MonoBehaviour ? Fill(c, depth + 1) : c;
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		return g;
	}
}
