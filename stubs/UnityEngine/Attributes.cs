// Stand-in for small UnityEngine types (no Unity here): script attributes, SendMessageOptions and
// MissingReferenceException, plus the UnityEngine.UI namespace the scripts import.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
}

namespace UnityEngine.UI
{
	// Placeholder: the scripts only write `using UnityEngine.UI;`, so the namespace must exist.
	internal static class Placeholder { }
}
