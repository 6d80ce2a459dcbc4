// Part of the plain stand-in for the Unity engine: the attributes the scripts carry; they change nothing here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type type) { } }
	public sealed class AddComponentMenuAttribute : Attribute { public AddComponentMenuAttribute(string menuName) { } }
	public sealed class ContextMenuAttribute : Attribute { public ContextMenuAttribute(string name) { } }
	public sealed class HideInInspectorAttribute : Attribute { }
	public sealed class SerializeFieldAttribute : Attribute { }
	public sealed class ExecuteInEditModeAttribute : Attribute { }
}
