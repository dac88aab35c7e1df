/*
 * Loads "mainmenu" through LoadingLevel and checks that the game passes through the "loading"
 * scene, reaches the target and then invokes the callback, with no engine errors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests : EngineTest
{
	[Fact]
	public void AsyncLoadGoesThroughTheLoadingSceneAndCallsBack()
	{
		Engine.sceneNames = new[] { "start", "loading", "mainmenu" };
		// The loading scene carries LoadingLevel, as the engine's scene does.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name != "loading") return;
			var loading = new GameObject("Loading").AddComponent<LoadingLevel>();
			loading.progressBar = new GameObject("Bar", typeof(MeshRenderer));
		};
		Engine.LoadFirstScene("start");
		bool called = false;

		LoadingLevel.LoadLevel("mainmenu", true, 0f, new Callback(() => called = true));
		// After one frame the loading scene is active; three more frames bring the target scene.
		Engine.Frames(1);
		Assert.Equal("loading", SceneManager.GetActiveScene().name);
		Engine.Frames(3);

		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
		Assert.True(called);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Adapts a System.Action to the Boo.Lang.ICallable that LoadLevel takes; Call ignores its
	/// arguments and returns null.
	/// </summary>
	class Callback : Boo.Lang.ICallable
	{
		readonly System.Action action;
		public Callback(System.Action action) { this.action = action; }
		public object Call(object[] args) { action(); return null; }
	}
}
