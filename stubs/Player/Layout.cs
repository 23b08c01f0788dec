// Stand-in for the engine's scene loading (the scene file and the inspector's serialized values): builds the
// objects that Resources/Layout.txt lists with the engine stand-in's public API, registers its prefabs as
// assets and binds the components' public fields by name. The format and the binding rule are written at the
// top of Layout.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Layout
{
	/// <summary>Each loaded object's name as the layout wrote it, tags included (the menus strip them).</summary>
	public static readonly Dictionary<GameObject, string> AuthoredNames = new Dictionary<GameObject, string>();

	class Node
	{
		public string Name;
		public int Line;
		public bool Prefab;
		public Node Parent;
		public GameObject Object;
		public readonly List<string> Items = new List<string>();
	}

	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
	static readonly string[] Keywords = { "pos", "rot", "scale", "layer", "tag", "inset", "at", "text", "box" };
	static List<Node> nodes;
	static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();
	static readonly HashSet<(Component, string)> assigned = new HashSet<(Component, string)>();

	/// <summary>Builds the layout's objects with Awake held back, then lets the held Awakes run, as a scene load does.</summary>
	public static void Build(string text)
	{
		nodes = Parse(text);
		AuthoredNames.Clear();
		assets.Clear();
		assigned.Clear();
		Engine.Loading = true;
		foreach (var node in nodes)
		{
			Engine.CreatingPrefabs = node.Prefab;
			node.Object = new GameObject(node.Name);
			if (node.Parent != null) node.Object.transform.SetParent(node.Parent.Object.transform, false);
			AuthoredNames[node.Object] = node.Name;
		}
		Engine.CreatingPrefabs = false;
		foreach (var node in nodes)
			foreach (var item in node.Items)
			{
				string key = Key(item), type = key == null ? item : key.Split('.')[0];
				if (key == "inset") type = "GUITexture";
				else if (key == "at" || key == "text") type = "GUIText";
				else if (key == "box") type = "BoxCollider";
				else if (Keywords.Contains(key) || item == "inactive") continue;
				Try(node, () => Ensure(node.Object, type));
			}
		foreach (var node in nodes)
			foreach (var item in node.Items)
				if (Key(item) != null) Try(node, () => Apply(node, Key(item), item.Substring(item.IndexOf('=') + 1).Trim()));
		foreach (var node in nodes)
			if (node.Prefab && node.Parent == null) Engine.Prefabs[node.Name] = node.Object;
		foreach (var node in nodes)
			foreach (var component in node.Object.GetComponents<Component>())
				if (!(component.GetType().Assembly == typeof(Object).Assembly)) Try(node, () => Bind(component, node));
		foreach (var node in nodes)
			if (node.Items.Contains("inactive")) node.Object.SetActive(false);
		Engine.Loading = false;
	}

	static List<Node> Parse(string text)
	{
		var list = new List<Node>();
		var open = new List<Node>();
		bool prefab = false;
		int line = 0;
		foreach (string raw in text.Split('\n'))
		{
			line++;
			string full = raw.TrimEnd('\r', ' ', '\t'), trimmed = full.TrimStart();
			if (trimmed.Length == 0 || trimmed[0] == '#') continue;
			if (trimmed == "[scene]" || trimmed == "[prefabs]") { prefab = trimmed == "[prefabs]"; open.Clear(); continue; }
			var parts = trimmed.Split('|').Select(p => p.Trim()).ToList();
			if (trimmed[0] == '|') { list[list.Count - 1].Items.AddRange(parts.Skip(1).Where(p => p != "")); continue; }
			int depth = (full.Length - trimmed.Length) / 2;
			if (depth > open.Count) throw new FormatException("Layout line " + line + ": indented deeper than its parent");
			open.RemoveRange(depth, open.Count - depth);
			var node = new Node { Name = parts[0], Line = line, Prefab = prefab, Parent = depth > 0 ? open[depth - 1] : null };
			node.Items.AddRange(parts.Skip(1).Where(p => p != ""));
			open.Add(node);
			list.Add(node);
		}
		return list;
	}

	static string Key(string item) => item.Contains('=') ? item.Substring(0, item.IndexOf('=')).Trim() : null;

	static void Try(Node node, Action action)
	{
		try { action(); }
		catch (Exception e) { Debug.LogError("Layout line " + node.Line + " (" + node.Name + "): " + (e.InnerException ?? e).Message); }
	}

	static Type ComponentType(string name) =>
		typeof(Object).Assembly.GetType("UnityEngine." + name) ?? typeof(Game).Assembly.GetType(name)
		?? throw new ArgumentException("no component type " + name);

	static Component Ensure(GameObject g, string typeName)
	{
		Type type = ComponentType(typeName);
		return g.GetComponent(type) ?? g.AddComponent(type);
	}

	static void Apply(Node node, string key, string value)
	{
		Transform t = node.Object.transform;
		switch (key)
		{
			case "pos": t.localPosition = (Vector3)Value(value, typeof(Vector3), node); return;
			case "rot": t.localRotation = (Quaternion)Value(value, typeof(Quaternion), node); return;
			case "scale": t.localScale = (Vector3)Value(value, typeof(Vector3), node); return;
			case "layer": node.Object.layer = int.Parse(value, Invariant); return;
			case "tag": node.Object.tag = value; return;
			case "inset": Set(Ensure(node.Object, "GUITexture"), "pixelInset", value, node); return;
			case "at": Set(Ensure(node.Object, "GUIText"), "pixelOffset", value, node); return;
			case "text": Set(Ensure(node.Object, "GUIText"), "text", value, node); return;
			case "box":
				float[] n = Floats(value);
				var box = (BoxCollider)Ensure(node.Object, "BoxCollider");
				box.size = new Vector3(n[0], n[1], n[2]);
				if (n.Length == 6) box.center = new Vector3(n[3], n[4], n[5]);
				return;
		}
		int dot = key.IndexOf('.');
		Set(Ensure(node.Object, key.Substring(0, dot)), key.Substring(dot + 1), value, node);
	}

	static void Set(Component target, string member, string value, Node node)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			var property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			var field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (property == null && field == null) continue;
			object parsed = Value(value, property?.PropertyType ?? field.FieldType, node);
			if (property != null) property.SetValue(target, parsed); else field.SetValue(target, parsed);
			assigned.Add((target, member));
			return;
		}
		throw new ArgumentException(target.GetType().Name + " has no member " + member);
	}

	static float[] Floats(string value) => value.Split(',').Select(p => float.Parse(p.Trim(), Invariant)).ToArray();

	static object Value(string value, Type type, Node node)
	{
		if (type == typeof(string)) return value.Replace("\\n", "\n");
		if (type.IsArray)
		{
			string[] parts = value.Length == 0 ? new string[0] : value.Split(';').Select(p => p.Trim()).ToArray();
			var array = Array.CreateInstance(type.GetElementType(), parts.Length);
			for (int i = 0; i < parts.Length; i++) array.SetValue(Value(parts[i], type.GetElementType(), node), i);
			return array;
		}
		if (type.IsEnum) return Enum.Parse(type, value);
		if (type == typeof(bool)) return bool.Parse(value);
		if (type.IsPrimitive) return Convert.ChangeType(value, type, Invariant);
		if (type == typeof(Vector2)) { var n = Floats(value); return new Vector2(n[0], n[1]); }
		if (type == typeof(Vector3)) { var n = Floats(value); return new Vector3(n[0], n[1], n[2]); }
		if (type == typeof(Quaternion)) { var n = Floats(value); return Quaternion.Euler(n[0], n[1], n[2]); }
		if (type == typeof(Rect)) { var n = Floats(value); return new Rect(n[0], n[1], n[2], n[3]); }
		if (type == typeof(Color)) { var n = Floats(value); return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1); }
		if (typeof(Object).IsAssignableFrom(type)) return Named(value, type, node) ?? throw new ArgumentException("nothing named " + value);
		string[] words = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		foreach (var constructor in type.GetConstructors())
		{
			var parameters = constructor.GetParameters();
			if (parameters.Length == words.Length) return constructor.Invoke(parameters.Select((p, i) => Value(words[i], p.ParameterType, node)).ToArray());
		}
		throw new ArgumentException("cannot make a " + type.Name + " from " + value);
	}

	/// <summary>An object or component by name (see the binding rule), a texture from Resources, or a named placeholder asset.</summary>
	static Object Named(string name, Type type, Node node)
	{
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject found = Lookup(name, type, node);
			if (found == null) return null;
			return type == typeof(GameObject) ? found : (Object)found.GetComponent(type);
		}
		if (typeof(Texture).IsAssignableFrom(type)) return Resources.Load(name, type);
		if (type == typeof(Shader)) return Shader.Find(name);
		if (!assets.TryGetValue((type, name), out var asset))
		{
			asset = type == typeof(Material) ? new Material(Shader.Find("Diffuse")) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			assets[(type, name)] = asset;
		}
		return asset;
	}

	static string Bare(string name) => name.Split(' ')[0];

	static bool Fits(GameObject g, Type type) => type == typeof(GameObject) || g.GetComponent(type) != null;

	static GameObject Lookup(string name, Type type, Node node)
	{
		Node scope = node;
		if (node.Prefab) while (scope.Parent != null) scope = scope.Parent;
		foreach (var n in nodes)
			if (n.Object.transform.IsChildOf(scope.Object.transform) && Bare(n.Name) == name && Fits(n.Object, type)) return n.Object;
		if (Engine.Prefabs.TryGetValue(name, out var prefab) && Fits(prefab, type)) return prefab;
		foreach (var n in nodes)
			if (!n.Prefab && Bare(n.Name) == name && Fits(n.Object, type)) return n.Object;
		return null;
	}

	static void Bind(Component component, Node node)
	{
		foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType, element = type.IsArray ? type.GetElementType() : null;
			if (assigned.Contains((component, field.Name))) continue;
			if (element != null && typeof(Object).IsAssignableFrom(element))
			{
				var found = new List<Object>();
				for (int i = 0; ; i++)
				{
					Object item = Reference(field.Name + i, element, node);
					if (item == null && field.Name.EndsWith("s")) item = Reference(field.Name.Substring(0, field.Name.Length - 1) + i, element, node);
					if (item == null) break;
					found.Add(item);
				}
				var array = Array.CreateInstance(element, found.Count);
				for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
				if (found.Count > 0 || field.GetValue(component) == null) field.SetValue(component, array);
			}
			else if (type == typeof(AudioClip) || type == typeof(Material)) field.SetValue(component, Named(field.Name, type, node));
			else if (typeof(Object).IsAssignableFrom(type))
			{
				Object target = Reference(field.Name, type, node);
				if (target == null && field.Name.EndsWith("Menu")) target = Reference(field.Name.Substring(0, field.Name.Length - 4), type, node);
				if (target != null) field.SetValue(component, target);
			}
		}
	}

	static Object Reference(string name, Type type, Node node) =>
		type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? Named(name, type, node) : null;
}
