// Runs the two parts of src/ that are offered to other code: UnJect's field attributes, with the
// injector's loop that is the caller's part, and UIViewport, on objects made in code.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnJect;
using UnityEngine;

public static class Components
{
	/// <summary>A component whose fields carry each of the five attributes.</summary>
	class Holder : MonoBehaviour
	{
		[InjectByType] public Camera viewer;
		[InjectByTag("Respawn", false)] public GameObject marker;
		[InjectSharedByName("Child")] public Transform named;
		[InjectSharedByType] public Camera anyCamera;
		[InjectSharedByTag("Finish")] public GameObject finish;
	}

	/// <summary>Corners' screen points: -- x1 y1 [x2 y2]; the default is the screen's top-left quarter.</summary>
	public static void Main(string[] args)
	{
		Engine.Reset();
		Inject();
		float[] n = (args.Length > 0 ? args : new[] { "0", "720", "640", "360" }).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
		Fit(new Vector3(n[0], n[1], 5), n.Length > 3 ? new Vector3(n[2], n[3], 5) : (Vector3?)null);
	}

	/// <summary>Root (Holder) > Child (tag Finish) > Grandchild (tag Respawn, Camera); the injector's loop.</summary>
	static void Inject()
	{
		Holder holder = new GameObject("Root").AddComponent<Holder>();
		GameObject child = new GameObject("Child") { tag = "Finish" };
		child.transform.parent = holder.transform;
		GameObject grandchild = new GameObject("Grandchild") { tag = "Respawn" };
		grandchild.transform.parent = child.transform;
		grandchild.AddComponent<Camera>();
		foreach (FieldInfo field in typeof(Holder).GetFields()) {
			FieldInject inject = field.GetCustomAttribute<FieldInject>();
			if (inject == null)
				continue;
			object found = inject.FindDependency(holder, field);
			field.SetValue(holder, found);
			Console.WriteLine(field.Name + ": " + inject + " -> " + (found as UnityEngine.Object != null ? ((UnityEngine.Object)found).name : "none"));
		}
	}

	/// <summary>A main camera, a viewport camera and its corners at the screen points; one frame.</summary>
	static void Fit(Vector3 topLeft, Vector3? bottomRight)
	{
		Camera main = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		main.transform.position = new Vector3(0, 0, -5);
		UIViewport viewport = new GameObject("Viewport").AddComponent<Camera>().gameObject.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("Top Left").transform;
		viewport.topLeft.position = main.ScreenToWorldPoint(topLeft);
		if (bottomRight != null) {
			viewport.bottomRight = new GameObject("Bottom Right").transform;
			viewport.bottomRight.position = main.ScreenToWorldPoint(bottomRight.Value);
		}
		Engine.Frame();
		Console.WriteLine("viewport rect: " + viewport.camera.rect + ", orthographicSize " + viewport.camera.orthographicSize.ToString("F2", CultureInfo.InvariantCulture));
	}
}
