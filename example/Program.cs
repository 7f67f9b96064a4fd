// Plays the host's part: Unity's loop and the game's Lua state, running the Lua script named on the command line.
using System;
using NLua;
using NLua.Exceptions;
using UnityEngine;

public class Program {
	public static int Main(string[] args) {
		Application.isPlaying = true;
		using Lua lua = new Lua();
		lua.LoadCLRPackage();
		lua["root"] = new GameObject("root");
		lua.DoString(@"import('JJYGame') import('UnityEngine') import('UnityEngine', 'UnityEngine.UI') import('UnityEngine', 'UnityEngine.Events')
			function frame() PlayerLoop.RunFrame(root) end");
		try {
			lua.DoFile(args[0]);
			return 0;
		} catch (LuaException e) {
			Console.Error.WriteLine(e.Message);
			return 1;
		}
	}
}
