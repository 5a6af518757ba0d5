using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Pelsara.Framework.TweakPanel
{
	/// <summary>
	/// The developer panel, drawn with IMGUI while its object is active. It lists, group by group,
	/// the [TweakableField] values and [TweakAction] buttons of the registered objects and of the
	/// active scene objects whose class is marked [TweakableClass], plus the actions added in code.
	/// A group button shows that group; an action button runs the action and then refreshes the
	/// shown values or rebuilds the lists, as the action asks.
	/// </summary>
	public class ReflectiveTweakPanel : MonoBehaviour, ITweakPanelService
	{
		private const string CLOSE_LABEL = "Close Tweak Panel";
		private const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// A value or an action of one object.
		/// </summary>
		private class Tweak
		{
			public object Target;
			public string Name;
			public MemberInfo Member;
			public object Value;
			public Action Action;
			public DoAfterAction DoAfterAction;
		}

		private readonly List<object> registeredObjects = new List<object>();
		private readonly List<Tweak> addedActions = new List<Tweak>();

		/// <summary>
		/// Built lists: group name to the tweaks of its objects, object by object.
		/// </summary>
		private readonly SortedDictionary<string, List<Tweak>> groups = new SortedDictionary<string, List<Tweak>>();

		private bool rebuildNeeded = true;
		private string selectedGroup;

		#region ITweakPanelService

		public void RegisterTweakableObject(object instance)
		{
			if (!registeredObjects.Contains(instance))
			{
				registeredObjects.Add(instance);
				rebuildNeeded = true;
			}
		}

		/// <summary>
		/// Also removes the actions added for the object.
		/// </summary>
		public void UnregisterTweakableObject(object instance)
		{
			registeredObjects.Remove(instance);
			addedActions.RemoveAll(tweak => tweak.Target == instance);
			rebuildNeeded = true;
		}

		/// <summary>
		/// Adds a button to the target's group (the target need not be registered).
		/// </summary>
		public void AddTweakAction(object target, Action action, string name, DoAfterAction doAfterAction = DoAfterAction.Refresh)
		{
			addedActions.Add(new Tweak { Target = target, Name = name, Action = action, DoAfterAction = doAfterAction });
			rebuildNeeded = true;
		}

		public bool IsOpen()
		{
			return isActiveAndEnabled;
		}

		#endregion

		#region Drawing

		private void OnEnable()
		{
			rebuildNeeded = true;
		}

		private void OnGUI()
		{
			if (rebuildNeeded)
			{
				Rebuild();
			}

			Tweak pressed = null;
			GUILayout.BeginVertical();
			foreach (string group in groups.Keys)
			{
				if (GUILayout.Button(group))
				{
					selectedGroup = group;
				}
			}

			List<Tweak> tweaks;
			if (selectedGroup != null && groups.TryGetValue(selectedGroup, out tweaks))
			{
				GUILayout.Label("Tweaks: " + selectedGroup);
				object lastTarget = null;
				foreach (Tweak tweak in tweaks)
				{
					if (tweak.Target != lastTarget)
					{
						lastTarget = tweak.Target;
						GUILayout.Label("- " + lastTarget.GetType().Name);
					}

					if (tweak.Action == null)
					{
						GUILayout.Label(tweak.Name + ": " + Format(tweak.Value));
					}
					else if (GUILayout.Button(tweak.Name))
					{
						pressed = tweak;
					}
				}
			}

			bool close = GUILayout.Button(CLOSE_LABEL);
			GUILayout.EndVertical();

			if (pressed != null)
			{
				Run(pressed);
			}

			if (close)
			{
				gameObject.SetActive(false);
			}
		}

		private static string Format(object value)
		{
			if (value == null)
			{
				return "null";
			}

			ICollection collection = value as ICollection;
			return collection != null ? collection.Count + " items" : value.ToString();
		}

		#endregion

		#region Actions and values

		private void Run(Tweak tweak)
		{
			try
			{
				tweak.Action();
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}

			if (tweak.DoAfterAction == DoAfterAction.Rebuild)
			{
				Rebuild();
			}
			else
			{
				Refresh();
			}
		}

		/// <summary>
		/// Reads every listed value again.
		/// </summary>
		private void Refresh()
		{
			foreach (Tweak tweak in groups.Values.SelectMany(tweaks => tweaks).Where(tweak => tweak.Member != null))
			{
				try
				{
					FieldInfo field = tweak.Member as FieldInfo;
					tweak.Value = field != null ? field.GetValue(tweak.Target) : ((PropertyInfo)tweak.Member).GetValue(tweak.Target, null);
				}
				catch (Exception e)
				{
					tweak.Value = "(" + (e.InnerException ?? e).GetType().Name + ")";
				}
			}
		}

		/// <summary>
		/// Collects the objects and their tweaks again, then reads the values.
		/// </summary>
		private void Rebuild()
		{
			rebuildNeeded = false;
			groups.Clear();

			IEnumerable<object> sceneObjects = FindObjectsOfType<MonoBehaviour>()
				.Where(behaviour => behaviour.GetType().IsDefined(typeof(TweakableClassAttribute), true)).Cast<object>();
			List<object> targets = sceneObjects.Concat(registeredObjects).Concat(addedActions.Select(tweak => tweak.Target))
				.Where(target => target != null && !(target is UnityEngine.Object && (UnityEngine.Object)target == null))
				.Distinct().ToList();

			foreach (object target in targets)
			{
				TweakableClassAttribute tweakableClass = (TweakableClassAttribute)Attribute.GetCustomAttribute(target.GetType(), typeof(TweakableClassAttribute), true);
				string group = tweakableClass != null ? tweakableClass.Group : target.GetType().Name;
				List<Tweak> tweaks;
				if (!groups.TryGetValue(group, out tweaks))
				{
					groups[group] = tweaks = new List<Tweak>();
				}

				tweaks.AddRange(MembersOf(target));
				tweaks.AddRange(addedActions.Where(tweak => tweak.Target == target));
			}

			if (selectedGroup == null || !groups.ContainsKey(selectedGroup))
			{
				selectedGroup = groups.Keys.FirstOrDefault();
			}

			Refresh();
		}

		/// <summary>
		/// The target's values, then its actions, from its own class down to its bases (private
		/// ones too); a name already listed by a derived class is skipped.
		/// </summary>
		private static IEnumerable<Tweak> MembersOf(object target)
		{
			List<Tweak> values = new List<Tweak>();
			List<Tweak> actions = new List<Tweak>();
			for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
			{
				foreach (MemberInfo member in type.GetMembers(MEMBER_FLAGS))
				{
					if (values.Concat(actions).Any(tweak => tweak.Name == member.Name))
					{
						continue;
					}

					MethodInfo method = member as MethodInfo;
					if ((member is FieldInfo || member is PropertyInfo) && member.IsDefined(typeof(TweakableFieldAttribute), true))
					{
						values.Add(new Tweak { Target = target, Name = member.Name, Member = member });
					}
					else if (method != null && method.GetParameters().Length == 0 && method.IsDefined(typeof(TweakActionAttribute), true))
					{
						actions.Add(new Tweak { Target = target, Name = member.Name, Action = () => method.Invoke(target, null) });
					}
				}
			}

			return values.Concat(actions);
		}

		#endregion
	}
}
