/*
 * Exposes string-named access to Unity components, object methods, static methods, fields and
 * constructors through reflection. Each static method looks up a type or member by name, acts on
 * it, and catches any exception, logging it through Util.LogError and returning null instead of
 * throwing. AddUIEventListener passes a UnityEvent's values on to a LuaFunction. UseMethod and
 * UseStaticMethod convert string and value-type arguments to the target parameter types before
 * invoking. No state is kept between calls.
 */
using UnityEngine;
using JJYGame;
using System.Reflection;
using System;
using UnityEngine.Events;
using LuaInterface;

/// <summary>
/// 反射帮助类
/// </summary>
public class ReflectionHelper{
	public ReflectionHelper(){}

	/// <summary>
	/// UI组件添加监听
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="componentName">Component name.</param>
	/// <param name="eventName">Event name.</param>
	/// <param name="luafunc">Luafunc.</param>
	/// <param name="reType">Re type.</param>
	public static void AddUIEventListener(GameObject obj,string componentName,string eventName,LuaFunction luafunc,string reType){
		try{
			Component com = obj.GetComponent(componentName);
			Type type = com.GetType();  
			// eventName must name a public method, such as a property getter, whose result is the
			// event object; it is invoked with no arguments.
			MethodInfo method = type.GetMethod(eventName);
			object eve = method.Invoke(com,null);
			// reType picks the UnityEvent argument type; any other value, null included, is cast
			// to the parameterless UnityEvent, and a wrong cast throws InvalidCastException, which
			// the catch block logs.
			if ("float".Equals(reType)) {
				((UnityEvent<float>)eve).AddListener((float v) => {
					// The Lua callback always gets the GameObject first, then the event value.
					luafunc.Call(obj, v);
				});
			} else if ("string".Equals(reType)) {
				((UnityEvent<string>)eve).AddListener((string v) => {
					luafunc.Call(obj, v);
				});
			} else if ("bool".Equals(reType)) {
				((UnityEvent<bool>)eve).AddListener((bool v) => {
					luafunc.Call(obj, v);
				});
			} else {
				((UnityEvent)eve).AddListener(() => {
					luafunc.Call(obj);
				});
			}
		}catch (Exception e) {
			Util.LogError (e.ToString ());
		}
	}

	/// <summary>
	/// 为obj挂载组件
	/// </summary>
	/// <returns>The component.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="componentName">Component name.</param>
	public static object AddComponent(GameObject obj, string componentName)
	{
		try{
			// A name that is not assembly-qualified is searched only in the calling assembly and
			// mscorlib.
			Type t = Type.GetType(componentName);
			return obj.AddComponent(t);
		}catch (Exception e) {
			Util.LogError (e.ToString ());
			return null;
		}
	}

	/// <summary>
	/// 使用某个对象的方法
	/// </summary>
	/// <returns>The method.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="value">Value.</param>
	public static object UseMethod(object obj, string methodName, object[] value)
	{
		try{
			Type type = obj.GetType();
			// Lookup is by name alone, so an overloaded method throws AmbiguousMatchException,
			// which is logged.
			MethodInfo method = type.GetMethod(methodName);
			ParameterInfo[] param = method.GetParameters();
			// With no parameters, value is ignored even if it holds items.
			if (param.Length == 0) {
				return method.Invoke (obj, null);
			} else {
				// The array is sized from value, not from the parameter count, so a count mismatch
				// throws and is logged.
				object[] methodValue = new object[value.Length];
				for (int i = 0; i < value.Length; i++) {
					Type valueType = param [i].ParameterType;
					// Strings and non-class, non-interface types go through Convert.ChangeType,
					// e.g. a double 3.0 for an int parameter becomes 3; other classes and
					// interfaces are passed unchanged.
					if (valueType.Equals (typeof(System.String)) || (!valueType.IsInterface && !valueType.IsClass)) {
						methodValue [i] = System.Convert.ChangeType (value [i], valueType);
					} else {
						methodValue [i] = value [i];
					}
				}
				return method.Invoke (obj, methodValue);
			}
		}catch (Exception e) {
			Util.LogError (e.ToString ());
			return null;
		}
	}

	/// <summary>
	/// 使用某个类的静态方法
	/// </summary>
	/// <returns>The static method.</returns>
	/// <param name="objName">Object name.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="value">Value.</param>
	public static object UseStaticMethod(string objName, string methodName, object[] value)
	{
		try{
			Type type = Type.GetType(objName);
			MethodInfo method = type.GetMethod(methodName);
			ParameterInfo[] param = method.GetParameters();
			if (param.Length == 0) {
				// A null target means only static methods can be called this way.
				return method.Invoke (null, null);
			} else {
				object[] methodValue = new object[value.Length];
				for (int i = 0; i < value.Length; i++) {
					Type valueType = param [i].ParameterType;
					if (valueType.Equals (typeof(System.String)) || (!valueType.IsInterface && !valueType.IsClass)) {
						methodValue [i] = System.Convert.ChangeType (value [i], valueType);
					} else {
						methodValue [i] = value [i];
					}
				}
				return method.Invoke (null, methodValue);
			}
		}catch (Exception e) {
			Util.LogError (e.ToString ());
			return null;
		}
	}


	/// <summary>
	/// 设置摸个对象的成员变量
	/// </summary>
	/// <returns>The field.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="fieldName">Field name.</param>
	/// <param name="value">Value.</param>
	public static void SetField(object obj, string fieldName, object value)
	{
		try{
			Type type = obj.GetType();
			FieldInfo field = type.GetField(fieldName);
			// The value is converted to the field's type first, e.g. "5" into an int field becomes
			// 5.
			field.SetValue(obj,System.Convert.ChangeType(value,field.FieldType));
		}catch (Exception e) {
			Util.LogError (e.ToString ());
		}
	}

	/// <summary>
	/// 取到某个类的成员变量
	/// </summary>
	/// <returns>The field.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="fieldName">Field name.</param>
	public static object GetField(object obj, string fieldName)
	{
		try{
			Type type = obj.GetType();
			FieldInfo field = type.GetField(fieldName);
			return field.GetValue(obj);
		}catch (Exception e) {
			Util.LogError (e.ToString ());
			return null;
		}
	}


	/// <summary>
	/// 创建对象
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="className">Class name.</param>
	public static object CreateInstance(string className)
	{
		try{
			Type type = Type.GetType(className);
			// true lets a non-public parameterless constructor be used.
			return Activator.CreateInstance(type,true);	
		}catch (Exception e) {
			Util.LogError (e.ToString ());
			return null;
		}
	}

}
