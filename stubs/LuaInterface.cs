// Hands LuaInterface on to NLua, its successor: the game's LuaFunction is NLua's.
global using LuaFunction = NLua.LuaFunction;

namespace LuaInterface {}
