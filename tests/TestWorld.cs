/*
 * Shares usings and a base class for the component tests, which run one at a time because they
 * share the engine's static state. The constructor resets the engine and gives every test its own
 * preferences file, log and 1280×720 screen.
 */
global using System.Collections.Generic;
global using UnityEngine;
global using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestWorld {
	protected readonly List<string> log = new List<string>();

	protected TestWorld() {
		Engine.Reset();
		PlayerPrefs.path = System.IO.Path.GetTempPath() + System.Guid.NewGuid() + ".json";
		PlayerPrefs.Reload();
		Debug.sink = (type, line) => log.Add(line);
		Play.SignOut();
		Screen.width = 1280;
		Screen.height = 720;
	}

	protected static Camera Cam(float x = 0, float y = 0) {
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(x, y, -10);
		return go.AddComponent<Camera>();
	}

	protected static void Near(Vector3 want, Vector3 got) {
		Assert.True(Vector3.Distance(want, got) < 1e-3f, "got " + got.ToString("F3"));
	}
}
