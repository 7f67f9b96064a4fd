/*
 * Tests ReflectionHelper and RenderQueue against the Unity stub by building GameObjects by hand
 * and adding components through AddComponent. The UI test routes events through a Lua function and
 * reads the Lua globals it sets. The RenderQueue test drives frames with PlayerLoop.RunFrame and
 * flips the static Application.isPlaying, which it leaves false. Logged captures standard error,
 * where the stub's Debug.LogError writes.
 */
using System;
using System.IO;
using NLua;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {
	[Fact]
	public void AddUIEventListenerCallsTheLuaFunctionWithTheObjectAndTheValue() {
		using Lua lua = new Lua();
		// The Lua function copies its arguments into globals, so assertions can read them back
		// through lua[...].
		lua.DoString("function got(obj, v) seen_obj = obj; seen_v = v end");
		LuaFunction got = lua.GetFunction("got");
		GameObject go = new GameObject("ui");
		Slider slider = (Slider)go.AddComponent(typeof(Slider));
		Toggle toggle = (Toggle)go.AddComponent(typeof(Toggle));
		InputField input = (InputField)go.AddComponent(typeof(InputField));
		Button button = (Button)go.AddComponent(typeof(Button));
		ReflectionHelper.AddUIEventListener(go, "Slider", "get_onValueChanged", got, "float");
		ReflectionHelper.AddUIEventListener(go, "Toggle", "get_onValueChanged", got, "bool");
		ReflectionHelper.AddUIEventListener(go, "InputField", "get_onValueChanged", got, "string");
		// onClick carries no value, so null is passed as the value type, and the Lua function
		// receives v as nil.
		ReflectionHelper.AddUIEventListener(go, "Button", "get_onClick", got, null);

		slider.onValueChanged.Invoke(0.5f);
		Assert.Same(go, lua["seen_obj"]);
		// Lua hands numbers back as double, so the float 0.5f is compared as 0.5.
		Assert.Equal(0.5, lua["seen_v"]);
		toggle.onValueChanged.Invoke(true);
		Assert.Equal(true, lua["seen_v"]);
		input.onValueChanged.Invoke("hi");
		Assert.Equal("hi", lua["seen_v"]);
		button.onClick.Invoke();
		// Null here also shows that the earlier "hi" was overwritten by the argumentless click.
		Assert.Null(lua["seen_v"]);

		// "bare" has no Slider. The test expects the failure to be written to standard error, not
		// thrown out of AddUIEventListener.
		Assert.Contains("NullReferenceException", Logged(() => ReflectionHelper.AddUIEventListener(new GameObject("bare"), "Slider", "get_onValueChanged", got, "float")));
	}

	[Fact]
	public void AddComponentFindsGameClassesByPlainName() {
		GameObject go = new GameObject("go");
		object queue = ReflectionHelper.AddComponent(go, "RenderQueue");
		Assert.IsType<RenderQueue>(queue);
		Assert.Same(queue, go.GetComponent("RenderQueue"));
		Assert.Null(ReflectionHelper.AddComponent(go, "UnityEngine.UI.Slider"));
	}

	[Fact]
	public void UseMethodAndUseStaticMethodConvertArguments() {
		// The double 1.0 must become the int index 1, so "hello".Insert(1, "X") gives "hXello".
		// The string "16" must become a double for Math.Sqrt.
		Assert.Equal("hXello", ReflectionHelper.UseMethod("hello", "Insert", new object[] { 1.0, "X" }));
		Assert.Equal(4.0, ReflectionHelper.UseStaticMethod("System.Math", "Sqrt", new object[] { "16" }));
		Assert.Null(ReflectionHelper.UseMethod("hello", "Substring", new object[] { 1.0 }));
		Assert.Null(ReflectionHelper.UseStaticMethod("System.Math", "Abs", new object[] { 1.0 }));
	}

	[Fact]
	public void SetFieldConvertsAndGetFieldReadsBack() {
		RenderQueue queue = new RenderQueue();
		ReflectionHelper.SetField(queue, "renderQueue", "2500");
		// Assert.Equal compares as object here, so the value read back must be a boxed int, not a
		// string or a long.
		Assert.Equal(2500, ReflectionHelper.GetField(queue, "renderQueue"));
		Assert.Null(ReflectionHelper.GetField(queue, "missing"));
	}

	[Fact]
	public void CreateInstanceByClassName() {
		Assert.IsType<RenderQueue>(ReflectionHelper.CreateInstance("RenderQueue"));
		Assert.Null(ReflectionHelper.CreateInstance("NoSuchClass"));
	}

	[Fact]
	public void RenderQueueSetsMaterialsOnceInPlayModeAndEveryFrameInEditMode() {
		GameObject root = new GameObject("root");
		RenderQueue queue = (RenderQueue)root.AddComponent(typeof(RenderQueue));
		queue.renderQueue = 2500;
		Material near = new Material(), deep = new Material(), outside = new Material();
		// This builds root, then child with near, then two grandchildren under child: deep, and
		// one with no material. "outside" is never parented, so the frame must not reach it. The
		// material-less renderer must not stop the frame.
		GameObject child = AddRenderer(root, near);
		AddRenderer(child, deep);
		AddRenderer(child, null);
		AddRenderer(new GameObject("outside"), outside);

		Application.isPlaying = true;
		PlayerLoop.RunFrame(root);
		Assert.Equal(new[] { 2500, 2500, 0 }, new[] { near.renderQueue, deep.renderQueue, outside.renderQueue });
		// In play mode RenderQueue disables itself after one frame. The stub skips disabled
		// behaviours, so the value 3100 set next never reaches deep.
		Assert.False(queue.enabled);
		queue.renderQueue = 3100;
		PlayerLoop.RunFrame(root);
		Assert.Equal(2500, deep.renderQueue);

		Application.isPlaying = false;
		queue.enabled = true;
		// In edit mode every frame reapplies the current value, first 3100 and then 3200, and the
		// component stays enabled.
		PlayerLoop.RunFrame(root);
		Assert.Equal(3100, deep.renderQueue);
		queue.renderQueue = 3200;
		PlayerLoop.RunFrame(root);
		Assert.Equal(3200, deep.renderQueue);
		Assert.True(queue.enabled);
	}

	/// <summary>
	/// Returns the new object so that further renderers can be nested under it.
	/// </summary>
	static GameObject AddRenderer(GameObject parent, Material material) {
		GameObject go = new GameObject("mesh");
		go.transform.SetParent(parent.transform);
		((Renderer)go.AddComponent(typeof(Renderer))).sharedMaterial = material;
		return go;
	}

	static string Logged(Action action) {
		TextWriter before = Console.Error;
		StringWriter error = new StringWriter();
		Console.SetError(error);
		action();
		Console.SetError(before);
		return error.ToString();
	}
}
