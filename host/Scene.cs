using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Makes in code what Unity's scene and prefab files would hold: named objects, their components and the inspector's links
/// </summary>
public static class Scene
{
	/// <summary>
	/// the objects at the paths ("a/b/c", apart by spaces) under parent, made where missing with the components their names stand for
	/// </summary>
	public static void Children(Transform parent, string paths)
	{
		foreach (string path in paths.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			Transform t = parent;
			foreach (string name in path.Split('/'))
			{
				Transform next = t.Find(name);
				if (next == null)
				{
					next = Make(t, name).transform;
					Named(next.gameObject);
				}
				t = next;
			}
		}
	}

	/// <summary>
	/// a bare object under parent
	/// </summary>
	public static GameObject Make(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// the format once for each key ("0 1 2", "btnZone{0}" → "btnZone0 btnZone1 btnZone2 ")
	/// </summary>
	public static string Each(string keys, string format)
	{
		string s = string.Empty;
		foreach (string key in keys.Split(' ')) s += string.Format(format, key) + " ";
		return s;
	}

	// what an object is, by the name the game's code finds it by
	static void Named(GameObject go)
	{
		string n = go.name;
		if (n.StartsWith("btn")) go.AddComponent<UIButton>();
		else if (n.StartsWith("txt")) go.AddComponent<UILabel>();
		else if (n.StartsWith("spr") || n == "bkg") go.AddComponent<UISprite>();
		else if (n.StartsWith("Slider") || n.StartsWith("bar")) go.AddComponent<UISlider>();
		else if (n.StartsWith("_tabView")) go.AddComponent<UIPanel>();
		else if (n == "Grid") go.AddComponent<UIGrid>();
		else if (n == "fxSpinner") go.AddComponent<UiFxSpinner>();
		else if (n == "Mask")
		{
			go.AddComponent<UIPanel>();
			go.AddComponent<UIDraggablePanel>();
		}
		else if (n == "_title")
		{
			Children(go.transform, "txtLine0 txtLine1 txtLine2");
			go.AddComponent<UiFxTitleMessage>();
		}
		else if (n == "fxCoinTravel")
		{
			Children(go.transform, "sprCoin");
			go.AddComponent<UiFxCoinTravel>();
		}
	}

	/// <summary>
	/// a screen: its panel, its script and the objects at the paths
	/// </summary>
	public static T Screen<T>(Transform root, string name, string paths) where T : UiState
	{
		GameObject go = Make(root, name);
		go.AddComponent<UIPanel>();
		Children(go.transform, paths);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// a dialog under the UiManager, with the objects at the paths
	/// </summary>
	public static void Dialog(Transform root, string name, string paths)
	{
		GameObject go = Make(root, name);
		Children(go.transform, paths);
		go.AddComponent<UiStateDialog>();
	}

	/// <summary>
	/// the UI of both scenes: the root with UiManager and the screen fade; the music is found by its clips' names
	/// </summary>
	public static Transform UiRoot()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		Make(root.transform, "fade").AddComponent<UiFxScreenFade>();
		UiManager manager = root.AddComponent<UiManager>();
		manager.musicMenu = Clip("music_menu");
		manager.musicGame = Clip("music_game");
		return root.transform;
	}

	/// <summary>
	/// an empty prefab: out of the scene, as an asset is; what is put under it is prefab too
	/// </summary>
	public static GameObject Prefab(string name)
	{
		return Player.MakePrefab(new GameObject(name));
	}

	/// <summary>
	/// links every unset object field of the behaviour, as the inspector would, to a child named after the field, carrying the field's component
	/// </summary>
	public static void Link(MonoBehaviour b)
	{
		foreach (FieldInfo f in b.GetType().GetFields())
		{
			if (f.GetValue(b) != null || f.FieldType == typeof(Transform)) continue;

			if (f.FieldType == typeof(GameObject))
			{
				f.SetValue(b, Make(b.transform, f.Name));
			}
			else if (f.FieldType.IsSubclassOf(typeof(Component)))
			{
				f.SetValue(b, Make(b.transform, f.Name).AddComponent(f.FieldType));
			}
		}
	}

	/// <summary>
	/// a blank sound
	/// </summary>
	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// a flat strip 20 wide (the track's width), its top at y 0: ten quads, each triangle with its own corners as an imported mesh with hard edges has
	/// </summary>
	public static Mesh FlatMesh()
	{
		int[] corners = { 0, 2, 1, 1, 2, 3 };
		Vector3[] vertices = new Vector3[60];
		Vector3[] normals = new Vector3[60];
		int[] triangles = new int[60];
		for (int i = 0; i < 60; i++)
		{
			int corner = corners[i % 6];
			vertices[i] = new Vector3((i / 6) * 2 - 10 + (corner / 2) * 2, -(corner % 2), 0);
			normals[i] = -Vector3.forward;
			triangles[i] = i;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = new Vector2[60];
		mesh.triangles = triangles;
		return mesh;
	}
}
